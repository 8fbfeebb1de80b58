/*
 * Runs the card collection screen as a phase-driven task: load assets, hook scroll events, browse
 * the page list, view one card, then fade out and exit. _Load must finish before _Init, because
 * _Init and every later phase use the page sprites, page infos and button array that _Load builds.
 * _Init sets the cell width that _GetPage divides by. Each list frame compares the scroll position
 * with the previous frame's to tell a settled view from a moving one. Card states in GameData
 * change from got_notSeen to got_seen as pages come into view. GlobalData.SelectCardId passes the
 * chosen card to the shared card view.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

namespace Evlelia
{
	public class Collection : Task 
	{
		#region field

		// Phase
		const int PHASE_LOAD = 0;
		const int PHASE_INIT = 1;
		const int PHASE_IDLE_LIST = 2;
		const int PHASE_IDLE_CARD = 3;
		const int PHASE_RETURN = 4;

		// Tag Index
		const int TAG_INDEX_0 = 0;
		const int TAG_INDEX_1 = 1;
		const int TAG_INDEX_2 = 2;
		const int TAG_INDEX_3 = 3;

		/// <summary>
		/// Thumbnails per atlas: card id N uses atlas (N-1)/64, so id 64 uses atlas 0 and id 65
		/// uses atlas 1.
		/// </summary>
		const int ATLAS_DATA_COUNT = 64;
		/// <summary>
		/// _ClipPages shows a page within two page widths of the view; within one width it counts
		/// as the centre page.
		/// </summary>
		const float CLIP_PAGE_SCALE = 2.0f;		

		// Exit Code
		public const int EXIT_CODE_RETURN = 1;

		// Prefab Data
		public static readonly string[] CollectionPrefabDataNames =
		{
			"MenuPrefabs/Collection/collection_list",
			"MenuPrefabs/Collection/page_01_top",
			"MenuPrefabs/Collection/page_23_top",
			"MenuPrefabs/Collection/atlas_thumbnail_00",
			"MenuPrefabs/Collection/atlas_thumbnail_01",
			"MenuPrefabs/Collection/atlas_thumbnail_02",
			"MenuPrefabs/Collection/atlas_thumbnail_03",
			"MenuPrefabs/Collection/collection_seal",
		};
		
		// Sound Data
		public static readonly string[] CollectionSoundDataNames = 
		{
			"Sounds/bgm_collection",
		};
		
		// Assets
		MenuSprite f_listSprite;

		/// <summary>
		/// One entry per page: the parent object of that page's top object, used as the centring
		/// target and for page positions.
		/// </summary>
		List<GameObject> f_pageList = new List<GameObject>();
		/// <summary>
		/// Background sprite of each page parent; _ClipPages toggles it and compares its enabled
		/// state to detect a page coming into view.
		/// </summary>
		List<UISprite> f_pageBgList = new List<UISprite>();
		/// <summary>
		/// One page sprite per page top object, index-aligned with f_pageListInfo.
		/// </summary>
		MenuSprite[] f_pageSpriteList;
		MenuSprite f_completedSprite;
		
		/// <summary>
		/// Holds Error until _Load starts the BGM; _IdleList stops this channel on exit.
		/// </summary>
		Sound.Stream.Channel f_bgmCollection = Sound.Stream.Channel.Error;

		GameObject f_scrollView;
		/// <summary>
		/// Flat array of every page's buttons in page order, so index i matches CardStateArray[i]
		/// and SelectCardId.
		/// </summary>
		GameObject[] f_netaButtonArray = new GameObject[GlobalData.COLLECTION_MAX];
		/// <summary>
		/// Whether each page was the centre page on the last _ClipPages pass, so buttons are
		/// re-enabled only when a page becomes centred.
		/// </summary>
		bool[] f_pageButtonActiveFlags;

		/// <summary>
		/// Grid cell width from _Init; _GetPage divides by it, so it must be set before any page
		/// lookup.
		/// </summary>
		int f_scrollWidth;
		/// <summary>
		/// Scroll view world x for this frame; f_scrollPosOld keeps last frame's value to detect
		/// movement.
		/// </summary>
		float f_scrollPos;
		float f_scrollPosOld;
		/// <summary>
		/// True from drag start until the drag finishes or the view stops.
		/// </summary>
		bool f_isDragSrcollView;
		List<GameObject> f_uiAtlas = new List<GameObject>();
		CollectionListInfo f_objListInfo = null;
		PageListInfo[] f_pageListInfo = null;

		Animator animatorTag00;
		Animator animatorTag01;
		Animator animatorTag02;
		Animator animatorTag03;

		/// <summary>
		/// Set by OnBackKey and read by both idle phases; it must be reset after handling or the
		/// next phase acts on the same press.
		/// </summary>
		bool	f_isBackKey;
		bool IsBackKeyDecide
		{
			get { return f_isBackKey; }
		}
		void ResetBackKey()
		{
			f_isBackKey = false;
		}
		#endregion
		
		#region method: Task
		
		/// <summary>
		/// The back key stays disabled until the first list frame enables it.
		/// </summary>
		public override void OnAwake()
		{
			SetName("Collection");
			SetBackKeyGroup(BackKeyGroup.A);
			Task.DisableBackKey(GetBackKeyGroup());
			ResetBackKey();
		}

		public override void OnStart()
		{
			GlobalData.TaskTransition.FadeIn(Transition.WAIT_TIME_NORMAL, Color.white);
		}
		
		/// <summary>
		/// GlobalData.UpdateCard runs each frame whatever the phase, so the shared card view keeps
		/// updating in list and card phases.
		/// </summary>
		public override void OnUpdate()
		{
			switch (GetPhase())
			{
			case PHASE_LOAD:
				_Load();
				break;
				
			case PHASE_INIT:
				_Init();
				break;

			case PHASE_IDLE_LIST:
				_IdleList();
				break;
				
			case PHASE_IDLE_CARD:
				_IdleCard();
				break;

			case PHASE_RETURN:
				_Return();
				break;
			}

			GlobalData.UpdateCard();
		}
		
		public override void OnDestroy()
		{
		}
		
		#endregion


		/// <summary>
		/// Every page reuses the page_01_top prefab under its own page top object and labels its
		/// buttons with absolute numbers. With CARD_NUM_IN_PAGE of 9, page 1 slot 0 reads No.010
		/// and uses card data index 9. Needs f_objListInfo and all four atlases in f_uiAtlas first.
		/// </summary>
		void _SetupPageSprite(int page){
			// Create page "MenuSprite".
			f_pageSpriteList[page] = graphic.AddMenuSprite(typeof(MenuSprite), null);
			f_pageSpriteList[page].SetData("MenuPrefabs/Collection/page_01_top");
			f_pageSpriteList[page].EnableButton();
			f_pageSpriteList[page].Show();
			f_pageSpriteList[page].SetParentGameObject(f_objListInfo.PageTopList[page]);
			f_pageSpriteList[page].SetPosition(0,0,0);

			// Set page icons after getting PageListInfo.
			f_pageListInfo[page] = f_pageSpriteList[page].GetComponentInChildren<PageListInfo>();
			PageListInfo pInfo = f_pageListInfo[page];
			int cardOffset = page * GlobalData.CARD_NUM_IN_PAGE;
			
			for(int i=0;i<pInfo.NumberList.Count;i++){
				string cardNumbe = (1+ i + cardOffset).ToString("000");
				pInfo.NumberList[i].GetComponent<UILabel>().text = "No." + cardNumbe;
				
				// Button names restart at button_id_001 on each page, so they are unique only
				// within one page sprite.
				string buttonName = "button_id_" +(1+i).ToString("000");
				string cardId = GlobalData.CardDataList[i+cardOffset].CardId;
				// CardId must parse as an integer from 1 up; id 130 gives (130-1)/64 = 2, the
				// third atlas, and ids above 256 would index past the four loaded atlases.
				f_pageSpriteList[page].SetAtlas(f_uiAtlas[((int.Parse(cardId)-1)/ATLAS_DATA_COUNT)].GetComponent<UIAtlas>(), "sprite_normal", buttonName);
				f_pageSpriteList[page].SetSprite("id_ thumbnail_" + cardId, "sprite_normal", buttonName); // Sprite＝UIAtlas内の画像
			}
		}
		
		/// <summary>
		/// On phase time 0 it only queues the prefab and sound loads; later frames poll until
		/// loading ends, then build the whole screen in one frame and move to PHASE_INIT.
		/// </summary>
		void _Load()
		{
			if( GetPhaseTime() == 0 )
			{
				resourceLoader.LoadRsPrefab(CollectionPrefabDataNames, null);
				resourceLoader.LoadRsSound(CollectionSoundDataNames, null);
			}
			else if( resourceLoader.IsLoading() == false )
			{
				// Play BGM
				f_bgmCollection = sound.stream.Play(CollectionSoundDataNames[0],
				                                    0.0f, true, 0, 0.5f, 1.0f, 0.0f,
				                                    Sound.Stream.Channel.Error);
				
				// Create the list "MenuSprite".
				f_listSprite = graphic.AddMenuSprite(typeof(MenuSprite), null);
				f_listSprite.SetData("MenuPrefabs/Collection/collection_list");
				f_listSprite.EnableButton();
				f_listSprite.Show();
				f_objListInfo = f_listSprite.GetComponentInChildren<CollectionListInfo>();
				
				// Create and Set UIAtlas for card thumbnails.
				f_uiAtlas.Add(   resource.GetRsPrefab("MenuPrefabs/Collection/atlas_thumbnail_00").GetGameObject() );
				f_uiAtlas.Add(   resource.GetRsPrefab("MenuPrefabs/Collection/atlas_thumbnail_01").GetGameObject() );
				f_uiAtlas.Add(   resource.GetRsPrefab("MenuPrefabs/Collection/atlas_thumbnail_02").GetGameObject() );
				f_uiAtlas.Add(   resource.GetRsPrefab("MenuPrefabs/Collection/atlas_thumbnail_03").GetGameObject() );
								

				// Create and Connect page "MenuSprite".
				f_pageSpriteList = new MenuSprite[ f_objListInfo.PageTopList.Count ];
				f_pageListInfo = new PageListInfo[ f_objListInfo.PageTopList.Count ];
				f_pageButtonActiveFlags = new bool[ f_objListInfo.PageTopList.Count ]; 
				for( int page=0 ; page < f_objListInfo.PageTopList.Count ; ++page )
				{
					_SetupPageSprite(page);
					f_pageButtonActiveFlags[page] = false;
				}
				
				// Completed "MenuSprite".
				f_completedSprite = graphic.AddMenuSprite(typeof(MenuSprite), null);
				f_completedSprite.SetData("MenuPrefabs/Collection/collection_seal");
				f_completedSprite.Hide();

				// Set Button Sound
				f_listSprite.SetButtonSound("Sounds/se_selection", MenuSprite.ButtonStatus.Decided, "button_arrow_l");
				f_listSprite.SetButtonSound("Sounds/se_selection", MenuSprite.ButtonStatus.Decided, "button_arrow_r");
				GlobalData.Card.SetButtonSound("Sounds/se_selection", MenuSprite.ButtonStatus.Decided, "button_arrow_l");
				GlobalData.Card.SetButtonSound("Sounds/se_selection", MenuSprite.ButtonStatus.Decided, "button_arrow_r");
				f_listSprite.SetButtonSound("Sounds/se_cancel", MenuSprite.ButtonStatus.Decided, "button_back");
				
				// Get child game-object by name with create UIPanel-component array.
				for( int page=0 ; page < f_objListInfo.PageTopList.Count ; ++page )
				{
					// A null page top is reported, but the next line still reads its transform.
					if( f_objListInfo.PageTopList[page] == null )
						DebugError( string.Format( "page_{0:00}_all", page+1 ) + " is null.");
					
					f_pageList.Add( f_objListInfo.PageTopList[page].transform.parent.gameObject );
					f_pageBgList.Add( f_pageList[page].GetComponent<UISprite>() );
				}

				// Get Neta Buttons
				_GetNetaButtonGameObjects();
				
				// Activate the obtained neta buttons.
				_SetActiveNetaButtonRelease(true);
				
				// Hide the card client
				GlobalData.HideCard();
				_HideCardNewMark();
				
				// Setup Animation
				animatorTag00 = GameObject.Find("button_switch_00").GetComponent<Animator>();
				animatorTag01 = GameObject.Find("button_switch_01").GetComponent<Animator>();
				animatorTag02 = GameObject.Find("button_switch_02").GetComponent<Animator>();
				animatorTag03 = GameObject.Find("button_switch_03").GetComponent<Animator>();
				animatorTag00.Play("button_common_switch_Active");
				animatorTag01.Play("button_common_switch_Active");
				animatorTag02.Play("button_common_switch_Active");
				animatorTag03.Play("button_common_switch_Active");
				_SetTagAnimation(TAG_INDEX_0);
				
				SetPhase(PHASE_INIT);
			}
		}
		
		/// <summary>
		/// Runs one frame after _Load, hooking the scroll view's events so drag state and tag
		/// animation follow the carousel.
		/// </summary>
		void _Init()
		{
			// Attach Callback
			f_scrollView = GameObject.Find("scroll view");
			// Cell width is truncated to an int, so page math uses whole units.
			f_scrollWidth = (int)(GameObject.Find("grid").GetComponent<UIGrid>().cellWidth);
			f_scrollView.GetComponent<UIScrollView>().onStoppedMoving += _OnScrollViewStopped;
			f_scrollView.GetComponent<UIScrollView>().onDragStarted += _OnScrollViewDragStarted;
			f_scrollView.GetComponent<UIScrollView>().onDragFinished += _OnScrollViewDragFinished;
			f_scrollView.GetComponent<UIScrollView>().onMomentumMove += _OnMomentumMove;

			// Completed animation.
			if( GameData.GetInstance().CardCompleted )
			{
				f_completedSprite.Show();
				f_completedSprite.PlayTweenAnimation("image_seal");
			}
			
			SetPhase(PHASE_IDLE_LIST);
		}
		
		void _IdleList()
		{
			// The back key is enabled only on the first frame of this phase.
			if( GetPhaseTime() == 0 )
			{
				Task.EnableBackKey(GetBackKeyGroup());
			}
			
			// Update position of scroll-view.
			f_scrollPos = f_scrollView.transform.position.x;
			
			// Operate Left/Right arrow button.
			if( Mathf.Approximately( f_scrollPosOld, f_scrollPos ) )
			{
				// Without offset the page is floored, so it changes only once a page fully
				// arrives.
				int page = _GetPage(false); // Except for offset.
				if( page == 0 )
				{
					f_listSprite.Hide("button_arrow_l");
					f_listSprite.Show("button_arrow_r");
				}
				else if( f_pageList.Count-1 == page )
				{
					f_listSprite.Show("button_arrow_l");
					f_listSprite.Hide("button_arrow_r");
				}
				else
				{
					f_listSprite.Show("button_arrow_l");
					f_listSprite.Show("button_arrow_r");
				}
			}
			
			// The center alignment.
			_ClipPages();
			
			// The change tag index.
			if( f_isDragSrcollView )
			{
				if( input.touchPanel.GetTouchStatus(0) == TouchPanel.TouchStatus.Moved  )
				{
					_SetTagAnimation_Page( _GetPage(true) );
				}
				else if( !Mathf.Approximately( f_scrollPosOld, f_scrollPos )
				        && input.touchPanel.GetTouchStatus(0) == TouchPanel.TouchStatus.Free  )
				{
					// Set animation if flip automatically.
					_SetTagAnimation_Page( _GetPage(true) );
				}
			}
			
			// List Button
			if( f_listSprite.IsButtonDecided("button_back") || IsBackKeyDecide )
			{
				sound.stream.Stop( f_bgmCollection, 0.0f, SoundObject.FadeMode.OutStop );
				f_listSprite.DisableButton();
				for( int i=0 ; i < f_pageSpriteList.Length ; ++i ) f_pageSpriteList[i].DisableButton();
				Task.DisableBackKey(GetBackKeyGroup());
				ResetBackKey();
				SetPhase(PHASE_RETURN);
				GlobalData.TaskTransition.FadeOut(Transition.WAIT_TIME_NORMAL, Color.white);
			}
			else if( f_listSprite.IsButtonDecided("button_arrow_l") )
			{
				// Bounds use the floored page, but the target is the rounded page minus one,
				// clamped to 0..PageNumMax.
				if( _GetPage(false) > 0 )
				{
					int page = Mathf.Clamp( _GetPage(true)-1, 0, GlobalData.PageNumMax); // With offset
					_SetPage(page);
					_SetTagAnimation_Page(page);
				}
			}
			else if( f_listSprite.IsButtonDecided("button_arrow_r") )
			{
				if( _GetPage(false) < (f_pageList.Count-1) )
				{
					int page = Mathf.Clamp( _GetPage(true)+1, 0, GlobalData.PageNumMax); // With offset
					_SetPage(page);
					_SetTagAnimation_Page(page);
				}
			}

			// jump the page 
			else if( f_listSprite.IsButtonDecided("button_switch_00") )
			{
				_SetTagIndex(TAG_INDEX_0);
			}
			else if( f_listSprite.IsButtonDecided("button_switch_01") )
			{
				_SetTagIndex(TAG_INDEX_1);
			}
			else if( f_listSprite.IsButtonDecided("button_switch_02") )
			{
				_SetTagIndex(TAG_INDEX_2);
			}
			else if( f_listSprite.IsButtonDecided("button_switch_03") )
			{
				_SetTagIndex(TAG_INDEX_3);
			}

			// Check neta buttons in this page
			else
			{
				int page = _GetPage(true);
				MenuSprite pageSprite = f_pageSpriteList[page];

				// Check neta buttons in this page
				for( int i=0 ; i < f_pageListInfo[page].ButtonList.Count ; ++i )
				{
					if( pageSprite.IsButtonDecided(f_pageListInfo[page].ButtonList[i].name) )
					{
						// Deactive all neta buttons clickable
						_SetActiveNetaButtonRelease(false);

						// Disabling the scroll view stops the list under the card from moving
						// until the card view closes.
						f_scrollView.GetComponent<UIScrollView>().enabled = false;

						// Deactive all arrows
						f_listSprite.SetButtonStatus(MenuSprite.ButtonStatus.Invalided, "button_switch_00");
						f_listSprite.SetButtonStatus(MenuSprite.ButtonStatus.Invalided, "button_switch_01");
						f_listSprite.SetButtonStatus(MenuSprite.ButtonStatus.Invalided, "button_switch_02");
						f_listSprite.SetButtonStatus(MenuSprite.ButtonStatus.Invalided, "button_switch_03");
						f_listSprite.Hide("button_arrow_l");
						f_listSprite.Hide("button_arrow_r");
						
						// Flat card index: with CARD_NUM_IN_PAGE of 9, page 2 button 4 gives 22.
						GlobalData.SelectCardId = page * GlobalData.CARD_NUM_IN_PAGE + i;
						
						GlobalData.ShowCard();
						GlobalData.Card.EnableButton();
						GlobalData.Card.Show("button_arrow_l");
						GlobalData.Card.Show("button_arrow_r");
						
						Task.DisableBackKey(GetBackKeyGroup());
						SetPhase(PHASE_IDLE_CARD);
					}
				}
			}
			// Update for determining whether automatic scrolled.
			f_scrollPosOld = f_scrollPos;
		}
		
		/// <summary>
		/// Exit callback for each share task; it restores card buttons, the back key and the back
		/// flag that were disabled when sharing began.
		/// </summary>
		void _CallBackEndShare()
		{
			GlobalData.Card.EnableButton();
			Task.EnableBackKey(GetBackKeyGroup());
			ResetBackKey();
		}

		/// <summary>
		/// Handles the open card: back closes it, arrows step to the next owned card, and each
		/// share button starts a share task and pauses input until its exit callback.
		/// </summary>
		void _IdleCard()
		{
			if( GetPhaseTime() == 0 )
			{
				Task.EnableBackKey(GetBackKeyGroup());
			}			
			// Back Panel Button
			if( GlobalData.Card.IsButtonDecided("button_back") || IsBackKeyDecide)
			{
				GlobalData.Card.DisableButton();
				
				// Hide the card client
				GlobalData.HideCard();
				
				// Enable the scroll-view.
				f_scrollView.GetComponent<UIScrollView>().enabled = true;
								
				// Restore Tag animation
				f_listSprite.SetButtonStatus(MenuSprite.ButtonStatus.Normal, "button_switch_00");
				f_listSprite.SetButtonStatus(MenuSprite.ButtonStatus.Normal, "button_switch_01");
				f_listSprite.SetButtonStatus(MenuSprite.ButtonStatus.Normal, "button_switch_02");
				f_listSprite.SetButtonStatus(MenuSprite.ButtonStatus.Normal, "button_switch_03");
				
				// Set active the invalid neta button.
				_SetActiveNetaPage( _GetPage(true), true );
				
				Task.DisableBackKey(GetBackKeyGroup());
				ResetBackKey();
				SetPhase(PHASE_IDLE_LIST);
			}
			else if( GlobalData.Card.IsButtonDecided("button_arrow_l") )
			{
				_moveLeftCard();
				DebugPrint("--- Press Left Button ---");
			}
			else if( GlobalData.Card.IsButtonDecided("button_arrow_r") )
			{
				_moveRightCard();
				DebugPrint("--- Press Right Button ---");
			}
			else if( GlobalData.Card.IsButtonDecided("button_facebook") )
			{
				// Card buttons and the back key stay off while the share task runs, until
				// _CallBackEndShare restores them.
				GlobalData.Card.DisableButton();
				GlobalData.ShareFacebook = null;
				GlobalData.ShareFacebook = AddTask( typeof(ShareFacebook) ) as ShareFacebook;
				
				GlobalData.ShareFacebook.SetCallBackExit(()=>
				                                         {
					_CallBackEndShare();
				});
				
				Task.DisableBackKey(GetBackKeyGroup());
				
				DebugPrint("--- Press Facebook Button ---");
			}
			else if( GlobalData.Card.IsButtonDecided("button_twitter") )
			{
				GlobalData.Card.DisableButton();
				GlobalData.ShareTwitter = null;
				GlobalData.ShareTwitter = AddTask( typeof(ShareTwitter) ) as ShareTwitter;
				GlobalData.ShareTwitterType = GlobalData.SNS_TWITTER_TYPE_COLLECTION;
				
				GlobalData.ShareTwitter.SetCallBackExit(()=>
				                                        {
					_CallBackEndShare();
				});
				
				Task.DisableBackKey(GetBackKeyGroup());
				
				DebugPrint("--- Press Twitter Button ---");
			}
			else if( GlobalData.Card.IsButtonDecided("button_line") )
			{
				GlobalData.Card.DisableButton();
				GlobalData.ShareLine = null;
				GlobalData.ShareLine = AddTask( typeof(ShareLine) ) as ShareLine;
				
				GlobalData.ShareLine.SetCallBackExit(()=>
				                  {
					_CallBackEndShare();
				});
				
				
				Task.DisableBackKey(GetBackKeyGroup());
				
				DebugPrint("--- Press LINE Button ---");
			}
			else if( GlobalData.Card.IsButtonDecided("button_weibo") )
			{
				GlobalData.Card.DisableButton();
				GlobalData.ShareWeibo = null;
				GlobalData.ShareWeibo = AddTask( typeof(ShareWeibo) ) as ShareWeibo;
				GlobalData.ShareTwitterType = GlobalData.SNS_TWITTER_TYPE_NORMAL;
				
				GlobalData.ShareWeibo.SetCallBackExit(()=>
				                  {
					_CallBackEndShare();				
				});
				
				Task.DisableBackKey(GetBackKeyGroup());
				
				DebugPrint("--- Press Weibo Button ---");
			}
			else if( GlobalData.Card.IsButtonDecided("button_wechat") )
			{
				GlobalData.Card.DisableButton();
				GlobalData.ShareWechat = null;
				GlobalData.ShareWechat = AddTask( typeof(ShareWechat) ) as ShareWechat;
				
				GlobalData.ShareWechat.SetCallBackExit(()=>
				                                       {
					_CallBackEndShare();
				});

				Task.DisableBackKey(GetBackKeyGroup());
				DebugPrint("--- Press Wechat Button ---");
			}
		}

		// 所持しているカードまで移動（左に移動）
		void _moveLeftCard()
		{
			for(int i = 0; i < f_netaButtonArray.Length; i++)
			{
				// 移動先のカード番号
				int myCard = GlobalData.SelectCardId - i -1;
				// カード番号がマイナスの場合、最大値に戻す
				if(myCard < 0)
				{
					myCard = myCard + f_netaButtonArray.Length;
				}

				// 移動先のカードが獲得済みならIDを更新してカードを表示させてブレイク
				if (GameData.GetInstance().CardStateArray[myCard] != (byte)GameData.ObtainStatus.not_got) {
					GlobalData.SelectCardId = myCard;
					GlobalData.ShowCard();
					break;
				}
			}
		}

		// カードを次に所持しているカードまで移動（右へ移動）
		void _moveRightCard()
		{
			for(int i = 0; i < f_netaButtonArray.Length; i++)
			{
				// 移動先のカード番号
				int myCard = GlobalData.SelectCardId + i + 1;
				
				// カード番号が最大値を超えたら、0に戻す
				if(myCard >= f_netaButtonArray.Length)
				{
					myCard = myCard - f_netaButtonArray.Length;
				}
					
				// 移動先のカードが獲得済みならIDを更新してカードを表示させてブレイク
				if (GameData.GetInstance().CardStateArray[myCard] != (byte)GameData.ObtainStatus.not_got) {
					GlobalData.SelectCardId = myCard;
					GlobalData.ShowCard();
					break;
				}
			}
		}

		/// <summary>
		/// Waits for the fade-out started in _IdleList, then unloads the BGM sound and exits with
		/// EXIT_CODE_RETURN.
		/// </summary>
		void _Return()
		{
			if( !GlobalData.TaskTransition.IsPlaying() )
			{
				resourceLoader.UnloadRsSound(CollectionSoundDataNames, null);
				Exit(EXIT_CODE_RETURN);
			}
		}
		
		/// <summary>
		/// Converts the panel's clip offset x into a page index by dividing by cell width. With
		/// width 600, offset 950 gives page 1, or page 2 with offset (950+300)/600, which rounds to
		/// the nearest page. The result is clamped to 0..PageNumMax.
		/// </summary>
		int _GetPage(bool offset=false)
		{
			int result = (int)f_scrollView.GetComponent<UIPanel>().clipOffset.x;
			
			if( f_scrollWidth == 0 )
				DebugError("ILLEGAL: _GetPage value(zero divide).");
			
			if( offset )
				result += f_scrollWidth/2;
			
			result /= f_scrollWidth;
			result = Mathf.Clamp( result, 0, GlobalData.PageNumMax );

			return result;
		}
		
		/// <summary>
		/// Centres the grid on the page's parent object through UICenterOnChild; an out-of-range
		/// page is reported before the list is indexed.
		/// </summary>
		void _SetPage(int page)
		{
			if( page < 0 || GlobalData.PageNumMax < page )
				DebugError("ILLEGAL: Set Page Num -> " + page);
			
			GameObject target = f_pageList[page];
			GameObject.Find( "grid" ).GetComponent<UICenterOnChild>().CenterOn( target.transform );
		}

		// This index-number equal to column. tagIndex to page
		void _SetTagIndex(int tagIndex)
		{
			// Valid range is 0 - 3 (num of tag)
			if( tagIndex < 0 || TAG_INDEX_3 < tagIndex )
				DebugError("ILLEGAL: Set Tag Index -> " + tagIndex);
			
			// Each tag covers ceil(pages/4) pages: with 10 pages that is 3, so tag 2 jumps to page
			// 6.
			int page = Mathf.CeilToInt( f_pageList.Count/(float)(TAG_INDEX_3+1) ) * tagIndex;
			_SetPage(page);
			_SetTagAnimation(tagIndex);
		}

		// Page to tagIndex.
		int _GetTagIndex(int page)
		{
			int result = 0;
			if( page >= Mathf.CeilToInt( (float)f_pageList.Count/(TAG_INDEX_3+1) )*TAG_INDEX_3 )
			{
				result = TAG_INDEX_3;
			}
			else if( page >= Mathf.CeilToInt( (float)f_pageList.Count/(TAG_INDEX_3+1) )*TAG_INDEX_2 )
			{
				result = TAG_INDEX_2;
			}
			else if( page >= Mathf.CeilToInt( (float)f_pageList.Count/(TAG_INDEX_3+1) )*TAG_INDEX_1 )
			{
				result = TAG_INDEX_1;
			}
			
			return result;
		}

		/// <summary>
		/// Marks one tag animator Active and disables that tag's switch button so it can't be
		/// chosen again; the other three are enabled. A value outside 0-3 matches no case and
		/// changes nothing.
		/// </summary>
		void _SetTagAnimation(int tagIndex)
		{
			if( tagIndex < 0 || GlobalData.PageNumMax < tagIndex )
				DebugError("ILLEGAL: Set Page Num -> " + tagIndex);

			if( animatorTag00 == null )
				DebugError("Tag Animator00 is null.");

			if( animatorTag01 == null )
				DebugError("Tag Animator01 is null.");

			if( animatorTag02 == null )
				DebugError("Tag Animator02 is null.");

			if( animatorTag03 == null )
				DebugError("Tag Animator03 is null.");
			

			// Change tag animation and tag buttons.
			switch(tagIndex)
			{
			case TAG_INDEX_0:
				animatorTag00.SetBool("Active",true);
				animatorTag01.SetBool("Active",false);
				animatorTag02.SetBool("Active",false);
				animatorTag03.SetBool("Active",false);
				f_listSprite.DisableButton("button_switch_00");
				f_listSprite.EnableButton("button_switch_01");
				f_listSprite.EnableButton("button_switch_02");
				f_listSprite.EnableButton("button_switch_03");
				break;

			case TAG_INDEX_1:
				animatorTag00.SetBool("Active",false);
				animatorTag01.SetBool("Active",true);
				animatorTag02.SetBool("Active",false);
				animatorTag03.SetBool("Active",false);
				f_listSprite.EnableButton("button_switch_00");
				f_listSprite.DisableButton("button_switch_01");
				f_listSprite.EnableButton("button_switch_02");
				f_listSprite.EnableButton("button_switch_03");
				break;

			case TAG_INDEX_2:
				animatorTag00.SetBool("Active",false);
				animatorTag01.SetBool("Active",false);
				animatorTag02.SetBool("Active",true);
				animatorTag03.SetBool("Active",false);
				f_listSprite.EnableButton("button_switch_00");
				f_listSprite.EnableButton("button_switch_01");
				f_listSprite.DisableButton("button_switch_02");
				f_listSprite.EnableButton("button_switch_03");
				break;

			case TAG_INDEX_3:
				animatorTag00.SetBool("Active",false);
				animatorTag01.SetBool("Active",false);
				animatorTag02.SetBool("Active",false);
				animatorTag03.SetBool("Active",true);
				f_listSprite.EnableButton("button_switch_00");
				f_listSprite.EnableButton("button_switch_01");
				f_listSprite.EnableButton("button_switch_02");
				f_listSprite.DisableButton("button_switch_03");
				break;
			}
		}

		void _SetTagAnimation_Page(int page)
		{
			int tagIndex = _GetTagIndex(page);
			switch(tagIndex)
			{
			case TAG_INDEX_0:
				_SetTagAnimation(TAG_INDEX_0);
				break;
			case TAG_INDEX_1:
				_SetTagAnimation(TAG_INDEX_1);
				break;
			case TAG_INDEX_2:
				_SetTagAnimation(TAG_INDEX_2);
				break;
			case TAG_INDEX_3:
				_SetTagAnimation(TAG_INDEX_3);
				break;
			}
		}
		
		// Get neta buttons that checking in each pages.
		void _GetNetaButtonGameObjects()
		{
			// 各ページのアタッチされているスクリプトを取得し、中のボタン一覧を取得
			int num=0;
			for( int pageNo=0 ; pageNo < f_pageListInfo.Length ; ++pageNo )
			{
				for( int buttonNo=0 ; buttonNo < f_pageListInfo[pageNo].ButtonList.Count ; ++buttonNo )
				{
					if( f_netaButtonArray.Length <= num )
						DebugError("f_netaButtonArray is over range.");

					f_netaButtonArray[num++] = f_pageListInfo[pageNo].ButtonList[buttonNo];
				}
			}
		}

		/// <summary>
		/// With true, walks every card index, splitting it into page and slot. With
		/// CARD_NUM_IN_PAGE of 9, index 20 is page 2 slot 2. Owned cards are marked seen, enabled
		/// and animated; cards not owned are disabled. With false, every button on every page
		/// sprite is disabled.
		/// </summary>
		void _SetActiveNetaButtonRelease(bool active)
		{
			if( active )
			{
				// Current checking pages.
				for( int i=0 ; i < f_netaButtonArray.Length ; ++i )
				{
					int pageNo = i / GlobalData.CARD_NUM_IN_PAGE;
					int buttonNo = i % GlobalData.CARD_NUM_IN_PAGE;
					MenuSprite pageSprite = f_pageSpriteList[pageNo];
					if( GameData.GetInstance().CardStateArray[i] == (byte)GameData.ObtainStatus.got_seen
					   || GameData.GetInstance().CardStateArray[i] == (byte)GameData.ObtainStatus.got_notSeen )
					{
						GameData.GetInstance().CardStateArray[i] = (byte)GameData.ObtainStatus.got_seen;
						pageSprite.EnableButton( f_pageListInfo[pageNo].ButtonList[buttonNo].name );
						//NetaButtonに付随するアニメーションの処理。
						Animator neta_Animator = f_netaButtonArray[i].GetComponent<Animator>();
						if( neta_Animator != null )
						{
							neta_Animator.SetBool("Active", true);
						}
					}
					else
					{
						pageSprite.DisableButton( f_pageListInfo[pageNo].ButtonList[buttonNo].name );
					}
				}
			}
			else
			{
				// All pages.
				for( int p=0 ; p < f_pageSpriteList.Length ; ++p ){
					f_pageSpriteList[p].DisableButton();
				}
			}
		}

		void _HideCardNewMark()
		{
			GlobalData.Card.Hide("collection_new");
		}
		
		/// <summary>
		/// Needs at least two pages, since page width is the x distance between the first two.
		/// Pages within two widths of the view are shown, and those within one width count as
		/// centred.
		/// </summary>
		void _ClipPages()
		{
			if( f_pageList.Count <= 1 ) return;
			
			float pageWidth = ( f_pageList[1].transform.position.x - f_pageList[0].transform.position.x );
			float showThreshold = pageWidth * CLIP_PAGE_SCALE; // × 2
			
			for( int i=0 ; i < f_objListInfo.PageTopList.Count ; ++i )
			{
				float diffX = f_scrollPos + f_pageList[i].transform.localPosition.x;
				bool showPage = (-showThreshold < diffX && diffX < showThreshold);
				
				bool cntrPage = ( -pageWidth < diffX && diffX < pageWidth );
				
				// These detect transitions, so _SetActiveNetaPage runs only when a page enters
				// view or becomes centred, not every frame.
				bool checkBgPage = ( f_pageBgList[i].enabled != showPage );
				bool checkButton = ( f_pageButtonActiveFlags[i] != cntrPage );
				
				f_objListInfo.PageTopList[i].SetActive(showPage);
				f_pageBgList[i].enabled = showPage;
				f_pageButtonActiveFlags[i] = cntrPage;
				
				// Entering view only animates owned buttons; becoming centred also enables them.
				if( showPage && checkBgPage ) _SetActiveNetaPage(i, false);
				if( cntrPage && checkButton ) _SetActiveNetaPage(i, true);
			}
		}
		
		/// <summary>
		/// Covers one page's slice of card indexes, cut at the array length for a short last page.
		/// Cards not owned are skipped; each owned card is marked seen, optionally has its button
		/// enabled, and has its animator set Active.
		/// </summary>
		void _SetActiveNetaPage(int page, bool buttonActive)
		{
			int beginIndex = page * GlobalData.CARD_NUM_IN_PAGE;
			int endIndex = beginIndex + GlobalData.CARD_NUM_IN_PAGE;
			endIndex = System.Math.Min( endIndex, f_netaButtonArray.Length );
			
			
			for( int i=beginIndex ; i < endIndex ; ++i )
			{
				if( GameData.GetInstance().CardStateArray[i] == (byte)GameData.ObtainStatus.not_got )
					continue;
				
				GameData.GetInstance().CardStateArray[i] = (byte)GameData.ObtainStatus.got_seen;
				
				if( buttonActive )
					f_pageSpriteList[page].EnableButton( f_pageListInfo[page].ButtonList[i-beginIndex].name );
				
				//NetaButtonに付随するアニメーションの処理。
				Animator neta_Animator = f_netaButtonArray[i].GetComponent<Animator>();
				if( neta_Animator != null )
				{
					neta_Animator.SetBool("Active", true);
				}
			}
		}
		
		/// <summary>
		/// Clears the drag flag and snaps the tag to the nearest page once the carousel settles.
		/// </summary>
		void _OnScrollViewStopped( GameObject go )
		{
			f_isDragSrcollView = false;
			_SetTagAnimation_Page( _GetPage(true) );
		}

		void _OnMomentumMove( GameObject go )
		{
			// 慣性によってカルーセルが流れている際に更新
			_SetTagAnimation_Page( _GetPage(true) );
		}
		
		void _OnScrollViewDragStarted( GameObject go )
		{
			// ドラッグにより手動スクロール始め
			f_isDragSrcollView = true;
		}

		void _OnScrollViewDragFinished( GameObject go )
		{
			f_isDragSrcollView = false;
		}
		//----------------------------------------------------
		//	戻るキー操作成功後の処理。
		//----------------------------------------------------
		protected override void OnBackKey()
		{
			if (f_isBackKey == false) {
				sound.effect.PlayOneShot ("Sounds/se_cancel", 0, 1.0f, 1.0f, 0.0f);
				
			}
			Debug.Log ("----------------back-----Collection");
			f_isBackKey = true;
		}
	}
}
