/*
 * Runs the main menu as a phase state machine that OnUpdate advances once per frame. Each phase
 * method uses GetPhaseTime() == 0 for its one-time setup and polls input on later frames. After
 * loading, control passes through the bonus popups, which all return to PHASE_CHECK_BONUS until no
 * bonus is left. It then settles on one of three carousel idle phases, mirrored in
 * GlobalData.SelectMainMenu, and from there opens overlays or fades out and calls Exit with a
 * code. Ad callbacks registered in OnStart and the back key only set flags or phases, which later
 * frames consume; a consumed back key must be cleared with ResetBackKey.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Evlelia {

  /// <summary>
  /// Every phase reads shared state (GlobalData, GameData.GetInstance()) and writes it back, so
  /// values such as SelectMainMenu and the reward video counters carry over when the task is
  /// created again.
  /// </summary>
  public class MainMenu : Task {
    /// <summary>
    /// _Load loads these prefab paths as one batch and builds no sprite until the whole batch has
    /// finished. collection_card is included because _Load also builds the shared GlobalData.Card
    /// from it.
    /// </summary>
    public static readonly string[] MainMenuPrefabDataNames = {
      "MenuPrefabs/MainMenu/mainmenu",
      "MenuPrefabs/MainMenu/mainmenu_share",
      "MenuPrefabs/MainMenu/mainmenu_movie",
      "MenuPrefabs/MainMenu/option",
      "MenuPrefabs/MainMenu/help",
      "MenuPrefabs/Common/popup2",
      "MenuPrefabs/Collection/collection_card"
    };

    /// <summary>
    /// The BGM list is unloaded when leaving for the minigame or collection. It is not unloaded
    /// when leaving for the gacha or the title.
    /// </summary>
    public static readonly string[] MainMenuSoundDataNames = {
      "Sounds/bgm_common",
    };

    /// <summary>
    /// Phase numbers that OnUpdate dispatches on. The three carousel idle phases 7, 8 and 9 pair
    /// with GlobalData.SelectMainMenu values 1, 2 and 3 through _SelectMainMenuIdle and
    /// _PushCursorButton.
    /// </summary>
    private const int PHASE_LOAD = 0;
    private const int PHASE_CHECK_BONUS = 1;
    private const int PHASE_FIRST_BOOT_BONUS = 2;
    private const int PHASE_RECOVER_BONUS = 3;
    private const int PHASE_LOGIN_BONUS = 4;
    private const int PHASE_REVIEW_BONUS = 5;
    private const int PHASE_GET_REVIEW_BONUS = 6;
    private const int PHASE_IDLE_GACHA = 7;
    private const int PHASE_IDLE_MINIGAME = 8;
    private const int PHASE_IDLE_COLLECTION = 9;
    private const int PHASE_IDLE_OPTION = 10;
    private const int PHASE_IDLE_HELP = 11;
    private const int PHASE_IDLE_SHARE = 12;
    private const int PHASE_WAIT_SHARE = 13;
    private const int PHASE_IDLE_MOVIE = 14;
    private const int PHASE_PLAY_MOVIE = 15;
    private const int PHASE_END_MOVIE = 16;
    private const int PHASE_GOTO_GACHA = 17;
    private const int PHASE_GOTO_MINIGAME = 18;
    private const int PHASE_GOTO_COLLECTION = 19;
    private const int PHASE_GOTO_TITLE = 20;

    /// <summary>
    /// Codes passed to Exit once the fade-out for the matching destination has finished.
    /// </summary>
    public const int EXIT_CODE_GACHA      = 1;
    public const int EXIT_CODE_MINIGAME   = 2;
    public const int EXIT_CODE_COLLECTION = 3;
    public const int EXIT_CODE_TITLE      = 4;

    public const int PHASE_QUIT_IDLE      = 100;

    //ここから下をpublic変更しないように!!

    private const int ANM_GACHA_TO_MINIGAME      = 0;
    /// <summary>
    /// Values for the main sprite's "State" integer condition. Values 0 to 5 slide between
    /// neighbouring pages during idle, and values 6 to 8 place the carousel directly on a page when
    /// _Load runs.
    /// </summary>
    private const int ANM_MINIGAME_TO_COLLECTION = 1;
    private const int ANM_COLLECTION_TO_GACHA    = 2;
    private const int ANM_GACHA_TO_COLLECTION    = 3;
    private const int ANM_COLLECTION_TO_MINIGAME = 4;
    private const int ANM_MINIGAME_TO_GACHA      = 5;
    private const int ANM_GOTO_GACHA             = 6;
    private const int ANM_GOTO_MINIGAME          = 7;
    private const int ANM_GOTO_COLLECTION        = 8;

    private Sound.Stream.Channel f_bgmChannel = Sound.Stream.Channel.Error;

    private MenuSprite f_quitPopupSprite;
    /// <summary>
    /// Carousel sprite. Its button status is set to Invalided while an overlay or popup owns input
    /// and back to Normal when control returns.
    /// </summary>
    private MenuSprite f_menuSprite;
    /// <summary>
    /// Holds the reward video button, which stays hidden until _SetMovieButton shows it.
    /// </summary>
    private MenuSprite f_menuSpriteMovie;
    private MenuSprite f_menuSpriteShare;
    private MenuSprite f_optionSprite;
    private MenuSprite f_helpSprite;
    private MenuSprite f_reviewPopupSprite;

    /// <summary>
    /// Idle phase that option and share restore when they close. _AnyState overwrites it with the
    /// current phase before option opens, and _AnyState runs only in idle phases. Its starting
    /// value equals PHASE_GET_REVIEW_BONUS, which passes straight through to PHASE_CHECK_BONUS.
    /// </summary>
    private int f_phaseBackup = 6;

    /// <summary>
    /// Found when help opens. _GetPage reads its UIPanel to work out which page is centred.
    /// </summary>
    private UnityEngine.GameObject f_ScrollView;
    /// <summary>
    /// Help page objects sorted by name, so the list index is the page number used by _GetPage and
    /// _SetPage.
    /// </summary>
    private List<UnityEngine.GameObject> f_pageList = new List<UnityEngine.GameObject>();

    /// <summary>
    /// Cleared on the first frame of each idle phase and set once the slide animation ends and the
    /// carousel buttons are enabled. This makes the enabling happen exactly once per entry.
    /// </summary>
    private bool f_cursorActive;
    /// <summary>
    /// True from the moment a reward video is requested or found loaded until it is declined,
    /// watched or fails. While true, _CheckRewardMovie makes no new request.
    /// </summary>
    private bool f_isActiveRewardVideo;
    /// <summary>
    /// Set by the rewarded callback and read by _EndMovie to decide whether to show the coin popup.
    /// </summary>
    private bool f_isGetReward;
    /// <summary>
    /// One-shot request set by the loaded callback. _SetMovieButton consumes it on an idle frame.
    /// </summary>
    private bool f_showMovieButton;
    /// <summary>
    /// Set by the interstitial closed callback and consumed by OnUpdate, so the coin grant runs
    /// inside the frame loop.
    /// </summary>
    private bool f_hasInterstitialClosed;
    /// <summary>
    /// Coin amount chosen when an interstitial is shown and granted when it closes.
    /// </summary>
    private int f_intersititialAddCoin;
    /// <summary>
    /// Latch set by OnBackKey. It stays true until a phase handles it and calls ResetBackKey.
    /// </summary>
    private bool f_isBackKey;

    private bool IsBackKeyDecide
    {
      get
      {
        return f_isBackKey;
      }
    }

    private void ResetBackKey()
    {
      f_isBackKey = false;
    }

    /// <summary>
    /// Back key group A starts disabled. Each phase that wants the back key enables the group on
    /// entry and disables it again when it leaves.
    /// </summary>
    public override void OnAwake()
    {
      // MainMenu.csではBackKeyGroupをAに設定。
      // MainMenu.cs内だけで使用するのでImpl化しなくていいのです...。
      SetName("MainMenu");
      SetBackKeyGroup(BackKeyGroup.A);
      DisableBackKey(GetBackKeyGroup());
      ResetBackKey();
    }

    /// <summary>
    /// Ad callbacks are registered here and cleared in OnDestroy. The banner and the first
    /// interstitial are shown later in _Load.
    /// </summary>
    public override void OnStart()
    {
      UnloadUnusedAssets();
      GlobalData.TaskTransition.FadeIn(Transition.WAIT_TIME_NORMAL, UnityEngine.Color.white);


      GlobalData.TaskAdMobManager.SetCallBackClosed(AdMobManager.AdType.Interstitial, hasIntersititialClosed);
      GlobalData.TaskAdMobManager.SetCallBackFailedToLoad(AdMobManager.AdType.Interstitial, hasIntersititialFailedToLoad);
      GlobalData.TaskAdMobManager.SetCallBackLoaded(AdMobManager.AdType.RewardBasedVideo, hasRewardBasedVideoLoaded);
      GlobalData.TaskAdMobManager.SetCallBackRewarded(AdMobManager.AdType.RewardBasedVideo, hasRewardBasedVideoWatched);
      GlobalData.TaskAdMobManager.SetCallBackClosed(AdMobManager.AdType.RewardBasedVideo, hasRewardBasedVideoClosed);
      GlobalData.TaskAdMobManager.SetCallBackFailedToLoad(AdMobManager.AdType.RewardBasedVideo, hasRewardBasedVideoFailedToLoad);


    }

    /// <summary>
    /// Runs the current phase first, then the interstitial reward, then the idle-only helpers. The
    /// idle check reads the phase again after the phase method, so a phase that just switched to
    /// idle already gets _AnyState in the same frame.
    /// </summary>
    public override void OnUpdate()
    {
      switch (GetPhase())
      {
        case PHASE_LOAD:
          _Load();
          break;
        case PHASE_CHECK_BONUS:
          _CheckBonus();
          break;
        case PHASE_FIRST_BOOT_BONUS:
          _FirstBootBonus();
          break;
        case PHASE_RECOVER_BONUS:
          _RecoverBonus();
          break;
        case PHASE_LOGIN_BONUS:
          _LoginBonus();
          break;
        case PHASE_REVIEW_BONUS:
          _ReviewBonus();
          break;
        case PHASE_GET_REVIEW_BONUS:
          _GetReviewBonus();
          break;
        case PHASE_IDLE_GACHA:
          _IdleGacha();
          break;
        case PHASE_IDLE_MINIGAME:
          _IdleMiniGame();
          break;
        case PHASE_IDLE_COLLECTION:
          _IdleCollection();
          break;
        case PHASE_IDLE_OPTION:
          _IdleOption();
          break;
        case PHASE_IDLE_HELP:
          _IdleHelp();
          break;
        case PHASE_IDLE_SHARE:
          _IdleShare();
          break;
        case PHASE_WAIT_SHARE:
          _WaitShare();
          break;
        case PHASE_IDLE_MOVIE:
          _IdleMovie();
          break;
        case PHASE_PLAY_MOVIE:
          _PlayMovie();
          break;
        case PHASE_END_MOVIE:
          _EndMovie();
          break;
        case PHASE_GOTO_GACHA:
          _GoToGacha();
          break;
        case PHASE_GOTO_MINIGAME:
          _GoToMiniGame();
          break;
        case PHASE_GOTO_COLLECTION:
          _GoToCollection();
          break;
        case PHASE_GOTO_TITLE:
          _GoToTitle();
          break;
      }

      // Runs whatever the phase, so an interstitial that closes during a popup or transition still
      // grants its coins.
      if (f_hasInterstitialClosed)
      {
        _IntersititialClosed();
        f_hasInterstitialClosed = false;
      }

      // Option, movie and shortcut buttons and the reward video polling are active only on the
      // three carousel pages. They are never active during overlays, bonuses or transitions.
      if (GetPhase() == PHASE_IDLE_GACHA
        || GetPhase() == PHASE_IDLE_MINIGAME
        || GetPhase() == PHASE_IDLE_COLLECTION)
      {
        _AnyState();
        _SetMovieButton();
        _CheckRewardMovie();
      }
    }

    private void _QuitIdle()
    {
      ResetBackKey();
      UnityEngine.Debug.Log("--------------------------------Hello");
    }

    /// <summary>
    /// Removes the callbacks registered in OnStart so that no ad event reaches this task after it
    /// is destroyed.
    /// </summary>
    public override void OnDestroy()
    {
      GlobalData.TaskAdMobManager.ClearCallBack(AdMobManager.AdType.RewardBasedVideo);
      GlobalData.TaskAdMobManager.ClearCallBack(AdMobManager.AdType.Interstitial);
    }

    /// <summary>
    /// On the first frame it requests the loads. On each later frame it waits until IsLoading is
    /// false and then builds all sprites in one pass. The idle phase chosen by _SelectMainMenuIdle
    /// at the start is replaced before the method returns, either by help in tutorial mode or by
    /// PHASE_CHECK_BONUS.
    /// </summary>
    private void _Load()
    {
      if (GetPhaseTime() == 0)
      {
        resourceLoader.LoadRsPrefab(MainMenuPrefabDataNames);
        resourceLoader.LoadRsSound(MainMenuSoundDataNames);
      }
      else if(!resourceLoader.IsLoading())
      {
        _SelectMainMenuIdle();

        // Shared card sprite owned by the parent task, so it can be used outside this menu. It
        // starts hidden.
        GlobalData.Card = graphic.AddMenuSprite(typeof(MenuSprite));
        GlobalData.Card.SetData("MenuPrefabs/Collection/collection_card");
        GlobalData.Card.Hide();
        GlobalData.Card.SetOwner(f_parentTask);
        GlobalData.Card.SetButtonSound("Sounds/se_cancel", MenuSprite.ButtonStatus.Decided, "button_back");

        f_menuSprite = graphic.AddMenuSprite(typeof(MenuSprite));
        f_menuSprite.SetData("MenuPrefabs/MainMenu/mainmenu");
        f_menuSprite.SetButtonStatus(MenuSprite.ButtonStatus.Normal);
        f_menuSprite.Show();

        f_menuSpriteMovie = graphic.AddMenuSprite(typeof(MenuSprite));
        f_menuSpriteMovie.SetData("MenuPrefabs/MainMenu/mainmenu_movie");
        f_menuSpriteMovie.SetButtonStatus(MenuSprite.ButtonStatus.Normal);
        f_menuSpriteMovie.Hide();

        f_optionSprite = graphic.AddMenuSprite(typeof(MenuSprite));
        f_optionSprite.SetData("MenuPrefabs/MainMenu/option");
        f_optionSprite.SetButtonStatus(MenuSprite.ButtonStatus.Invalided);
        f_optionSprite.Hide();

        f_helpSprite = graphic.AddMenuSprite(typeof(MenuSprite));
        f_helpSprite.SetData("MenuPrefabs/MainMenu/help");

        f_reviewPopupSprite = graphic.AddMenuSprite(typeof(MenuSprite));
        f_reviewPopupSprite.SetData("MenuPrefabs/Common/popup2");
        f_reviewPopupSprite.SetButtonSound("Sounds/se_cancel", MenuSprite.ButtonStatus.Decided, "button_no");
        f_reviewPopupSprite.Hide();

        {
          // ページリスト作成
          var list = UnityEngine.GameObject.FindGameObjectsWithTag("HelpPage");
          // FindGameObjectsWithTag returns only active objects, so the pages are collected while
          // the help sprite is still shown and hidden afterwards. Sorting by name gives the page
          // order.
          var vector = list.OrderBy(n => n.name).ToArray();
          f_pageList.AddRange(vector);
        }
        f_helpSprite.Hide();

        // The interstitial is skipped only on the first menu entry. Every later entry, and every
        // close of option or share, shows one.
        if(!Main.IsFirstMenu)
        {
          _showInterstitial();
        }

        GlobalData.TaskAdMobManager.ShowBanner();

        f_menuSprite.SetButtonSound("Sounds/se_selection", MenuSprite.ButtonStatus.Decided, "button_send_right");
        f_menuSprite.SetButtonSound("Sounds/se_selection", MenuSprite.ButtonStatus.Decided, "button_send_left");
        f_helpSprite.SetButtonSound("Sounds/se_selection", MenuSprite.ButtonStatus.Decided, "button_arrow_l");
        f_helpSprite.SetButtonSound("Sounds/se_selection", MenuSprite.ButtonStatus.Decided, "button_arrow_r");
        f_reviewPopupSprite.SetButtonSound("Sounds/se_cancel", MenuSprite.ButtonStatus.Decided, "button_no");

        // コンプリートしていたら勝手にボタンを無効化する
        if(GameData.GetInstance().CardCompleted)
        {
          // When all cards are complete, push alerts are forced off and the push toggle is
          // blackened and disabled. _IdleOption repeats this because its entry refresh would
          // otherwise reset the toggle.
          GameData.GetInstance().PushAlertOn = false;
          f_optionSprite.SetButtonColor(UnityEngine.Color.black, MenuSprite.ButtonStatus.Invalided, "button_push");
          f_optionSprite.SetColor(UnityEngine.Color.black, "button_push");
          f_optionSprite.SetAnimationConditionsOfBool("Active", false, "button_push");
          f_optionSprite.SetButtonStatus(MenuSprite.ButtonStatus.Invalided, "button_push");
        }

        // Jumps the carousel to the page stored in SelectMainMenu. Pages 2 and 3 restart the BGM
        // only if it is not playing, because leaving for those stops it. Page 1 does not need this
        // because leaving for the gacha leaves it playing. Any other value sets no State.
        switch (GlobalData.SelectMainMenu)
        {
          case 1:
            f_menuSprite.SetAnimationConditionsOfInteger("State", ANM_GOTO_GACHA);
            break;
          case 2:
            if(!sound.stream.IsPlaying(Main.BgmChannel))
            {
              Main.BgmChannel = sound.stream.Play("Sounds/bgm_common", 0, true, 0, 0.5f, 1.0f);
            }
            f_menuSprite.SetAnimationConditionsOfInteger("State", ANM_GOTO_MINIGAME);
            break;
          case 3:
            if(!sound.stream.IsPlaying(Main.BgmChannel))
            {
              Main.BgmChannel = sound.stream.Play("Sounds/bgm_common", 0, true, 0, 0.5f, 1.0f);
            }
            f_menuSprite.SetAnimationConditionsOfInteger("State", ANM_GOTO_COLLECTION);
            break;
        }

        // Plays the jump animation. The idle phases keep the carousel buttons disabled until
        // animation layer 0 has finished.
        f_menuSprite.PlayAnimation();

        // チュートリアル画面に戻った時も、動画リワードを有効にする
        if(GlobalData.RewardVideoPreparation)
        {
          // A reward video prepared on an earlier visit is offered again if it is still loaded, by
          // marking it active and calling the loaded handler. Otherwise the preparation flag is
          // cleared so that _CheckRewardMovie can request a new one.
          if(GlobalData.TaskAdMobManager.IsLoadedRewardBasedVideo())
          {
            f_isActiveRewardVideo = true;
            hasRewardBasedVideoLoaded();
          }
          else
          {
            GlobalData.RewardVideoPreparation = false;
          }
        }

        // In tutorial mode the carousel is blocked and help opens first. Closing help clears
        // TutorialFlag and continues to the bonus check.
        if (GlobalData.TutorialFlag)
        {
          f_menuSprite.SetButtonStatus(MenuSprite.ButtonStatus.Invalided);
          _GotoIdleHelp();
        }
        else
        {
          SetPhase(PHASE_CHECK_BONUS);
        }
      }
    }

    /// <summary>
    /// Checks run in a fixed order: first boot, time recovery, login. Each bonus phase returns
    /// here, so several popups can follow one another, and the cycle ends only when all three
    /// checks are false. Only then does the menu become usable and move to its idle page.
    /// </summary>
    private void _CheckBonus()
    {
      if (!GameData.GetInstance().GotBonus)
      {
        f_menuSprite.SetButtonStatus(MenuSprite.ButtonStatus.Invalided);
        SetPhase(PHASE_FIRST_BOOT_BONUS);

        this.DebugPrint("Check Bonus : First Boot");
      }
      else if (RecoverCoin.Check())
      {
        f_menuSprite.SetButtonStatus(MenuSprite.ButtonStatus.Invalided);
        SetPhase(PHASE_RECOVER_BONUS);

        this.DebugPrint("Check Bonus : Time Recover");
      }
      else if (LoginBonusCoin.Check())
      {
        f_menuSprite.SetButtonStatus(MenuSprite.ButtonStatus.Invalided);
        SetPhase(PHASE_LOGIN_BONUS);

        this.DebugPrint("Check Bonus : Login Bonus");
      }
      else
      {
        ReviewBonusCoin.Check();
        _SelectMainMenuIdle();
        f_menuSprite.SetButtonStatus(MenuSprite.ButtonStatus.Normal);
      }
    }

    /// <summary>
    /// Coins, GotBonus and the save are all done on the first frame, before the popup is closed.
    /// The grant is therefore stored even if the player never presses OK, and GotBonus stops this
    /// phase from being chosen again.
    /// </summary>
    private void _FirstBootBonus()
    {
      if (GetPhaseTime() == 0)
      {
        GlobalData.ShowOkPopup(GlobalData.PopupOk.BonusFirstBoot, SystemData.Logbo0Pt);
        GameData.GetInstance().CoinNum += SystemData.Logbo0Pt;
        sound.effect.PlayOneShot("Sounds/se_money");
        GameData.GetInstance().GotBonus = true;
        GameData.GetInstance().Save();
      }
      else if (GlobalData.PopupOkSprite.IsButtonDecided("button_ok"))
      {
        GlobalData.HideOkPopup();
        SetPhase(PHASE_CHECK_BONUS);
      }
    }

    /// <summary>
    /// Only plays the sound and shows GlobalData.RecoverCoin. This method adds no coins itself.
    /// </summary>
    private void _RecoverBonus()
    {
      if (GetPhaseTime() == 0)
      {
        sound.effect.PlayOneShot("Sounds/se_money");
        GlobalData.ShowOkPopup(GlobalData.PopupOk.BonusRecover, GlobalData.RecoverCoin);
      }
      else if (GlobalData.PopupOkSprite.IsButtonDecided("button_ok"))
      {
        GlobalData.HideOkPopup();
        SetPhase(PHASE_CHECK_BONUS);
      }
    }

    /// <summary>
    /// Only shows GlobalData.LoginBonusCoin. Like the recover popup, it changes no coin count here.
    /// </summary>
    private void _LoginBonus()
    {
      if (GetPhaseTime() == 0)
      {
        sound.effect.PlayOneShot("Sounds/se_money");
        GlobalData.ShowOkPopup(GlobalData.PopupOk.BonusLogin, GlobalData.LoginBonusCoin);
      }
      else if (GlobalData.PopupOkSprite.IsButtonDecided("button_ok"))
      {
        GlobalData.HideOkPopup();
        SetPhase(PHASE_CHECK_BONUS);
      }
    }

    /// <summary>
    /// Yes adds the review coins and re-enables the carousel. No only sets DisplayReview for the
    /// session. Hide additionally stores PostedReview in the save.
    /// </summary>
    private void _ReviewBonus()
    {
      if (GetPhaseTime() == 0)
      {
        sound.effect.PlayOneShot("Sounds/se_money");
        f_reviewPopupSprite.Show();
        f_reviewPopupSprite.PlayTweenAnimation("popup2_bg");
        f_reviewPopupSprite.PlayTweenAnimation("popup2_window");
        f_reviewPopupSprite.PlayTweenAnimation("popup2_text");
        f_reviewPopupSprite.PlayTweenAnimation("popup2_button");
        f_reviewPopupSprite.SetButtonStatus(MenuSprite.ButtonStatus.Normal);
      }
      else if (f_reviewPopupSprite.IsButtonDecided("button_yes"))
      {
        ReviewBonusCoin.AddCoin();
        f_menuSprite.SetButtonStatus(MenuSprite.ButtonStatus.Normal);
        UnityEngine.Debug.Log("点击YES按钮++++++++++++++++++++++");
        f_reviewPopupSprite.Hide();
        SetPhase(PHASE_GET_REVIEW_BONUS); //これにしないともう一回点ぼたんを再生してしまう
      }
      else if (f_reviewPopupSprite.IsButtonDecided("button_no"))
      {
        f_reviewPopupSprite.Hide();
        GlobalData.DisplayReview = true;
        SetPhase(PHASE_CHECK_BONUS);
      }
      else if (f_reviewPopupSprite.IsButtonDecided("button_hide"))
      {
        f_reviewPopupSprite.Hide();
        GlobalData.DisplayReview = true;
        GameData.GetInstance().PostedReview = true;
        GameData.GetInstance().Save();
        SetPhase(PHASE_CHECK_BONUS);
      }

    }

    /// <summary>
    /// Pass-through phase that sends control back to the bonus check one frame later.
    /// </summary>
    private void _GetReviewBonus()
    {
      SetPhase(PHASE_CHECK_BONUS);
    }

    /// <summary>
    /// The first frame only enables the back key and resets the cursor latch, so no input is read
    /// on the frame of entry. The back key takes priority over all buttons and leads to the title.
    /// Sliding right goes to the minigame and sliding left to the collection.
    /// </summary>
    private void _IdleGacha()
    {

      if (GetPhaseTime() == 0)
      {
        EnableBackKey(GetBackKeyGroup());
        f_cursorActive = false;
        return;
      }

      if(IsBackKeyDecide)
      {
        _DisableButtonAll();
        ResetBackKey();
        SetPhase(PHASE_GOTO_TITLE);
      }
      else if (!f_menuSprite.IsAnimating(0))
      {
        if (!f_cursorActive)
        {
          _SetMainButtonEnable(true);
          f_cursorActive = true;
        }

        if (f_menuSprite.IsButtonDecided("button_send_right"))
        {
          _PushCursorButton(ANM_GACHA_TO_MINIGAME, PHASE_IDLE_MINIGAME);
        }
        else if (f_menuSprite.IsButtonDecided("button_send_left"))
        {
          _PushCursorButton(ANM_GACHA_TO_COLLECTION, PHASE_IDLE_COLLECTION);
        }
        else if (f_menuSprite.IsButtonDecided("button_gacha_large"))
        {
          _DisableButtonAll();
          SetPhase(PHASE_GOTO_GACHA);
          GlobalData.TaskTransition.FadeOut(Transition.WAIT_TIME_NORMAL, UnityEngine.Color.white);
        }
      }
    }

    /// <summary>
    /// Same pattern as the gacha page. Right leads to the collection and left to the gacha.
    /// </summary>
    private void _IdleMiniGame()
    {
      if (GetPhaseTime() == 0)
      {
        EnableBackKey(GetBackKeyGroup());
        f_cursorActive = false;
        return;
      }

      if(IsBackKeyDecide)
      {
        _DisableButtonAll();
        ResetBackKey();
        SetPhase(PHASE_GOTO_TITLE);
      }
      else if (!f_menuSprite.IsAnimating(0))
      {
        if (!f_cursorActive)
        {
          _SetMainButtonEnable(true);
          f_cursorActive = true;
        }

        if (f_menuSprite.IsButtonDecided("button_send_right"))
        {
          _PushCursorButton(ANM_MINIGAME_TO_COLLECTION, PHASE_IDLE_COLLECTION);
        }
        else if (f_menuSprite.IsButtonDecided("button_send_left"))
        {
          _PushCursorButton(ANM_MINIGAME_TO_GACHA, PHASE_IDLE_GACHA);
        }
        else if (f_menuSprite.IsButtonDecided("button_minigame_large"))
        {
          _DisableButtonAll();
          SetPhase(PHASE_GOTO_MINIGAME);
          GlobalData.TaskTransition.FadeOut(Transition.WAIT_TIME_NORMAL, UnityEngine.Color.white);
        }
      }
    }

    /// <summary>
    /// Same pattern as the gacha page. Right leads to the gacha and left to the minigame, which
    /// closes the ring gacha → minigame → collection → gacha.
    /// </summary>
    private void _IdleCollection()
    {
      if (GetPhaseTime() == 0)
      {
        EnableBackKey(GetBackKeyGroup());
        f_cursorActive = false;
        return;
      }
      
      if(IsBackKeyDecide)
      {
        _DisableButtonAll();
        ResetBackKey();
        SetPhase(PHASE_GOTO_TITLE);
      }
      else if (!f_menuSprite.IsAnimating(0))
      {
        if (!f_cursorActive)
        {
          _SetMainButtonEnable(true);
          f_cursorActive = true;
        }

        if (f_menuSprite.IsButtonDecided("button_send_right"))
        {
          _PushCursorButton(ANM_COLLECTION_TO_GACHA, PHASE_IDLE_GACHA);
        }
        else if (f_menuSprite.IsButtonDecided("button_send_left"))
        {
          _PushCursorButton(ANM_COLLECTION_TO_MINIGAME, PHASE_IDLE_MINIGAME);
        }
        else if (f_menuSprite.IsButtonDecided("button_collection_large"))
        {
          _DisableButtonAll();
          SetPhase(PHASE_GOTO_COLLECTION);
          GlobalData.TaskTransition.FadeOut(Transition.WAIT_TIME_NORMAL, UnityEngine.Color.white);
        }
      }
    }

    /// <summary>
    /// Option buttons are disabled while help is open. The arrows start as they would on page 0,
    /// and _IdleHelp recomputes them every frame.
    /// </summary>
    private void _GotoIdleHelp()
    {
      f_optionSprite.SetButtonStatus(MenuSprite.ButtonStatus.Invalided);

      f_helpSprite.Show();
      f_helpSprite.Hide("button_arrow_l");
      f_helpSprite.Show("button_arrow_r");
      SetPhase(PHASE_IDLE_HELP);
    }

    /// <summary>
    /// The first frame syncs the toggles with GameData, because this phase is also re-entered when
    /// help closes. Closing restores the carousel, disables the back key, shows an interstitial and
    /// returns to the saved idle phase.
    /// </summary>
    private void _IdleOption()
    {
      if (GetPhaseTime() == 0)
      {
        EnableBackKey(GetBackKeyGroup());
        f_optionSprite.SetButtonStatus(MenuSprite.ButtonStatus.Normal);

        if (GameData.GetInstance().SoundOn)
        {
          f_optionSprite.SetAnimationConditionsOfBool("Active", true, "button_sound");
        }
        else
        {
          f_optionSprite.SetAnimationConditionsOfBool("Active", false, "button_sound");
        }

        if (GameData.GetInstance().PushAlertOn)
        {
          f_optionSprite.SetAnimationConditionsOfBool("Active", true, "button_push");
        }
        else
        {
          f_optionSprite.SetAnimationConditionsOfBool("Active", false, "button_push");
        }
        if(GameData.GetInstance().CardCompleted)
        {
          GameData.GetInstance().PushAlertOn = false;
          f_optionSprite.SetButtonColor(UnityEngine.Color.black, MenuSprite.ButtonStatus.Invalided, "button_push");
          f_optionSprite.SetColor(UnityEngine.Color.black, "button_push");
          f_optionSprite.SetAnimationConditionsOfBool("Active", false, "button_push");
          f_optionSprite.SetButtonStatus(MenuSprite.ButtonStatus.Invalided, "button_push");
        }
      }

      if (f_optionSprite.IsButtonDecided("button_close")
        || IsBackKeyDecide)
      {
        f_optionSprite.Hide();
        f_optionSprite.SetButtonStatus(MenuSprite.ButtonStatus.Invalided);
        f_menuSprite.SetButtonStatus(MenuSprite.ButtonStatus.Normal);
        DisableBackKey(GetBackKeyGroup());
        ResetBackKey();

        _showInterstitial();

        SetPhase(f_phaseBackup);
      }
      else if (f_optionSprite.IsButtonDecided("button_sound"))
      {
        _ChangeSoundMode();
      }
      else if (f_optionSprite.IsButtonDecided("button_push"))
      {
        _ChangePushAlertMode();
      }
      else if (f_optionSprite.IsButtonDecided("button_help"))
      {
        _GotoIdleHelp();
      }
    }

    /// <summary>
    /// Arrow visibility is recomputed every frame from the scroll position, so it also follows
    /// drags. With three pages, page 0 shows only the right arrow, page 2 only the left, and page 1
    /// both.
    /// </summary>
    private void _IdleHelp()
    {
      if (GetPhaseTime() == 0)
      {
        f_ScrollView = UnityEngine.GameObject.Find("scroll view");
        f_helpSprite.EnableButton();
        EnableBackKey(GetBackKeyGroup());
      }

      if (_GetPage() == 0)
      {
        f_helpSprite.Hide("button_arrow_l");
        f_helpSprite.Show("button_arrow_r");
      }
      else if (f_pageList.Count - 1 == _GetPage())
      {
        f_helpSprite.Show("button_arrow_l");
        f_helpSprite.Hide("button_arrow_r");
      }
      else
      {
        f_helpSprite.Show("button_arrow_l");
        f_helpSprite.Show("button_arrow_r");
      }

      // Skipping input on the entry frame keeps the press that opened help from also closing it.
      if (GetPhaseTime() == 0)
      {
        return;
      }

      if (f_helpSprite.IsButtonDecided("button_help_close")
        || IsBackKeyDecide)
      {
        // Resetting the scroll means the next opening starts again at page 0.
        var scrollView = f_ScrollView.GetComponent<UIScrollView>();
        if (null != scrollView)
        {
          scrollView.ResetPosition();
        }

        f_helpSprite.Hide();
        f_helpSprite.DisableButton();
        DisableBackKey(GetBackKeyGroup());
        ResetBackKey();
        // TutorialFlag中にHelpに遷移するのはチュートリアル中のみのため、
        // PHASE_IDLE_OPTIONに遷移すると、押下ボタンが効かなくなる
        if (GlobalData.TutorialFlag)
        {
          GlobalData.TutorialFlag = false;
          SetPhase(PHASE_CHECK_BONUS);
        }
        else
        {
          SetPhase(PHASE_IDLE_OPTION);
        }
      }
      else if (f_helpSprite.IsButtonDecided("button_arrow_l"))
      {
        // The bounds checks keep _SetPage in range, so pressing an arrow at an edge does nothing.
        if (_GetPage() > 0)
        {
          _SetPage(_GetPage() - 1);
        }
      }
      else if (f_helpSprite.IsButtonDecided("button_arrow_r"))
      {
        if (_GetPage() < f_pageList.Count - 1)
        {
          _SetPage(_GetPage() + 1);
        }
      }
    }

    /// <summary>
    /// Each social button disables the share buttons and the back key, creates a share task stored
    /// in GlobalData, and waits in PHASE_WAIT_SHARE. The task's exit callback sets PHASE_IDLE_SHARE
    /// again, whose first frame re-enables the buttons and the back key.
    /// </summary>
    private void _IdleShare()
    {
      if (GetPhaseTime() == 0)
      {
        f_menuSpriteShare.EnableButton();
        EnableBackKey(GetBackKeyGroup());
      }

      if (f_menuSpriteShare.IsButtonDecided("button_close")
        || IsBackKeyDecide)
      {
        f_menuSpriteShare.Hide();
        f_menuSpriteShare.SetButtonStatus(MenuSprite.ButtonStatus.Invalided);
        f_menuSprite.EnableButton();
        DisableBackKey(GetBackKeyGroup());
        ResetBackKey();
        _showInterstitial();
        SetPhase(f_phaseBackup);
      }
      else if (f_menuSpriteShare.IsButtonDecided("button_facebook"))
      {
        f_menuSpriteShare.DisableButton();
        GlobalData.ShareFacebook = null;
        GlobalData.ShareFacebook = AddTask(typeof(ShareFacebook)) as ShareFacebook;
        GlobalData.ShareFacebook.SetCallBackExit(() =>
        {
          SetPhase(PHASE_IDLE_SHARE);
        });

        DisableBackKey(GetBackKeyGroup());

        SetPhase(PHASE_WAIT_SHARE);
        this.DebugPrint("--- Press Facebook Button ---");
      }
      else if (f_menuSpriteShare.IsButtonDecided("button_twitter"))
      {
        f_menuSpriteShare.DisableButton();
        GlobalData.ShareTwitter = null;
        GlobalData.ShareTwitter = AddTask(typeof(ShareTwitter)) as ShareTwitter;
        GlobalData.ShareTwitterType = GlobalData.SNS_TWITTER_TYPE_NORMAL;
        // During the share bonus display the share menu is hidden and then shown again, so the
        // bonus is not drawn beneath it.
        GlobalData.ShareTwitter.SetCallBackAddBonusStart(() =>
        {
          f_menuSpriteShare.Hide();
        });
        GlobalData.ShareTwitter.SetCallBackAddBonusEnd(() =>
        {
          f_menuSpriteShare.Show();
        });

        GlobalData.ShareTwitter.SetCallBackExit(() =>
        {
          SetPhase(PHASE_IDLE_SHARE);
        });

        DisableBackKey(GetBackKeyGroup());

        SetPhase(PHASE_WAIT_SHARE);
        this.DebugPrint("--- Press Twitter Button ---");
      }
      else if (f_menuSpriteShare.IsButtonDecided("button_line"))
      {
        f_menuSpriteShare.DisableButton();
        GlobalData.ShareLine = null;
        GlobalData.ShareLine = AddTask(typeof(ShareLine)) as ShareLine;
        GlobalData.ShareLine.SetCallBackExit(() =>
        {
          SetPhase(PHASE_IDLE_SHARE);
        });

        DisableBackKey(GetBackKeyGroup());

        SetPhase(PHASE_WAIT_SHARE);
        this.DebugPrint("--- Press LINE Button ---");
      }
      else if (f_menuSpriteShare.IsButtonDecided("button_weibo"))
      {
        f_menuSpriteShare.DisableButton();
        GlobalData.ShareWeibo = null;
        GlobalData.ShareWeibo = AddTask(typeof(ShareWeibo)) as ShareWeibo;
        GlobalData.ShareTwitterType = GlobalData.SNS_TWITTER_TYPE_NORMAL;
        GlobalData.ShareWeibo.SetCallBackAddBonusStart(() =>
        {
          f_menuSpriteShare.Hide();
        });
        GlobalData.ShareWeibo.SetCallBackAddBonusEnd(() =>
        {
          f_menuSpriteShare.Show();
        });

        GlobalData.ShareWeibo.SetCallBackExit(() =>
        {
          SetPhase(PHASE_IDLE_SHARE);
        });

        DisableBackKey(GetBackKeyGroup());

        SetPhase(PHASE_WAIT_SHARE);
        this.DebugPrint("--- Press Weibo Button ---");
      }
      else if (f_menuSpriteShare.IsButtonDecided("button_wechat"))
      {
        f_menuSpriteShare.DisableButton();
        GlobalData.ShareWechat = null;
        GlobalData.ShareWechat = AddTask(typeof(ShareWechat)) as ShareWechat;
        GlobalData.ShareWechat.SetCallBackExit(() =>
        {
          SetPhase(PHASE_IDLE_SHARE);
        });

        DisableBackKey(GetBackKeyGroup());

        SetPhase(PHASE_WAIT_SHARE);
        this.DebugPrint("--- Press Wechat Button ---");
      }
    }

    /// <summary>
    /// Does nothing. It only leaves when a share task's exit callback calls SetPhase.
    /// </summary>
    private void _WaitShare()
    {
    }

    /// <summary>
    /// Yes and No share the same bookkeeping. Each one stamps MovieWatchedDate, counts a video,
    /// clears the active and preparation flags and returns to the idle page, which restarts the
    /// cooldown in _CheckRewardMovie. Only Yes also saves and reports to analytics.
    /// </summary>
    private void _IdleMovie()
    {
      if (GetPhaseTime() == 0)
      {
        GlobalData.ShowYesNoPopup();
        EnableBackKey(GetBackKeyGroup());
      }
      else if (GlobalData.PopupYNSprite.IsButtonDecided("button_yes"))
      {
        GlobalData.PopupYNSprite.Hide();
        GameData.GetInstance().MovieWatchedDate = Date.GetTime();
        GlobalData.RewardVideoCount++;
        f_isActiveRewardVideo = false;
        GlobalData.RewardVideoPreparation = false;

        DisableBackKey(GetBackKeyGroup());
        ResetBackKey();
        f_menuSprite.SetButtonStatus(MenuSprite.ButtonStatus.Normal);
        _SelectMainMenuIdle();

        GameData.GetInstance().Save();

        TalkingDataGA.DoCallAD_Jili();

        UnityEngine.Debug.Log("--------------------------调用激励视频");
      }
      else if (GlobalData.PopupYNSprite.IsButtonDecided("button_no")
        || IsBackKeyDecide)
      {
        GlobalData.PopupYNSprite.Hide();
        GameData.GetInstance().MovieWatchedDate = Date.GetTime();
        GlobalData.RewardVideoCount++;
        f_isActiveRewardVideo = false;
        GlobalData.RewardVideoPreparation = false;

        DisableBackKey(GetBackKeyGroup());
        ResetBackKey();
        f_menuSprite.SetButtonStatus(MenuSprite.ButtonStatus.Normal);
        _SelectMainMenuIdle();
      }
    }

    /// <summary>
    /// Asks for the video on every frame while one is loaded. It leaves this phase only through the
    /// closed callback, which sets PHASE_END_MOVIE.
    /// </summary>
    private void _PlayMovie()
    {
      if (GlobalData.TaskAdMobManager.IsLoadedRewardBasedVideo())
      {
        GlobalData.TaskAdMobManager.ShowRewardBasedVideo();
      }
    }

    /// <summary>
    /// Runs a single frame, because _SelectMainMenuIdle always leaves the phase. The coins were
    /// already added in hasRewardBasedVideoWatched, so the popup here only displays them. The BGM
    /// is restarted unconditionally.
    /// </summary>
    private void _EndMovie()
    {
      if (f_isGetReward)
      {
        GlobalData.ShowCoinGetPop(SystemData.MoviePt, sound, false);
      }

      GlobalData.TaskAdMobManager.ShowBanner();

      GameData.GetInstance().MovieWatchedDate = Date.GetTime();

      f_menuSprite.SetButtonStatus(MenuSprite.ButtonStatus.Normal);
      Main.BgmChannel = sound.stream.Play("Sounds/bgm_common", 0, true, 0, 0.5f, 1.0f);

      f_isActiveRewardVideo = false;
      f_isGetReward = false;
      _SelectMainMenuIdle();
    }

    /// <summary>
    /// Waits for the fade to finish before exiting. It stores page 1 so that the next _Load returns
    /// to the gacha page, and keeps the BGM loaded and playing.
    /// </summary>
    private void _GoToGacha()
    {
      if (!GlobalData.TaskTransition.IsPlaying())
      {
        GlobalData.SelectMainMenu = 1;
        Exit(EXIT_CODE_GACHA);
      }
    }

    /// <summary>
    /// Stops and unloads the BGM before exiting. This is why _Load restarts it for page 2.
    /// </summary>
    private void _GoToMiniGame()
    {
      if (!GlobalData.TaskTransition.IsPlaying())
      {
        sound.stream.Stop(Main.BgmChannel);
        resourceLoader.UnloadRsSound(MainMenuSoundDataNames);
        GlobalData.SelectMainMenu = 2;
        Exit(EXIT_CODE_MINIGAME);
      }
    }

    /// <summary>
    /// Same as the minigame exit, but it stores page 3.
    /// </summary>
    private void _GoToCollection()
    {
      if (!GlobalData.TaskTransition.IsPlaying())
      {
        sound.stream.Stop(Main.BgmChannel);
        resourceLoader.UnloadRsSound(MainMenuSoundDataNames);
        GlobalData.SelectMainMenu = 3;
        Exit(EXIT_CODE_COLLECTION);
      }
    }

    /// <summary>
    /// Starts its own fade because the back key path reaches this phase without one. The banner is
    /// hidden only on this exit.
    /// </summary>
    private void _GoToTitle()
    {
      if (GetPhaseTime() == 0)
      {
        GlobalData.TaskTransition.FadeOut(Transition.WAIT_TIME_NORMAL, UnityEngine.Color.white);
      }
      else if (!GlobalData.TaskTransition.IsPlaying())
      {
        GlobalData.TaskAdMobManager.HideBanner();
        Exit(EXIT_CODE_TITLE);
      }
    }

    /// <summary>
    /// Handles the buttons shared by all three pages. Option stores the current idle phase and
    /// refreshes the toggles before opening. The movie button blocks the carousel and greys out its
    /// own button. The small page buttons fade straight to their destination, like the large ones.
    /// </summary>
    private void _AnyState()
    {
      if (f_menuSprite.IsButtonDecided("button_option"))
      {
        f_phaseBackup = GetPhase();
        f_menuSprite.SetButtonStatus(MenuSprite.ButtonStatus.Invalided);
        f_optionSprite.SetButtonStatus(MenuSprite.ButtonStatus.Normal);
        f_optionSprite.Show();
        DisableBackKey(GetBackKeyGroup());

        if (GameData.GetInstance().SoundOn)
        {
          f_optionSprite.SetAnimationConditionsOfBool("Active", true, "button_sound");
        }
        else
        {
          f_optionSprite.SetAnimationConditionsOfBool("Active", false, "button_sound");
        }

        if (GameData.GetInstance().PushAlertOn)
        {
          f_optionSprite.SetAnimationConditionsOfBool("Active", true, "button_push");
        }
        else
        {
          f_optionSprite.SetAnimationConditionsOfBool("Active", false, "button_push");
        }

        SetPhase(PHASE_IDLE_OPTION);
      }
      else if (f_menuSpriteMovie.IsButtonDecided("button_movie"))
      {
        f_menuSprite.SetButtonStatus(MenuSprite.ButtonStatus.Invalided);
        f_menuSpriteMovie.SetAnimationConditionsOfBool("Active", false, "button_movie");
        DisableBackKey(GetBackKeyGroup());
        //button_movieがDecideされてサウンドが鳴ったら、「IdleMovie->YES->再生->終了->ボタンが表示される」と言う流れにするとちゃんと再生されないので
        //別のフェイズに遷移して順番を明確化
        SetPhase(PHASE_IDLE_MOVIE);
      }
      else if (f_menuSprite.IsButtonDecided("button_gacha"))
      {
        _DisableButtonAll();
        SetPhase(PHASE_GOTO_GACHA);
        GlobalData.TaskTransition.FadeOut(Transition.WAIT_TIME_NORMAL, UnityEngine.Color.white);
      }
      else if (f_menuSprite.IsButtonDecided("button_minigame"))
      {
        _DisableButtonAll();
        SetPhase(PHASE_GOTO_MINIGAME);
        GlobalData.TaskTransition.FadeOut(Transition.WAIT_TIME_NORMAL, UnityEngine.Color.white);
      }
      else if (f_menuSprite.IsButtonDecided("button_collection"))
      {
        _DisableButtonAll();
        SetPhase(PHASE_GOTO_COLLECTION);
        GlobalData.TaskTransition.FadeOut(Transition.WAIT_TIME_NORMAL, UnityEngine.Color.white);
      }
    }

    /// <summary>
    /// Values of SelectMainMenu outside 1 to 3 leave the phase unchanged.
    /// </summary>
    private void _SelectMainMenuIdle()
    {
      switch (GlobalData.SelectMainMenu)
      {
        case 1:
          SetPhase(PHASE_IDLE_GACHA);
          break;
        case 2:
          SetPhase(PHASE_IDLE_MINIGAME);
          break;
        case 3:
          SetPhase(PHASE_IDLE_COLLECTION);
          break;
      }
    }

    /// <summary>
    /// Muting sets both the stream and the effect master volume to 0. Unmuting sets both to 1. The
    /// choice is saved at once.
    /// </summary>
    private void _ChangeSoundMode()
    {
      if (GameData.GetInstance().SoundOn)
      {
        GameData.GetInstance().SoundOn = false;
        sound.stream.SetMasterVolume(0.0f);
        sound.effect.SetMasterVolume(0.0f);
        f_optionSprite.SetAnimationConditionsOfBool("Active", false, "button_sound");
      }
      else
      {
        GameData.GetInstance().SoundOn = true;
        sound.stream.SetMasterVolume(1.0f);
        sound.effect.SetMasterVolume(1.0f);
        f_optionSprite.SetAnimationConditionsOfBool("Active", true, "button_sound");
      }

      GameData.GetInstance().Save();
    }

    /// <summary>
    /// Existing notifications are cancelled in both directions. Turning alerts on then calls
    /// AddNotification after the cancel, and the result is saved.
    /// </summary>
    private void _ChangePushAlertMode()
    {
      if (GameData.GetInstance().PushAlertOn)
      {
        GameData.GetInstance().PushAlertOn = false;
        GlobalData.CancelNotification();
        f_optionSprite.SetAnimationConditionsOfBool("Active", false, "button_push");
      }
      else
      {
        GameData.GetInstance().PushAlertOn = true;
        GlobalData.CancelNotification();
        GlobalData.AddNotification(true);
        f_optionSprite.SetAnimationConditionsOfBool("Active", true, "button_push");
      }

      GameData.GetInstance().Save();
    }

    /// <summary>
    /// Used before a fade-out so that no button or back key press can start a second transition
    /// while the fade plays.
    /// </summary>
    private void _DisableButtonAll()
    {
      f_menuSprite.DisableButton();
      f_menuSpriteMovie.DisableButton();
      f_optionSprite.DisableButton();
      f_helpSprite.DisableButton();
      DisableBackKey(GetBackKeyGroup());
    }

    /// <summary>
    /// Touches only the page arrows and the three large buttons. The option, movie and small page
    /// buttons stay as they are.
    /// </summary>
    private void _SetMainButtonEnable(bool enable)
    {
      if (enable)
      {
        f_menuSprite.EnableButton("button_send_left", "mainmenu_button");
        f_menuSprite.EnableButton("button_send_right", "mainmenu_button");
        f_menuSprite.EnableButton("button_gacha_large");
        f_menuSprite.EnableButton("button_minigame_large");
        f_menuSprite.EnableButton("button_collection_large");
      }
      else
      {
        f_menuSprite.DisableButton("button_send_left", "mainmenu_button");
        f_menuSprite.DisableButton("button_send_right", "mainmenu_button");
        f_menuSprite.DisableButton("button_gacha_large");
        f_menuSprite.DisableButton("button_minigame_large");
        f_menuSprite.DisableButton("button_collection_large");
      }
    }

    /// <summary>
    /// Disables the carousel buttons for the slide and starts it. The new idle phase re-enables
    /// them after the animation ends. SelectMainMenu is kept in step with the page, so a later exit
    /// or reload returns to it.
    /// </summary>
    private void _PushCursorButton(int anmNo, int phase)
    {
      _SetMainButtonEnable(false);
      f_menuSprite.SetAnimationConditionsOfInteger("State", anmNo);
      f_menuSprite.PlayAnimation();
      SetPhase(phase);

      switch (phase)
      {
        case PHASE_IDLE_GACHA:
          GlobalData.SelectMainMenu = 1;
          break;
        case PHASE_IDLE_MINIGAME:
          GlobalData.SelectMainMenu = 2;
          break;
        case PHASE_IDLE_COLLECTION:
          GlobalData.SelectMainMenu = 3;
          break;
      }
    }

    /// <summary>
    /// Rounds the clip offset to the nearest page. For example, with width 600 and offset 900, (900
    /// + 300) / 600 gives page 2, and with offset 250, (250 + 300) / 600 gives page 0. The int
    /// casts truncate, and the clamp keeps any negative or overscrolled result within 0 to Count -
    /// 1.
    /// </summary>
    private int _GetPage()
    {
      var width = (int)f_ScrollView.GetComponent<UIPanel>().width;
      var calcVal = (int)f_ScrollView.GetComponent<UIPanel>().clipOffset.x;

      if (width == 0)
      {
        this.DebugError("ILLEGAL: _GetPage value(zero divide).");
      }

      calcVal = calcVal + (width / 2);
      var returnVal = calcVal / width;

      returnVal = UnityEngine.Mathf.Clamp(returnVal, 0, f_pageList.Count - 1);

      return returnVal;
    }

    /// <summary>
    /// 指定したページ番号を表示
    /// </summary>
    /// <param name="page">ページ番号</param>
    private void _SetPage(int page)
    {
      // The range check only logs. The callers in _IdleHelp keep the page within bounds before
      // calling. UICenterOnChild then scrolls until that page's transform is centred.
      if (page < 0 || f_pageList.Count <= page)
      {
        this.DebugError("ILLEGAL: Set Page Num -> " + page);
      }

      var pageObj = f_pageList[page];
      UnityEngine.GameObject.Find("scroll view").GetComponent<UICenterOnChild>().CenterOn(pageObj.transform);
    }

    /// <summary>
    /// Grants the amount fixed in _showInterstitial when the ad was shown, then saves and shows the
    /// popup.
    /// </summary>
    private void _IntersititialClosed()
    {
      GameData.GetInstance().CoinNum += f_intersititialAddCoin;
      GameData.GetInstance().Save();
      GlobalData.ShowCoinGetPop(f_intersititialAddCoin, sound, false);
    }

    /// <summary>
    /// Only raises a flag. OnUpdate does the actual work on its next frame.
    /// </summary>
    private void hasIntersititialClosed()
    {
      f_hasInterstitialClosed = true;
    }

    /// <summary>
    /// Only logs the message. No coins are granted and no state changes.
    /// </summary>
    private void hasIntersititialFailedToLoad(string msg)
    {
      UnityEngine.Debug.LogWarning("hasIntersititialFailedToLoad : " + msg);
    }

    /// <summary>
    /// Clearing the error date switches _CheckRewardMovie back from the failure cooldown to the
    /// first-wait or watched-time rules. The button itself appears on the next idle frame.
    /// </summary>
    private void hasRewardBasedVideoLoaded()
    {
      GlobalData.RewardVideoErrorDate = 0;
      f_showMovieButton = true;
      GlobalData.RewardVideoPreparation = true;
    }

    /// <summary>
    /// Coins are added and saved here, at the moment the reward is granted. f_isGetReward lets
    /// _EndMovie show the popup afterwards.
    /// </summary>
    private void hasRewardBasedVideoWatched()
    {
      GameData.GetInstance().CoinNum += SystemData.MoviePt;
      GameData.GetInstance().Save();
      GlobalData.RewardVideoCount++;
      f_isGetReward = true;
    }

    /// <summary>
    /// Sets PHASE_END_MOVIE whatever the current phase is.
    /// </summary>
    private void hasRewardBasedVideoClosed()
    {
      GlobalData.RewardVideoPreparation = false;
      SetPhase(PHASE_END_MOVIE);
    }

    /// <summary>
    /// Recording the failure time starts the cooldown of REWARD_VIDEO_RELOAD_TIME seconds. Clearing
    /// the active flag lets _CheckRewardMovie request again once the cooldown has passed.
    /// </summary>
    private void hasRewardBasedVideoFailedToLoad(string msg)
    {
      this.DebugWarning(msg);
      GlobalData.RewardVideoErrorDate = Date.GetTime();
      f_isActiveRewardVideo = false;
    }

    /// <summary>
    /// Runs only on idle frames. The request from the loaded callback may therefore wait until the
    /// menu is back on a carousel page.
    /// </summary>
    private void _SetMovieButton()
    {
      if (!f_showMovieButton)
      {
        return;
      }

      f_menuSpriteMovie.Show();
      f_menuSpriteMovie.SetAnimationConditionsOfBool("Active", true, "button_movie");
      f_showMovieButton = false;
    }

    /// <summary>
    /// 動画再生ボタンの表示/非表示切り替えを行うため、リワードビデオがロードされているかの確認を行う
    /// </summary>
    private void _CheckRewardMovie()
    {
      // Gates apply in this order: the failure cooldown if one was recorded, else for the first
      // video the wait since BootDate, else the minutes since the last watch. If MovieRecoverPt
      // were 30, a watch 29.9 minutes ago gives (int)29, so no request yet.
      if (f_isActiveRewardVideo)
      {
        return;
      }

      var nowDate = Date.GetTime();
      if (GlobalData.RewardVideoErrorDate != 0)
      {
        if (Date.GetDiffDateTime(nowDate, GlobalData.RewardVideoErrorDate).TotalSeconds < GlobalData.REWARD_VIDEO_RELOAD_TIME)
        {
          return;
        }
      }
      else if (GlobalData.RewardVideoCount == 0)
      {
        if (Date.GetDiffDateTime(nowDate, GameData.GetInstance().BootDate).TotalSeconds < GlobalData.RewardVideoFirstWaitTime)
        {
          return;
        }
      }
      else if ((int)Date.GetDiffDateTime(nowDate, GameData.GetInstance().MovieWatchedDate).TotalMinutes < SystemData.MovieRecoverPt)
      {
        return;
      }

      f_isActiveRewardVideo = true;

      if (GlobalData.TaskAdMobManager.IsLoadedRewardBasedVideo())
      {
        hasRewardBasedVideoLoaded();
      }
      else
      {
        GlobalData.TaskAdMobManager.RequestRewardBasedVideo();
      }
    }

    /// <summary>
    /// The coin amount starts at InterstitialMinPt. Random.NextInt is used only when the minimum
    /// and maximum differ.
    /// </summary>
    private void _showInterstitial()
    {
      f_intersititialAddCoin = SystemData.InterstitialMinPt;
      if (SystemData.InterstitialMaxPt != SystemData.InterstitialMinPt)
      {
        f_intersititialAddCoin = Random.NextInt(SystemData.InterstitialMaxPt, SystemData.InterstitialMinPt);
      }

      GlobalData.TaskAdMobManager.ShowInterstitial();
    }

    /// <summary>
    /// The cancel sound plays only on the first press while the latch is set, so repeated presses
    /// before a phase handles it are silent.
    /// </summary>
    protected override void OnBackKey()
    {
      if (!f_isBackKey)
      {
        sound.effect.PlayOneShot("Sounds/se_cancel");
      }
      UnityEngine.Debug.Log("----------------back-----MainMenu");
      f_isBackKey = true;
    }
  }

}
