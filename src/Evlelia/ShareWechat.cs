/*
 * Shares an image to the WeChat app with text made of two GlobalData constants joined by a space,
 * then moves to PHASE_EXIT in the same call, with no bonus, wait or popup.
 */
using UnityEngine;
using LitJson;

namespace Evlelia
{
	// ---------------------------------------------------
	// ウィーチャットシェア
	// ---------------------------------------------------
	public class ShareWechat : ShareBase
	{
		//--------------------------------------------------------
		// 定数
		//--------------------------------------------------------

		// パッケージ名
		private static readonly string PACKAGE_NAME = "com.tencent.mm";

        public ShareWechat() {}

		public override void OnAwake()
		{
			base.OnAwake();
			SetName("ShareWechat");
		}

		/** パッケージインストール確認 */
		protected override bool _CheckInstalledPackage()
		{
			return _CheckInstalledPackage(PACKAGE_NAME);
		}

		/** ポスト実行関数 */
		protected override void _Post()
		{
			// Unlike the Twitter and Weibo shares, this does not use _GetShareText.
			_SendImage(PACKAGE_NAME, GlobalData.SNS_TWITTER_TEXT + " " + GlobalData.SNS_TWITTER_URL);
			SetPhase(PHASE_EXIT);
		}
	}
}
