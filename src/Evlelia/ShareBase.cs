/*
 * Base task for sharing a screenshot with another app on the phone. OnUpdate runs a phase machine:
 * check that the target package is installed, get the write-storage permission, capture the main
 * camera, and copy the saved image to persistentDataPath/image.png. The subclass then posts it in
 * _Post, and the exit callback runs before the task ends. A missing package or a refused
 * permission leads to a dialog and then to exit. Permission and dialog answers arrive through
 * callbacks that only write f_permit, which the phases poll each frame.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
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
	/// シェア機能ベース.
	/// </summary>
	// ================================================================ //
	public abstract class ShareBase : Task
	{
		// Android
		private const string _PERMISSION = "android.permission.WRITE_EXTERNAL_STORAGE";					// 権限要求文字列

		// Popup
        private const string _DIALOG_NO_PACKAGE			= "没有安装相应的软件，无法投稿分享。";//投稿・共有できるアプリケーションがインストールされていません。
		/// <summary>
		/// The request text is passed to Phone.Permission.Request, and the disable text is shown by
		/// _NotPermit after a refusal.
		/// </summary>
		private const string _DIALOG_MSG_CHECK_PERMISSION	= "将游戏画面分享至SNS的功能需要您开启相应的权限。如果需要使用此项功能请您开启权限。";
		private const string _DIALOG_MSG_DISABLE_PERMISSION	= "将游戏画面分享至SNS的功能需要您开启相应的权限。您没有开启此项权限，暂时无法使用此功能。";

		// 状態
		protected const int	PHASE_PACKAGE_CHECK 		= 0;	// アプリケーションが入っているかチェック
		protected const int	PHASE_CHECK 				= 1;	// 権限要求して返答があるまで待機.
		protected const int	PHASE_NOT_PERMIT 			= 2;	// ダイアログ
		protected const int	PHASE_CAPTURE				= 3;	// 画面キャプチャ.
		protected const int	PHASE_FILE_SAVE				= 4;	// ファイル保存.
		/// <summary>
		/// _Post in this class does nothing, so a subclass must move the phase on, normally to
		/// PHASE_EXIT, or the task stays in PHASE_POST.
		/// </summary>
		protected const int	PHASE_POST					= 5;	// 返礼文発動.
		protected const int	PHASE_EXIT					= 6;	// ポスト終了待ち

		// 権限.
		private const int	PERMIT_UNDEF				= -1;	// 未定義.
		private const int	PERMIT_WAIT					= 0;	// 権限使用決定を待つ.
		private const int	PERMIT_YES					= 1;	// 権限を使用する.
		/// <summary>
		/// PERMIT_YES and PERMIT_OK share the value 1: in _Check it means the permission is
		/// granted, and in _NotPermit it means the dialog was closed.
		/// </summary>
		private const int	PERMIT_OK					= 1;	// ダイアログ_OK.
		private const int	PERMIT_NO					= 2;	// ダイアログ_NO.

	    // 実装.
		protected ScreenCapture f_screenCapture = null;		// スクリーンキャプチャ.

		/// <summary>
		/// True once the image file has been written; after _SendImage it holds whether sending
		/// worked.
		/// </summary>
		protected bool f_success = false;					// 共有成功判定.

		/// <summary>
		/// Starts as PERMIT_UNDEF, which _NotPermit reads as a missing package rather than a
		/// refused permission.
		/// </summary>
		private int f_permit = PERMIT_UNDEF;				// 権限要求・ダイアログの返答.

		// 共通実装.
		private WWW f_www = null;                           // ファイル読み込み用.
		/// <summary>
		/// Optional callback invoked once in _Exit just before the task ends; OnDestroy clears it.
		/// </summary>
		private CallBackExit f_cbExit = null;				// 終了後実行関数.

        public delegate void CallBackExit();

		// ================================================================ //
		// 公開メソッド.
		// ================================================================ //

		// ---------------------------------------------------------------- //
		/// <summary>
		/// 起動時処理.
		/// </summary>
		// ---------------------------------------------------------------- //
		public override void OnAwake()
		{
			// タスク名は継承先のクラスで設定.

			// 初期化.
			_Init();
		}
		
		// ---------------------------------------------------------------- //
		/// <summary>
		/// 更新処理.
		/// </summary>
		// ---------------------------------------------------------------- //
		public override void OnUpdate()
		{
			switch( GetPhase() )
			{
				case PHASE_PACKAGE_CHECK:	_PackageCheck();		break;
				case PHASE_CHECK:			_Check();				break;
				case PHASE_NOT_PERMIT:		_NotPermit();			break;
				case PHASE_CAPTURE:			_Capture();				break;
				case PHASE_FILE_SAVE:		_FileSave();			break;
				case PHASE_POST:			_Post();				break;
				case PHASE_EXIT:			_Exit();				break;
			}
		}

		// ---------------------------------------------------------------- //
		/// <summary>
		/// 終了処理.
		/// </summary>
		// ---------------------------------------------------------------- //
		public override void OnDestroy()
		{
			if( null != f_screenCapture )
			{
				// The capture object is destroyed together with the task; _Init does the same when
				// the task wakes.
				UnityEngine.GameObject.Destroy( f_screenCapture );
			}
			f_cbExit = null;
		}

		// ---------------------------------------------------------------- //
		/// <summary>
		/// 終了時のコールバック設定.
		/// </summary>
		// ---------------------------------------------------------------- //
		public void SetCallBackExit( CallBackExit func )
		{
			f_cbExit = func;
		}

		// ================================================================ //
		// 状態.
		// ================================================================ //

		// ---------------------------------------------------------------- //
		/// <summary>
		/// パッケージ.
		/// </summary>
		// ---------------------------------------------------------------- //
		private void _PackageCheck()
		{
			// 共有先が入っていなければダイアログを出して終了.
			SetPhase( _CheckInstalledPackage() ? PHASE_CHECK : PHASE_NOT_PERMIT );
		}

		// ---------------------------------------------------------------- //
		/// <summary>
		/// 状態_権限チェック.
		/// </summary>
		// ---------------------------------------------------------------- //
		private void _Check()
		{
			if( GetPhaseTime() == 0 )
			{
				// Only the first frame asks for the permission. Later frames keep polling
				// f_permit, which stays PERMIT_WAIT until one of the two callbacks answers.
				if( Phone.Permission.IsGranted( _PERMISSION ) )
				{
					f_permit = PERMIT_YES;
				}
				else
				{
					// 権限要求. 返答はコールバックで受け取る.
					f_permit = PERMIT_WAIT;
					Phone.Permission.Request( _PERMISSION, _DIALOG_MSG_CHECK_PERMISSION, _OnPermitCallback, _NotPermitCallback );
				}
			}
			switch( f_permit )
			{
				case PERMIT_YES:	SetPhase( PHASE_CAPTURE );		break;
				case PERMIT_NO:		SetPhase( PHASE_NOT_PERMIT );	break;
			}
		}

		// ---------------------------------------------------------------- //
		/// <summary>
		/// ダイアログ.
		/// </summary>
		// ---------------------------------------------------------------- //
		private void _NotPermit()
		{
			if( GetPhaseTime() == 0 )
			{
				// 権限拒否なら権限のダイアログ、権限要求前ならアプリケーションが無いダイアログ.
				Phone.AlertDialog.Show( ( PERMIT_NO == f_permit ) ? _DIALOG_MSG_DISABLE_PERMISSION : _DIALOG_NO_PACKAGE, _DialogClickedCallback );
				// The message is chosen before f_permit is reset to PERMIT_WAIT, so only the
				// dialog callback can then set it to PERMIT_OK and lead to PHASE_EXIT.
				f_permit = PERMIT_WAIT;
			}
			if( PERMIT_OK == f_permit )
			{
				SetPhase( PHASE_EXIT );
			}
		}

		// ---------------------------------------------------------------- //
		// 権限許可時.
		// ---------------------------------------------------------------- //
		private void _OnPermitCallback()
		{
			f_permit = PERMIT_YES;
		}

		// ---------------------------------------------------------------- //
		// 権限拒否時.
		// ---------------------------------------------------------------- //
		private void _NotPermitCallback()
		{
			f_permit = PERMIT_NO;
		}

		// ---------------------------------------------------------------- //
		/// <summary>
		/// ダイアログ押下時.
		/// </summary>
		// ---------------------------------------------------------------- //
		private void _DialogClickedCallback()
		{
			f_permit = PERMIT_OK;
		}

		// ---------------------------------------------------------------- //
		/// <summary>
		/// キャプチャ 初期化.
		/// </summary>
		// ---------------------------------------------------------------- //
		private void _Capture()
		{
			if( GetPhaseTime() == 0 )
			{
				// The capture starts on frame 0 and may finish later, so later frames poll
				// IsCaptured before saving the image under the name "share".
				f_screenCapture = ScreenCapture.Capture( Main.MainCamera );
			}
			// キャプチャ完了を待って画像を書き出す.
			if( f_screenCapture.IsCaptured() )
			{
				f_screenCapture.Save( "share" );
				SetPhase( PHASE_FILE_SAVE );
			}
		}

		// ---------------------------------------------------------------- //
		/// <summary>
		/// 状態_ファイル保存.
		/// </summary>
		// ---------------------------------------------------------------- //
		private void _FileSave()
		{
			if( GetPhaseTime() == 0 )
			{
				// 画像探索.  'file://'をつけないと動かないのでご注意.
				f_www = new WWW( "file://" + f_screenCapture.GetFilePath() );
			}
			if( f_www.isDone )
			{
				// エラーチェック.
				if( null == f_www.error )
				{
					f_success = true;
					System.IO.File.WriteAllBytes( Application.persistentDataPath + "/image.png", f_www.bytes );
				}
				f_www.Dispose();
				SetPhase( PHASE_POST );
			}
		}

		// ---------------------------------------------------------------- //
		/// <summary>
		/// 状態_共有先へ登録.
		/// </summary>
		// ---------------------------------------------------------------- //
		protected virtual void _Post()
		{

		}

		// ---------------------------------------------------------------- //
		/// <summary>
		/// 状態_終了.
		/// </summary>
		// ---------------------------------------------------------------- //
		private void _Exit()
		{
			if( f_cbExit != null )
			{
				// The callback runs before Exit, while the task is still alive.
				f_cbExit();
			}
			Exit();
		}

		// ================================================================ //
		// 実装.
		// ================================================================ //

		// ---------------------------------------------------------------- //
		/// <summary>
		/// 初期化.
		/// </summary>
		// ---------------------------------------------------------------- //
		private void _Init()
		{
			if( null != f_screenCapture )
			{
				GameObject.Destroy( f_screenCapture );
			}
			f_screenCapture = null;
			// Resets the shared state so each run starts with no capture, no success and no
			// permission answer.
			f_success = false;
			f_permit = PERMIT_UNDEF;
		}

		// ---------------------------------------------------------------- //
		/// <summary>
		/// 共有文を取得. ガチャ・コレクションからは表示中のカード名を添える.
		/// </summary>
		/// <returns>共有文</returns>
		// ---------------------------------------------------------------- //
		protected string _GetShareText()
		{
			// Joins the SNS text and URL with a space, and puts the selected card's Title in front
			// unless the share type is the normal one; for example, text T and URL U give "T U",
			// or "Title T U" for a card share.
			string text = GlobalData.SNS_TWITTER_TEXT + " " + GlobalData.SNS_TWITTER_URL;
			if( GlobalData.SNS_TWITTER_TYPE_NORMAL != GlobalData.ShareTwitterType )
			{
				text = GlobalData.CardDataList[ GlobalData.SelectCardId ].Title + " " + text;
			}
			return( text );
		}

		// ---------------------------------------------------------------- //
		/// <summary>
		/// 保存した画像と共有文を共有先のアプリケーションへ渡す.
		/// </summary>
		/// <param name="packageName">パッケージ名</param>
		/// <param name="text">共有文</param>
		// ---------------------------------------------------------------- //
		protected void _SendImage( string packageName, string text )
		{
			if( f_success )
			{
				// Sends only when the image file was written, and replaces f_success with the
				// result of Phone.Intent.Send.
				f_success = Phone.Intent.Send( packageName, Application.persistentDataPath + "/image.png", text );
			}
		}

		// ---------------------------------------------------------------- //
		/// <summary>
		/// アプリケーションがインストール済みかチェック.
		/// </summary>
		/// <returns>判定結果 true:成功 false:失敗</returns>
		// ---------------------------------------------------------------- //
		protected virtual bool _CheckInstalledPackage()
		{		
			// Defaults to true, so a subclass that does not override this goes straight to the
			// permission check.
			return( true );
		}

		// ---------------------------------------------------------------- //
		/// <summary>
		/// アプリケーションがインストール済みかチェック.
		/// </summary>
		/// <param name="packageName">パッケージ名</param>
		/// <returns>判定結果 true:成功 false:失敗</returns>
		// ---------------------------------------------------------------- //
		protected bool _CheckInstalledPackage( string packageName )
		{
			// Scans the installed applications for an exact package-name match; an empty list
			// returns false.
			List<Phone.ApplicationInfo> applicationInfoList = Phone.PackageManager.GetInstalledApplications();
			for( int i = 0; i < applicationInfoList.Count; i++ )
			{
				if( _GetPackageName( applicationInfoList, i ) == packageName )
				{
					return( true );
				}
			}
			return( false );
		}

		// ---------------------------------------------------------------- //
		/// <summary>
		/// アプリケーションのパッケージ名を取得.
		/// </summary>
		/// <param name="applicationInfoList">インストール済みのアプリケーション一覧</param>
		/// <param name="index">インデックス</param>
		/// <returns>パッケージ名</returns>
		// ---------------------------------------------------------------- //
		private string _GetPackageName( List<Phone.ApplicationInfo> applicationInfoList, int index )
		{
			return( applicationInfoList[ index ].packageName );
		}
	}
}
