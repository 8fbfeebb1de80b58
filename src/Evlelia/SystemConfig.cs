/*
 * Holds project-wide settings as public fields on a Unity component, so Unity serializes them and
 * shows them for editing in the inspector. The field initializers only supply defaults, and values
 * saved with the component replace them. The class has no methods. Timing, layer, font, network,
 * loader and display values sit directly on the class. Button sound file names and per-area debug
 * log switches are grouped into two nested [Serializable] classes, which Unity stores as nested
 * sections of the same component.
 */
using UnityEngine;
using System;

using Evlelia.Utility;
using LitJson;


namespace Evlelia
{
	/// <summary>
	/// The default resolution has a height-to-width ratio of 1136 / 640 = 1.775, which lies inside
	/// the default ratio bounds of 1.500 to 1.785.
	/// </summary>
	public class SystemConfig : MonoBehaviour
	{
		/** デフォルトレイヤー(3D) */
		public int layerDefault3D;

		/** 改行文字として扱う文字列 */
		public string replaceStringToLineBreak;

		/** 画面サイズ調整モード */
		public Display.AdjustMode displayAdjustMode;
		
		/** 通常描画1秒間のループ回数 */
		public int fps = 30;

		/** ボタン押しっぱなしで有効になるまでのフレーム数 */
		public int buttonRepeatFrame = 15;

		/** デフォルトレイヤー(2D) */
		public int layerDefault2D = 8;

		/** レターボックスのレイヤーマスク */
		public int layerDefaultLetterBoxMask = 5;

		/** デフォルトのフォントファイル名 */
		public string fontDefaultFileName = "FontPrefabs/unity_font";
		/** システムで使うフォントファイル名 */
		public string fontSystemFileName = "FontPrefabs/main_font";
		
		/** 通信のタイムアウト時間 */
		public int networkTimeOut = 120;

		/** リソース読み込みダイアログの表示時間 */
		public int resourceLoaderProgressDisplayedTime = 10;
		
		/** リソース読み込みダイアログの消去遅延時間 */
		public int resourceLoaderProgressDelayHideTime = 10;
		
		/** リソース読み込みの並列実行数 */
		public int numOfResourceLoaderParallelReadingFiles = 3;


		/** 画面解像度 */
		public Vector2 resolution = new Vector2(640.0f, 1136.0f);

		/** 画面サイズ調整比率の最小値（リニア調整のみ有効、通常は ref. iPhone6）*/
		public float displayRatioFixedMin = 1.500f;
		/** 画面サイズ調整比率の最大値（リニア調整のみ有効、通常は ref. iPhone6 plus）*/
		public float displayRatioFixedMax = 1.785f;


		/** Button用SEファイル名（UIButtonGameObject） */
		public ButtonSeDefaultFileName buttonSeDefaultFileName = new ButtonSeDefaultFileName();
		/// <summary>
		/// Button用SEファイル名（UIButtonGameObject）
		/// </summary>
		[Serializable]
		public class ButtonSeDefaultFileName
		{
			/** 決定時 */
			[SerializeField]
			public string decided = string.Empty;
			/** 押下時 */
			public string pressed = string.Empty;
			/** 押下解除時 */
			public string released = string.Empty;
			/** ダブルクリック時 */
			public string doubleClicked = string.Empty;
			/** リピート時 */
			public string repeated = string.Empty;
		}
		
		
		/** デバッグログ有効化(機能単位) */
		public EnableDebugLogGroup enableDebugLogGroup = new EnableDebugLogGroup();
		/// <summary>
		/// デバッグログ有効化(機能単位)
		/// </summary>
		[Serializable]
		public class EnableDebugLogGroup
		{
			/// <summary>
			/// Each area has its own switch, and all five default to true.
			/// </summary>
			public bool Graphic = true;
			public bool Sound = true;
			public bool Resource = true;
			public bool Network = true;
			public bool Other = true;
		}
	}
}
