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

		/** パッケージインストール確認(デバッグ) */
		protected override bool _CheckInstalledPackage()
		{
			return true;
		}

		/** ポスト実行関数 */
		protected override void _Post()
		{
		}
	}
}
