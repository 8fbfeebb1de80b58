using UnityEngine;

namespace Evlelia
{
	/// <summary>
	/// 	UIListener.
	/// 	NGUIの各スクロールオブジェクトにAddComponentして使う.
	/// </summary>
	public class UIScrollListener : Object
	{
		/// <summary>
		/// 	押下。
		/// </summary>
		bool		f_pressed = false;

		/// <summary>
		/// 	コンストラクタ.
		/// </summary>
		public UIScrollListener ()
		{
		}

		/// <summary>
		/// 	Raises the press event.
		/// </summary>
		/// <param name="pressed">If set to <c>true</c> pressed.</param>
		void OnPress (bool pressed)
		{
			// スクロールオブジェクトはアクティブかつ有効かチェックするように変更
			if (this.enabled && NGUITools.GetActive (gameObject)) {
				// The press is recorded only while this component is enabled and its object
				// active. Otherwise it is forced false, so a press cannot stick.
				f_pressed = pressed;
			} else {
				f_pressed = false;
			}
		}

		/// <summary>
		/// 	Determines whether this instance is pressed.
		/// </summary>
		/// <returns><c>true</c> if this instance is pressed; otherwise, <c>false</c>.</returns>
		public bool IsPressed()
		{
			return f_pressed;
		}

	}
}
