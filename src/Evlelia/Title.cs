/*
 * Runs the title screen as a phase machine driven from OnUpdate. Loading issues the prefab and
 * sound loads, then builds the menu sprites and starts the BGM once loading ends. Idle waits for a
 * touch, which fades out and exits with EXIT_CODE_END after the transition, or for the back key,
 * which opens a quit popup that either exits with EXIT_CODE_APPQUIT or returns to idle. OnBackKey
 * only sets a flag, which the phases read and clear.
 */
using UnityEngine;

namespace Evlelia
{
	// ---------------------------------------------------
	// タイトルクラス
	// ---------------------------------------------------
	public class Title : Task
	{
		//--------------------------------------------------------
		// 定数

		// プレハブファイル
		public static readonly string[] TitlePrefabDataNames =
		{
            "MenuPrefabs/Title/title_bg",
			"MenuPrefabs/Title/title_button",
			"MenuPrefabs/Title/title_entry",
			"MenuPrefabs/Title/title_logo",
			"MenuPrefabs/Title/title_text",
			"MenuPrefabs/Common/popup3"
		};

		public static readonly string[] TitleSoundDataNames =
		{
			"Sounds/bgm_common"
		};

		// フェーズ
		private const int PHASE_LOAD			= 0;
		private const int PHASE_IDLE			= 1;
		private const int PHASE_SHARE			= 2;
		private const int PHASE_EXIT			= 3;
		private const int PHASE_QUIT_IDLE		= 4;
		private const int PHASE_QUIT			= 5;
		private const int PHASE_HOUSEAD			= 6;

		// 終了コード
		public const int EXIT_CODE_END = 1;
		/// <summary>
		/// Passed to Exit: END after the fade-out finishes, APPQUIT once the popup's end button is
		/// chosen.
		/// </summary>
		public const int EXIT_CODE_APPQUIT = 2;

		//--------------------------------------------------------
		// メンバー変数

		MenuSprite	f_bgSprite;
		MenuSprite	f_buttonSprite;
		MenuSprite	f_entrySprite;
		MenuSprite	f_logoSprite;
		MenuSprite	f_textSprite;
		MenuSprite	f_quitPopupSprite;

		/// <summary>
		/// Set by OnBackKey and consumed by the idle, quit popup and house ad phases, each of which
		/// resets it after acting, so one press is handled once.
		/// </summary>
		bool		f_isBackKey = false;

		//--------------------------------------------------------
		// プロパティ

		bool IsBackKeyDecide { get { return f_isBackKey;} }
		void ResetBackKey() { f_isBackKey = false; }

		//--------------------------------------------------------
		// メソッド

		/** クリエイト */
		public override void OnAwake()
		{
			SetName("Title");
			ResetBackKey();
			// The back key stays disabled until the first idle frame enables it, so it is off
			// during loading.
			SetBackKeyGroup(BackKeyGroup.A);
			DisableBackKey(GetBackKeyGroup());
		}

		/** スタート */
		public override void OnStart()
		{
            // Volume is all or nothing: 1 when sound is on and 0 otherwise, applied to both stream
            // and effect.
            float volume = GameData.GetInstance().SoundOn ? 1.0f : 0.0f;
            sound.stream.SetMasterVolume(volume);
            sound.effect.SetMasterVolume(volume);

			GlobalData.TaskAdMobManager.RequestBanner();
			GlobalData.TaskAdMobManager.HideBanner();

			GlobalData.TaskTransition.FadeIn(Transition.WAIT_TIME_NORMAL, Color.white);
		}

		/** アップデート */
		public override void OnUpdate()
		{
			switch(GetPhase()) {
				case PHASE_LOAD:
					_Load();
					break;
				case PHASE_IDLE:
					_Idle();
					break;
				case PHASE_SHARE:
					_Share();
					break;
				case PHASE_EXIT:
					_Exit();
					break;
				case PHASE_QUIT_IDLE:
					_QuitIdle();
					break;
				case PHASE_QUIT:
					_Quit();
					break;
			}
		}

		/** デストロイ */
		public override void OnDestroy()
		{
		}

		/** フェーズ：ロード */
		private void _Load()
		{
			// Phase time 0 issues the loads. Later frames poll IsLoading and build the sprites
			// once it is false, and each SetData path must be among TitlePrefabDataNames.
			int phaseTime = GetPhaseTime();
			if(phaseTime == 0) {
				// プレハブファイルのロード
				resourceLoader.LoadRsPrefab(TitlePrefabDataNames);
				resourceLoader.LoadRsSound(TitleSoundDataNames);
			}
			else {
				if(!resourceLoader.IsLoading()) {
					// プレハブをスプライトに読み込む
					f_bgSprite = graphic.AddMenuSprite(typeof(MenuSprite));
					f_bgSprite.SetData("MenuPrefabs/Title/title_bg");

					f_buttonSprite = graphic.AddMenuSprite(typeof(MenuSprite));
					f_buttonSprite.SetData("MenuPrefabs/Title/title_button");
					
					f_entrySprite = graphic.AddMenuSprite(typeof(MenuSprite));
					f_entrySprite.SetData("MenuPrefabs/Title/title_entry");
					
					f_logoSprite = graphic.AddMenuSprite(typeof(MenuSprite));
					f_logoSprite.SetData("MenuPrefabs/Title/title_logo");
					
					f_textSprite = graphic.AddMenuSprite(typeof(MenuSprite));
					f_textSprite.SetData("MenuPrefabs/Title/title_text");

					f_quitPopupSprite = graphic.AddMenuSprite(typeof(MenuSprite));
					f_quitPopupSprite.SetData("MenuPrefabs/Common/popup3");
					f_quitPopupSprite.SetButtonSound("Sounds/se_cancel", MenuSprite.ButtonStatus.Decided, "button_game");
					f_quitPopupSprite.Hide();

                    // BGM is started only if its channel is not already playing, so music carried
                    // over from another screen is not restarted.
                    if (!(sound.stream.IsPlaying(Main.BgmChannel)))
                    {
						Main.BgmChannel = sound.stream.Play("Sounds/bgm_common", 0.0f, true, 0, 0.5f, 1.0f, 0.0f, Sound.Stream.Channel.Error);
					}

					// アイドル処理へ
					SetPhase(PHASE_IDLE);
				}
			}
		}

		/** フェーズ：アイドル */
		private void _Idle()
		{
			int phaseTime = GetPhaseTime();
			if(phaseTime == 0) {
				// Runs on the first idle frame, including each return from the quit popup, and
				// enables the back key and the title button again.
				EnableBackKey(GetBackKeyGroup());
				f_buttonSprite.EnableButton();
			}
			else {
				// BackKeyチェック
				if(IsBackKeyDecide) {
					// The back key is checked before the touch, so if both happen in one frame the
					// quit popup wins.
					f_buttonSprite.DisableButton();
					// PHASE_QUIT_IDLE に移行
					DisableBackKey(GetBackKeyGroup());
					ResetBackKey();
					SetPhase(PHASE_QUIT_IDLE);
					return;
				}

				if(input.touchPanel.GetTouchStatus()==TouchPanel.TouchStatus.Ended) {
					sound.effect.PlayOneShot("Sounds/se_decision");
					DisableBackKey(GetBackKeyGroup());
					// PHASE_EXIT に移行
					SetPhase(PHASE_EXIT);
					// The phase is set before the fade starts, and _Exit then waits each frame
					// until the transition stops playing.
					GlobalData.TaskTransition.FadeOut(Transition.WAIT_TIME_NORMAL, Color.white);
				}
			}
		}

		/** フェーズ：シェア */
		private void _Share()
		{
		}

		/** フェーズ：終了 */
		private void _Exit()
		{
			// トランジションが終わったら終了する
			if(!GlobalData.TaskTransition.IsPlaying()) {
				Exit(EXIT_CODE_END);
			}
		}

		/** フェーズ：終了確認 */
		private void _QuitIdle()
		{
			int phaseTime = GetPhaseTime();
			// The first popup frame enables the back key, shows the popup, plays its four tweens
			// and resets its buttons to Normal.
			if(phaseTime==0) {
				EnableBackKey(GetBackKeyGroup());
				f_quitPopupSprite.Show();
				f_quitPopupSprite.PlayTweenAnimation("popup3_bg");
				f_quitPopupSprite.PlayTweenAnimation("popup3_window");
				f_quitPopupSprite.PlayTweenAnimation("popup3_text");
				f_quitPopupSprite.PlayTweenAnimation("popup3_button");
				f_quitPopupSprite.SetButtonStatus(MenuSprite.ButtonStatus.Normal);
			}

			// 終了
			if(f_quitPopupSprite.IsButtonDecided("button_end")) {
				f_quitPopupSprite.Hide();
				DisableBackKey(GetBackKeyGroup());
				SetPhase(PHASE_QUIT);
			}
			// 閉じる
			else if(f_quitPopupSprite.IsButtonDecided("button_game") || IsBackKeyDecide) {
				f_quitPopupSprite.Hide();
				DisableBackKey(GetBackKeyGroup());
				ResetBackKey();
				SetPhase(PHASE_IDLE);
			}
		}

		/** フェーズ：アプリ終了 */
		private void _Quit()
		{
			// アプリを終了
			Exit(EXIT_CODE_APPQUIT);
		}

		//--------------------------------------------------------------
		// フェーズ：ハウスAD
		private void _HouseAd()
		{
			int sceneCount = UnityEngine.SceneManagement.SceneManager.sceneCount;
			// With exactly two scenes loaded, a back press unloads the scene named HouseAd and
			// returns to idle; any other count returns to idle at once.
			if(sceneCount == 2) {
				if(IsBackKeyDecide) {
					// PHASE_IDLE へ移行
					DisableBackKey(GetBackKeyGroup());
					ResetBackKey();
					// シーンのアンロード
					UnityEngine.SceneManagement.SceneManager.UnloadScene("HouseAd");
					SetPhase(PHASE_IDLE);
				}
			}
			else {
				// PHASE_IDLE へ移行
				SetPhase(PHASE_IDLE);
			}
		}

		/** BackKey時、呼ばれる処理 */
		override protected void OnBackKey()
		{
			// The cancel sound plays only for the first press until the flag is reset, while the
			// log line prints on every press.
			if(!f_isBackKey) {
				sound.effect.PlayOneShot("Sounds/se_cancel");
			}
			Debug.Log("----------------back-----Title");
			f_isBackKey = true;
		}
	}
}
