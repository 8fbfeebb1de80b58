/*
 * Keeps an inspector-edited list that pairs a button event with an animation clip name and a
 * restart flag. On Awake it only checks that the list is not empty, and logs an error naming the
 * GameObject if it is. Nothing here reads the entries or plays a clip.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Evlelia
{
	//-------------------------------------------------------------
	/// <summary>
	/// ボタンアニメーションコンポーネント
	/// </summary>
	[System.Serializable]
	public class ButtonAnimationController : MonoBehaviour
	{
		//-------------------------------------------------------------
		// パブリック（inspector編集可能なパラメータ）
		public List<AnimationInfo> animationInfos = new List<AnimationInfo>();	// アニメーション情報

		//-----------------------------------------------------------------

		/// <summary>
		/// アニメーショントリガ
		/// </summary>
		public enum AnimationTrigger
		{
			/// <summary>
			/// Values are not consecutive (0, 5, 6, 8, 9, 10), and Unity stores the number in
			/// serialized entries, so changing a value remaps existing entries.
			/// </summary>
			Decided					= 0,				// 決定時
			Pressed					= 5,				// ボタン押し込み時
			Released				= 6,            	// ボタン押し込み解除時
			Enabled					= 8,            	// ボタン有効化
			Disabled				= 9,            	// ボタン無効化
																
			DoubleClicked			= 10,				// ダブルクリック時
		};

		/// <summary>
		/// アニメーション情報
		/// </summary>
		[System.Serializable]
		public class AnimationInfo
		{
			[Tooltip("アニメを再生するためのトリガー")]
			[SerializeField] public AnimationTrigger trigger;
			[Tooltip("再生するアニメのクリップ名(存在しない場合エラーとなります)")]
			public string clipName = string.Empty;
			[Tooltip("再生時に必ず最初から始めるかのフラグ")]
			public bool resetOnPlay = false;
		};

		//----------------------------------------------------------------------
		
		/// <summary>
		/// 初期化
		/// </summary>
		private void Awake()
		{
			if(animationInfos.Count <= 0) {
				Debug.LogError("ButtonAnimationController(" + gameObject.name + ")> animationInfos.Size == 0");
			}
			
		}

	}
}
