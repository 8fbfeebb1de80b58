/*
 * Shares the captured screenshot with the app named by PACKAGE_NAME through the ShareBase phases.
 * The installed check looks for that package, so without it the base shows its no-package dialog
 * and exits. _Post sends the saved image with GlobalData.SNS_FACEBOOK_ANDROID_URL as the text and
 * then moves straight to PHASE_EXIT.
 */
using UnityEngine;
using Taldeza;

using DefString = GlobalDefineProduct.DefString;
using IntData = GlobalDefineProduct.IntData;
using SceneID = GlobalDefineProduct.SceneID;
using PtotoID = GlobalDefineProduct.PtotoID;
using Coop = GlobalDefineProduct.Coop;
using ScreenshotFunction = GlobalDefineProduct.ScreenshotFunction;
using AdType = GlobalDefineProduct.AdType;
using IconID = GlobalDefineProduct.IconID;
using PopUpMessage = GlobalDefineProduct.PopUpMessage;
using DebugCommandID = GlobalDefineProduct.DebugCommandID;
using Value = GlobalDefineProduct.Value;

namespace Evlelia
{
	// ================================================================ //
	/// <summary>
	/// Facebookシェア.
	/// </summary>
	// ================================================================ //
	public class ShareFacebook : ShareBase
	{
		// ---------------------------------------------------------------- //
		/// アプリケーションパッケージ名
		private static readonly string PACKAGE_NAME = "com.facebook.katana";			// facebook

		// ---------------------------------------------------------------- //
		// 起動時処理.
		// ---------------------------------------------------------------- //
		public override void OnAwake()
		{
			// base.OnAwake runs first so _Init resets the shared state before the task name is
			// set.
			base.OnAwake();

			// タスク名
			SetName( "ShareFacebook" );
		}

		// ================================================================ //
		// 実装.
		// ================================================================ //

		// ---------------------------------------------------------------- //
		/// <summary>
		/// アプリケーションがインストール済みかチェック.
		/// </summary>
		/// <returns>判定結果 true:成功 false:失敗</returns>
		// ---------------------------------------------------------------- //
		protected override bool _CheckInstalledPackage()
		{
			return _CheckInstalledPackage( PACKAGE_NAME );
		}

		// ---------------------------------------------------------------- //
		/// <summary>
		/// 状態_掲示板.
		/// </summary>
		// ---------------------------------------------------------------- //
		protected override void _Post()
		{
			// 投稿文はストアのURL.
			_SendImage( PACKAGE_NAME, GlobalData.SNS_FACEBOOK_ANDROID_URL );
			// Moving to PHASE_EXIT is needed here because the base leaves the task in PHASE_POST;
			// it runs even when sending failed.
			SetPhase( PHASE_EXIT );
		}
	}
}
