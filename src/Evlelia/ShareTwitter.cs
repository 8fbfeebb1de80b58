/*
 * Shares an image with share text to the Twitter app and may grant a coin bonus that is limited
 * per day. _Post sends and tries the bonus on the first frame of its phase. If a bonus was
 * granted, it fires the optional start callback, shows a coin popup, and after BONUS_TIME frames
 * hides it, fires the end callback and moves to PHASE_EXIT. Without a bonus it exits at once.
 */
using UnityEngine;
using LitJson;

namespace Evlelia
{
	// ---------------------------------------------------
	// ツイッターシェア
	// ---------------------------------------------------
	public class ShareTwitter : ShareBase
	{
		//--------------------------------------------------------
		// 定数
		//--------------------------------------------------------

		// パッケージ名
		private static readonly string PACKAGE_NAME = "com.twitter.android";

		// ボーナスのコイン表示時間(フレーム)
		private const int BONUS_TIME = 60;

		// キャンセルフラグ
		bool f_isCancelChecked = false;

		// 結果フラグ
		bool f_isAddBonus = false;
        
		public delegate void CallBackAddBonus();
		private CallBackAddBonus f_cbAddBonusStart = null;
		private CallBackAddBonus f_cbAddBonusEnd = null;

        public ShareTwitter() {}

		public override void OnAwake()
		{
			base.OnAwake();
			SetName("ShareTwitter");
		}

		/** パッケージインストール確認 */
		protected override bool _CheckInstalledPackage()
		{
			return _CheckInstalledPackage(PACKAGE_NAME);
		}

		/** コールバック関数設定(成功時) */
		public void SetCallBackAddBonusStart(CallBackAddBonus func)
		{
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
			// 投稿できた時だけ、一日に上限回数まで
			if (!f_success)
			{
				return false;
			}
			GameData data = GameData.GetInstance();
			// TwitterBonusDate is read as DateTime ticks. When its calendar day differs from today
			// the counter restarts, so with a limit of 3 and 3 posts yesterday, today's first post
			// sets the counter to 1 and earns a bonus.
			if (new System.DateTime(data.TwitterBonusDate).Date != System.DateTime.Now.Date)
			{
				data.PostedTwitter = 0;
			}
			// A limit of 0 or less means no bonus is ever granted.
			if (data.PostedTwitter >= SystemData.TwitterPostLimit)
			{
				return false;
			}
			data.PostedTwitter++;
			data.TwitterBonusDate = Date.GetTime();
			data.CoinNum += SystemData.TwitterPostPt;
			data.Save();
			return true;
		}

		/** ポスト実行関数 */
		protected override void _Post()
		{
			if (GetPhaseTime() == 0)
			{
				postMessage();
				f_isAddBonus = addBonus();
				if (!f_isAddBonus)
				{
					SetPhase(PHASE_EXIT);
					return;
				}
				// ボーナスのコイン表示
				if (f_cbAddBonusStart != null)
				{
					f_cbAddBonusStart();
				}
				GlobalData.ShowCoinGetPop(SystemData.TwitterPostPt, sound);
			}
			else if (GetPhaseTime() >= BONUS_TIME)
			{
				GlobalData.HideCoinGetPop();
				if (f_cbAddBonusEnd != null)
				{
					f_cbAddBonusEnd();
				}
				SetPhase(PHASE_EXIT);
			}
		}
	}
}
