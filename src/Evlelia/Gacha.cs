/*
 * Runs the gacha screen as a Task: OnUpdate calls one handler per frame according to the current
 * Phase, and each handler moves on through SetPhase, often using phase time 0 for one-time setup.
 * A pull takes the next card ID from the saved shuffled card box and charges coins. It then plays
 * the machine animation, shows the card and marks it new or read, and a duplicate pays back coins
 * before the screen returns to idle. When coins run short, a rewarded video may be offered, and
 * the ad callbacks registered in OnStart feed back into the phases. OnBackKey latches the back key
 * into a flag that the idle phases read and clear.
 */
using UnityEngine;

namespace Evlelia
{
	/// <summary>
	/// ガチャ［Task］
	/// </summary>
	public class Gacha:Task
	{	
		/// <summary>
		/// Phases of the screen; OnUpdate maps each value to one handler, and the handlers treat
		/// phase time 0 as their first frame.
		/// </summary>
		private enum Phase
		{
			PHASE_LOAD,				//!< 初期ロード
			PHASE_IDLE_GACHA,		//!< ガチャ入力待ち
			PHASE_NOT_ENOUGH_COIN,	//!< コイン不足時
			PHASE_GACHA_START,		//!< ガチャ起動
			PHASE_GACHA_PLAY,		//!< ガチャ実行
			PHASE_CARD_COMPLETED,	//!< 一周完了時
			PHASE_GET_CARD,			//!< カード獲得
			PHASE_GET_COIN,			//!< 既読カード獲得
			PHASE_IDLE_CARD,		//!< カード待ち
			PHASE_IDLE_MOVIE,		//!< 動画確認
			PHASE_PLAY_MOVIE,		//!< 動画再生
			PHASE_END_MOVIE,		//!< 動画終了時
			PHASE_RETURN,			//!< ふたたび
		}
		/// <summary>
		/// Passed to Exit once the fade-out in the RETURN phase has finished.
		/// </summary>
		public const int EXIT_CODE_RETURN	= 1;	//!< ふたたびのExitコード

		/// <summary>
		/// Values for the machine animator's integer "State" parameter. IDLE resets the machine
		/// after a card is shown and LAST plays the first-completion animation. Ordinary pulls
		/// write the card's Reality value into the same parameter.
		/// </summary>
		private const int ANM_GACHA_IDLE	= 0;
		private const int ANM_GACHA_RANK_1	= 1;
		private const int ANM_GACHA_RANK_2	= 2;
		private const int ANM_GACHA_RANK_3	= 3;
		private const int ANM_GACHA_RANK_4	= 4;
		private const int ANM_GACHA_RANK_5	= 5;
		private const int ANM_GACHA_RANK_6	= 6;
		private const int ANM_GACHA_LAST	= 7;

		/// <summary>
		/// Frames for the white fade-out after the first completion and for the fade-in in
		/// _GetNeta.
		/// </summary>
		private const int COMPLETE_FADE_FRAME= 30;				// 完了時のフェードフレーム

		private MenuSprite		f_bgSprite;
		private MenuSprite		f_buttonSprite;
		private MenuSprite		f_machineSprite;
		private MenuSprite		f_completedSprite;	// 全カード獲得時の演出
		
		private Sound.Stream.Channel f_bgmChannel = Sound.Stream.Channel.Error;// 全カード獲得時のBGMストリームチャネル値

		/// <summary>
		/// Set by the rewarded-video callback when the reward is granted. _EndMovie reads it to
		/// decide whether to show the coin popup, then clears it.
		/// </summary>
		private bool f_isGetReward;
		/// <summary>
		/// True only for the pull that completes the box for the first time. It routes _GachaPlay
		/// to the completion phase and makes _GetNeta restart the BGM that _GachaStart stopped.
		/// </summary>
		private bool f_firstCompleted;	// 一巡完了できた場合はTrue

		// プレハブ
		public static readonly string[] GachaPrefabDataNames = {
			"MenuPrefabs/Gacha/gacha_bg",
			"MenuPrefabs/Gacha/gacha_button",
			"MenuPrefabs/Gacha/gacha_machine",
			"MenuPrefabs/Gacha/gacha_effect_last",
		};

		// サウンド
		public static readonly string[] GachaSoundDataNames = {
			"Sounds/bgm_common","Sounds/se_gacha_turn","Sounds/se_gacha_out","Sounds/se_gacha_capsule","Sounds/se_gacha_new","Sounds/se_gacha_same", "Sounds/Jingle_complete"
		};

		/// <summary>
		/// Latched by OnBackKey and consumed by the idle phases; it stays true until ResetBackKey,
		/// so one press is acted on once.
		/// </summary>
		private bool f_isBackKey = false;
		private bool IsBackKeyDecide{ get{ return f_isBackKey; } }
		private void ResetBackKey(){ f_isBackKey = false; }

		/// <summary>
		/// ［Task］Awake処理ハンドラ
		/// </summary>
		public override void OnAwake()
		{	
			// 自分自身の基本設定
			SetName("Gacha");

			// タスク自身のバックキーグループの指定
			SetBackKeyGroup(Task.BackKeyGroup.A);

			// バックキー無効
			Task.DisableBackKey(GetBackKeyGroup());
			// The screen starts with the back key disabled and the flag cleared; _IdleGacha
			// enables it on its first frame after loading.
			ResetBackKey();
		}		

		/// <summary>
		/// ［Task］開始処理ハンドラ
		/// </summary>
		public override void OnStart()
		{	
			// シーン開始 フェードイン
			GlobalData.TaskTransition.FadeIn(Transition.WAIT_TIME_NORMAL, Color.white);
			// These callbacks let the ad manager drive the movie phases: "watched" adds coins and
			// "closed" jumps to END_MOVIE.
			GlobalData.TaskAdMobManager.SetCallBackRewarded(AdMobManager.AdType.RewardBasedVideo, hasRewardBasedVideoWatched);
			GlobalData.TaskAdMobManager.SetCallBackClosed(AdMobManager.AdType.RewardBasedVideo, hasRewardBasedVideoClosed);
		}
		
		/// <summary>
		/// ［Task］更新処理ハンドラ
		/// </summary>
		public override void OnUpdate()
		{
			// One handler runs per frame, chosen by the current phase; the card image update below
			// runs every frame whatever the phase.
			switch(GetPhase()){
				case (int)Phase.PHASE_LOAD: 			_Load(); 			break;
				case (int)Phase.PHASE_IDLE_GACHA: 		_IdleGacha(); 		break;
				case (int)Phase.PHASE_NOT_ENOUGH_COIN: 	_NotEnoughCoin(); 	break;

				case (int)Phase.PHASE_GACHA_START: 		_GachaStart(); 	   	break;
				case (int)Phase.PHASE_GACHA_PLAY: 		_GachaPlay(); 	   	break;
				case (int)Phase.PHASE_CARD_COMPLETED: 	_CardCompleted();  	break;
				case (int)Phase.PHASE_GET_CARD: 		_GetNeta(); 		break;
				case (int)Phase.PHASE_GET_COIN: 		_GetCoin(); 		break;
				case (int)Phase.PHASE_IDLE_CARD: 		_IdleNeta(); 		break;
				case (int)Phase.PHASE_IDLE_MOVIE: 		_IdleMovie(); 		break;
				case (int)Phase.PHASE_PLAY_MOVIE: 		_PlayMovie(); 		break;
				case (int)Phase.PHASE_END_MOVIE: 		_EndMovie(); 		break;

				case (int)Phase.PHASE_RETURN: 			_Return(); 			break;
			}

			// カード画像を更新する
			GlobalData.UpdateCard();
		}
		
      	/// <summary>
      	/// ［Task］消去処理ハンドラ
      	/// </summary>
      	public override void OnDestroy()
		{
		}

		//--------------------------------------------------
		// フェーズ更新
		//--------------------------------------------------
		// 初期ロード
		private void _Load()
		{
			// Frame 0 queues the prefab and sound loads. Every later frame polls the loader and
			// builds the sprites only after loading has finished.
			switch(GetPhaseTime()){
				case 0: 
					resourceLoader.LoadRsPrefab(GachaPrefabDataNames);	
					resourceLoader.LoadRsSound(GachaSoundDataNames);
					break;
				default:
					if(!resourceLoader.IsLoading()){

						// 背景生成
						f_bgSprite = graphic.AddMenuSprite(typeof(MenuSprite), null);
						f_bgSprite.SetData("MenuPrefabs/Gacha/gacha_bg");

						// ボタン仕掛け生成
						f_buttonSprite = graphic.AddMenuSprite(typeof(MenuSprite), null);
						f_buttonSprite.SetData("MenuPrefabs/Gacha/gacha_button");

						// ガチャ機械本体生成
						f_machineSprite = graphic.AddMenuSprite(typeof(MenuSprite), null);
						f_machineSprite.SetData("MenuPrefabs/Gacha/gacha_machine");

						// 全カード獲得時の演出
						f_completedSprite = graphic.AddMenuSprite(typeof(MenuSprite), null);
						f_completedSprite.SetData("MenuPrefabs/Gacha/gacha_effect_last");
						// The completion effect stays hidden until _GachaStart shows it on the
						// first completion, and _IdleNeta hides it again when the card is closed.
						f_completedSprite.Hide();
						
						// ボタン音設定
						f_buttonSprite.SetButtonSound("Sounds/se_cancel",MenuSprite.ButtonStatus.Decided,"button_back");

						// ガチャ側で効果音再生
						f_buttonSprite.SetButtonSound(string.Empty,MenuSprite.ButtonStatus.Decided,"button_start");
						f_buttonSprite.SetButtonSound(string.Empty,MenuSprite.ButtonStatus.Canceled,"button_start");

						SetPhase((int)Phase.PHASE_IDLE_GACHA);
					}
					break;
			}
		}

		// Gacha待ち受け
		private void _IdleGacha()
		{
			// The back key is enabled on the first frame of each visit to this phase, because
			// every exit path below disables it.
			if(GetPhaseTime() == 0){ 
				Task.EnableBackKey(GetBackKeyGroup());
			}

			// 戻る
			if(f_buttonSprite.IsButtonDecided("button_back") || IsBackKeyDecide){
				// Back is checked before start, so it wins when both register in the same frame.
				// It disables input, clears the latch and starts the fade-out that RETURN waits
				// on.
				f_buttonSprite.DisableButton();
				Task.DisableBackKey(GetBackKeyGroup());
				ResetBackKey();
				GlobalData.TaskTransition.FadeOut(Transition.WAIT_TIME_NORMAL, Color.white);
				SetPhase((int)Phase.PHASE_RETURN);
			}
			// ガチャ起動
			else if(f_buttonSprite.IsButtonDecided("button_start")){
				// The button stays hidden during the pull and is restored by whichever phase
				// returns to IDLE_GACHA.
				f_buttonSprite.DisableButton();
				f_buttonSprite.Hide();
				Task.DisableBackKey(GetBackKeyGroup());
				SetPhase((int)Phase.PHASE_GACHA_START);
			}
		}

		// ネタ数不足時
		private void _NotEnoughCoin()
		{
			switch(GetPhaseTime()){
				case 0: 
					sound.effect.PlayOneShot("Sounds/se_error", 0);
					break;
				default:
					// OK押下
					if(GlobalData.PopupOkSprite.IsButtonDecided("button_ok")){
						// The movie offer is made only when a reward video is both marked prepared
						// and reported loaded. On that path the OK popup stays up, because
						// IDLE_MOVIE hides it itself.
						if(GlobalData.RewardVideoPreparation && GlobalData.TaskAdMobManager.IsLoadedRewardBasedVideo()){
							SetPhase((int)Phase.PHASE_IDLE_MOVIE);
						}
						else{
							GlobalData.HideOkPopup();
							f_buttonSprite.EnableButton();
							f_buttonSprite.Show();
							SetPhase((int)Phase.PHASE_IDLE_GACHA);
						}
					}
					break;
			}
		}
		
		/// <summary>
		/// ガチャ起動時
		/// </summary>
		private void _GachaStart()
		{
			// ガチャ仕込みを最後まで使った場合。再シャッフルする
			if(GameData.GetInstance().CardBoxCurrentIndex >= GameData.GetInstance().CardBoxArray.Length)
			{
				GameData.GetInstance().ShuffleCardBox();
			}
			// The card is read before the coin check, but the index only advances after payment,
			// so a failed pull leaves the same card waiting. After a reshuffle the index is 0: for
			// example, a box of 50 entries at index 50 is reshuffled and entry 0 is picked.
			GlobalData.SelectCardId = GameData.GetInstance().CardBoxArray[GameData.GetInstance().CardBoxCurrentIndex];

			// 保有ネタ数が足りない場合
			if( (GameData.GetInstance().CoinNum - SystemData.GachaNeedPt) < 0)
			{
				GlobalData.ShowOkPopup((int)GlobalData.OKPopupType.GachaNotEnoughNeta);
				SetPhase((int)Phase.PHASE_NOT_ENOUGH_COIN);
			}
			else
			{
				// CoinNum's setter clamps to the range 0 to PtMax; the check above already keeps
				// the result from going negative.
				GameData.GetInstance().CoinNum -= SystemData.GachaNeedPt;
				sound.effect.PlayOneShot("Sounds/se_moneyput", 0);

				// ガチャの次に出るカードIDをガチャセーブデータに保存
				GameData.GetInstance().CardBoxCurrentIndex++;

				// 最後のカードかどうかを見る
				if(GlobalData.IsThisLastCard())
				{
					// 一周目｜完全初回
					if(!GameData.GetInstance().CardCompleted)
					{
						// 全カード獲得演出イベント
						f_completedSprite.Show();
						f_completedSprite.PlayAnimation("effect_all",true);

						// CardCompleted is saved right here, so a later pull will not replay the
						// first-completion effect even if the app stops before the card is shown.
						GameData.GetInstance().CardCompleted = true;
						f_firstCompleted = true;
						f_machineSprite.SetAnimationConditionsOfInteger("State", ANM_GACHA_LAST);

						// The main BGM is stopped so the completion jingle plays alone; _GetNeta
						// restarts it.
						sound.stream.Stop(Main.BgmChannel, 0, SoundObject.FadeMode.OutStop);
						sound.effect.PlayOneShot("Sounds/Jingle_complete", 0);

						// 下界の通知を取り消し
						GlobalData.CancelNotification();
						// This save also stores the advanced index and the coin deduction;
						// ordinary pulls rely on the save in _GetNeta instead.
						GameData.GetInstance().Save();
					}
					// 二周目以降｜達成以前
					else
					{
						f_firstCompleted = false;
						// The card's Reality value selects the machine animation, so pulls after
						// the first completion animate like an ordinary pull.
						f_machineSprite.SetAnimationConditionsOfInteger("State", GlobalData.CardDataList[GlobalData.SelectCardId].Reality);	
						f_machineSprite.PlayAnimation();
					}
				}
				else
				{
					f_firstCompleted = false;
					f_machineSprite.SetAnimationConditionsOfInteger("State", GlobalData.CardDataList[GlobalData.SelectCardId].Reality);	
					f_machineSprite.PlayAnimation();
				}

				// ガチャの回転SE
				sound.effect.PlayOneShot("Sounds/se_gacha_turn", 0);

				SetPhase((int)Phase.PHASE_GACHA_PLAY);
				this.DebugPrint("CardBoxCurrentIndex/CardBoxArray::"+GameData.GetInstance().CardBoxCurrentIndex + "/"+ GameData.GetInstance().CardBoxArray.Length);
			}
		}
		/// <summary>
		/// ガチャ実行時
		/// </summary>
		private void _GachaPlay()
		{
			// The default is to show the card; only the first completion detours through
			// CARD_COMPLETED.
			int nextPhase = (int)Phase.PHASE_GET_CARD;

			// ガチャ排出音
			int one_shot_time = 1 * systemConfig.fps;	// 排出音を鳴らすタイミング：1秒後
			// Sounds fire on exact frame matches of phase time: at 30 fps, the out sound plays at
			// frame 30 and the capsule sound at frame 60.
			if(one_shot_time == GetPhaseTime()){
				sound.effect.PlayOneShot("Sounds/se_gacha_out", 0);
			}

			// カプセル音
			one_shot_time = 2 * systemConfig.fps;	// 演出音を鳴らすタイミング：2秒後
			if(one_shot_time == GetPhaseTime()){
				sound.effect.PlayOneShot("Sounds/se_gacha_capsule", 0);
			}

			// The phase advances when the machine animation stops, not when the sounds finish, so
			// a short animation can leave before the capsule sound's frame.
			if(!f_machineSprite.IsAnimating())
			{
				if(f_firstCompleted)
				{
					// 全カード獲得時は画面を白くフェードアウトする
					GlobalData.TaskTransition.FadeOut(COMPLETE_FADE_FRAME, Color.white);
					nextPhase = (int)Phase.PHASE_CARD_COMPLETED;
				}
				SetPhase(nextPhase);
			}
		}

		/// <summary>
		/// 全一周達成演出中
		/// </summary>
		private void _CardCompleted()
		{
			// 演出全体終了待ち
			if(GetPhaseTime() == 60)
			{
				// カード獲得フェーズへ
				SetPhase((int)Phase.PHASE_GET_CARD);
			}
		}

		/// <summary>
		/// 新規入手カード表示
		/// </summary>
		private void _GetNeta()
		{
			// _GetNeta does all its work in one frame and then moves to IDLE_CARD. The fade-in
			// undoes the white fade-out of the completion path and is also called on ordinary
			// pulls.
			GlobalData.TaskTransition.FadeIn(COMPLETE_FADE_FRAME, Color.white);
			GlobalData.ShowCard();

			// 新規獲得？
			if(GameData.GetInstance().CardStateArray[GlobalData.SelectCardId]== (byte)GlobalData.CardState.NONE )
			{
				// NEW
				sound.effect.PlayOneShot("Sounds/se_gacha_new", 0);
				GlobalData.Card.Show("collection_new");
				// NONE becomes UNREAD. Any other state, including UNREAD, becomes READ in the else
				// branch, and _IdleNeta treats READ as a duplicate that pays coins.
				GameData.GetInstance().CardStateArray[GlobalData.SelectCardId] = (byte)GlobalData.CardState.UNREAD;

				// 全カードの一巡チャレンジを達成できた場合は、BGMを再開する
				if(f_firstCompleted == true)
				{
					f_firstCompleted = true;
					// Restarts the BGM stopped in _GachaStart and stores the new channel in
					// Main.BgmChannel, so later stops target it.
					Main.BgmChannel = sound.stream.Play("Sounds/bgm_common", 1.0f, true, 0, 0.5f, 1.0f);
				}
			}
			else
			{
				// DUPLICATE
				sound.effect.PlayOneShot("Sounds/se_gacha_same", 0);
				GlobalData.Card.Hide("collection_new");
				GameData.GetInstance().CardStateArray[GlobalData.SelectCardId] = (byte)GlobalData.CardState.READ;
			}

			// カード獲得回数の加算
			GameData.GetInstance().AddCardGetCount( GlobalData.SelectCardId );

			// バック操作まで
			GlobalData.Card.EnableButton();
			GlobalData.Card.Hide("button_arrow_l");
			GlobalData.Card.Hide("button_arrow_r");
			
			// 下部の機械演出と見た目合わせ
			f_machineSprite.SetAnimationConditionsOfInteger("State", ANM_GACHA_IDLE);
			// Returns the machine to its idle animation behind the shown card.
			f_machineSprite.PlayAnimation();
			SetPhase((int)Phase.PHASE_IDLE_CARD);

			// ガチャセーブデータ保存
			GameData.GetInstance().Save();
		}
		/// <summary>
		/// Exit callback for the share tasks. It restores the card buttons and back key that the
		/// share branches disabled, and clears any back press latched in the meantime.
		/// </summary>
		private void _CallBackEndShare()
		{
			GlobalData.Card.EnableButton();
			Task.EnableBackKey( GetBackKeyGroup() );
			ResetBackKey();
		}

		// NETA待ち受け
		private void _IdleNeta()
		{
			// The back key is re-enabled on entry; the share branches disable it and
			// _CallBackEndShare restores it.
			if(GetPhaseTime() == 0){ 
				Task.EnableBackKey(GetBackKeyGroup());
			}

			// 戻る
			if(GlobalData.Card.IsButtonDecided("button_back") || IsBackKeyDecide){
				GlobalData.Card.DisableButton();
				Task.DisableBackKey(GetBackKeyGroup());
				ResetBackKey();
				f_completedSprite.Hide();

				// 既読だった場合
				// ガチャの結果がカラの場合（重複）
				if(GameData.GetInstance().CardStateArray[GlobalData.SelectCardId] == (byte)GlobalData.CardState.READ){
					// READ here means the card was already owned before this pull, so the payout
					// phase runs; new cards go straight back to the machine.
					SetPhase((int)Phase.PHASE_GET_COIN);
				}
				else{
					GlobalData.HideCard();
					f_buttonSprite.EnableButton();
					f_buttonSprite.Show();
					SetPhase((int)Phase.PHASE_IDLE_GACHA);
				}
			}
			// 4. Facebook
			else if(GlobalData.Card.IsButtonDecided("button_facebook")){
				GlobalData.Card.DisableButton();
				// Each share branch disables card input and the back key, starts its share task,
				// and hands it _CallBackEndShare to restore input on exit.
				GlobalData.ShareFacebook = null;
				GlobalData.ShareFacebook = AddTask(typeof(ShareFacebook)) as ShareFacebook;
				GlobalData.ShareFacebook.SetCallBackExit(()=>_CallBackEndShare());
				Task.DisableBackKey( GetBackKeyGroup() );
				this.DebugPrint("--- Press Facebook Button ---");
			}
			// 5. Twitter
			else if(GlobalData.Card.IsButtonDecided("button_twitter")){
				GlobalData.Card.DisableButton();
				GlobalData.ShareTwitter = null;
				GlobalData.ShareTwitter = AddTask(typeof(ShareTwitter)) as ShareTwitter;
				// Twitter and Weibo set the shared type field to different values before sharing.
				GlobalData.ShareTwitterType = GlobalData.SNS_TWITTER_TYPE_GACHA;
				GlobalData.ShareTwitter.SetCallBackExit(()=>_CallBackEndShare());
				Task.DisableBackKey( GetBackKeyGroup() );
				this.DebugPrint("--- Press Twitter Button ---");
			}
			// 6. LINE
			else if(GlobalData.Card.IsButtonDecided("button_line")){
				GlobalData.Card.DisableButton();
				GlobalData.ShareLine = null;
				GlobalData.ShareLine = AddTask(typeof(ShareLine)) as ShareLine;
				GlobalData.ShareLine.SetCallBackExit(()=>_CallBackEndShare());
				Task.DisableBackKey( GetBackKeyGroup() );
				this.DebugPrint("--- Press LINE Button ---");
			}
			// 7. Weibo
			else if(GlobalData.Card.IsButtonDecided("button_weibo")){
				GlobalData.Card.DisableButton();
				GlobalData.ShareWeibo = null;
				GlobalData.ShareWeibo = AddTask(typeof(ShareWeibo)) as ShareWeibo;
				GlobalData.ShareTwitterType = GlobalData.SNS_TWITTER_TYPE_NORMAL;
				GlobalData.ShareWeibo.SetCallBackExit(()=>_CallBackEndShare());
				Task.DisableBackKey( GetBackKeyGroup() );
				this.DebugPrint("--- Press Weibo Button ---");
			}
			// 8. Wechat
			else if(GlobalData.Card.IsButtonDecided("button_wechat")){
				GlobalData.Card.DisableButton();
				GlobalData.ShareWechat = null;
				GlobalData.ShareWechat = AddTask(typeof(ShareWechat)) as ShareWechat;
				GlobalData.ShareWechat.SetCallBackExit(()=>_CallBackEndShare());
				Task.DisableBackKey( GetBackKeyGroup() );
				this.DebugPrint("--- Press Wechat Button ---");
			}
		}

		/// <summary>
		/// 重複カード獲得時
		/// </summary>
		private void _GetCoin()
		{
			// Frame 0 grants DuplicationPt, saves and shows the coin popup; the next frame hides
			// the card and returns to idle.
			switch(GetPhaseTime()){
				case 0: 
					GameData.GetInstance().CoinNum += SystemData.DuplicationPt;
					GameData.GetInstance().Save();
					GlobalData.ShowCoinGetPop(SystemData.DuplicationPt, sound, true);
					break;
				default:
					GlobalData.HideCard();
					f_buttonSprite.EnableButton();
					f_buttonSprite.Show();
					SetPhase((int)Phase.PHASE_IDLE_GACHA);
					break;
			}
		}

		// 動画状況確認
		private void _IdleMovie()
		{
			switch(GetPhaseTime()){
				case 0: 
					// Frame 0 swaps the OK popup for the yes/no prompt and enables back, so back
					// counts as "no".
					GlobalData.HideOkPopup();
					GlobalData.ShowYesNoPopup();
					Task.EnableBackKey(GetBackKeyGroup());
					break;
				default:
					if(GlobalData.PopupYNSprite.IsButtonDecided("button_yes")){
						GlobalData.PopupYNSprite.Hide();
						Task.DisableBackKey(GetBackKeyGroup());
						GlobalData.TaskAdMobManager.HideBanner();
						// The banner and BGM are stopped before the video; _EndMovie restarts
						// both.
						sound.stream.Stop(Main.BgmChannel, 0, SoundObject.FadeMode.OutStop);
						SetPhase((int)Phase.PHASE_PLAY_MOVIE);
					}
					else if(GlobalData.PopupYNSprite.IsButtonDecided("button_no") || IsBackKeyDecide){
						GlobalData.PopupYNSprite.Hide();
						Task.DisableBackKey(GetBackKeyGroup());
						ResetBackKey();
						// Declining still records the time, increments RewardVideoCount and clears
						// the prepared flag, the same bookkeeping as a watched video, so the offer
						// is not made again until the flag is set again.
						GameData.GetInstance().MovieWatchedDate = Date.GetTime();
						++GlobalData.RewardVideoCount;
						GlobalData.RewardVideoPreparation = false;
						f_buttonSprite.EnableButton();
						f_buttonSprite.Show();
						SetPhase((int)Phase.PHASE_IDLE_GACHA);
					}
					break;
			}
		}	
		
		// 動画表示
		private void _PlayMovie()
		{
			// Video再生
			if(GlobalData.TaskAdMobManager.IsLoadedRewardBasedVideo()){
				// This phase only requests the video; it is left through
				// hasRewardBasedVideoClosed, which sets END_MOVIE.
				GlobalData.TaskAdMobManager.ShowRewardBasedVideo();
			}
		}	
		// 動画再生終了
		private void _EndMovie()
		{	
			// The coins were already added in hasRewardBasedVideoWatched, so this only shows the
			// popup.
			if(f_isGetReward){
				GlobalData.ShowCoinGetPop(SystemData.MoviePt, sound, false);
			}
			
			//広告バナーの表示
			GlobalData.TaskAdMobManager.ShowBanner();
			GameData.GetInstance().MovieWatchedDate = Date.GetTime();
			f_buttonSprite.EnableButton();
			f_buttonSprite.Show();
			Main.BgmChannel = sound.stream.Play("Sounds/bgm_common", 0, true, 0, 0.5f, 1.0f);
			f_isGetReward = false;
			SetPhase((int)Phase.PHASE_IDLE_GACHA);
		}

		// 終了（ふたたび）
		private void _Return()
		{
			// Waits for the fade-out started in _IdleGacha before exiting with the return code.
			if(!GlobalData.TaskTransition.IsPlaying()){
				Exit(EXIT_CODE_RETURN);
			}
		}
		#region Movie Call Back Process
		// 動画再生終了後
		private void hasRewardBasedVideoWatched()
		{
			// Called by the ad manager when the reward is earned; adds MoviePt through the
			// clamping setter and saves at once.
			GameData.GetInstance().CoinNum += SystemData.MoviePt;
			GameData.GetInstance().Save();
			
			++GlobalData.RewardVideoCount;
			f_isGetReward = true;
		}	
		
		// 動画を閉じた時
		private void hasRewardBasedVideoClosed()
		{
			// Called when the video closes, whether or not a reward was earned; the phase change
			// hands off to _EndMovie.
			GlobalData.RewardVideoPreparation = false;
			SetPhase((int)Phase.PHASE_END_MOVIE);
		}
		#endregion
		/// <summary>
		/// バックキー処理
		/// </summary>
		protected override void OnBackKey()
		{
			// Only the first press before a reset plays the cancel sound; further presses keep the
			// flag true without replaying it.
			if(!f_isBackKey){
				sound.effect.PlayOneShot("Sounds/se_cancel", 0);
			}
			f_isBackKey = true;
		}
	}
}
