/*
 * Runs a rock-paper-scissors mini game as a Task whose OnUpdate dispatches each frame on the
 * current phase and then refreshes the won-coins counter. The flow is load, idle menu, start, hand
 * choice, result animation, result, retry, and final payout, with a coin-shortage popup branching
 * off the idle or retry step. A bet is taken from the GameData coins when a new streak starts.
 * Each win moves playTimes one step along SystemData.GameWinPt and sets getCoins to that step's
 * payout, a loss clears both, and a draw keeps them. The pending getCoins is credited and saved
 * only when the final popup is confirmed; the task then fades out and exits.
 */
using UnityEngine;
using System.IO;
using Taldeza;
using Evlelia;

using DefString = GlobalDefineProduct.DefString;
using IntData = GlobalDefineProduct.IntData;
using SceneID = GlobalDefineProduct.SceneID;
using PtotoID = GlobalDefineProduct.PtotoID;
using Coop = GlobalDefineProduct.Coop;
using AdType = GlobalDefineProduct.AdType;
using IconID = GlobalDefineProduct.IconID;
using PopUpMessage = GlobalDefineProduct.PopUpMessage;
using DebugCommandID = GlobalDefineProduct.DebugCommandID;
using Value = GlobalDefineProduct.Value;

namespace Evlelia
{
	// ================================================================ //
	/// <summary>
	/// ミニゲーム
	/// 
	/// アセット：MenuPrefabs/MiniGame/
	/// </summary>
	// ================================================================ //
	public class MiniGame : Task
	{
		// 状態
		const int		PHASE_LOAD 			= 0;	// ロード.
		/// <summary>
		/// Phase ids used with SetPhase and GetPhase; OnUpdate calls one handler per id, and the
		/// handlers treat GetPhaseTime() == 0 as their first frame in a phase to do one-time setup.
		/// </summary>
		const int		PHASE_IDLE 			= 1;	// メニュー.
		const int		PHASE_COIN_NOT_ENOUGH = 2;	// コイン不足.
		const int		PHASE_GAME_START 	= 3;	// ゲーム開始.
		const int		PHASE_GAME_PLAY 	= 4;	// ゲーム中.
		const int		PHASE_GAME_RENDERING= 5; 	// 演出.
		const int		PHASE_GAME_RESULT 	= 6; 	// ゲーム結果.
		const int		PHASE_GAME_RETRY 	= 7; 	// やり直し.
		const int		PHASE_GAME_LAST_RESULT = 8; // 最終結果宣告.
		const int		PHASE_RETURN 		= 9;	// 終了.

		// 終了コード
		public const int EXIT_CODE_RETURN		= 1;	// リターン

		// MenuSprite Animation Condition State
		// minigame_image
		const int ANM_GAME_ROCK				= 1;
		/// <summary>
		/// Values for the integer "State" animator condition of the image sprite; ANM_GAME_START
		/// plays the opening animation and the other three show the computer's hand.
		/// </summary>
		const int ANM_GAME_SCISSORS			= 2;
		const int ANM_GAME_PAPER			= 3;
		const int ANM_GAME_START			= 4;
		// minigame_button
		const int ANM_RSP_BUTTON_ROCK		= 1;
		/// <summary>
		/// State values for the button sprite: one pose per chosen hand, the active look while a
		/// hand can be picked, and the inactive look at other times.
		/// </summary>
		const int ANM_RSP_BUTTON_SCISSORS	= 2;
		const int ANM_RSP_BUTTON_PAPER		= 3;
		const int ANM_RSP_BUTTON_ACTIVE		= 4;
		const int ANM_RSP_BUTTON_INACTIVE	= 5;
		// minigame_result
		const int ANM_RESULT_WIN			= 1;
		/// <summary>
		/// State values for the result sprite; CLOSE is set only when the player quits from the
		/// result screen.
		/// </summary>
		const int ANM_RESULT_DRAW			= 2;
		const int ANM_RESULT_LOSE			= 3;
		const int ANM_RESULT_CLOSE			= 4;

		// 1:rock 2:scissors 3:paper
		const int ROCK = 1;
		/// <summary>
		/// Hand codes kept in playersChoice and computersChoice; the range checks and _GetWinLose
		/// assume ROCK to PAPER is the range 1 to 3.
		/// </summary>
		const int SCISSORS = 2;
		const int PAPER = 3;

		// 内部判定
		const int WIN = 0;
		/// <summary>
		/// Outcome codes returned by _GetWinLose and kept in result; result is read again during
		/// the next round to pick the draw voice lines.
		/// </summary>
		const int DRAW = 1;
		const int LOSE = 2;

		// ロードデータ アセット
		public static readonly string[] MiniGamePrefabDataNames =
		{
			"MenuPrefabs/MiniGame/minigame_bg",
			"MenuPrefabs/MiniGame/minigame_button",
			"MenuPrefabs/MiniGame/minigame_coin_get",
			"MenuPrefabs/MiniGame/minigame_image",
			"MenuPrefabs/MiniGame/minigame_result",
			"MenuPrefabs/MiniGame/minigame_bonus",
			"MenuPrefabs/MiniGame/minigame_continue",
		};

		// ロードデータ サウンド
		public static readonly string[] MiniGameSoundDataNames =
		{
			"Sounds/bgm_minigame",					// minigame_bgm
			"Sounds/se_jyanken",					// minigame_jyanken
			"Sounds/se_jyanken_slow",				// minigame_jyanken_slow
			"Sounds/se_jyanken_win",				// minigame_jyanken_win
			"Sounds/se_jyanken_draw",				// minigame_jyanken_draw
			"Sounds/se_jyanken_lose",				// minigame_jyanken_lose
			"Sounds/voice_jyanken",					// voice_jyanken
			"Sounds/voice_jyanken_2",				// voice_jyanken_2
			"Sounds/voice_jyanken_win",				// voice_jyanken_win
			"Sounds/voice_jyanken_lose",			// voice_jyanken_lose
			"Sounds/voice_jyanken_draw",			// voice_jyanken_draw
			"Sounds/voice_jyanken_draw_2",			// voice_jyanken_draw_2
		};

		// メニュー 背景.
		MenuSprite f_miniGameSpriteBg = null;

		/// <summary>
		/// Every sprite field stays null until _Load has finished loading, which is why only
		/// _UpdateGetCoin, the one method that also runs during PHASE_LOAD, checks for null.
		/// </summary>
		MenuSprite f_miniGameSpriteButton = null;

		MenuSprite f_miniGameSpriteCoinGet = null;

		MenuSprite f_miniGameSpriteImage = null;

		MenuSprite f_miniGameSpriteResult = null;

		MenuSprite f_miniGameSpriteBonus = null;

		MenuSprite f_miniGameSpriteContinue = null;

		/// <summary>
		/// The hands of the current round, set in _GamePlay and _SetComputersChoice and compared in
		/// _GameRendering.
		/// </summary>
		int playersChoice = ROCK;
		int computersChoice = ROCK;
		/// <summary>
		/// Outcome of the latest round; it starts as WIN so the very first round does not use the
		/// after-draw voice.
		/// </summary>
		int result = WIN;
		/// <summary>
		/// Consecutive wins in the current streak, used as the index into SystemData.GameWinPt;
		/// OnStart and a loss reset it to 0, and a value of 0 means the next regular round costs a
		/// bet.
		/// </summary>
		int playTimes = 0;
		/// <summary>
		/// Coins won by the streak, drawn every frame by _UpdateGetCoin and added to GameData only
		/// in _GameLastResult; each win replaces it with that step's payout rather than adding to
		/// it.
		/// </summary>
		int getCoins = 0;

		/// <summary>
		/// Set on the first frame of PHASE_GAME_RETRY so the result buttons are enabled exactly
		/// once, after the half-second wait.
		/// </summary>
		bool f_retryWait = false;

		/// <summary>
		/// Channels returned by the sound player: the BGM channel is stopped when leaving, and the
		/// looping jyanken effect is stopped when a hand is picked.
		/// </summary>
		Sound.Stream.Channel f_miniGameBgmChannel = Sound.Stream.Channel.Error;
		Sound.Effect.Channel f_jyahnkenRoulette = Sound.Effect.Channel.Error;

        /// バックキーフラグ.
        bool f_isBackKey = false;

        /// <summary>
        /// バックキー開始受付.
        /// </summary>
        bool IsBackKeyDecide { get { return (f_isBackKey); } }

        /// <summary>
        /// バックキークリア.
        /// </summary>
        private void ResetBackKey()
        {
            // Called wherever back-key input is disabled, so a press from an earlier visit is not
            // read as a new one the next time _Idle polls IsBackKeyDecide.
            f_isBackKey = false;
        }

        // ================================================================ //
		// タスク処理.
		// ================================================================ //

		// ---------------------------------------------------------------- //
		/// <summary>
		/// 起動時処理.
		/// </summary>
        // ---------------------------------------------------------------- //
        public override void OnAwake()
		{
			// タスク名
			SetName("MiniGame");
			// バックキーグループを設定.
			SetBackKeyGroup(BackKeyGroup.A);

			// バックキーをOFF.
			DisableBackKey(GetBackKeyGroup());
            // バックキークリア.
            ResetBackKey();
		}

		// ---------------------------------------------------------------- //
		/// <summary>
		/// 開始時処理.
		/// </summary>
        // ---------------------------------------------------------------- //
        public override void OnStart()
		{
            // Fades in and starts the session with no streak and no pending coins.
            GlobalData.TaskTransition.FadeIn(Transition.WAIT_TIME_NORMAL, Color.white);
			playTimes = 0;
			getCoins = 0;
		}

		// ---------------------------------------------------------------- //
		/// <summary>
		/// 更新処理.
		/// </summary>
		// ---------------------------------------------------------------- //
		public override void OnUpdate()
		{
			// Exactly one phase handler runs per frame, so a phase set by a handler is handled
			// from the next frame on.
			switch (GetPhase())
			{
				case PHASE_LOAD:
					_Load();
					break;

				case PHASE_IDLE:
					_Idle();
					break;

				case PHASE_COIN_NOT_ENOUGH:
					_CoinNotEnough();
					break;

				case PHASE_GAME_START:
					_GameStart();
					break;

				case PHASE_GAME_PLAY:
					_GamePlay();
					break;

				case PHASE_GAME_RENDERING:
					_GameRendering();
					break;

				case PHASE_GAME_RESULT:
					_GameResult();
					break;

				case PHASE_GAME_RETRY:
					_GameRetry();
					break;

				case PHASE_GAME_LAST_RESULT:
					_GameLastResult();
					break;

				case PHASE_RETURN:
					_Return();
					break;
			}

			// Runs every frame in every phase, so the counter follows getCoins as soon as it
			// changes.
			_UpdateGetCoin();
		}

		// ---------------------------------------------------------------- //
		/// <summary>
		/// 終了処理.
		/// </summary>
        // ---------------------------------------------------------------- //
        public override void OnDestroy()
		{
		}

		/// <summary>
		/// Draws getCoins right-aligned with number_00_1, then counts its decimal digits to find
		/// the slot just past them for the plus sign. For getCoins 123, g goes 123, 12, 1 and c
		/// ends at 3, so slot "4" is shown and given the number_1_plus sprite; for any value under
		/// 10, c stays 1 and slot "2" is used.
		/// </summary>
		private void _UpdateGetCoin()
		{
			if( null == f_miniGameSpriteCoinGet )
			{
				return;
			}

			// getCoins値を =number= に渡して
			// 表示されるスプライト数を返して貰ってます。
			f_miniGameSpriteCoinGet.SetNumberValue( getCoins, MenuSprite.AlignmentType.Right, false, "number_00_1" );
					
			int c = 1;			
			int g = getCoins;
			
			// 桁数を数える.
			while( 10 <= g )
			{
				g /= 10;
				c++;
			}

			// 0, +, 123456.
			f_miniGameSpriteCoinGet.Show( (c+1).ToString(), "number_00_1" );			
			f_miniGameSpriteCoinGet.SetSprite( "number_1_plus", (c+1).ToString(), "number_00_1" );
		}

		private void _Load()
		{
			// Loading spans several frames: frame 0 queues the prefabs and sounds, and later
			// frames poll IsLoading and build the screen once everything is in.
			int frame = GetPhaseTime();

			if( frame == 0 )
			{
				resourceLoader.LoadRsPrefab( MiniGamePrefabDataNames );
				resourceLoader.LoadRsSound( MiniGameSoundDataNames );
			}
			else
			{
				if( resourceLoader.IsLoading() == false )
				{
					// The BGM starts looping only after its sound is loaded; the channel is kept
					// so _Idle and _GameLastResult can stop it.
					f_miniGameBgmChannel = sound.stream.Play(	"Sounds/bgm_minigame", 0.0f, true, 0, 0.5f, 1.0f, 0.0f );

					// メニュー 背景.
					f_miniGameSpriteBg = graphic.AddMenuSprite( typeof( MenuSprite ) );
					f_miniGameSpriteBg.SetData( "MenuPrefabs/MiniGame/minigame_bg" );
					f_miniGameSpriteBg.Show();

					// ボタン
					f_miniGameSpriteButton = graphic.AddMenuSprite( typeof( MenuSprite ) );
					f_miniGameSpriteButton.SetData( "MenuPrefabs/MiniGame/minigame_button" );
                    // The button sprite starts in its inactive look; EnableButton turns its
                    // buttons on, and the hand buttons are turned off again further down.
                    f_miniGameSpriteButton.SetAnimationConditionsOfInteger( "State", ANM_RSP_BUTTON_INACTIVE );
					// ボタン有効にしておく.
                    f_miniGameSpriteButton.EnableButton();
					f_miniGameSpriteButton.Show();

					// 獲得コイン
					f_miniGameSpriteCoinGet = graphic.AddMenuSprite( typeof( MenuSprite ) );
					f_miniGameSpriteCoinGet.SetData( "MenuPrefabs/MiniGame/minigame_coin_get" );
					f_miniGameSpriteCoinGet.Show();

					// コインイメージ
					f_miniGameSpriteImage= graphic.AddMenuSprite( typeof( MenuSprite ) );
					f_miniGameSpriteImage.SetData( "MenuPrefabs/MiniGame/minigame_image" );
					f_miniGameSpriteImage.Show();

					// 勝敗.
					f_miniGameSpriteResult = graphic.AddMenuSprite( typeof( MenuSprite ) );
					f_miniGameSpriteResult.SetData( "MenuPrefabs/MiniGame/minigame_result" );
					f_miniGameSpriteResult.Show();

					// ボーナス.
					f_miniGameSpriteBonus = graphic.AddMenuSprite( typeof( MenuSprite ) );
					f_miniGameSpriteBonus.SetData( "MenuPrefabs/MiniGame/minigame_bonus" );
					// The bonus and continue panels start hidden; _GameRetry and _GameRendering
					// show them when a streak or a result needs them.
					f_miniGameSpriteBonus.Hide();

					// コンティニュー.
					f_miniGameSpriteContinue = graphic.AddMenuSprite( typeof( MenuSprite ) );
					f_miniGameSpriteContinue.SetData( "MenuPrefabs/MiniGame/minigame_continue" );
					f_miniGameSpriteContinue.Hide();

					// The hand buttons stay disabled until _GameStart enables them, so only start
					// and back respond on the menu.
					_SetRockScissorsPaperButtons( false );

					// ボタンSE
					f_miniGameSpriteButton.SetButtonSound( "Sounds/se_cancel", MenuSprite.ButtonStatus.Decided, "button_back" );
					// Gives the result panel's quit button the cancel sound.
					f_miniGameSpriteResult.SetButtonSound( "Sounds/se_cancel", MenuSprite.ButtonStatus.Decided, "button_quit" );
					
					SetPhase( PHASE_IDLE );
				}
			}
		}

		// ---------------------------------------------------------------- //
		/// <summary>
		/// メニュー待ち.
		/// </summary>
		// ---------------------------------------------------------------- //
		private void _Idle()
		{
			// MenuSprite 0:戻る、1：開始.
            // 初回入場時.
			if( GetPhaseTime() == 0 )
			{

				// On the first idle frame the decision sound depends on the balance. With fewer
				// coins than the bet, the general decision sound is cleared, since start then only
				// leads to the shortage popup. button_back is set after the general call so it
				// keeps its cancel sound.
				if( GameData.GetInstance().CoinNum < SystemData.GameBetPt ) 
                {
					f_miniGameSpriteButton.SetButtonSound( string.Empty, MenuSprite.ButtonStatus.Decided );
					f_miniGameSpriteButton.SetButtonSound( "Sounds/se_cancel", MenuSprite.ButtonStatus.Decided, "button_back" );
				}
				else
                {
					f_miniGameSpriteButton.SetButtonSound( "Sounds/se_decision", MenuSprite.ButtonStatus.Decided );
					f_miniGameSpriteButton.SetButtonSound( "Sounds/se_cancel", MenuSprite.ButtonStatus.Decided, "button_back" );
				}

                // バックキー.
                EnableBackKey(GetBackKeyGroup());
			}

			// Leaving by the back button or the back key disables input, starts the fade-out and
			// stops the BGM; _Return then waits for the fade to end.
			if( f_miniGameSpriteButton.IsButtonDecided( "button_back" ) || IsBackKeyDecide)
			{
                // バックキーをOFF.
                DisableBackKey(GetBackKeyGroup());
                // バックキークリア.
                ResetBackKey();

                f_miniGameSpriteButton.DisableButton();
                GlobalData.TaskTransition.FadeOut( Transition.WAIT_TIME_NORMAL, Color.white );
                sound.stream.Stop( f_miniGameBgmChannel, 0.0f, SoundObject.FadeMode.OutStop );
                
				SetPhase( PHASE_RETURN );
			}

			else if( f_miniGameSpriteButton.IsButtonDecided( "button_start" ) )
			{
                // Start is disabled at once so the same press is not handled again while the next
                // phase begins.
                f_miniGameSpriteButton.DisableButton( "button_start" );

                // バックキーをOFF.
                DisableBackKey(GetBackKeyGroup());

				// A start press with fewer coins than SystemData.GameBetPt goes to the shortage
				// popup and charges nothing.
				if( GameData.GetInstance().CoinNum < SystemData.GameBetPt ) {
					SetPhase( PHASE_COIN_NOT_ENOUGH );
				}
				else {
					// The bet is charged only when no streak is running (playTimes 0), and it is
					// saved straight away, before play begins.
					if(playTimes==0){
						GameData.GetInstance().CoinNum -= SystemData.GameBetPt;
						GameData.GetInstance().Save();
						sound.effect.PlayOneShot( "Sounds/se_moneyput" );
					}
					// The looping jyanken sound runs until a hand is picked in _GamePlay, which
					// stops it through this channel.
					f_jyahnkenRoulette = sound.effect.Play(	"Sounds/se_jyanken", 0.0f, true, 0, 1.0f, 1.0f, 0.0f );
					sound.effect.PlayOneShot( "Sounds/voice_jyanken" );
					SetPhase( PHASE_GAME_START );
				}
			}
		}

		// ---------------------------------------------------------------- //
		/// <summary>
		/// コイン不足を知らせるポップ表示.
		/// </summary>
		// ---------------------------------------------------------------- //
		private void _CoinNotEnough()
		{
			// On entering, the popup is shown once while back is hidden and start is disabled, so
			// the popup's OK is the only way on. OK restores both and returns to PHASE_IDLE, whose
			// first frame sets the button sounds again.
			if( GetPhaseTime() == 0 )
			{
				sound.effect.PlayOneShot( "Sounds/se_error" );
				f_miniGameSpriteButton.Hide( "button_back" );
				f_miniGameSpriteButton.DisableButton( "button_start" );
				GlobalData.ShowOkPopup( GlobalData.POPUP_ANM_NOT_ENOUGH, 0 );
			}
			else
			{
				if(GlobalData.PopupOkSprite.IsButtonDecided("button_ok"))
				{
					f_miniGameSpriteButton.Show( "button_back" );
					f_miniGameSpriteButton.EnableButton( "button_start" );
					GlobalData.HideOkPopup();
					SetPhase( PHASE_IDLE );
				}
			}
		}

		// ---------------------------------------------------------------- //
		/// <summary>
		/// ゲーム スタート.
		/// </summary>
		// ---------------------------------------------------------------- //
		private void _GameStart()
		{
			// Frame 0 hides back, disables start and plays the start animation. The hands become
			// pressable only after fps / 2 frames, for example 15 frames at 30 fps.
			int frame = GetPhaseTime();
			if( frame == 0 )
			{
				f_miniGameSpriteButton.Hide( "button_back" );
				f_miniGameSpriteButton.DisableButton( "button_start" );
				f_miniGameSpriteButton.SetAnimationConditionsOfInteger( "State", ANM_RSP_BUTTON_ACTIVE );

				f_miniGameSpriteImage.SetAnimationConditionsOfInteger( "State", ANM_GAME_START );
				f_miniGameSpriteImage.PlayAnimation();
			}

			else if( systemConfig.fps / 2 <= frame )
			{
				_SetRockScissorsPaperButtons( true );	// 掴むボタンを設定.
				SetPhase( PHASE_GAME_PLAY );
			}
		}

		// ---------------------------------------------------------------- //
		/// <summary>
		/// ゲーム処理.
		/// </summary>
		// ---------------------------------------------------------------- //
		private void _GamePlay()
		{
			// プレイヤー
			if( f_miniGameSpriteButton.IsButtonDecided( "button_rock" ) ) 
			{
				// The three hand branches differ only in the hand. Each records the hand, draws
				// the computer's hand, disables the hand buttons, and swaps the looping sound for
				// the slow one. It then picks the voice by the previous round's result and moves
				// to PHASE_GAME_RENDERING.
				f_miniGameSpriteButton.SetAnimationConditionsOfInteger( "State", ANM_RSP_BUTTON_ROCK );
				playersChoice = ROCK;
				// Called while still in PHASE_GAME_PLAY because it seeds from this phase's frame
				// count and starts the hand animation that _GameRendering waits on.
				_SetComputersChoice();
				_SetRockScissorsPaperButtons( false ); // 掴むボタンを設定.
				sound.effect.Stop( f_jyahnkenRoulette , 0.0f, SoundObject.FadeMode.OutStop );
				sound.effect.PlayOneShot( "Sounds/se_jyanken_slow" );
				// result still holds the previous round here, so a round replayed after a draw
				// uses the draw voice.
				if(result==DRAW){
					sound.effect.PlayOneShot( "Sounds/voice_jyanken_draw_2" );
				}else{
					sound.effect.PlayOneShot( "Sounds/voice_jyanken_2" );
				}
				SetPhase( PHASE_GAME_RENDERING );
			}

			else if( f_miniGameSpriteButton.IsButtonDecided( "button_scissors" ) ) 
			{
				f_miniGameSpriteButton.SetAnimationConditionsOfInteger( "State", ANM_RSP_BUTTON_SCISSORS );
				playersChoice = SCISSORS;
				_SetComputersChoice();
				_SetRockScissorsPaperButtons( false ); // 掴むボタンを設定.
				sound.effect.Stop( f_jyahnkenRoulette , 0.0f, SoundObject.FadeMode.OutStop );
				sound.effect.PlayOneShot( "Sounds/se_jyanken_slow" );
				if(result==DRAW){
					sound.effect.PlayOneShot( "Sounds/voice_jyanken_draw_2" );
				}else{
					sound.effect.PlayOneShot( "Sounds/voice_jyanken_2" );
				}
				SetPhase( PHASE_GAME_RENDERING );
			}

			else if( f_miniGameSpriteButton.IsButtonDecided( "button_paper" ) ) 
			{
				f_miniGameSpriteButton.SetAnimationConditionsOfInteger( "State", ANM_RSP_BUTTON_PAPER );
				playersChoice = PAPER;
				_SetComputersChoice();
				_SetRockScissorsPaperButtons( false );	// 掴むボタンを設定.
				sound.effect.Stop( f_jyahnkenRoulette , 0.0f, SoundObject.FadeMode.OutStop );
				sound.effect.PlayOneShot( "Sounds/se_jyanken_slow" );
				if(result==DRAW){
					sound.effect.PlayOneShot( "Sounds/voice_jyanken_draw_2" );
				}else{
					sound.effect.PlayOneShot( "Sounds/voice_jyanken_2" );
				}
				SetPhase( PHASE_GAME_RENDERING );
			}
		}

		/// <summary>
		/// Sets the two continue-panel flags as opposites: true selects the bonus text and false
		/// the normal text; _HideContinueText clears both.
		/// </summary>
		private void _SetContinueText( bool bonus ) {
			f_miniGameSpriteContinue.SetAnimationConditionsOfBool ("Bonus", bonus);
			f_miniGameSpriteContinue.SetAnimationConditionsOfBool ("Normal", (!bonus));
		}

		private void _HideContinueText() {
			f_miniGameSpriteContinue.SetAnimationConditionsOfBool ("Bonus", false);
			f_miniGameSpriteContinue.SetAnimationConditionsOfBool ("Normal", false);
		}

		// ---------------------------------------------------------------- //
		/// <summary>
		/// 演出.
		/// </summary>
		// ---------------------------------------------------------------- //
		private void _GameRendering()
		{
			// Waits for the computer's hand animation started in _SetComputersChoice, then shows
			// the result and continue panels and decides the round.
			if( f_miniGameSpriteImage.IsAnimating() )
			{
				return;
			}
			f_miniGameSpriteResult.Show();
			f_miniGameSpriteContinue.Show();
			result = _GetWinLose();
			switch(result) {
				case WIN:
					f_miniGameSpriteResult.SetAnimationConditionsOfInteger( "State", ANM_RESULT_WIN );
					f_miniGameSpriteImage.PlayAnimation();
					
					_SetContinueText( true );
					// getCoins takes the payout for the current step, and then playTimes advances.
					// For example, a win at playTimes 0 gives GameWinPt[0] and sets playTimes to
					// 1. The continue panel then offers GameWinPt[1], or repeats getCoins when the
					// table has no further step.
					getCoins = SystemData.GameWinPt[playTimes];

					// 次の勝利回数を取得.
					playTimes++;					
					int w = getCoins;
					if( playTimes < SystemData.GameWinPt.Length ) 
                    {
						w = SystemData.GameWinPt[playTimes];
					}
					// 続けるならこんだけゲットかな...ボーナス値につける.
					f_miniGameSpriteContinue.SetNumberValue(w,MenuSprite.AlignmentType.Center,false,"number_00_2","continue_bonus");
					sound.effect.PlayOneShot( "Sounds/se_jyanken_win" );
					sound.effect.PlayOneShot( "Sounds/voice_jyanken_win" );
					break;
				case DRAW:
					f_miniGameSpriteResult.SetAnimationConditionsOfInteger( "State", ANM_RESULT_DRAW );
					// A draw changes neither getCoins nor playTimes; during a streak the panel
					// offers the payout at the current step, and before any win it shows the
					// normal text.
					if(playTimes>0){
						_SetContinueText( true );
						int m = SystemData.GameWinPt[playTimes];
						f_miniGameSpriteContinue.SetNumberValue(m,MenuSprite.AlignmentType.Center,false,"number_00_2","continue_bonus");
					}else{
						_SetContinueText( false );
					}
					sound.effect.PlayOneShot( "Sounds/se_jyanken_draw" );
					break;
				case LOSE:
					f_miniGameSpriteResult.SetAnimationConditionsOfInteger( "State", ANM_RESULT_LOSE );
					f_miniGameSpriteImage.PlayAnimation();
					_SetContinueText( false );
					// A loss drops the pending coins and ends the streak, so the next round
					// charges the bet again.
					getCoins = 0;
					playTimes = 0;
					sound.effect.PlayOneShot( "Sounds/se_jyanken_lose" );
					sound.effect.PlayOneShot( "Sounds/voice_jyanken_lose" );
					break;
			}
			SetPhase( PHASE_GAME_RESULT );
		}

		// ---------------------------------------------------------------- //
		/// <summary>
		/// 結果表示(勝利、引き分け，敗北)
		/// </summary>
		// ---------------------------------------------------------------- //
		private void _GameResult()
		{
			// 続行回数固定
			if( playTimes >=SystemData.GameInARowMax ) {
				// Once the streak reaches SystemData.GameInARowMax wins, no continue choice is
				// offered and play goes straight to the payout popup.
				f_miniGameSpriteResult.Hide();
				f_miniGameSpriteContinue.Hide();
				SetPhase( PHASE_GAME_LAST_RESULT );
				return;
			}
			
			// These calls run on every frame of the phase until IsAnimating reports false; only
			// then does the handling below run.
			f_miniGameSpriteResult.SetAnimationConditionsOfBool( "Bonus",  true, "result_continue" );
			f_miniGameSpriteResult.PlayAnimation( null, true, "result_continue" );
			if( f_miniGameSpriteResult.IsAnimating() )
			{
				return;
			}

			// With no streak left, the bonus banner shown in an earlier round is switched off.
			if(playTimes==0 && f_miniGameSpriteBonus.IsShown()){
				f_miniGameSpriteBonus.SetAnimationConditionsOfBool( "Active", false );
			}
			f_miniGameSpriteButton.SetAnimationConditionsOfInteger( "State", ANM_RSP_BUTTON_INACTIVE );			

			// ボタン無効に.
			f_miniGameSpriteResult.DisableButton();

			// The result buttons are left disabled; _GameRetry enables them after its wait.
			SetPhase( PHASE_GAME_RETRY );

		}

		// ---------------------------------------------------------------- //
		/// <summary>
		/// やり直し処理.
		/// </summary>
		// ---------------------------------------------------------------- //
		private void _GameRetry()
		{
			int frame = GetPhaseTime();

			// _GameRetry waits fps / 2 frames before the result buttons react, and f_retryWait
			// makes the enable happen only on the first frame after that wait.
			if( frame == 0 )
			{
				f_retryWait = true;
			}
			if( frame < systemConfig.fps / 2 )
			{
				return;
			}
			if( f_retryWait )
			{
				f_miniGameSpriteResult.EnableButton();
				f_retryWait = false;
			}

			if( f_miniGameSpriteResult.IsButtonDecided( "button_continue" ) ) 
			{
				f_miniGameSpriteResult.Hide();

				f_miniGameSpriteResult.DisableButton( "button_continue" );
				f_miniGameSpriteResult.DisableButton( "button_quit" );
				_HideContinueText();

				// With a streak running, the next round is free. The banner shows the round number
				// and the payout GameWinPt[playTimes] for winning it, and is marked Last when one
				// more win reaches GameInARowMax. For example, with a maximum of 5 and playTimes 4
				// the next round is the last.
				if( 0 < playTimes ) 
                {
					f_miniGameSpriteBonus.Show();
					f_miniGameSpriteBonus.SetAnimationConditionsOfBool( "Active",  true );

					if( playTimes + 1 >= SystemData.GameInARowMax ) 
                    {
						f_miniGameSpriteBonus.SetAnimationConditionsOfBool( "Last",  true, "round" );
					}
					else 
                    {
						f_miniGameSpriteBonus.SetAnimationConditionsOfBool( "Last",  false, "round" );
						f_miniGameSpriteBonus.SetNumberValue( playTimes, MenuSprite.AlignmentType.Right, false, "number_00_2","round_normal" );
					}

					// A draw during a streak plays only the draw voice, while a win also plays the
					// coin sound and the start voice.
					if(result==DRAW){
						sound.effect.PlayOneShot( "Sounds/voice_jyanken_draw" );
					}else{
						sound.effect.PlayOneShot( "Sounds/se_moneyput" );
						sound.effect.PlayOneShot( "Sounds/voice_jyanken" );
					}
					int w = SystemData.GameWinPt[playTimes];
					f_miniGameSpriteBonus.SetNumberValue( w, MenuSprite.AlignmentType.Right, false, "number_00_3","coin" );
					
					f_jyahnkenRoulette = sound.effect.Play(	"Sounds/se_jyanken", 0.0f, true, 0, 1.0f, 1.0f, 0.0f );					
					SetPhase( PHASE_GAME_START );
				}
				else {
					// Without a streak, a draw replays for free, but after a loss a new bet is
					// needed, and a short balance leads to the shortage popup instead.
					if(result==DRAW){
						f_jyahnkenRoulette = sound.effect.Play(	"Sounds/se_jyanken", 0.0f, true, 0, 1.0f, 1.0f, 0.0f );
						sound.effect.PlayOneShot( "Sounds/voice_jyanken_draw" );
						SetPhase( PHASE_GAME_START );
					}else{
						if( GameData.GetInstance().CoinNum < SystemData.GameBetPt ) {
							SetPhase( PHASE_COIN_NOT_ENOUGH );
						}
						else {
						// The bet is taken and saved before the round starts, as for the first
						// play from the menu.
						GameData.GetInstance().CoinNum -= SystemData.GameBetPt;
						GameData.GetInstance().Save();
					
						f_jyahnkenRoulette = sound.effect.Play(	"Sounds/se_jyanken", 0.0f, true, 0, 1.0f, 1.0f, 0.0f );
						sound.effect.PlayOneShot( "Sounds/se_moneyput" );
						sound.effect.PlayOneShot( "Sounds/voice_jyanken" );
						SetPhase( PHASE_GAME_START );
						}
					}
				}
			}

			else if( f_miniGameSpriteResult.IsButtonDecided( "button_quit" ) ) 
			{
				// Quitting disables both result buttons, plays the close animation and goes to the
				// payout with whatever getCoins holds, which is 0 after a loss.
				f_miniGameSpriteResult.DisableButton( "button_continue" );
				f_miniGameSpriteResult.DisableButton( "button_quit" );
				f_miniGameSpriteResult.SetAnimationConditionsOfInteger( "State",  ANM_RESULT_CLOSE );
				f_miniGameSpriteResult.PlayAnimation( null, true );
				_HideContinueText();
				SetPhase( PHASE_GAME_LAST_RESULT );
			}
		}

		// ---------------------------------------------------------------- //
		/// <summary>
		/// 最終獲得コイン表示.
		/// </summary>
		// ---------------------------------------------------------------- //
		private void _GameLastResult()
		{
			if( GetPhaseTime() == 0 ) {
				// Frame 0 shows the payout popup with getCoins and plays the money sound only for
				// a positive amount.
				GlobalData.ShowOkPopup( GlobalData.POPUP_ANM_GET_COIN, getCoins );
				if(0<getCoins){
					sound.effect.PlayOneShot( "Sounds/se_money");
				}
			}
			else if( GlobalData.PopupOkSprite.IsButtonDecided( "button_ok" ) ) {
				// Coins are added to GameData only when OK is pressed; getCoins is then cleared
				// and the new balance saved before fading out.
				GameData.GetInstance().CoinNum += getCoins;
				getCoins = 0;
				GameData.GetInstance().Save();
				GlobalData.HideOkPopup();
				GlobalData.TaskTransition.FadeOut( Transition.WAIT_TIME_NORMAL, Color.white );
                sound.stream.Stop( f_miniGameBgmChannel, 0.0f, SoundObject.FadeMode.OutStop );
                
				SetPhase( PHASE_RETURN );
			}
		}

		private void _Return()
		{
			// Waits for the fade started by _Idle or _GameLastResult to finish, then unloads the
			// sounds loaded in _Load and ends the task with EXIT_CODE_RETURN.
			if( false == GlobalData.TaskTransition.IsPlaying() )
			{
				resourceLoader.UnloadRsSound( MiniGameSoundDataNames );
				Exit( EXIT_CODE_RETURN );
			}
		}

		// ================================================================ //
		// 補助実装.
		// ================================================================ //

		// ---------------------------------------------------------------- //
		/// <summary>
		/// コンピュータの出方を決める.
		/// </summary>
		// ---------------------------------------------------------------- //
		private void _SetComputersChoice()
		{
			// The seed is the number of frames spent in PHASE_GAME_PLAY, so the computer's hand
			// depends on how long the player took to choose.
			int seed = GetPhaseTime();
			Random.SetSeed( seed );

			// The value is expected to be 1 to 3; a value outside ROCK to PAPER is only reported
			// through DebugError, and none of the switch cases below then match, so no hand
			// animation starts.
			computersChoice = Random.NextInt( 4, 1 );

			if( ROCK > computersChoice || PAPER < computersChoice )
			{
				this.DebugError( "ILLEGAL computersChoice." );
			}

			switch( computersChoice )
			{
				case ROCK:
					f_miniGameSpriteImage.SetAnimationConditionsOfInteger( "State", ANM_GAME_ROCK );
					f_miniGameSpriteImage.PlayAnimation( null, true );
					break;

				case SCISSORS:
					f_miniGameSpriteImage.SetAnimationConditionsOfInteger( "State", ANM_GAME_SCISSORS );
					f_miniGameSpriteImage.PlayAnimation( null, true );
					break;

				case PAPER:
					f_miniGameSpriteImage.SetAnimationConditionsOfInteger( "State", ANM_GAME_PAPER );
					f_miniGameSpriteImage.PlayAnimation( null, true );
					break;
			}
		}

		// ---------------------------------------------------------------- //
		/// <summary>
		/// 勝負判定.
		/// </summary>
		/// <returns>判定 0:win 1:draw 2:lose</returns>
		// ---------------------------------------------------------------- //
		private int _GetWinLose()
		{
			// Equal hands are a draw; otherwise each hand beats exactly one other: rock beats
			// scissors, scissors beats paper, paper beats rock. For example, player SCISSORS
			// against computer ROCK is not PAPER, so the result is LOSE.
			if( ROCK > playersChoice || PAPER < playersChoice )
			{
				this.DebugError( "ILLEGAL playersChoice." );
			}

			int result = DRAW;	// causes : playersChoice == computersChoice.

			if( playersChoice == computersChoice )
			{
				return( result );
			}

			switch( playersChoice )
			{
				case ROCK:			result = ( computersChoice == SCISSORS ) ? WIN : LOSE;		break;
				case SCISSORS:		result = ( computersChoice == PAPER ) ? WIN : LOSE;			break;
				case PAPER:			result = ( computersChoice == ROCK ) ? WIN : LOSE;			break;
			}

			return( result );
		}

		// ---------------------------------------------------------------- //
		/// <summary>
		/// グー，チョキ，パーボタン処理.
		/// </summary>
		/// <param name="active">有効フラグ(true:有効, false:無効)</param>
		// ---------------------------------------------------------------- //
		private void _SetRockScissorsPaperButtons( bool active )
		{
			// Enables or disables the three hand buttons together; start and back are left as they
			// are.
			if( active )
			{
				f_miniGameSpriteButton.EnableButton( "button_rock" );
				f_miniGameSpriteButton.EnableButton( "button_scissors" );
				f_miniGameSpriteButton.EnableButton( "button_paper" );
			}
			else
			{
				f_miniGameSpriteButton.DisableButton( "button_rock" );
				f_miniGameSpriteButton.DisableButton( "button_scissors" );
				f_miniGameSpriteButton.DisableButton( "button_paper" );
			}
		}

        /// <summary>
        /// バックキー受付時.
        /// </summary>
        protected override void OnBackKey()
        {
            // The cancel sound plays only on the first press. The flag then stays set until
            // ResetBackKey, so repeated presses before _Idle reads it count as one.
            if (f_isBackKey == false)
            {
                sound.effect.PlayOneShot("Sounds/se_cancel");
            }
            f_isBackKey = true;
        }

    }


}
