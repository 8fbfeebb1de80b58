/*
 * Shares an image with the text from _GetShareText to the Weibo app. _Post sends and moves to
 * PHASE_EXIT in one call, so there is no frame wait or coin popup as in the Twitter share.
 */
using UnityEngine;
using LitJson;

namespace Evlelia
{
	// ---------------------------------------------------
	// ウェイボーシェア
	// ---------------------------------------------------
	public class ShareWeibo : ShareBase
	{
		//--------------------------------------------------------
		// 定数
		//--------------------------------------------------------

		// パッケージ名
		private static readonly string PACKAGE_NAME = "com.sina.weibo";

		// キャンセルフラグ
		bool f_isCancelChecked = false;

		// 結果フラグ
		bool f_isAddBonus = false;
        
		/// <summary>
		/// Callback type with no arguments or result, used for both the start and end hooks.
		/// </summary>
		public delegate void CallBackAddBonus();
		private CallBackAddBonus f_cbAddBonusStart = null;
		private CallBackAddBonus f_cbAddBonusEnd = null;

        public ShareWeibo() {}

		public override void OnAwake()
		{
			base.OnAwake();
			SetName("ShareWeibo");
		}

		/** パッケージインストール確認 */
		protected override bool _CheckInstalledPackage()
		{
			return _CheckInstalledPackage(PACKAGE_NAME);
		}

		/** コールバック関数設定(成功時) */
		public void SetCallBackAddBonusStart(CallBackAddBonus func)
		{
			// Each setter replaces any callback stored earlier; passing null clears it.
			f_cbAddBonusStart = func;
		}
		public void SetCallBackAddBonusEnd(CallBackAddBonus func)
		{
			f_cbAddBonusEnd = func;
		}

		/** ポスト支持 */
		private void postMessage()
		{
			// 画像と宣伝文(ShareTwitterType別)を渡す
			_SendImage(PACKAGE_NAME, _GetShareText());
		}

		/** ポスト支持 */
		private bool addBonus()
		{
			return false;
		}

		/** ポスト実行関数 */
		protected override void _Post()
		{
			postMessage();
			SetPhase(PHASE_EXIT);
		}
	}
}
