/*
 * Main is the root task and advances the app through numbered phases. OnStart sets up the cameras,
 * the letterbox mask, the ad manager and the transition, then enters the CI phase. OnUpdate runs
 * one phase handler per frame. Each screen handler adds its child task into a GlobalData slot when
 * the slot is empty, polls that task's exit code, then clears the slot and sets the next phase, so
 * a later visit builds a fresh task. The init phase starts resource loads and a coroutine that
 * parses two sheets and loads save data. It moves on only when the loader is idle and that
 * coroutine has finished.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

using UnityEngine;

namespace Evlelia {

    [Guid("4AFD9A68-E608-4C4A-9F01-2F31C0ED856D")]
    public class Main : Task
    {
        /// <summary>
        /// This is created in OnStart, and _Init later sets its textures and widths, so it is null
        /// before OnStart runs.
        /// </summary>
        private LetterBoxMask f_letterBoxMask = null;

        /// <summary>
        /// Only the last line of _LoadCardDataExcel sets this to true. It gates both the exit from
        /// PHASE_INIT and the notification rescheduling in OnApplicationQuit.
        /// </summary>
        private bool f_loadExcelFinished = false;

        /// <summary>
        /// These phase ids are matched by the switch in OnUpdate. The normal flow is CI, then INIT,
        /// WAIT and TITLE, then MAIN_MENU, which branches to GACHA, MINI_GAME or COLLECTION and
        /// gets control back when each returns. PHASE_BLANK is not set anywhere in this class.
        /// </summary>
        private const int PHASE_CI = 0;
        private const int PHASE_INIT = 1;
        private const int PHASE_WAIT = 2;
        private const int PHASE_TITLE = 3;
        private const int PHASE_MAIN_MENU = 4;
        private const int PHASE_GACHA = 5;
        private const int PHASE_MINI_GAME = 6;
        private const int PHASE_COLLECTION = 7;
        private const int PHASE_BLANK = 8;
        private const int PHASE_QUIT = 9;

        /// <summary>
        /// These are loaded on the first frame of _Init. The MenuSprites built afterwards use the
        /// same paths as literals, so a path changed here must also be changed there.
        /// </summary>
        public static readonly string[] CommonPrefabDataNames = {
            "MenuPrefabs/Common/coin",
            "MenuPrefabs/Common/popup0",
            "MenuPrefabs/Common/popup1",
            "MenuPrefabs/Common/coin_get",
            "MenuPrefabs/LetterBox/letterbox"
        };

        /// <summary>
        /// These load with the prefabs. "Sounds/se_cancel" is also attached in _Init to the yes/no
        /// popup's button_no.
        /// </summary>
        public static readonly string[] CommonSoundDataNames = {
            "Sounds/se_decision",
            "Sounds/se_cancel",
            "Sounds/se_selection",
            "Sounds/se_error",
            "Sounds/se_money",
            "Sounds/se_moneyput"
		};

        /// <summary>
        /// _Init assigns these to the left and right sides of the letterbox mask by their literal
        /// paths.
        /// </summary>
        public static readonly string[] CommonTextureDataNames = {
            "Texture/Letterbox/image_letterbox_l",
            "Texture/Letterbox/image_letterbox_r"
        };

        /// <summary>
        /// SetCamera passes each id to both SetRenderTarget and SetCullingMask, so each overlay
        /// camera draws only its own target. OnStart gives the transition task the same transition
        /// id.
        /// </summary>
        public static readonly int TRANSITION_CAMERA_RENDER_TARGET = 9;
		public static readonly int DEBUG_CAMERA_RENDER_TARGET = 10;
		public static readonly int SNS_MENU_CAMERA_RENDER_TARGET = 11;

		/// <summary>
		/// These are static so other tasks can reach the cameras. SetCamera creates MainCamera only
		/// while it is null, but it reassigns the other three on every call.
		/// </summary>
		public static Camera MainCamera = null;
		public static Camera TransitionCamera = null;
		public static Camera DebugMenuCamera = null;
		public static Camera SNSMenuCamera = null;

		/// <summary>
		/// The channel starts at the Error value, and no code in this class assigns it.
		/// </summary>
		public static Sound.Stream.Channel BgmChannel = Sound.Stream.Channel.Error;

		/// <summary>
		/// This becomes true in _Init and becomes false when the main menu exits with any of the
		/// four codes _MainMenu handles.
		/// </summary>
		public static bool IsFirstMenu = false;
		
		/// <summary>
		/// On every frame of the title phase, _Title activates the banner object when
		/// CYReceiver.b_useBanner is set and it is inactive, and it deactivates the splash object
		/// if that is active.
		/// </summary>
		public GameObject m_BannerGo;
		public GameObject m_splashGO;

		public Vector2 cl = new Vector2(0f, 0f);
		public Vector2 uv = new Vector2(1f, 1f);

		public Shader defaultShader = new Shader();

		/// <summary>
		/// These native entry points are resolved from "__Internal", and neither is called in this
		/// class.
		/// </summary>
		[DllImport("__Internal", EntryPoint = "CallNotificationPermission")]
		private static extern float CallNotificationPermission();

		[DllImport("__Internal", EntryPoint = "CallNotificationResetBadge")]
		private static extern float CallNotificationResetBadge();
		public override void OnAwake()
        {
            SetName("Main");
        }

		public override void OnStart()
		{
        	TalkingDataGA.DoCallAD (string.Empty);

        	Debug.Log("-------------------------------开屏调用-");

            // setup cameras.
            SetCamera();

            // setup letterbox.
            f_letterBoxMask = AddTask(typeof(LetterBoxMask)) as LetterBoxMask;
			
            // add admob mamanger task.
            GlobalData.TaskAdMobManager = AddTask(typeof(AdMobManager)) as AdMobManager;
            GlobalData.DisplayReview = false;

            // setup transition function.
            GlobalData.TaskTransition = AddTask(typeof(Transition)) as Transition;

            // The render target is set before Blank and Hide so the white blank belongs to the
            // transition camera's layer.
            GlobalData.TaskTransition.SetRenderTarget(TRANSITION_CAMERA_RENDER_TARGET);
            GlobalData.TaskTransition.Blank(Color.white);
            GlobalData.TaskTransition.Hide();

            // The next line dereferences both Find results, so "transition_sprite" and
            // "TransitionCamera" must exist in the scene when OnStart runs.
            GameObject go = GameObject.Find("transition_sprite");
			go.transform.parent = GameObject.Find("TransitionCamera").transform;
            GlobalData.TaskTransition.Blank(Color.white);

            // 初期化フェーズに移行する.
            SetPhase(PHASE_CI);
        }

    	public override void OnUpdate()
		{
			// Only one handler runs per frame, so a handler that calls SetPhase passes control to
			// the next handler on a later OnUpdate.
			switch(GetPhase()) {
			case PHASE_CI:
				_Ci();
				break;
			case PHASE_INIT:
				_Init();
				break;
			case PHASE_WAIT:
				_Wait();
				break;
			case PHASE_TITLE:
				_Title();
				break;
			case PHASE_MAIN_MENU:
				_MainMenu();
				break;
			case PHASE_GACHA:
				_Gacha();
				break;
			case PHASE_MINI_GAME:
				_MiniGame();
				break;
			case PHASE_COLLECTION:
				_Collection();
				break;
			case PHASE_BLANK:
				_Blank();
				break;
			case PHASE_QUIT:
				_Quit();
				break;
			default:
				break;
			}

			// update coin number
			if(null != GlobalData.CoinSprite)
				GlobalData.CoinSprite.SetNumberValue(GameData.GetInstance().CoinNum, MenuSprite.AlignmentType.Right, false);
        }

		public void SetVisible(GameObject go)
		{
			go.SetActive(true);
		}

        /// <summary>
        /// Notifications are rescheduled only after the data coroutine has finished, and game data
        /// is saved in every case.
        /// </summary>
        public override void OnApplicationQuit()
		{
			if (f_loadExcelFinished == true)
			{
				GlobalData.CancelNotification();
				GlobalData.AddNotification(true);
			}
			GameData.GetInstance().Save();
        }

		public void _Ci()
		{
			// The CI task is created on the first frame of this phase. It stays in
			// GlobalData.TaskCI through PHASE_INIT and PHASE_WAIT until _Title clears the slot.
			if(null == GlobalData.TaskCI) {
				DebugPrint("CI Task Start.");
				GlobalData.TaskCI = AddTask(typeof(CI)) as CI;
			}

			if(GlobalData.TaskCI.IsShow() == true) {
				SetPhase(PHASE_INIT);
			}
		}

		public void _Init()
		{
			// A phase time of 0 marks the first frame in the phase, so the data coroutine, the
			// three resource loads and the interstitial request are each issued once, and later
			// frames only poll.
			int t = GetPhaseTime();
            if (t==0)
            {
            	_DataSettng();
            	IsFirstMenu = true;

            	// prefab.
            	resourceLoader.LoadRsPrefab(CommonPrefabDataNames);

            	// se, bgm.
            	resourceLoader.LoadRsSound(CommonSoundDataNames);

            	// texture.
            	resourceLoader.LoadRsTexture(CommonTextureDataNames);

				// Request interstitial.
				GlobalData.TaskAdMobManager.RequestInterstitial();
            }
            else
            {
                // Both checks are needed. The loader must have finished the common prefabs, sounds
                // and textures, and the coroutine must have parsed the sheets and loaded the save
                // data before the shared sprites and notifications are set up.
                if (resourceLoader.IsLoading() == false && f_loadExcelFinished == true) 
                {
                    // >>> setup global trunk data.
					// coin sprite.
					GlobalData.CoinSprite = graphic.AddMenuSprite(typeof(MenuSprite), null);
					GlobalData.CoinSprite.SetData("MenuPrefabs/Common/coin");
					GlobalData.CoinSprite.Hide();

					// pop-up menu.
					GlobalData.PopupYNSprite = graphic.AddMenuSprite(typeof(MenuSprite), null);
					GlobalData.PopupYNSprite.SetData("MenuPrefabs/Common/popup0");
					GlobalData.PopupYNSprite.Hide();
					GlobalData.PopupYNSprite.SetButtonSound("Sounds/se_cancel", MenuSprite.ButtonStatus.Decided, "button_no");

					GlobalData.PopupOkSprite = graphic.AddMenuSprite(typeof(MenuSprite), null);
					GlobalData.PopupOkSprite.SetData("MenuPrefabs/Common/popup1");
					GlobalData.PopupOkSprite.Hide();

					// coin get menu.
					GlobalData.CoinGet = graphic.AddMenuSprite(typeof(MenuSprite), null);
					GlobalData.CoinGet.SetData("MenuPrefabs/Common/coin_get");
					GlobalData.CoinGet.Hide();

					// letterbox.
					Vector2 size = f_letterBoxMask.GetSize(LetterBoxMask.Direction.Left);

					f_letterBoxMask.SetTexture("Texture/Letterbox/image_letterbox_l", LetterBoxMask.Direction.Left);
					f_letterBoxMask.SetSize(new Vector2(117, size.y), LetterBoxMask.Direction.Left);

					f_letterBoxMask.SetTexture("Texture/Letterbox/image_letterbox_r", LetterBoxMask.Direction.Right);
					size = f_letterBoxMask.GetSize(LetterBoxMask.Direction.Right);
					f_letterBoxMask.SetSize(new Vector2(117, size.y), LetterBoxMask.Direction.Right);

                    // add notification with GlobalData.
                    GlobalData.CancelNotification();	// 前回までに予約した通知は取り消す
                    GlobalData.AddNotification(true);
                    // <<< end.

					SetPhase(PHASE_WAIT);
                }
            }

        }

		public void _Wait()
		{
			// This phase starts after the data is ready and holds until the CI task reports that
			// its wait is complete.
			if(GlobalData.TaskCI.IsWaitCompleted() == false)
				return;

			SetPhase(PHASE_TITLE);
		}

        public void _Title()
        {
            if (GlobalData.TaskCI != null)
            {
                // StartExit is called on every title frame until GetExitCode returns 1. The slot
                // is then cleared and this block stops running.
                GlobalData.TaskCI.StartExit();
                int code = GlobalData.TaskCI.GetExitCode();

                if(code == 1)
                    GlobalData.TaskCI = null;
            }

            if (GlobalData.TaskTitle == null)
            {
                DebugPrint("Title Task Start.");
				// The Title task is created only while the slot is empty, and the letterbox is
				// turned white at the same moment.
				GlobalData.TaskTitle = AddTask(typeof(Title)) as Title;
				f_letterBoxMask.SetColor(Color.white);
            }

            // Only EXIT_CODE_END and EXIT_CODE_APPQUIT are handled, and any other code leaves the
            // title task running. Either handled code clears the slot, so a return to PHASE_TITLE
            // creates a new Title task.
            int exitCode = GlobalData.TaskTitle.GetExitCode();
			if(exitCode == Title.EXIT_CODE_END) {
                GlobalData.TaskTitle = null;

                SetPhase(PHASE_MAIN_MENU);
            }
            else if(exitCode == Title.EXIT_CODE_APPQUIT) {
                GlobalData.TaskTitle = null;

                SetPhase(PHASE_QUIT);
            }

            if (CYReceiver.b_useBanner && !m_BannerGo.activeSelf)
            {
                SetVisible(m_BannerGo);
            }

            if (m_splashGO.activeSelf)
            {
                m_splashGO.SetActive(false);
            }

        }

        public void _MainMenu()
        {
            // The MainMenu task is created while the slot is empty, and the coin counter is shown
            // along with it.
            if (GlobalData.TaskMainMenu == null)
            {
                DebugPrint("MainMenu Task Start.");
				GlobalData.TaskMainMenu = AddTask(typeof(MainMenu)) as MainMenu;
				GlobalData.CoinSprite.Show();
            }

            // Each handled code clears the slot, so the next entry into PHASE_MAIN_MENU builds a
            // new MainMenu. Gacha and mini game keep the coin counter visible, while collection
            // and title hide it. Any other code keeps the menu running.
            switch(GlobalData.TaskMainMenu.GetExitCode()) {
			case MainMenu.EXIT_CODE_GACHA:
				GlobalData.TaskMainMenu = null;
				GlobalData.CoinSprite.Show();
                IsFirstMenu = false;
                SetPhase(PHASE_GACHA);
				break;
			case MainMenu.EXIT_CODE_MINIGAME:
				GlobalData.TaskMainMenu = null;
				GlobalData.CoinSprite.Show();
                IsFirstMenu = false;
                SetPhase(PHASE_MINI_GAME);
				break;
			case MainMenu.EXIT_CODE_COLLECTION:
				GlobalData.TaskMainMenu = null;
				GlobalData.CoinSprite.Hide();
                IsFirstMenu = false;
                SetPhase(PHASE_COLLECTION);
				break;
			case MainMenu.EXIT_CODE_TITLE:
				GlobalData.TaskMainMenu = null;
				GlobalData.CoinSprite.Hide();
                IsFirstMenu = false;
                SetPhase(PHASE_TITLE);
				break;
			}
        }

        public void _Gacha()
        {
            if (GlobalData.TaskGacha == null)
            {
                DebugPrint("Gacha Task Start.");
				GlobalData.TaskGacha = AddTask(typeof(Gacha)) as Gacha;
            }

            // Only EXIT_CODE_RETURN ends the gacha, clearing the slot and going back to the main
            // menu.
            int exitCode = GlobalData.TaskGacha.GetExitCode();
            switch (exitCode)
            {
            default:
                break;
            case Gacha.EXIT_CODE_RETURN:
                GlobalData.TaskGacha = null;
                SetPhase(PHASE_MAIN_MENU);
                break;
            }
        }

        public void _MiniGame()
        {
            if (GlobalData.TaskMiniGame == null)
            {
                DebugPrint("MiniGame Task Start.");
				GlobalData.TaskMiniGame = AddTask(typeof(MiniGame)) as MiniGame;
            }

            // This uses the same pattern as _Gacha: only EXIT_CODE_RETURN clears the slot and
            // returns to the main menu.
            int exitCode = GlobalData.TaskMiniGame.GetExitCode();
            switch (exitCode)
            {
            default:
                break;
            case MiniGame.EXIT_CODE_RETURN:
                GlobalData.TaskMiniGame = null;
                SetPhase(PHASE_MAIN_MENU);
                break;
            }
        }

        public void _Collection()
        {
			if(GlobalData.TaskCollection == null)
			{
				DebugPrint("Collection Task Start.");
				GlobalData.TaskCollection = AddTask(typeof(Collection)) as Collection;
			}

			// Only EXIT_CODE_RETURN releases the collection task. The coin counter, which was
			// hidden when this phase was entered, is shown again by _MainMenu when it creates the
			// new menu.
			int exitCode = GlobalData.TaskCollection.GetExitCode();
			switch (exitCode)
			{
			default:
				break;
			case Collection.EXIT_CODE_RETURN:
				GlobalData.TaskCollection = null;
				SetPhase(PHASE_MAIN_MENU);
				break;
			}
        }

		/// <summary>
		/// The handler does nothing, so in this phase OnUpdate only refreshes the coin counter.
		/// </summary>
		public void _Blank()
		{
		}

        public void _Quit()
        {
            // The quit request is made only on the first frame of the phase, so later frames do
            // not repeat it.
            if (GetPhaseTime() == 0)
            {
                Device.QuitApplication();
            }
        }

        public override void OnDestroy()
		{            
        }
        
		public override void OnSuspend()
		{
        }

        public override void OnResume()
		{
        }

		private void SetCamera()
		{
			// main camera.
			if(MainCamera == null)
			{
				// The main camera attaches a new Camera component to the scene object named
				// "Camera" if that object exists, and otherwise gets a camera from graphic.
				GameObject go = GameObject.Find("Camera");
			
				if(go != null)
				{
					MainCamera = go.AddComponent<Camera>();
				}
				else
				{
					MainCamera = graphic.AddCamera();
				}
			}
			// Depths rise from 1.0 for the main camera through 2.0 for the SNS menu camera and 3.0
			// for the transition camera to 4.0 for the debug camera. Only the main camera keeps an
			// audio listener.
			MainCamera.SetDepth(1.0f);
			MainCamera.EnableAudioListener();
			display.Adjust(MainCamera, systemConfig.resolution.x, systemConfig.resolution.y);


			// SNSMenu camera.
			GameObject camSns = GameObject.Find("SNSMenuCamera");
			
			if (camSns != null)
			{
				SNSMenuCamera = camSns.AddComponent<Camera>();
			}
			else
			{
				SNSMenuCamera = graphic.AddCamera();
			}
			SNSMenuCamera.SetDepth(2.0f);
			SNSMenuCamera.DisableAudioListener();
			display.Adjust(SNSMenuCamera, systemConfig.resolution.x, systemConfig.resolution.y);

			SNSMenuCamera.SetName("SNSMenuCamera");
			// The culling mask is reset and then set to the same id as the render target, so this
			// camera renders only objects placed on that target.
			SNSMenuCamera.SetRenderTarget(SNS_MENU_CAMERA_RENDER_TARGET, true);
			SNSMenuCamera.ResetCullingMask();
			SNSMenuCamera.SetCullingMask(SNS_MENU_CAMERA_RENDER_TARGET);

			
			// Transition camera.
			GameObject camTran = GameObject.Find("TransitionCamera");
			
			if (camTran != null)
			{
				TransitionCamera = camTran.AddComponent<Camera>();
			}
			else
			{
				TransitionCamera = graphic.AddCamera();
			}
			// The transition camera uses the same setup as the SNS camera but with its own depth
			// and render target id, which OnStart also gives to the transition task.
			TransitionCamera.SetDepth(3.0f);
			TransitionCamera.DisableAudioListener();
			display.Adjust(TransitionCamera, systemConfig.resolution.x, systemConfig.resolution.y);

			TransitionCamera.SetName("TransitionCamera");
			TransitionCamera.SetRenderTarget(TRANSITION_CAMERA_RENDER_TARGET, true);
			TransitionCamera.ResetCullingMask();
			TransitionCamera.SetCullingMask(TRANSITION_CAMERA_RENDER_TARGET);

			
			// Debug camera.
			GameObject camDbg = GameObject.Find("DebugCamera");
			
			if(camDbg != null) {
				DebugMenuCamera = camDbg.AddComponent<Camera>();
			}
			else {
				DebugMenuCamera = graphic.AddCamera();
			}
			// The debug camera gets the same listener, name and target setup as the other
			// overlays, using DEBUG_CAMERA_RENDER_TARGET.
			DebugMenuCamera.SetDepth(4.0f);
			DebugMenuCamera.DisableAudioListener();

			DebugMenuCamera.SetName("DebugCamera");
			DebugMenuCamera.SetRenderTarget(DEBUG_CAMERA_RENDER_TARGET, true);
			DebugMenuCamera.ResetCullingMask();
			DebugMenuCamera.SetCullingMask(DEBUG_CAMERA_RENDER_TARGET);
		}

		private void _DataSettng()
		{
			// The instance must exist before the coroutine starts, because the coroutine ends by
			// calling Setup, Load and Save on it.
			GameData.CreateInstance();

			f_loadExcelFinished = false;
			// The coroutine runs over later frames, and f_loadExcelFinished stays false until it
			// reaches its last line.
			StartCoroutine(_LoadCardDataExcel());
		}

		private IEnumerator _LoadCardDataExcel()
		{
			// >>> Excel.
			resourceLoader.LoadRsSheet("Excels/Alnair_neta");
			// The coroutine yields one frame at a time until the resource loader is idle, and only
			// then reads the sheet.
			while (true)
			{
				if (resourceLoader.IsLoading() == false) {
					break;
				}
				yield return null;
			}

			Sheet sheet = new Sheet();
			sheet.SetData("Excels/Alnair_neta");

			int row = CardData.EXCEL_CARD_RAW_START;
			// Card rows start at EXCEL_CARD_RAW_START. The do-while always reads at least one row
			// and continues while the next row's id cell is not empty.
			do {
				CardData d = new CardData();

				string s = sheet.GetString(CardData.EXCEL_CARD_ID, row, CardData.EXCEL_SHEET_NETA);
				//*****************************
				d.Id = "No." + s.PadLeft(3, '0');
				d.PrefabName = sheet.GetString(CardData.EXCEL_CARD_PREFAB_NAME, row, CardData.EXCEL_SHEET_NETA);
				// CardId is the last three characters of the prefab name, so every prefab name
				// needs at least three characters.
				d.CardId = d.PrefabName.Substring(d.PrefabName.Length - 3, 3);
				d.Title = sheet.GetString(CardData.EXCEL_CARD_TITLE, row, CardData.EXCEL_SHEET_NETA);
				d.Description = sheet.GetString(CardData.EXCEL_CARD_DESCRIPTION, row, CardData.EXCEL_SHEET_NETA);

				//*****************************
				d.Reality = sheet.GetInteger(CardData.EXCEL_CARD_REALITY, row, CardData.EXCEL_SHEET_NETA);
				d.NumInBox = sheet.GetInteger(CardData.EXCEL_CARD_NUM_IN_BOX, row, CardData.EXCEL_SHEET_NETA);
				// BoxArrayList receives one entry per copy of the card. For example, row 2 with
				// NumInBox 3 adds index 1 three times, and BoxTotalNum grows by 3.
				for(int n = 0; n < d.NumInBox; ++n) {
					int cardIndex = row - 1;
					if(cardIndex < 0 || GlobalData.COLLECTION_MAX - 1 < cardIndex) {
						DebugError("card index error.");
					}
					GlobalData.BoxArrayList.Add(cardIndex);
				}
                GlobalData.BoxTotalNum += d.NumInBox;
                
				//*****************************
				GlobalData.CardDataList.Add(d);
				++row;
			}while(sheet.IsEmpty(CardData.EXCEL_CARD_ID, row, CardData.EXCEL_SHEET_NETA) == false);

			//-----
			SystemData.GachaNeedPt = sheet.GetInteger(SystemData.EXCEL_DATA_COLUMN, SystemData.EXCEL_DATA_GACHA_NEED_PT, SystemData.EXCEL_SHEET_DATA);
			SystemData.PtRecoverTime = sheet.GetInteger(SystemData.EXCEL_DATA_COLUMN, SystemData.EXCEL_DATA_PT_RECOVER_TIME, SystemData.EXCEL_SHEET_DATA);
			SystemData.PtRecoverAmount = sheet.GetInteger(SystemData.EXCEL_DATA_COLUMN, SystemData.EXCEL_DATA_PT_RECOVER_AMOUNT, SystemData.EXCEL_SHEET_DATA);
			SystemData.PtRecoverAmountMax = sheet.GetInteger(SystemData.EXCEL_DATA_COLUMN, SystemData.EXCEL_DATA_PT_RECOVER_AMOUNT_MAX, SystemData.EXCEL_SHEET_DATA);
			SystemData.PtMax = sheet.GetInteger(SystemData.EXCEL_DATA_COLUMN, SystemData.EXCEL_DATA_PT_MAX, SystemData.EXCEL_SHEET_DATA);

			SystemData.DuplicationPt = sheet.GetInteger(SystemData.EXCEL_DATA_COLUMN, SystemData.EXCEL_DATA_PT_DUPLICATION, SystemData.EXCEL_SHEET_DATA);

			SystemData.GameBetPt = sheet.GetInteger(SystemData.EXCEL_DATA_COLUMN, SystemData.EXCEL_DATA_GAME_BET_PT, SystemData.EXCEL_SHEET_DATA);
			SystemData.GameInARowMax = sheet.GetInteger(SystemData.EXCEL_DATA_COLUMN, SystemData.EXCEL_DATA_GAME_IN_A_ROW_MAX, SystemData.EXCEL_SHEET_DATA);
			// GameWinPt has GameInARowMax entries, read from consecutive rows starting at
			// EXCEL_DATA_GAME_WIN1_PT. With a max of 3, it reads that row and the two rows after
			// it.
			SystemData.GameWinPt = new int[SystemData.GameInARowMax];
			for(int i = 0; i < SystemData.GameWinPt.Length; ++i)
				SystemData.GameWinPt[i] = sheet.GetInteger(SystemData.EXCEL_DATA_COLUMN, SystemData.EXCEL_DATA_GAME_WIN1_PT + i, SystemData.EXCEL_SHEET_DATA);

			SystemData.Logbo0Pt = sheet.GetInteger(SystemData.EXCEL_DATA_COLUMN, SystemData.EXCEL_DATA_LOGIN0_BONUS_PT, SystemData.EXCEL_SHEET_DATA);
			SystemData.Logbo1Pt = sheet.GetInteger(SystemData.EXCEL_DATA_COLUMN, SystemData.EXCEL_DATA_LOGIN1_BONUS_PT, SystemData.EXCEL_SHEET_DATA);
			SystemData.Logbo2Pt = sheet.GetInteger(SystemData.EXCEL_DATA_COLUMN, SystemData.EXCEL_DATA_LOGIN2_BONUS_PT, SystemData.EXCEL_SHEET_DATA);
			SystemData.Logbo3Pt = sheet.GetInteger(SystemData.EXCEL_DATA_COLUMN, SystemData.EXCEL_DATA_LOGIN3_BONUS_PT, SystemData.EXCEL_SHEET_DATA);
			SystemData.Logbo4Pt = sheet.GetInteger(SystemData.EXCEL_DATA_COLUMN, SystemData.EXCEL_DATA_LOGIN4_BONUS_PT, SystemData.EXCEL_SHEET_DATA);
			SystemData.Logbo5Pt = sheet.GetInteger(SystemData.EXCEL_DATA_COLUMN, SystemData.EXCEL_DATA_LOGIN5_BONUS_PT, SystemData.EXCEL_SHEET_DATA);
			SystemData.Logbo6Pt = sheet.GetInteger(SystemData.EXCEL_DATA_COLUMN, SystemData.EXCEL_DATA_LOGIN6_BONUS_PT, SystemData.EXCEL_SHEET_DATA);
			SystemData.Logbo7Pt = sheet.GetInteger(SystemData.EXCEL_DATA_COLUMN, SystemData.EXCEL_DATA_LOGIN7_BONUS_PT, SystemData.EXCEL_SHEET_DATA);

			SystemData.ReviewPt = sheet.GetInteger(SystemData.EXCEL_DATA_COLUMN, SystemData.EXCEL_DATA_REVIEW_PT, SystemData.EXCEL_SHEET_DATA);
			SystemData.ReviewAmountSpan = sheet.GetInteger(SystemData.EXCEL_DATA_COLUMN, SystemData.EXCEL_DATA_REVIEW_AMOUNT_SPAN, SystemData.EXCEL_SHEET_DATA);
			SystemData.TwitterPostPt = sheet.GetInteger(SystemData.EXCEL_DATA_COLUMN, SystemData.EXCEL_DATA_TWITTER_POST_PT, SystemData.EXCEL_SHEET_DATA);
			SystemData.TwitterPostLimit = sheet.GetInteger(SystemData.EXCEL_DATA_COLUMN, SystemData.EXCEL_DATA_TWITTER_POST_LIMIT, SystemData.EXCEL_SHEET_DATA);
			SystemData.MoviePt = sheet.GetInteger(SystemData.EXCEL_DATA_COLUMN, SystemData.EXCEL_DATA_MOVIE_PT, SystemData.EXCEL_SHEET_DATA);
			SystemData.MovieRecoverPt = sheet.GetInteger(SystemData.EXCEL_DATA_COLUMN, SystemData.EXCEL_DATA_MOVIE_RECOVER_TIME, SystemData.EXCEL_SHEET_DATA);

			SystemData.InterstitialDisplay = sheet.GetInteger(SystemData.EXCEL_DATA_COLUMN, SystemData.EXCEL_DATA_INTERSTITIAL_DISPLAY, SystemData.EXCEL_SHEET_DATA);
			SystemData.InterstitialMinPt = sheet.GetInteger(SystemData.EXCEL_DATA_COLUMN, SystemData.EXCEL_DATA_INTERSTITIAL_PT_MIN, SystemData.EXCEL_SHEET_DATA);
			SystemData.InterstitialMaxPt = sheet.GetInteger(SystemData.EXCEL_DATA_COLUMN, SystemData.EXCEL_DATA_INTERSTITIAL_PT_MAX, SystemData.EXCEL_SHEET_DATA);

			SystemData.PushTime00 = sheet.GetInteger(SystemData.EXCEL_DATA_COLUMN, SystemData.EXCEL_DATA_PUSH_TIME_00, SystemData.EXCEL_SHEET_DATA);
			SystemData.PushTime01 = sheet.GetInteger(SystemData.EXCEL_DATA_COLUMN, SystemData.EXCEL_DATA_PUSH_TIME_01, SystemData.EXCEL_SHEET_DATA);
			SystemData.PushTime02 = sheet.GetInteger(SystemData.EXCEL_DATA_COLUMN, SystemData.EXCEL_DATA_PUSH_TIME_02, SystemData.EXCEL_SHEET_DATA);
			SystemData.PushTime03 = sheet.GetInteger(SystemData.EXCEL_DATA_COLUMN, SystemData.EXCEL_DATA_PUSH_TIME_03, SystemData.EXCEL_SHEET_DATA);
			//*****************************
			// <<< ここまで.

            // >>> Message File.
            resourceLoader.LoadRsSheet("Excels/Alnair_Message");
            while (true)
            {
                if (resourceLoader.IsLoading() == false) {
                    break;
                }
                yield return null;
            }

            sheet = new Sheet();
            sheet.SetData("Excels/Alnair_Message");

            // Message rows start at row 1. A row whose column 0 is "#" is skipped. Column 2 gives
            // the label, column 3 the JP text and column 5 the US text. The loop stops at the
            // first row whose column 1 is empty.
            row = 1;
            do {
                MessageData m = new MessageData();

                string label = sheet.GetString(0, row);
                if(label != "#")
                {
                    m.f_Label = sheet.GetString(2, row);
                    DebugPrint("f_Label: " + m.f_Label);
                    m.f_JP = sheet.GetString(3, row);
                    DebugPrint("f_JP: " + m.f_JP);
                    m.f_US = sheet.GetString(5, row);
                    DebugPrint("f_US: " + m.f_US);
                    
                    // Only the JP text is stored, keyed by label, and the US text is only printed.
                    GlobalData.MessageDict.Add(m.f_Label, m.f_JP);
                }
                //-----
                ++row;
            } while (sheet.IsEmpty(1, row) == false);
            // <<< ここまで.

			GameData.GetInstance().Setup();
            // Load runs after Setup, and the checks that follow read the loaded BootCount,
            // CardCompleted and card box.
            GameData.GetInstance().Load();
            
            // A BootCount of 0 marks the first launch. That launch sets up the recover, login and
            // review coin state, shuffles the card box and turns the tutorial on.
            if(GameData.GetInstance().BootCount == 0) {
                // 初回起動.
                RecoverCoin.Setup();
                LoginBonusCoin.Setup();
                ReviewBonusCoin.Setup();

                GameData.GetInstance().ShuffleCardBox(false);
				GlobalData.TutorialFlag = true;
            } 

			// カードの中身がCardBoxと違っていた場合、されにきます!
			if (GameData.GetInstance().CheckCardBoxSize() == false) {
				DebugWarning("CardBoxSize conflict! ... CardBox shuffled");
				// The box is reshuffled when its saved size no longer matches the data just read
				// from the sheet.
				GameData.GetInstance().ShuffleCardBox(true);
			}

            GlobalData.SelectMainMenu = 1;

            if (GameData.GetInstance().CardCompleted == true)
            {
                GameData.GetInstance().PushAlertOn = false;
            }

			// setup f_interstitialBorder
			GlobalData.TaskAdMobManager.SetupInterstitialBorder(SystemData.InterstitialDisplay);

            // The boot count is incremented only after the first-launch check, so that check sees
            // the value before the increment. The saved data then records the new count and the
            // boot time.
            GameData.GetInstance().BootCount++;
            GameData.GetInstance().BootDate = Date.GetTime();
            int randSecond = Random.NextInt(60, 30);
            GlobalData.RewardVideoFirstWaitTime = randSecond;
            // >>> save
            GameData.GetInstance().Save();
            // <<< ここまで.

			f_loadExcelFinished = true;
		}
    }
}
