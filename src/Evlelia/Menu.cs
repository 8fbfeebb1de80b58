/*
 * Abstract menu task that owns menu sprites tagged with group numbers and moves each group through
 * loading, an Open animation, input polling and a Close animation, all advanced by OnUpdate.
 * Subclasses create sprites with SetData or AddData, may call Load, then call Open and Close per
 * group, and react through empty virtual hooks. Lists indexed by sprite position must stay
 * aligned, while group-number lists track requested, animating and finished groups. A dimming base
 * sprite and an instance counter are static and shared, and each instance takes its depth from
 * that counter. Most public methods forward a setting to one sprite, or to all with index -1.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Evlelia
{
	/// <summary>
	/// メニュークラス基底
	/// メニュー をサブクラスとして継承。
	/// </summary>
	public abstract class Menu : Task
	{
		// 定数/////////////////////////////////////////////////

		protected static readonly float BASE_ALPHA = 0.5f;
		/// <summary>
		/// Depth gap reserved per menu instance: OnAwake gives a menu created while f_menuCount is
		/// n the depth n * 30, so each menu has a band of 30 depth values of its own.
		/// </summary>
		protected static readonly int LAYER_SPACE = 30;
		public static readonly string ANIMATION_IDLE = "Idle";
		public static readonly string ANIMATION_OPEN = "Open";
		public static readonly string ANIMATION_WAIT = "Wait";
		public static readonly string ANIMATION_CLOSE = "Close";
		public static readonly string BASE_LAYER_NAME = "Base Layer.";
		/// <summary>
		/// Hashes of full state paths such as "Base Layer.Open", so a sprite's animator controller
		/// must keep its states in the layer named by BASE_LAYER_NAME under exactly these names.
		/// OnUpdate passes the Wait hash to IsAnimating to detect the end of an Open animation and
		/// the Idle hash to detect the end of a Close, while OnOpen and OnClose play the Open and
		/// Close states by name.
		/// </summary>
		public static readonly int ANIMATION_IDLE_HASH = Animator.StringToHash(BASE_LAYER_NAME + ANIMATION_IDLE);
		public static readonly int ANIMATION_OPEN_HASH = Animator.StringToHash(BASE_LAYER_NAME + ANIMATION_OPEN);
		public static readonly int ANIMATION_WAIT_HASH = Animator.StringToHash(BASE_LAYER_NAME + ANIMATION_WAIT);
		public static readonly int ANIMATION_CLOSE_HASH = Animator.StringToHash(BASE_LAYER_NAME + ANIMATION_CLOSE);

		// 静的メンバ変数/////////////////////////////////////////

		// メニュー基盤
		protected static MenuSprite f_baseSprite = null;
		// メニュー基盤のファイル名
		private static string f_baseFileName = string.Empty;
		// メニューの数
		private static int f_menuCount = 0;
		// ボタンの状態音
		private static string[] f_buttonSENames = new string[(int)MenuSprite.ButtonStatus.Num];

		// メンバ変数/////////////////////////////////////////////

		protected int f_menuDepth;
		/// <summary>
		/// Kept one below f_menuDepth; ShowBase moves the shared base sprite to this depth.
		/// SetDepth with index -1 keeps the pair one apart, while SetBaseDepth changes only this
		/// value.
		/// </summary>
		protected int f_baseDepth;
		/// <summary>
		/// True from Load until the resource loader reports nothing left unloaded for this task;
		/// while true, OnUpdate routes the recorded load groups through OnLoading and holds back
		/// their open and close handling.
		/// </summary>
		protected bool f_loading;
		/// <summary>
		/// f_opening and f_closing are set by Open and Close and cleared by OnUpdate once every
		/// requested group of that direction has finished; both can be true at once when a group is
		/// opened and closed in quick succession.
		/// </summary>
		protected bool f_opening;
		protected bool f_closing;
		/// <summary>
		/// Set by OnCancel; OnUpdate consumes it to skip button polling for one frame, so no touch
		/// or cancel is polled in the frame after a cancel.
		/// </summary>
		protected bool f_buttonCanceled;
		/// <summary>
		/// Button held between OnPressDown and OnPressUp; while it is set and input is polled,
		/// OnUpdate calls OnButtonSelecting(GameObject) with it every frame.
		/// </summary>
		protected GameObject f_selectingObject;
		/// <summary>
		/// Scroll state of the bar that was last pressed; it gates the drag and release
		/// notifications and is cleared on release.
		/// </summary>
		private ScrollParam f_pressedBarParam;
		protected ScreenCapture f_screenCapture;
		/// <summary>
		/// Guards OnScreenCaptureFinished so it fires once per capture; CaptureScreen and
		/// DestroyCapture reset it to false.
		/// </summary>
		protected bool f_captureFinished;
		private bool f_skip;
		/// <summary>
		/// Sprites created by AddData, in call order; a sprite's position here is the spriteIndex
		/// used by every other list and method, and f_spriteGroups, f_buttonInfos and f_sliderInfos
		/// gain one entry per sprite so index i means the same sprite in all of them.
		/// </summary>
		protected List<MenuSprite> f_menuSprites = new List<MenuSprite>();
		protected List<List<MenuSprite.ButtonInfo>> f_buttonInfos = new List<List<MenuSprite.ButtonInfo>>();
		protected List<List<MenuSprite.SliderInfo>> f_sliderInfos = new List<List<MenuSprite.SliderInfo>>();
		/// <summary>
		/// One ScrollParam per scroll view found in any sprite, in creation order; sprite callbacks
		/// set its flags and OnUpdate turns them into hook calls.
		/// </summary>
		protected List<ScrollParam> f_scrollParams = new List<ScrollParam>();
		/// <summary>
		/// Scroll states that SetScrollCenterOnChild asked to center; only these produce
		/// OnScrollCentering and OnCenterFinished, and each is removed once its centering finishes.
		/// </summary>
		protected List<ScrollParam> f_centerOnParams = new List<ScrollParam>();
		/// <summary>
		/// Per group, the sprite indices whose Open animation (or, in f_animationCloses, Close
		/// animation) is still watched; OnUpdate overwrites finished entries with -1 and clears the
		/// list once all are -1, which is what drops the group from the requested and in-progress
		/// lists. AddData creates an empty list for each group number it sees.
		/// </summary>
		protected Dictionary<int, List<int>> f_animationOpens = new Dictionary<int, List<int>>();
		protected Dictionary<int, List<int>> f_animationCloses = new Dictionary<int, List<int>>();
		/// <summary>
		/// Groups requested by Open that have not finished opening; a group leaves only when its
		/// f_animationOpens list is non-empty and entirely -1, so a group whose list stays empty
		/// remains here.
		/// </summary>
		protected List<int> f_openGroupNumbers = new List<int>();
		/// <summary>
		/// Groups whose Open animation OnOpen has started; blocks a second start, and the close
		/// loop skips these groups until their opening completes.
		/// </summary>
		protected List<int> f_openingGroupNumbers = new List<int>();
		/// <summary>
		/// Groups that reached OnOpened and have not closed since; OnClose acts only on these, and
		/// OnOpen refuses them.
		/// </summary>
		protected List<int> f_openedGroupNumbers = new List<int>();
		/// <summary>
		/// Groups requested by Close that have not finished closing; removal follows the same rule
		/// as f_openGroupNumbers, using f_animationCloses.
		/// </summary>
		protected List<int> f_closeGroupNumbers = new List<int>();
		/// <summary>
		/// Groups whose Close animation has started; the open loop skips them and OnClose will not
		/// start them a second time.
		/// </summary>
		protected List<int> f_closingGroupNumbers = new List<int>();
		/// <summary>
		/// Group number of each sprite, aligned with f_menuSprites; OnOpen, OnClose,
		/// SetDepthOfGroup and the ByGroupNo methods pick sprites by scanning it.
		/// </summary>
		private List<int> f_spriteGroups = new List<int>();
		/// <summary>
		/// Groups passed to Load, each at most once, waiting for loading to end; the open and close
		/// loops skip them until OnUpdate clears the list.
		/// </summary>
		protected List<int> f_loadGroupNumbers = new List<int>();
		/// <summary>
		/// Scratch list reused by OnUpdate to defer OnClose or OnOpen calls until its loops over
		/// the group lists and dictionaries are finished.
		/// </summary>
		protected List<int> f_tempGroupNumbers = new List<int>();
		/// <summary>
		/// -1 means no item has been decided; IsMenuDecided and ResetMenuItem work against that
		/// value.
		/// </summary>
		protected int f_decidedMenuItem = -1;
		/// <summary>
		/// Starts true, becomes false on an Open that adds a group, and returns to true only when
		/// all requested closes finish; while false, OnUpdate polls buttons, sliders, scrolls and
		/// the back key.
		/// </summary>
		protected bool f_idling = true;

		// メンバ関数/////////////////////////////////////////////

		#region Unity Event
		// ★Awake関数
		// 一度だけコールされる。
		public override void OnAwake()
		{
			// The one-argument call binds to an inherited overload, because this class's SetName
			// requires a sprite index.
			SetName("Menu");

			// メニュー基盤を作成
			if (f_baseSprite == null) {
				// Only the first menu to wake creates the base sprite, which is then shared
				// through the static field; it is created with a null owner, unlike the sprites
				// AddData creates with this, and it uses the file name stored by SetBaseFileName,
				// so that call must come before.
				f_baseSprite = graphic.AddMenuSprite(typeof(MenuSprite), null);
				f_baseSprite.SetData(f_baseFileName);
				f_baseSprite.SetPosition(0, 0, 0);
				f_baseSprite.SetColor(Color.black);
				// Black at BASE_ALPHA gives a half-transparent dark layer.
				f_baseSprite.SetAlpha(BASE_ALPHA);
				// 全画面スケールに設定
				Vector3 p = graphic.GetMenuCamera().ViewportToWorldPoint(Vector2.one);
				// ViewportToWorldPoint(1,1) is the world position of the menu camera's top-right
				// corner; doubling it spans the full width and height when the camera is centred
				// on the origin, e.g. a corner at (6.4, 3.6) gives a scale of 12.8 by 7.2.
				f_baseSprite.SetScale(p.x * 2, p.y * 2, 1);
				// Depth -1 sits one below the first menu's depth 0, the same gap every base depth
				// keeps, until ShowBase moves it to a menu's base depth.
				f_baseSprite.SetDepth(-1, false);
				// The trigger collider is added to the base's part, looked up by the same file
				// name, giving the base a hit area of its own.
				BoxCollider c = f_baseSprite.GetGameObject(f_baseFileName).AddComponent<BoxCollider>();
				c.isTrigger = true;
				// 非アクティブにしておく
				HideBase();
			}

			// レイヤー番号を割り振る
			f_menuDepth = f_menuCount * LAYER_SPACE;
			// Example: when f_menuCount is 2, this menu gets depth 60 and base depth 59; OnDestroy
			// decrements the counter again.
			f_baseDepth = f_menuDepth - 1;
			f_menuCount++;

			// OnReady runs after the depths are assigned, so sprites a subclass creates there are
			// placed at this menu's depth by AddData.
			OnReady();
		}

		// ★Update関数
		protected override void Update()
		{
			// Replaces the inherited Update: nothing runs unless f_updated is set, the inherited
			// task fields are then set, and OnUpdate is skipped once f_exited is true.
			if (f_updated) {
				f_currentTask = this;
				f_aliveTimeUpdatable = true;
				f_phaseTimeUpdatable = true;
				if (!f_exited) {
					OnUpdate();
				}
			}
		}

		// Updateから呼ぶ処理。
		public override void OnUpdate()
		{
			// ロードチェック
			if (f_loading) {
				// The count is queried for this task as a whole, not per group, so all recorded
				// load groups leave loading in the same frame.
				if (resourceLoader.SearchNumResourcesOfNotLoaded(this) > 0) {
					// ローディング
					foreach (int i in f_loadGroupNumbers) {
						OnLoading(i);
					}
				}
				else {
					// ロード終了
					f_loading = false;

					// When opening and closing are both pending, only the open branch runs for the
					// loaded groups; their close side is handled by the close loop once
					// f_loadGroupNumbers is cleared below.
					if (f_opening) {
						// オープンしていたら、オープン
						foreach (int i in f_loadGroupNumbers) {
							OnLoaded(i);
							// OnOpen runs here only for groups whose Open arrived while they were
							// loading, because Open skipped OnOpen for them.
							if (f_openGroupNumbers.Contains(i)) {
								OnOpen(i);
							}
						}
					}
					else if (f_closing) {
						// クローズしていたら、クローズ
						foreach (int i in f_loadGroupNumbers) {
							OnLoaded(i);
							// OnOpen likewise runs only where Close was requested, and OnClose
							// still returns early unless the group has already opened.
							if (f_closeGroupNumbers.Contains(i)) {
								OnClose(i);
							}
						}
					}
					else {
						// 何もない場合は、ロード終了通知して終了
						foreach (int i in f_loadGroupNumbers) {
							OnLoaded(i);
						}
					}

					// Clearing here releases these groups to the open and close loops below in
					// this same frame.
					f_loadGroupNumbers.Clear();
				}
			}

			// Open phase: for each requested group that is neither loading nor closing, the
			// watched sprites are checked, and a sprite counts as finished once IsAnimating
			// reports the Wait state or it has no animator controller.
			if (f_opening) {
				// オープン中の処理

				// 再度クローズが指定された場合の一時リスト
				f_tempGroupNumbers.Clear();

				// グループの数だけループ
				for (int i = 0; i < f_openGroupNumbers.Count; i++) {
					if (f_loadGroupNumbers.Contains(f_openGroupNumbers[i])) {
						// ロード中なら次へ
						continue;
					}
					if (f_closingGroupNumbers.Contains(f_openGroupNumbers[i])) {
						// クローズ中なら次へ
						continue;
					}
					bool opening = false;

					List<int> animationIndex;
					if (f_animationOpens.TryGetValue(f_openGroupNumbers[i], out animationIndex)) {
						// オープンアニメーションが終了したかチェック
						for (int j = 0; j < animationIndex.Count; j++) {
							if (animationIndex[j] != -1) {
								// Entries that finished earlier are already -1 and skipped; the
								// first sprite still animating stops the scan, so OnOpening fires
								// once per group per frame. Example: indices [3, 4] with sprite 3
								// in Wait and sprite 4 still opening become [-1, 4].
								if (f_menuSprites[animationIndex[j]].IsAnimating(ANIMATION_WAIT_HASH) ||
										!f_menuSprites[animationIndex[j]].ExistsAnimationController()) {
									// アニメーション終了
									animationIndex[j] = -1;
								}
								else {
									// アニメーション中
									opening = true;
									OnOpening(f_openGroupNumbers[i]);
									// 後続の処理は終了
									break;
								}
							}
						}
						// Reached in every frame in which none of the group's listed sprites is
						// still animating, including an empty list, so OnOpened can fire in more
						// than one frame before the completion check drops the group.
						if (!opening) {
							// オープンアニメーションなしの場合、オープン終了通知
							OnOpened(f_openGroupNumbers[i]);

							// オープンしたグループへ追加
							if (!f_openedGroupNumbers.Contains(f_openGroupNumbers[i])) {
								f_openedGroupNumbers.Add(f_openGroupNumbers[i]);
							}

							// A Close issued while this group was still opening was recorded but
							// not started; it is queued here and started after the completion
							// check.
							if (f_closing && f_closeGroupNumbers.Contains(f_openGroupNumbers[i])) {
								// next d_closeGroupNumbers
								f_tempGroupNumbers.Add(f_openGroupNumbers[i]);
							}
						}
					}
				}

				// オープン終了チェック
				bool opened = true;
				// Completion check over all groups: opened becomes false if any watched sprite in
				// any group is still animating. A list whose entries are all -1 is cleared and its
				// group dropped from the requested and opening lists, while an empty list counts
				// as neither finished nor pending.
				foreach (KeyValuePair<int, List<int>> pair in f_animationOpens) {
					List<int> animationIndex = pair.Value;
					bool allClear = animationIndex.Count > 0;
					foreach (int i in animationIndex) {
						if (i != -1) {
							allClear = false;
							opened = false;
							break;
						}
					}
					if (allClear) {
						// メニューアニメーションが終了しているので、グループからも削除
						animationIndex.Clear();
						f_openGroupNumbers.RemoveAll(n => n == pair.Key);
						f_openingGroupNumbers.RemoveAll(n => n == pair.Key);
					}
				}

				// Opening ends only when no sprite is animating and no requested group remains, so
				// one slow group delays OnLastOpened for all of them.
				if (opened && f_openGroupNumbers.Count == 0) {
					// 開き終わり
					f_opening = false;
					OnLastOpened();
				}

				// クローズ
				foreach (int i in f_tempGroupNumbers) {
					// Deferred closes run after the bookkeeping, by which time the group is in
					// f_openedGroupNumbers, which OnClose requires.
					OnClose(i);
				}
			}

			// Close phase mirrors the open phase: a sprite counts as closed when IsAnimating
			// reports the Idle state or it has no controller, and groups still loading or still
			// opening are skipped.
			if (f_closing) {
				// クローズ中の処理

				// 再度オープンが指定された場合の一時リスト
				f_tempGroupNumbers.Clear();

				// グループの数だけループ
				for (int i = 0; i < f_closeGroupNumbers.Count; i++) {
					if (f_loadGroupNumbers.Contains(f_closeGroupNumbers[i])) {
						// ロード中なら次へ
						continue;
					}
					if (f_openingGroupNumbers.Contains(f_closeGroupNumbers[i])) {
						// オープン中なら次へ
						continue;
					}
					bool closing = false;

					List<int> animationIndex;
					if (f_animationCloses.TryGetValue(f_closeGroupNumbers[i], out animationIndex)) {
						// クローズアニメーションが終了したかチェック
						for (int j = 0; j < animationIndex.Count; j++) {
							if (animationIndex[j] != -1) {
								if (f_menuSprites[animationIndex[j]].IsAnimating(ANIMATION_IDLE_HASH) ||
										!f_menuSprites[animationIndex[j]].ExistsAnimationController()) {
									// アニメーション終了
									animationIndex[j] = -1;
								}
								else {
									// アニメーション中
									closing = true;
									OnClosing(f_closeGroupNumbers[i]);
									// 後続の処理は終了
									break;
								}
							}
						}
						if (!closing) {
							// クローズアニメーションなしの場合、クローズ終了通知
							OnClosed(f_closeGroupNumbers[i]);

							// Dropping the group from the opened list lets a later Open start it
							// again through OnOpen.
							f_openedGroupNumbers.RemoveAll(n => n == f_closeGroupNumbers[i]);

							// An Open issued while this group was closing is started only now;
							// Open did not call OnOpen while the group was in
							// f_closingGroupNumbers.
							if (f_opening && f_openGroupNumbers.Contains(f_closeGroupNumbers[i])) {
								// next d_openGroupNumbers
								f_tempGroupNumbers.Add(f_closeGroupNumbers[i]);
							}
						}
					}
				}

				// クローズ終了チェック
				bool closed = true;
				foreach (KeyValuePair<int, List<int>> pair in f_animationCloses) {
					List<int> animationIndex = pair.Value;
					bool allClear = animationIndex.Count > 0;
					foreach (int i in animationIndex) {
						if (i != -1) {
							allClear = false;
							closed = false;
							break;
						}
					}
					if (allClear) {
						// メニューアニメーションが終了しているので、グループからも削除
						animationIndex.Clear();
						f_closeGroupNumbers.RemoveAll(n => n == pair.Key);
						f_closingGroupNumbers.RemoveAll(n => n == pair.Key);
					}
				}

				// Closing ends when no watched sprite is animating and no close request remains;
				// f_idling turns true here and nowhere else, which stops input polling.
				if (closed && f_closeGroupNumbers.Count == 0) {
					// 閉じ終わり
					f_closing = false;
					f_idling = true;
					OnLastClosed();
				}

				// オープン
				foreach (int i in f_tempGroupNumbers) {
					// Deferred opens run after the completion check has dropped finished groups
					// from f_closingGroupNumbers; OnOpen still ignores groups that are opening or
					// opened.
					OnOpen(i);
				}
			}

			// Input phase: runs in every frame while f_idling is false, which includes frames
			// where groups are still opening or closing.
			if (!f_idling) {
				// オープンでもクローズでもない状態の処理

				bool buttonAble = true;
				// ボタンがキャンセルされていたら、
				if (f_buttonCanceled) {
					// A cancel flagged by OnCancel suppresses button polling for this one frame
					// only; sliders and scrolls are still polled.
					f_buttonCanceled = false;
					buttonAble = false;
				}
				for (int i = 0; i < f_menuSprites.Count; i++) {
					if (buttonAble) {
						// タッチされたボタンがあるか
						foreach (MenuSprite.ButtonInfo info in f_buttonInfos[i]) {
							if (f_menuSprites[i].IsButtonTouched(info)) {
								OnButtonSelecting(info.buttonObject.name, i);
							}
							if (f_menuSprites[i].IsButtonCanceled(info)) {
								OnButtonCanceled(info.buttonObject.name, i);
							}
						}
					}
					// 音量が変更されたスライダーがあるか
					foreach (MenuSprite.SliderInfo info in f_sliderInfos[i]) {
						if (f_menuSprites[i].IsSliderVolumeChanged(info)) {
							OnSliderChanging(info.sliderObject.name, i);
						}
					}
				}
				// スクロールオブジェクトのイベント取得
				foreach (ScrollParam p in f_scrollParams) {
					// Each scroll state reports at most one event per frame, in the order started,
					// finished, centering finished, scrolling; e.g. a drag that starts and stops
					// within one frame reports OnScrollStarted now and OnScrollFinished in the
					// next frame.
					if (p.started) {
						p.started = false;
						p.scrolling = true;
						OnScrollStarted(p.scrollObject.name, p.spriteIndex);
					}
					else if (p.finished) {
						// Finishing also clears a pending centering-finished flag, so a centering
						// that ends in the same frame as the stop is not reported through
						// OnCenterFinished.
						p.finished = false;
						p.centerFinished = false;
						p.scrolling = false;
						OnScrollFinished(p.scrollObject.name, p.spriteIndex);
					}else if (p.centerFinished) {
						// match search
						foreach(ScrollParam centerParam in f_centerOnParams) {
							if (p == centerParam) {
								OnCenterFinished(p.scrollObject.name, p.spriteIndex);
								// remove list
								f_centerOnParams.RemoveAll(c => c == centerParam);
								break;
							}
						}
						p.centerFinished = false;
					}
					else if (p.scrolling) {
						// OnScrolling repeats in every polled frame between the start and finish
						// events.
						OnScrolling(p.scrollObject.name, p.spriteIndex);
					}
				}

				// Unity's object test also treats a destroyed button object as absent.
				if (f_selectingObject) {
					OnButtonSelecting(f_selectingObject);
				}
				
				// ESCキーが反応するかの判定
				if (CheckBackKeyEnabled(f_backKeyGroup)) {
					// バックキー入力
					if (UnityEngine.Input.GetKeyDown(KeyCode.Escape)) {	//Android
						// Unity reports the Android back button as Escape; OnBackKey fires on the
						// press frame, only during the input phase and only when the inherited
						// check for f_backKeyGroup passes.
						OnBackKey();
						Debug.Log("aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa+ESC");
					}
				}
			}
			// コピースクリーンの処理
			if (f_screenCapture != null && !f_captureFinished && f_screenCapture.IsCaptured()) {
				// Checked in every frame regardless of phase; the flag makes
				// OnScreenCaptureFinished fire once per CaptureScreen call.
				f_captureFinished = true;
				OnScreenCaptureFinished();
			}
		}

		// ★Destroy関数
		// 破棄されるときにコールされる。
		public override void OnDestroy()
		{
			// Gives back this menu's share of the counter OnAwake uses for depth slots; the shared
			// base sprite is not touched.
			f_menuCount--;
		}
		#endregion

		#region Menu
		// 以下、override用仮想関数
		/// <summary>
		///	スプライトのロード/設定を終了すると呼ばれる。
		/// </summary>
		protected virtual void OnReady() { }

		/// <summary>
		/// スプライトをロードしていない状態で、開く/閉じる動作が行われる時通知される。
		/// </summary>
		/// <param name="groupNo">グループ番号。</param>
		protected virtual void OnLoad(int groupNo) { }

		/// <summary>
		/// スプライトをロード中であると通知される。
		/// </summary>
		/// <param name="groupNo">グループ番号。</param>
		protected virtual void OnLoading(int groupNo) { }

		/// <summary>
		/// スプライトのロード完了を通知される。
		/// </summary>
		/// <param name="groupNo">グループ番号。</param>
		protected virtual void OnLoaded(int groupNo) { }

		/// <summary>
		/// スプライトが開き始めると通知される。
		/// </summary>
		/// <param name="groupNo">グループ番号</param>
		protected virtual void OnOpen(int groupNo)
		{ 
			// Starts an open only for a group that is neither opening nor opened. The group's
			// buttons are disabled first and stay so until EnableButton or EnableButtonByGroupNo
			// is called, which this class does not do itself. Without an f_animationOpens entry,
			// which AddData creates, no sprite is shown or watched.
			if(!f_skip&&(f_openingGroupNumbers.Contains(groupNo)==false)&&(f_openedGroupNumbers.Contains(groupNo)==false)) {
				// 入力無効にする
				DisableButtonByGroupNo(groupNo);

				// オープンしていないグループへ追加
				f_openingGroupNumbers.Add(groupNo);

				// オープンアニメーションを再生
				List<int> animationIndex;
				if (f_animationOpens.TryGetValue(groupNo, out animationIndex)) {
					// 見つかれば、メニューアニメーションを再生
					for (int i = 0; i < f_menuSprites.Count; i++) {
						// Every sprite of the group is shown, started and watched, so OnUpdate
						// waits for each of them to reach the Wait state before reporting
						// OnOpened.
						if (f_spriteGroups[i] == groupNo) {
							animationIndex.Add(i);
							f_menuSprites[i].Show();
							f_menuSprites[i].PlayAnimation(ANIMATION_OPEN);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// スプライトが開いているのを通知される。
		/// </summary>
		/// <param name="groupNo">グループ番号</param>
		protected virtual void OnOpening(int groupNo) { }

		/// <summary>
		/// スプライトが開くと完了した時に通知される。
		/// </summary>
		/// <param name="groupNo">グループ番号</param>
		protected virtual void OnOpened(int groupNo) { }

		/// <summary>
		/// 全スプライトが開くだいたい完了した時に通知される。
		/// </summary>
		protected virtual void OnLastOpened() { }

		/// <summary>
		/// スプライトが閉じ始めると通知される。
		/// </summary>
		/// <param name="groupNo">グループ番号。</param>
		protected virtual void OnClose(int groupNo)
		{
			// Starts a close only for a group that has opened and is not already closing; its
			// buttons are disabled for the duration.
			if (!f_skip && (f_closingGroupNumbers.Contains(groupNo)==false)&&f_openedGroupNumbers.Contains(groupNo)) {
				// 入力無効にする
				DisableButtonByGroupNo(groupNo);

				// 閉じていないグループへ追加
				f_closingGroupNumbers.Add(groupNo);

				// クローズアニメーションを再生
				List<int> animationIndex;
				if (f_animationCloses.TryGetValue(groupNo, out animationIndex)) {
					// 見つかれば、メニューアニメーションを再生
					for (int i = 0; i < f_menuSprites.Count; i++) {
						if (f_spriteGroups[i] == groupNo) {
							// Hidden sprites are neither animated nor watched; if none of the
							// group's sprites is shown, its list stays empty and the close loop
							// never sees a finished non-empty list for it.
							if (f_menuSprites[i].IsShown()) {
								animationIndex.Add(i);
								f_menuSprites[i].PlayAnimation(ANIMATION_CLOSE);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// スプライトが閉じていると通知される。
		/// </summary>
		/// <param name="groupNo">グループ番号。</param>
		protected virtual void OnClosing(int groupNo) { }

		/// <summary>
		/// スプライトが閉じると完了した時に通知される。
		/// </summary>
		/// <param name="groupNo">グループ番号。</param>
		protected virtual void OnClosed(int groupNo) { }

		/// <summary>
		/// 全スプライトが閉じると完了した時に通知される。
		/// </summary>
		protected virtual void OnLastClosed() { }

		/// <summary>
		/// スプライト上のボタンが押され始めた時に通知される。
		/// </summary>
		/// <param name="buttonName">スプライトボタン名。</param>
		/// <param name="spriteIndex">On pressed button.</param>
		protected virtual void OnButtonSelecting(string buttonName, int spriteIndex) { }

		/// <summary>
		/// スプライト上のボタンが押され始めた時に通知される。
		/// </summary>
		/// <param name="buttonObject">ヒットしたボタンのオブジェクト。</param>
		protected virtual void OnButtonSelecting(GameObject buttonObject) { }

		/// <summary>
		/// スプライト上のボタンが押されたと通知される。
		/// </summary>
		/// <param name="buttonName">スプライトボタン名。</param>
		/// <param name="spriteIndex">On pressed button.</param>
		protected virtual void OnButtonDecided(string buttonName, int spriteIndex) { }

		/// <summary>
		/// スプライト上のボタンが押しキャンセルされた時に通知される。
		/// </summary>
		/// <param name="buttonName">スプライトボタン名</param>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		protected virtual void OnButtonCanceled(string buttonName, int spriteIndex) { }

		/// <summary>
		/// スプライト上のボタンが押されたと通知される。
		/// </summary>
		/// <param name="buttonObject">ヒットしたボタンのオブジェクト。</param>
		protected virtual void OnButtonDecided(GameObject buttonObject) { }

		/// <summary>
		/// スプライト上のボタンが押しキャンセルされた時に通知される。
		/// </summary>
		/// <param name="buttonObject">取消されたボタンオブジェクト</param>
		protected virtual void OnButtonCanceled(GameObject buttonObject) { }

		/// <summary>
		/// スクロールが開始したイベントを通知する。
		/// </summary>
		/// <param name="scrollName">スクロール名</param>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		protected virtual void OnScrollStarted(string scrollName, int spriteIndex) { }

		/// <summary>
		/// スクロールが生成されているイベントを通知する。
		/// </summary>
		/// <param name="scrollName">スクロール名</param>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		protected virtual void OnScrolling(string scrollName, int spriteIndex) { }

		/// <summary>
		/// スクロールが終了したイベントを通知する。
		/// </summary>
		/// <param name="scrollName">スクロール名</param>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		protected virtual void OnScrollFinished(string scrollName, int spriteIndex) { }

		/// <summary>
		/// アイテムがセンタリングされ始めたイベントを通知する
		/// </summary>
		/// <param name="scrollName">スクロール名。</param>
		/// <param name="spriteIndex">スプライトのインデックス。</param>
		protected virtual void OnCenterStarted(string scrollName, int spriteIndex) { }

		/// <summary>
		/// アイテムのセンタリングが完了したのイベントを通知する
		/// </summary>
		/// <param name="scrollName">スクロール名。</param>
		/// <param name="spriteIndex">スプライトのインデックス。</param>
		protected virtual void OnCenterFinished(string scrollName, int spriteIndex) { }

		/// <summary>
		/// スクロールバーが押されたイベントを通知する。
		/// </summary>
		/// <param name="barName">スクロールバー名</param>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		protected virtual void OnScrollBarPressed(string barName, int spriteIndex) { }

		/// <summary>
		/// スクロールバーの値が変更されたイベントを通知する。
		/// </summary>
		/// <param name="barName">スクロールバー名</param>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		protected virtual void OnScrollBarDragging(string barName, int spriteIndex) { }

		/// <summary>
		/// スクロールバーが解除されたイベントを通知する。
		/// </summary>
		/// <param name="barName">スクロールバー名</param>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		protected virtual void OnScrollBarReleased(string barName, int spriteIndex) { }

		/// <summary>
		/// ドラッグ終了時からセンタリングまでの経過値を通知する。
		/// </summary>
		/// <param name="scrollName">スクロール名。</param>
		/// <param name="spriteIndex">スプライトのインデックス。</param>
		/// <param name="momentum">スクロール値</param>
		protected virtual void OnScrollCentering(string scrollName, int spriteIndex, Vector3 momentum) { }

		/// <summary>
		/// スライダーの値が変更されたと通知される。
		/// </summary>
		/// <param name="sliderName">スライダー名。</param>
		/// <param name="spriteIndex">On changed slider.</param>
		protected virtual void OnSliderChanging(string sliderName, int spriteIndex) { }

		/// <summary>
		/// イベントが開始したのを通知される。
		/// </summary>
		/// <param name="taskName">タスク名。</param>
		protected virtual void OnEventBegin(string taskName) { }

		/// <summary>
		/// イベントが終了したのを通知される。
		/// </summary>
		/// <param name="taskName">タスク名。</param>
		protected virtual void OnEventEnded(string taskName) { }

		/// <summary>
		/// スクリーンキャプチャの取得が終了したのを通知される。
		/// </summary>
		protected virtual void OnScreenCaptureFinished() { }

		/// <summary>
		/// データを設定する。
		/// </summary>
		/// <param name="fileNames">表示するファイル名。</param>
		/// <param name="groupNo">グループ番号</param>
		/// <param name="buttonChecked">ボタンを認識するか</param>
		/// <param name="scrollChecked">スクロールを認識するか</param>
		/// <param name="sliderChecked">スライダーを認識するか</param>
		protected void SetData(string[] fileNames, int groupNo = 0, bool buttonChecked = true, bool scrollChecked = true, bool sliderChecked = true)
		{
			// リストを初期化
			f_buttonInfos.Clear();
			// Clears the sprite-aligned lists and the animation lists, but the group state lists,
			// f_centerOnParams and the load state are left as they are.
			f_sliderInfos.Clear();
			f_scrollParams.Clear();
			f_animationOpens.Clear();
			f_animationCloses.Clear();
			f_spriteGroups.Clear();

			// メニュースプライトを解放
			foreach (MenuSprite sprite in f_menuSprites) {
				// Sprites are released through the graphic system before the list is emptied;
				// every old index becomes invalid and AddData numbers new sprites from 0.
				graphic.RemoveMenuSprite(sprite);
			}
			f_menuSprites.Clear();

			// データ設定
			AddData(fileNames, groupNo, buttonChecked, scrollChecked, sliderChecked);
		}

		/// <summary>
		/// データを設定する。
		/// </summary>
		/// <param name="fileName">表示するファイル名。</param>
		/// <param name="groupNo">グループ番号</param>
		/// <param name="buttonChecked">ボタンを認識するか</param>
		/// <param name="scrollChecked">スクロールを認識するか</param>
		/// <param name="sliderChecked">スライダーを認識するか</param>
		protected void SetData(string fileName, int groupNo = 0, bool buttonChecked = true, bool scrollChecked = true, bool sliderChecked = true)
		{
			SetData(new string[] { fileName }, groupNo, buttonChecked, scrollChecked, sliderChecked);
		}

		/// <summary>
		/// データを設定する。
		/// </summary>
		/// <param name="fileNames">表示するファイル名。</param>
		/// <param name="groupNo">グループ番号</param>
		/// <param name="buttonChecked">ボタンを認識するか</param>
		/// <param name="scrollChecked">スクロールを認識するか</param>
		/// <param name="sliderChecked">スライダーを認識するか</param>
		protected void SetData(List<string> fileNames, int groupNo = 0, bool buttonChecked = true, bool scrollChecked = true, bool sliderChecked = true)
		{
			// The list is copied into an array, because every SetData form ends in the array
			// overload.
			SetData(fileNames.ToArray(), groupNo, buttonChecked, scrollChecked, sliderChecked);
		}

		/// <summary>
		/// データを追加する。
		/// </summary>
		/// <param name="fileNames">表示するファイル名。</param>
		/// <param name="groupNo">グループ番号</param>
		/// <param name="buttonChecked">ボタンを認識するか</param>
		/// <param name="scrollChecked">スクロールを認識するか</param>
		/// <param name="sliderChecked">スライダーを認識するか</param>
		protected void AddData(string[] fileNames, int groupNo = 0, bool buttonChecked = true, bool scrollChecked = true, bool sliderChecked = true)
		{
			// オープンアニメーションにグループが無ければ
			if (!f_animationOpens.ContainsKey(groupNo)) {
				// Ensures each group number in use has watch lists, which OnOpen and OnClose need
				// in order to start animations.
				f_animationOpens[groupNo] = new List<int>();
			}

			// クローズアニメーションにグループが無ければ
			if (!f_animationCloses.ContainsKey(groupNo)) {
				f_animationCloses[groupNo] = new List<int>();
			}

			for (int i = 0; i < fileNames.Length; i++) {
				// データを設定するスプライトのインデックスを取得
				int spriteIndex = f_menuSprites.Count;

				// スプライトを追加して、グループ番号を設定
				f_menuSprites.Add(graphic.AddMenuSprite(typeof(MenuSprite), this));
				// spriteIndex was read before the Add, so it equals the new sprite's position, and
				// f_spriteGroups receives the group at the same position.
				f_spriteGroups.Add(groupNo);

				// メニュースプライトにデータを設定
				f_menuSprites[spriteIndex].SetData(fileNames[i]);
				// New sprites start hidden; OnOpen shows them when their group opens.
				f_menuSprites[spriteIndex].Hide();

				if (buttonChecked) {
					// ボタンがあるか
					List<MenuSprite.ButtonInfo> buttonInfo = f_menuSprites[spriteIndex].GetButtonInfoAll();
					// A copy of the sprite's button list is kept so polling and
					// OnButtonListenerDecided can map a button object back to this sprite index.
					f_buttonInfos.Add(new List<MenuSprite.ButtonInfo>(buttonInfo));
					// 全ボタンに設定
					for (int j = 0; j < buttonInfo.Count; j++) {
						// Each button reports a press through OnButtonListenerDecided.
						f_menuSprites[spriteIndex].SetButtonCallback(OnButtonListenerDecided, buttonInfo[j]);
					}
				}
				else {
					// スプライトのインデックスと揃えるため、空のリストを追加
					f_buttonInfos.Add(new List<MenuSprite.ButtonInfo>());
				}
				// Scroll states are not aligned with sprite indices; each carries its sprite index
				// instead, and nothing is added when scrollChecked is false or the sprite has no
				// scroll views.
				if (scrollChecked) {
					// スクロールがあるか
					List<MenuSprite.ScrollInfo> scrollInfo = f_menuSprites[spriteIndex].GetScrollInfoAll();
					if (scrollInfo != null && scrollInfo.Count > 0) {
						foreach (MenuSprite.ScrollInfo info in scrollInfo) {
							// スクロールバーがあるかチェック
							GameObject horizontalBarObject = null;
							GameObject verticalBarObject = null;
							if (info.uiScrollView != null) {
								if (info.uiScrollView.horizontalScrollBar != null) {
									horizontalBarObject = info.uiScrollView.horizontalScrollBar.gameObject;
								}
								if (info.uiScrollView.verticalScrollBar != null) {
									verticalBarObject = info.uiScrollView.verticalScrollBar.gameObject;
								}
							}
							// The scroll view's bar objects are stored so bar callbacks can find
							// this state through GetScrollParamFromBar; a missing bar stays null
							// and matches no pressed bar.
							f_scrollParams.Add(
							new ScrollParam(info.scrollObject, spriteIndex, horizontalBarObject, verticalBarObject));
							// スクロールイベント通知を設定
							f_menuSprites[spriteIndex].SetScrollNotification(
								OnDragStarted,
								OnDragFinished,
								OnMomentumMove,
								OnStoppedMove,
								info);
							// スクロールバーイベント通知を設定
							f_menuSprites[spriteIndex].SetScrollBarNotification(
								OnBarPressDown,
								OnBarDrag,
								OnBarPressUp,
								info);
							// センタリングイベント通知を設定
							f_menuSprites[spriteIndex].SetCenteringNotification(
								OnPanelCentering,
								OnPanelCenteringFinished,
								info);
						}
					}
				}
				// Sliders are copied like buttons so OnUpdate can poll them by sprite index.
				if (sliderChecked) {
					// スライダーがあるか
					f_sliderInfos.Add(new List<MenuSprite.SliderInfo>(f_menuSprites[spriteIndex].GetSliderInfoAll()));
				}
				else {
					// スプライトのインデックスと揃えるため、空のリストを追加
					f_sliderInfos.Add(new List<MenuSprite.SliderInfo>());
				}
			}

			// 設定したグループのレイヤーを、基準レイヤーに変更
			SetDepthOfGroup(f_menuDepth, groupNo);

			// ロード完了までボタンは入力しない
			DisableButtonByGroupNo(groupNo);
		}

		/// <summary>
		/// データを追加する。
		/// </summary>
		/// <param name="fileName">表示するファイル名。</param>
		/// <param name="groupNo">グループ番号</param>
		/// <param name="buttonChecked">ボタンを認識するか</param>
		/// <param name="scrollChecked">スクロールを認識するか</param>
		protected void AddData(string fileName, int groupNo = 0, bool buttonChecked = true, bool scrollChecked = true)
		{
			// This overload checks sliders unconditionally, since it has no slider flag.
			AddData(new string[] { fileName }, groupNo, buttonChecked, scrollChecked, true);
		}

		/// <summary>
		/// データを追加する。
		/// </summary>
		/// <param name="fileNames">表示するファイル名。</param>
		/// <param name="groupNo">グループ番号</param>
		/// <param name="buttonChecked">ボタンを認識するか</param>
		/// <param name="scrollChecked">スクロールを認識するか</param>
		protected void AddData(List<string> fileNames, int groupNo = 0, bool buttonChecked = true, bool scrollChecked = true)
		{
			AddData(fileNames.ToArray(), groupNo, buttonChecked, scrollChecked, true);
		}

		/// <summary>
		/// ボタンが押されたかをチェックする。
		/// </summary>
		/// <param name="buttonName">ボタン名。</param>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		/// <returns>true:ボタンが押された/false:押されていない。</returns>
		protected bool IsButtonDecided(string buttonName, int spriteIndex = 0)
		{
			// Delegates to the sprite; spriteIndex must lie within f_menuSprites.
			return f_menuSprites[spriteIndex].IsButtonDecided(buttonName);
		}

		/// <summary>
		/// ロードを開始する
		/// </summary>
		/// <param name="groupNo">グループ番号</param>
		protected void Load(int groupNo = 0)
		{
			// Only OnUpdate ends loading, once nothing is pending for this task; groups recorded
			// here are excluded from the open and close loops until then, and an Open on them
			// defers OnOpen until loading finishes.
			f_loading = true;

			// グループ番号を記録
			if (!f_loadGroupNumbers.Contains(groupNo)) {
				f_loadGroupNumbers.Add(groupNo);
			}

			// ロード開始
			OnLoad(groupNo);
		}

		/// <summary>
		/// Sets the scroll center on child.
		/// </summary>
		/// <param name="sprite">中央にセットしたいアイテム</param>
		/// <param name="scrollName">スクロールオブジェクトの名前</param>
		protected virtual void SetScrollCenterOnChild(Sprite sprite, string scrollName, int spriteIndex)
		{
			// Registers the first scroll state with this name on this sprite so centering progress
			// and completion get reported; OnCenterStarted fires even when no state matches.
			f_menuSprites[spriteIndex].SetScrollCenterOnChild(sprite, scrollName);
			for (int idx=0; idx<f_scrollParams.Count; ++idx) {
				if (f_scrollParams[idx].scrollObject.name == scrollName && f_scrollParams[idx].spriteIndex == spriteIndex) {
					f_centerOnParams.Add(f_scrollParams[idx]);
					break;
				}
			}
			// notification
			OnCenterStarted(scrollName, spriteIndex);
		}

		/// <summary>
		/// タスクをイベントとして作成する
		/// </summary>
		/// <returns>The event.</returns>
		/// <param name="type">タスクのタイプ/param>
		/// <param name="args">引数</param>
		protected Task CreateEvent(System.Type type, params object[] args)
		{
			// AddTask creates the task with args, then PlayEvent attaches this menu's event hooks
			// to it before it is returned.
			Task task = AddTask(type, args);
			PlayEvent(task);

			return task;
		}

		/// <summary>
		/// あらかじめ用意してあったタスクを、イベントとして再生する
		/// </summary>
		/// <returns>イベントとして再生するタスク</returns>
		protected void PlayEvent(Task task)
		{
			if (task != null) {
				// A null task is ignored; otherwise OnEventBegin and OnEventEnded are handed to
				// the task through SetEvent.
				task.SetEvent(OnEventBegin, OnEventEnded);
			}
		}

		/// <summary>
		/// スクリーンをキャプチャする。
		/// </summary>
		/// <param name="camera">対象のカメラ</param>
		/// <param name="targetCaptureFrame">目的のフレーム数</param>
		protected void CaptureScreen(Camera camera, int targetCaptureFrame = 1)
		{
			// メニュー側のキャプチャを破棄
			DestroyCapture();

			// 新規のキャプチャを生成する
			f_screenCapture = ScreenCapture.Capture(camera, targetCaptureFrame);
			// Resetting the flag lets OnUpdate report the new capture once IsCaptured returns
			// true; the earlier DestroyCapture means only one capture is held at a time.
			f_captureFinished = false;
		}

		/// <summary>
		/// 現在のスクリーンキャプチャを破棄する。
		/// </summary>
		protected void DestroyCapture()
		{
			if (f_screenCapture != null) {
				// The field and flag are reset even when no capture existed.
				GameObject.Destroy(f_screenCapture);
			}
			f_screenCapture = null;
			f_captureFinished = false;
		}
		#endregion

		#region Scroll Event
		void OnDragStarted(GameObject scrollObject)
		{
			// Scroll callbacks only set flags; OnUpdate reads them and calls the hooks during its
			// input phase.
			ScrollParam param = GetScrollParam(scrollObject);
			if (param != null) {
				param.started = true;
			}
		}

		protected virtual void OnDragFinished(GameObject scrollObject) { }

		protected virtual void OnMomentumMove(GameObject scrollObject) { }
		
		void OnStoppedMove(GameObject scrollObject)
		{
			ScrollParam param = GetScrollParam(scrollObject);
			if (param != null) {
				param.finished = true;
			}
		}
		void OnPanelCentering(GameObject scrollObject, Vector3 offset)
		{
			ScrollParam param = GetScrollParam(scrollObject);
			if (param != null) {
				// Centering progress is forwarded only for scroll states registered by
				// SetScrollCenterOnChild.
				if (f_centerOnParams.Find(x => x == param) != null) {
					OnScrollCentering(param.scrollObject.name, param.spriteIndex, offset);
				}
			}
		}
		void OnPanelCenteringFinished(GameObject scrollObject)
		{
			ScrollParam param = GetScrollParam(scrollObject);
			if (param != null) {
				param.centerFinished = true;
			}
		}
		#endregion

		#region Scroll Bar Event
		/// <summary>
		/// Linear search by reference over f_scrollParams that returns the first match or null;
		/// callers ignore events for objects not found.
		/// </summary>
		protected ScrollParam GetScrollParam(GameObject scrollObject)
		{
			foreach (ScrollParam param in f_scrollParams) {
				if (param.scrollObject == scrollObject) {
					return param;
				}
			}
			return null;
		}

		/// <summary>
		/// Finds the scroll state owning a bar by matching either its horizontal or vertical bar; a
		/// null bar returns null.
		/// </summary>
		ScrollParam GetScrollParamFromBar(GameObject barObject)
		{
			if (barObject != null) {
				foreach (ScrollParam param in f_scrollParams) {
					if (param.horizontalBarObject == barObject ||
							param.verticalBarObject == barObject) {
						return param;
					}
				}
			}
			return null;
		}

		void OnBarPressDown(GameObject barObject)
		{
			// The found state is kept until release, so drag events report the sprite of the bar
			// that was pressed; a press on an unknown bar leaves it null and suppresses the later
			// drag and release reports.
			if ((f_pressedBarParam = GetScrollParamFromBar(barObject)) != null) {
				OnScrollBarPressed(barObject.name, f_pressedBarParam.spriteIndex);
			}
		}

		void OnBarDrag(GameObject barObject)
		{
			if (f_pressedBarParam != null) {
				OnScrollBarDragging(barObject.name, f_pressedBarParam.spriteIndex);
			}
		}

		void OnBarPressUp(GameObject barObject)
		{
			if (f_pressedBarParam != null) {
				OnScrollBarReleased(barObject.name, f_pressedBarParam.spriteIndex);
			}
			// Cleared even when no state was found at press time.
			f_pressedBarParam = null;
		}
		#endregion

		#region Button Event
		void OnClick(GameObject buttonObject)
		{
			// 押されたボタンオブジェクトのスクリプト取得
			GameObject parentObject = base.gameObject.transform.parent.gameObject;
			// どのスプライトのボタンか
			for (int i = 0; i < f_menuSprites.Count; i++) {
				foreach (MenuSprite.ButtonInfo info in f_buttonInfos[i]) {
					if (info.buttonObject == parentObject) {
						OnButtonDecided(parentObject.name, i);
						return;
					}
				}
			}
			OnButtonDecided(buttonObject);
		}

		protected virtual void OnPressDown(GameObject buttonObject)
		{
			// Held until OnPressUp; OnUpdate reports it through OnButtonSelecting(GameObject) in
			// each polled frame.
			f_selectingObject = buttonObject;
		}

		protected virtual void OnPressUp(GameObject buttonObject)
		{
			f_selectingObject = null;
		}

		protected virtual void OnDrag(GameObject buttonObject) { }

		protected virtual void OnDragOver(GameObject buttonObject) { }

		protected virtual void OnDragOut(GameObject buttonObject) { }

		/// <summary>
		/// Sets f_buttonCanceled so the next OnUpdate skips button polling, then reports the cancel
		/// through one of the OnButtonCanceled overloads.
		/// </summary>
		protected virtual void OnCancel(GameObject buttonObject)
		{
			// 戻るキーで終わらせるためのフラグ
			f_buttonCanceled = true;

			// 押されたボタンオブジェクトのスクリプト取得
			GameObject parentObject = base.gameObject.transform.parent.gameObject;
			// どのスプライトのボタンか
			for (int i = 0; i < f_menuSprites.Count; i++) {
				foreach (MenuSprite.ButtonInfo info in f_buttonInfos[i]) {
					if (info.buttonObject == parentObject) {
						OnButtonCanceled(parentObject.name, i);
						return;
					}
				}
			}
			OnButtonCanceled(buttonObject);
		}

		/// <summary>
		/// Finds the owning sprite by scanning the copied button lists in index order and reports
		/// the first match with its name and index; a button found in no list is reported through
		/// the GameObject overload instead.
		/// </summary>
		protected virtual void OnButtonListenerDecided(GameObject buttonObject)
		{
			// どのスプライトのボタンか
			for (int i = 0; i < f_menuSprites.Count; i++) {
				foreach (MenuSprite.ButtonInfo info in f_buttonInfos[i]) {
					if (info.buttonObject == buttonObject) {
						OnButtonDecided(buttonObject.name, i);
						return;
					}
				}
			}
			OnButtonDecided(buttonObject);
		}
		#endregion

		/////////////////////////////////////////////////
		// 静的メンバ関数

		/// <summary>
		/// メニューボタンの押下状態音を設定する。現状のメニュー状態に依存しない。
		/// </summary>
		/// <param name="buttonStatus">ボタンのステータス。</param>
		/// <param name="soundName">音源名。</param>
		public static void SetDefaultButtonSound(MenuSprite.ButtonStatus buttonStatus, string soundName)
		{
			// Stores the sound per ButtonStatus in a static array shared by all menus; the enum
			// value must be below ButtonStatus.Num, the array's length.
			f_buttonSENames[(int)buttonStatus] = soundName;
		}

		/// <summary>
		/// メニュー基盤のファイル名を設定する。
		/// </summary>
		/// <param name="fileName">設定するファイル名。</param>
		public static void SetBaseFileName(string fileName)
		{
			// Read only when the shared base sprite is created in the first OnAwake, so it must be
			// set before any menu wakes; later calls do not change an existing base.
			f_baseFileName = fileName;
		}


		/////////////////////////////////////////////////
		// 非静的メンバ関数

		/// <summary>
		/// メニューのレイヤーを設定する。
		/// </summary>
		/// <param name="depth">設定するレイヤー。</param>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public void SetDepth(int depth, int spriteIndex = -1, string partsName = null, string parentName = null, bool inChild = false)
		{
			// Index -1 moves every sprite and also records the depth as this menu's depth with the
			// base one below, e.g. SetDepth(90) gives base depth 89; a specific index changes only
			// that sprite and leaves the recorded depths alone.
			if (spriteIndex == -1) {
				f_menuDepth = depth;
				f_baseDepth = depth - 1;
				foreach (MenuSprite sprite in f_menuSprites) {
					sprite.SetDepth(depth, partsName, parentName, inChild);
				}
			}
			else {
				f_menuSprites[spriteIndex].SetDepth(depth, partsName, parentName, inChild);
			}
		}

		/// <summary>
		/// グループ番号でメニューのレイヤーを設定する。
		/// </summary>
		/// <param name="depth">設定するレイヤー。</param>
		/// <param name="groupNo">グループ番号</param>
		public void SetDepthOfGroup(int depth, int groupNo, bool inChild = false)
		{
			for (int i = 0; i < f_menuSprites.Count; i++) {
				if (f_spriteGroups[i] == groupNo) {
					// Unlike SetDepth with -1, this leaves f_menuDepth and f_baseDepth unchanged.
					f_menuSprites[i].SetDepth(depth, inChild);
				}
			}
		}

		/// <summary>
		/// メニューのレイヤーを取得する。
		/// </summary>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public int GetDepth(int spriteIndex = -1, string partsName = null)
		{
			if (spriteIndex == -1) {
				// With -1 the recorded menu depth is returned without querying any sprite.
				return f_menuDepth;
			}
			else {
				return f_menuSprites[spriteIndex].GetDepth(partsName);
			}
		}

		/// <summary>
		/// 基準レイヤーを設定する。
		/// </summary>
		/// <remarks>※本メソッドを実行しても、SetDepth(...)を呼ばない限り描画は変更されない。</remarks>
		/// <param name="baseDepth">基準レイヤー。</param>
		public void SetBaseDepth(int baseDepth)
		{
			// Takes effect on the next ShowBase.
			f_baseDepth = baseDepth;
		}

		/// <summary>
		/// ボタンの状態音を設定する。
		/// </summary>
		/// <param name="soundName">音源名。</param>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public void SetButtonSound(string buttonName, MenuSprite.ButtonStatus buttonStatus, string soundName, int spriteIndex = 0)
		{
			f_menuSprites[spriteIndex].SetButtonSound(soundName, buttonStatus, buttonName);
		}

		/// <summary>
		/// メニューが何もしていないかをチェックする。
		/// </summary>
		/// <returns>true:何もしていない/false:している。</returns>
		public bool IsIdle()
		{
			// False from an Open that adds a group until every requested close has finished.
			return f_idling;
		}

		/// <summary>
		/// メニューを開く。
		/// </summary>
		/// <param name="groupNo">グループ番号。</param>
		public virtual void Open(int groupNo = 0)
		{
			bool open = false;
			// A group already requested is ignored, so repeated Open calls add it once and do not
			// restart its animation.
			if (!f_openGroupNumbers.Contains(groupNo)) {
				f_opening = true;
				f_idling = false;
				f_openGroupNumbers.Add(groupNo);
				open = true;
			}
			if (open) {
				// OnOpen starts now only if the group is not already opened, not in a pending load
				// and not mid-close; in the last two cases OnUpdate calls OnOpen when the load or
				// the close completes.
				if (!f_openedGroupNumbers.Contains(groupNo)) {
					// 新規で開いていなければ
					if (!f_loading || !f_loadGroupNumbers.Contains(groupNo)) {
						// ロード中表示もしていなければ
						if (!f_closingGroupNumbers.Contains(groupNo)) {
							// 閉じる途中でもなければ
							// クローズとOpenの同時呼びは一瞬Open表示が起こってしまうので防止する
							OnOpen(groupNo);
						}
					}
				}
			}
		}

		/// <summary>
		/// メニューが開いているのをチェックする。
		/// </summary>
		/// <returns>true:開き途中である/false:開き途中でない。。</returns>
		public bool IsOpening()
		{
			return f_opening;
		}

		/// <summary>
		/// メニューを閉じる。
		/// </summary>
		/// <param name="groupNo">グループ番号</param>
		public virtual void Close(int groupNo = 0)
		{
			// A group is added once; OnClose starts the animation now only if the group has
			// opened, otherwise the open loop starts it right after OnOpened.
			if (!f_closeGroupNumbers.Contains(groupNo)) {
				// クローズしていないグループであれば、クローズ開始
				f_closing = true;
				f_closeGroupNumbers.Add(groupNo);

				if (f_openedGroupNumbers.Contains(groupNo)) {
					// オープンしていたら、グループのクローズ通知
					OnClose(groupNo);
				}
			}
		}

		/// <summary>
		/// メニューが閉じているのをチェックする。
		/// </summary>
		/// <returns>true:閉じ途中である/false:閉じ途中でない。</returns>
		public bool IsClosing()
		{
			return f_closing;
		}

		/// <summary>
		/// 決定したメニュー番号を取得する。
		/// </summary>
		/// <returns>メニュー番号。</returns>
		public virtual int GetDecidedMenu()
		{
			return f_decidedMenuItem;
		}

		/// <summary>
		/// 決定したメニュー番号をリセットする。
		/// </summary>
		public virtual void ResetMenuItem()
		{
			f_decidedMenuItem = -1;
		}

		/// <summary>
		/// 決定したメニュー番号があるかチェックする。
		/// </summary>
		/// <returns>true:ある/false:ない。</returns>
		public virtual bool IsMenuDecided()
		{
			return (f_decidedMenuItem != -1);
		}

		/// <summary>
		/// 全てのメニューボタンを使用可能にする。
		/// </summary>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public virtual void EnableButton(int spriteIndex = -1, string buttonName = null)
		{
			// -1 enables every button of every sprite; otherwise one sprite's buttons, or just the
			// named button when buttonName is given.
			if (spriteIndex == -1) {
				foreach (MenuSprite sprite in f_menuSprites) {
					sprite.EnableButton();
				}
			}
			else {
				if (buttonName == null) {
					f_menuSprites[spriteIndex].EnableButton();
				}
				else {
					f_menuSprites[spriteIndex].EnableButton(buttonName);
				}
			}
		}

		/// <summary>
		/// 全てのメニューボタンを使用不可にする。
		/// </summary>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public virtual void DisableButton(int spriteIndex = -1, string buttonName = null)
		{
			if (spriteIndex == -1) {
				foreach (MenuSprite sprite in f_menuSprites) {
					sprite.DisableButton();
				}
			}
			else {
				if (buttonName == null) {
					f_menuSprites[spriteIndex].DisableButton();
				}
				else {
					f_menuSprites[spriteIndex].DisableButton(buttonName);
				}
			}
		}

		/// <summary>
		/// グループ番号で全てのメニューボタンを使用可能にする。
		/// </summary>
		/// <param name="groupNo">グループ番号</param>
		public void EnableButtonByGroupNo(int groupNo)
		{
			// Enables every sprite whose group matches; counterpart to the disabling done in
			// AddData, OnOpen and OnClose.
			for (int i = 0; i < f_menuSprites.Count; i++) {
				if (f_spriteGroups[i] == groupNo) {
					f_menuSprites[i].EnableButton();
				}
			}
		}

		/// <summary>
		/// グループ番号で全てのメニューボタンを使用不可にする。
		/// </summary>
		/// <param name="groupNo">グループ番号</param>
		public void DisableButtonByGroupNo(int groupNo)
		{
			for (int i = 0; i < f_menuSprites.Count; i++) {
				if (f_spriteGroups[i] == groupNo) {
					f_menuSprites[i].DisableButton();
				}
			}
		}

		/// <summary>
		/// 全てのメニューをスクロール可能にする。
		/// </summary>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public virtual void EnableScroll(int spriteIndex = -1, string scrollName = null)
		{
			// With -1, every scroll name registered by any sprite is passed to every sprite, not
			// only to the sprite that owns it, and scrollName is not used.
			if (spriteIndex == -1) {
				foreach (MenuSprite sprite in f_menuSprites) {
					foreach (ScrollParam param in f_scrollParams) {
						sprite.EnableScroll(param.scrollObject.name);
					}
				}
			} else {
				f_menuSprites[spriteIndex].EnableScroll(scrollName);
			}
		}

		/// <summary>
		/// 全てのメニューをスクロール不可にする。
		/// </summary>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public virtual void DisableScroll(int spriteIndex = -1, string scrollName = null)
		{
			if (spriteIndex == -1) {
				foreach (MenuSprite sprite in f_menuSprites) {
					foreach (ScrollParam param in f_scrollParams) {
						sprite.DisableScroll(param.scrollObject.name);
					}
				}
			} else {
				f_menuSprites[spriteIndex].DisableScroll(scrollName);
			}
		}

		/// <summary>
		/// 全てのスプライト表示する。
		/// </summary>
		public virtual void Show()
		{
			// Null entries are skipped here, unlike in the per-index overloads.
			foreach (MenuSprite sprite in f_menuSprites) {
				if (sprite != null) {
					sprite.Show();
				}
			}
		}

		/// <summary>
		/// スプライトを表示する。
		/// </summary>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public virtual void Show(int spriteIndex, string partsName = null, string parentName = null)
		{
			f_menuSprites[spriteIndex].Show(partsName, parentName);
		}

		/// <summary>
		/// 全てのスプライトを非表示にする。
		/// </summary>
		public virtual void Hide()
		{
			foreach (MenuSprite sprite in f_menuSprites) {
				if (sprite != null) {
					sprite.Hide();
				}
			}
		}

		/// <summary>
		/// スプライトを非表示にする。
		/// </summary>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public virtual void Hide(int spriteIndex, string partsName = null, string parentName = null)
		{
			f_menuSprites[spriteIndex].Hide(partsName, parentName);
		}

		/// <summary>
		/// スプライトのポジションを設定する。
		/// </summary>
		/// <param name="position">X(0.0-1.0),Y(0.0-1.0),Z(0.0-1.0)を設定する
		/// X=0.0 Y=0.0 が左下<X=1.0 Y=1.0が右上<br/>
		/// Z=0.0が一番手前</param>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public virtual void SetPosition(Vector3 position, int spriteIndex = -1, string partsName = null)
		{
			SetPosition(position.x, position.y, position.z, spriteIndex, partsName);
		}

		/// <summary>
		/// スプライトのポジションを設定する。
		/// </summary>
		/// <param name="x">X(0.0-1.0)を設定する X=0.0が左<X=1.0が右</param>
		/// <param name="y">Y(0.0-1.0)を設定する Y=0.0が下<Y=1.0が上</param>
		/// <param name="z">Z(0.0-1.0)を設定する Z=0.0が一番手前</param>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public virtual void SetPosition(float x, float y, float z, int spriteIndex = -1, string partsName = null)
		{
			// With -1 every sprite receives the same 0.0-1.0 position described above; otherwise
			// only the indexed sprite moves.
			if (spriteIndex == -1) {
				foreach (MenuSprite sprite in f_menuSprites) {
					sprite.SetPosition(x, y, z, partsName);
				}
			}
			else {
				f_menuSprites[spriteIndex].SetPosition(x, y, z, partsName);
			}
		}

		/// <summary>
		/// スプライトのポジションオフセットを設定する。
		/// </summary>
		/// <param name="position">オフセット値</param>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public virtual void SetPositionOffset(Vector3 position, int spriteIndex = -1, string partsName = null)
		{
			SetPositionOffset(position.x, position.y, position.z, spriteIndex, partsName);
		}

		/// <summary>
		/// スプライトのポジションオフセットを設定する
		/// </summary>
		/// <param name="x">Xのオフセット値</param>
		/// <param name="y">Yのオフセット値</param>
		/// <param name="z">Zのオフセット値</param>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public virtual void SetPositionOffset(float x, float y, float z, int spriteIndex = -1, string partsName = null)
		{
			if (spriteIndex == -1) {
				foreach (MenuSprite sprite in f_menuSprites) {
					sprite.SetPositionOffset(x, y, z, partsName);
				}
			}
			else {
				f_menuSprites[spriteIndex].SetPositionOffset(x, y, z, partsName);
			}
		}

		/// <summary>
		/// スプライトのポジションを移動を開始する。
		/// </summary>
		/// <param name="position">X,Yの座標を設定する。</param>
		/// <param name="time">移動にかかる時間（単位は「100=1秒」）。</param>
		/// <param name="mode">移動の補間指定。</param>
		/// <param name="loopType">補間終了時の挙動指定。</param>
		/// <param name="delay">補間開始時のディレイ。</param>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public virtual void MovePosition(Vector3 position, int time = 0, Mathf.InterpolationMode mode = Mathf.InterpolationMode.Linear,
			Mathf.InterpolationLoopType loopType = Mathf.InterpolationLoopType.None, int delay = 0, int spriteIndex = -1, string partsName = null)
		{
			MovePosition(position.x, position.y, position.z, time, mode, loopType, delay, spriteIndex, partsName);
		}

		/// <summary>
		/// スプライトのポジションを移動開始する。
		/// </summary>
		/// <param name="x">X座標。</param>
		/// <param name="y">Y座標。</param>
		/// <param name="z">Z座標。</param>
		/// <param name="time">移動にかかる時間（単位は「100=1秒」）。</param>
		/// <param name="mode">移動の補間指定。</param>
		/// <param name="loopType">補間終了時の挙動指定。</param>
		/// <param name="delay">補間開始時のディレイ。</param>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public virtual void MovePosition(float x, float y, float z, int time = 0, Mathf.InterpolationMode mode = Mathf.InterpolationMode.Linear,
			Mathf.InterpolationLoopType loopType = Mathf.InterpolationLoopType.None, int delay = 0, int spriteIndex = -1,
			string partsName = null)
		{
			if (spriteIndex == -1) {
				foreach (MenuSprite sprite in f_menuSprites) {
					sprite.MovePosition(x, y, z, time, mode, loopType, delay, partsName);
				}
			}
			else {
				f_menuSprites[spriteIndex].MovePosition(x, y, z, time, mode, loopType, delay, partsName);
			}
		}

		/// <summary>
		/// スプライトが移動中であるかチェックする。
		/// </summary>
		/// <returns>true:移動中である/false:移動していない。</returns>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public virtual bool IsPositionMoving(int spriteIndex, string partsName = null)
		{
			return f_menuSprites[spriteIndex].IsPositionMoving();
		}

		/// <summary>
		/// スプライトの位置を取得する。
		/// </summary>
		/// <returns>座標（X(0.0-1.0),Y(0.0-1.0),Z(0.0-1.0)）。</returns>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public virtual Vector3 GetPosition(int spriteIndex, string partsName = null)
		{
			return f_menuSprites[spriteIndex].GetPosition(partsName);
		}

		/// <summary>
		/// スプライトの位置を取得する。
		/// </summary>
		/// <returns>座標。</returns>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public virtual Vector3 GetPositionOffset(int spriteIndex, string partsName = null)
		{
			return f_menuSprites[spriteIndex].GetPositionOffset(partsName);
		}

		/// <summary>
		/// アスペクト比による位置調整値を取得する。
		/// </summary>
		/// <returns>アスペクト比による補正値</returns>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public virtual Vector3 GetPositionCorrection(int spriteIndex, string partsName = null)
		{
			return f_menuSprites[spriteIndex].GetPositionCorrection(partsName);
		}

		/// <summary>
		/// スプライトのGameObjectから位置を取得する。
		/// </summary>
		/// <returns>座標。</returns>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public virtual Vector3 GetPositionTransform(int spriteIndex, string partsName = null)
		{
			if (partsName == null) {
				// Returns the world position of the Unity transform, unlike GetPosition, which
				// returns the 0.0-1.0 coordinates described for SetPosition.
				return f_menuSprites[spriteIndex].gameObject.transform.position;
			}
			else {
				return f_menuSprites[spriteIndex].GetGameObject(partsName).transform.position;
			}
		}

		/// <summary>
		/// 位置座標補正のモードを設定する
		/// </summary>
		/// <remarks>
		/// 「ワールド座標系で位置調整したいとき」や「Y座標を補正しないとき」を、本メソッドで設定する。
		/// ※本メソッドを実行後、SetPosition(...)を呼ばないと描画は変更されない。
		/// </remarks>
		/// <param name="correctionMode">座標の補正モード</param>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public virtual void SetCorrectionMode(GraphicObject.CorrectionMode correctionMode, int spriteIndex = -1)
		{
			if (spriteIndex == -1) {
				foreach (MenuSprite sprite in f_menuSprites) {
					sprite.SetCorrectionMode(correctionMode);
				}
			}
			else {
				f_menuSprites[spriteIndex].SetCorrectionMode(correctionMode);
			}
		}

		/// <summary>
		/// スプライトの回転を設定する。
		/// </summary>
		/// <param name="angle">回転角度。</param>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public virtual void SetRotation(Vector3 rotation, int spriteIndex = -1, string partsName = null)
		{
			SetRotation(rotation.x, rotation.y, rotation.z, spriteIndex, partsName);
		}

		/// <summary>
		/// スプライトの回転を設定する。
		/// </summary>
		/// <param name="angle">回転角度。</param>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public virtual void SetRotation(float x, float y, float z, int spriteIndex = -1, string partsName = null)
		{
			if (spriteIndex == -1) {
				foreach (MenuSprite sprite in f_menuSprites) {
					sprite.SetRotation(x, y, z, partsName);
				}
			}
			else {
				f_menuSprites[spriteIndex].SetRotation(x, y, z, partsName);
			}
		}

		/// <summary>
		/// スプライトの回転を移動開始する。
		/// </summary>
		/// <param name="angle">回転角度。</param>
		/// <param name="time">移動にかかる時間（単位は「100=1秒」）。</param>
		/// <param name="mode">移動の補間指定。</param>
		/// <param name="loopType">補間終了時の挙動指定。</param>
		/// <param name="delay">補間開始時のディレイ。</param>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public virtual void MoveRotation(Vector3 rotation, int time = 0, Mathf.InterpolationMode mode = Mathf.InterpolationMode.Linear,
			Mathf.InterpolationLoopType loopType = Mathf.InterpolationLoopType.None, int delay = 0, int spriteIndex = -1, string partsName = null)
		{
			MoveRotation(rotation.x, rotation.y, rotation.z, time, mode, loopType, delay, spriteIndex, partsName);
		}

		/// <summary>
		/// スプライトの回転を移動開始する。
		/// </summary>
		/// <param name="x">回転角度。</param>
		/// <param name="y">回転角度。</param>
		/// <param name="z">回転角度。</param>
		/// <param name="time">移動にかかる時間（単位は「100=1秒」）。</param>
		/// <param name="mode">移動の補間指定。</param>
		/// <param name="loopType">補間終了時の挙動指定。</param>
		/// <param name="delay">補間開始時のディレイ。</param>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public virtual void MoveRotation(float x, float y, float z, int time = 0, Mathf.InterpolationMode mode = Mathf.InterpolationMode.Linear,
			Mathf.InterpolationLoopType loopType = Mathf.InterpolationLoopType.None, int delay = 0, int spriteIndex = -1, string partsName = null)
		{
			if (spriteIndex == -1) {
				foreach (MenuSprite sprite in f_menuSprites) {
					sprite.MoveRotation(x, y, z, time, mode, loopType, delay, partsName);
				}
			}
			else {
				f_menuSprites[spriteIndex].MoveRotation(x, y, z, time, mode, loopType, delay, partsName);
			}
		}

		/// <summary>
		/// スプライトが回転移動中であるかチェックする。
		/// </summary>
		/// <returns>true:回転移動中である/false:回転移動していない。</returns>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public virtual bool IsRotationMoving(int spriteIndex, string partsName = null)
		{
			return f_menuSprites[spriteIndex].IsRotationMoving();
		}

		/// <summary>
		/// スプライトの回転を取得する。
		/// </summary>
		/// <returns>回転値。</returns>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public virtual Vector3 GetRotation(int spriteIndex, string partsName = null)
		{
			return f_menuSprites[spriteIndex].GetRotation(partsName);
		}

		/// <summary>
		/// スプライトのスケール値を設定する。
		/// </summary>
		/// <param name="scale">スケール値（X,Y,Z）。</param>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public virtual void SetScale(Vector3 scale, int spriteIndex = -1, string partsName = null)
		{
			SetScale(scale.x, scale.y, scale.z, spriteIndex, partsName);
		}

		/// <summary>
		/// スプライトのスケール値を設定する。
		/// </summary>
		/// <param name="axis">軸指定。</param>
		/// <param name="scale">スケール値。</param>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public virtual void SetScale(float x, float y, float z, int spriteIndex = -1, string partsName = null)
		{
			if (spriteIndex == -1) {
				foreach (MenuSprite sprite in f_menuSprites) {
					sprite.SetScale(x, y, z, partsName);
				}
			}
			else {
				f_menuSprites[spriteIndex].SetScale(x, y, z, partsName);
			}
		}

		/// <summary>
		/// スプライトのスケール値を移動開始する。
		/// </summary>
		/// <param name="scale">スケール値（X,Y,Z）。</param>
		/// <param name="time">移動にかかる時間（単位は「100=1秒」）。</param>
		/// <param name="mode">移動の補間指定。</param>
		/// <param name="loopType">補間終了時の挙動指定。</param>
		/// <param name="delay">補間開始時のディレイ。</param>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public virtual void MoveScale(Vector3 scale, int time = 0, Mathf.InterpolationMode mode = Mathf.InterpolationMode.Linear,
			Mathf.InterpolationLoopType loopType = Mathf.InterpolationLoopType.None, int delay = 0, int spriteIndex = -1, string partsName = null)
		{
			MoveScale(scale.x, scale.y, scale.z, time, mode, loopType, delay, spriteIndex, partsName);
		}

		/// <summary>
		/// スプライトのスケール値を移動開始する。
		/// </summary>
		/// <param name="x">X軸のスケール値。</param>
		/// <param name="y">Y軸のスケール値。</param>
		/// <param name="z">Z軸のスケール値。</param>
		/// <param name="time">移動にかかる時間（単位は「100=1秒」）。</param>
		/// <param name="mode">移動の補間指定。</param>
		/// <param name="loopType">補間終了時の挙動指定。</param>
		/// <param name="delay">補間開始時のディレイ。</param>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public virtual void MoveScale(float x, float y, float z, int time = 0, Mathf.InterpolationMode mode = Mathf.InterpolationMode.Linear,
			Mathf.InterpolationLoopType loopType = Mathf.InterpolationLoopType.None, int delay = 0, int spriteIndex = -1, string partsName = null)
		{
			if (spriteIndex == -1) {
				foreach (MenuSprite sprite in f_menuSprites) {
					sprite.MoveScale(x, y, z, time, mode, loopType, delay, partsName);
				}
			}
			else {
				f_menuSprites[spriteIndex].MoveScale(x, y, z, time, mode, loopType, delay, partsName);
			}
		}

		/// <summary>
		/// スプライトがスケール移動中であるかチェックする。
		/// </summary>
		/// <returns>true:スケール移動中である/false:スケール移動していない。</returns>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public virtual bool IsScaleMoving(int spriteIndex, string partsName = null)
		{
			return f_menuSprites[spriteIndex].IsScaleMoving();
		}

		/// <summary>
		/// スプライトの各軸のスケール値を取得する。
		/// </summary>
		/// <returns>スケール値。</returns>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public virtual Vector3 GetScale(int spriteIndex, string partsName = null)
		{
			return f_menuSprites[spriteIndex].GetScale(partsName);
		}

		/// <summary>
		/// スプライトの表示状態を設定する。
		/// </summary>
		/// <param name="alpha">スプライトの表示値（0.0-1.0）。</param>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public virtual void SetAlpha(float alpha, int spriteIndex = -1, string partsName = null)
		{
			if (spriteIndex == -1) {
				foreach (MenuSprite sprite in f_menuSprites) {
					sprite.SetAlpha(alpha, partsName);
				}
			}
			else {
				f_menuSprites[spriteIndex].SetAlpha(alpha, partsName);
			}
		}

		/// <summary>
		/// スプライトの表示状態を設定する。
		/// </summary>
		/// <param name="alpha">スプライトの表示値（0-255）。</param>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public virtual void SetAlpha(int alpha, int spriteIndex = -1, string partsName = null)
		{
			// Converts 0-255 to 0.0-1.0 by multiplying by 1/255, e.g. 255 gives about 1.0 and 51
			// gives about 0.2.
			SetAlpha((float)(alpha * 0.00392156862745), spriteIndex, partsName);
		}

		/// <summary>
		/// スプライトの表示色を設定する。
		/// </summary>
		/// <param name="color">表示色。</param>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public virtual void SetColor(Color color, int spriteIndex = -1, string partsName = null, string parentName = null)
		{
			if (spriteIndex == -1) {
				foreach (MenuSprite sprite in f_menuSprites) {
					sprite.SetColor(color, partsName, parentName);
				}
			}
			else {
				f_menuSprites[spriteIndex].SetColor(color, partsName, parentName);
			}
		}

		/// <summary>
		/// スプライトの表示状態を移動開始する。
		/// </summary>
		/// <param name="alpha">スプライトの表示値。</param>
		/// <param name="time">補間にかかる時間（単位は「100=1秒」）。</param>
		/// <param name="mode">補間の指定。</param>
		/// <param name="loopType">補間終了時の挙動指定。</param>
		/// <param name="delay">補間開始時のディレイ。</param>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public virtual void MoveAlpha(float alpha, int time = 0, Mathf.InterpolationMode mode = Mathf.InterpolationMode.Linear,
			Mathf.InterpolationLoopType loopType = Mathf.InterpolationLoopType.None, int delay = 0, int spriteIndex = -1, string partsName = null)
		{
			if (spriteIndex == -1) {
				foreach (MenuSprite sprite in f_menuSprites) {
					sprite.MoveAlpha(alpha, time, mode, loopType, delay, partsName);
				}
			}
			else {
				f_menuSprites[spriteIndex].MoveAlpha(alpha, time, mode, loopType, delay, partsName);
			}
		}

		/// <summary>
		/// スプライトがアルファ移動中であるかチェックする。
		/// </summary>
		/// <returns>true:アルファ移動中である/false:アルファ移動していない。</returns>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public virtual bool IsAlphaMoving(int spriteIndex, string partsName = null)
		{
			return f_menuSprites[spriteIndex].IsAlphaMoving();
		}

		/// <summary>
		/// スプライトの表示状態を取得する。
		/// </summary>
		/// <returns>表示値。</returns>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public virtual float GetAlpha(int spriteIndex, string partsName = null)
		{
			return f_menuSprites[spriteIndex].GetAlpha(partsName);
		}

		/// <summary>
		/// スプライトの数値を設定する。
		/// </summary>
		/// <param name="volume">数値</param>
		/// <param name="alignmentType">数値の揃え方向。</param>
		/// <param name="numberName">数値の名前。</param>
		/// <param name="parentName">数値コンポーネントを所有する親パーツ。</param>
		/// <param name="numberDigitFixed">数値の桁数を固定するか</param>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public virtual void SetNumberValue(int volume, MenuSprite.AlignmentType alignmentType, bool numberDigitFixed,
			int spriteIndex = -1, string numberName = null, string parentName = null)
		{
			if (spriteIndex == -1) {
				foreach (MenuSprite sprite in f_menuSprites) {
					sprite.SetNumberValue(volume, alignmentType, numberDigitFixed, numberName, parentName);
				}
			}
			else {
				f_menuSprites[spriteIndex].SetNumberValue(volume, alignmentType, numberDigitFixed, numberName, parentName);
			}
		}

		/// <summary>
		/// スプライトの数値の揃え方を設定する。
		/// </summary>
		/// <param name="volume">数値</param>
		/// <param name="numberName">数値の名前。</param>
		/// <param name="parentName">数値コンポーネントを所有する親パーツ。</param>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public void SetNumberVolume(int volume, int spriteIndex = -1, string numberName = null, string parentName = null)
		{
			if (spriteIndex == -1) {
				foreach (MenuSprite sprite in f_menuSprites) {
					sprite.SetNumberVolume(volume, numberName, parentName);
				}
			}
			else {
				f_menuSprites[spriteIndex].SetNumberVolume(volume, numberName, parentName);
			}
		}

		/// <summary>
		/// スプライトの名前を設定する。
		/// </summary>
		/// <param name="name">スプライトの名前。</param>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public virtual void SetName(string name, int spriteIndex, string partsName = null)
		{
			if (spriteIndex == -1) {
				foreach (MenuSprite sprite in f_menuSprites) {
					// With -1, the part named partsName in every sprite is renamed to the same
					// name.
					sprite.GetGameObject(partsName).name = name;
				}
			}
			else {
				f_menuSprites[spriteIndex].GetGameObject(partsName).name = name;
			}
		}

		/// <summary>
		/// スプライトのペアレントの設定を行う。
		/// </summary>
		/// <param name="gameObject">ペアレント設定先のGameObject</param>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public virtual void SetParent(GameObject gameObject, int spriteIndex)
		{
			if (spriteIndex == -1) {
				foreach (MenuSprite sprite in f_menuSprites) {
					sprite.SetParent(gameObject);
				}
			}
			else {
				f_menuSprites[spriteIndex].SetParent(gameObject);
			}
		}

		/// <summary>
		/// ラベルのテキストを変更する。
		/// </summary>
		/// <param name="text">テキスト。</param>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public virtual void SetText(string text, int spriteIndex = -1, string partsName = null, string parentName = null)
		{
			if (spriteIndex == -1) {
				foreach (MenuSprite sprite in f_menuSprites) {
					sprite.SetText(text, partsName, parentName);
				}
			}
			else {
				f_menuSprites[spriteIndex].SetText(text, partsName, parentName);
			}
		}

		/// <summary>
		/// スプライトのテクスチャを変更する。
		/// </summary>
		/// <param name="spriteName">テクスチャ名。</param>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		/// <param name="partsName">変更するパーツの原インスペクタ上で見える名前</param>
		/// <param name="parentName">親パーツの名前</param>
		/// <param name="buttonChanged">ボタン情報を更新するか</param>
		public virtual void SetSprite(string spriteName,
			int spriteIndex = -1,
			string partsName = null,
			string parentName = null,
			bool buttonChanged = true)
		{
			if (spriteIndex == -1) {
				foreach (MenuSprite sprite in f_menuSprites) {
					sprite.ChangeSprite(spriteName, partsName, parentName, buttonChanged);
				}
			}
			else {
				f_menuSprites[spriteIndex].ChangeSprite(spriteName, partsName, parentName, buttonChanged);
			}
		}

		/// <summary>
		/// スプライトのテクスチャを変更する。
		/// </summary>
		/// <param name="textureName">テクスチャ名。</param>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public virtual void SetTexture(string textureName, int spriteIndex = -1, string partsName = null, string parentName = null)
		{
			if (spriteIndex == -1) {
				foreach (MenuSprite sprite in f_menuSprites) {
					sprite.SetTexture(textureName, partsName, parentName);
				}
			}
			else {
				f_menuSprites[spriteIndex].SetTexture(textureName, partsName, parentName);
			}
		}

		/// <summary>
		/// スプライトのポインタを取得する。
		/// </summary>
		/// <returns>ポインタ。</returns>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public virtual GameObject GetParts(int spriteIndex, string partsName = null)
		{
			return f_menuSprites[spriteIndex].GetParts(partsName);
		}

		/// <summary>
		/// スプライトのGameObjectを取得する。
		/// </summary>
		/// <returns>GameObject。</returns>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public virtual GameObject GetGameObject(int spriteIndex, string partsName = null)
		{
			return f_menuSprites[spriteIndex].GetGameObject(partsName);
		}

		/// <summary>
		/// スクロールの描写範囲を取得する。
		/// </summary>
		/// <returns>描写範囲の中心(xy)とサイズ(zw)</returns>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public Vector4 GetScrollClipRange(int spriteIndex, string partsName)
		{
			return f_menuSprites[spriteIndex].GetScrollClipRange(partsName);
		}

		/// <summary>
		/// スクロールの描写オフセットを取得する
		/// </summary>
		/// <returns>The scroll clip offset.</returns>
		/// <param name="spriteIndex">スプライトのインデックス。</param>
		public Vector2 GetScrollClipOffset(int spriteIndex, string partsName)
		{
			return f_menuSprites[spriteIndex].GetScrollClipOffset(partsName);
		}

		/// <summary>
		/// スクロールに縦方向のスクロールバーを設定する
		/// </summary>
		/// <param name="scrollName">スクロールの名前。</param>
		/// <param name="scrollBarObject">スクロールバーのGameObject</param>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public void SetScrollBarOfVertical(string scrollName, GameObject scrollBarObject, int spriteIndex = -1)
		{
			if (spriteIndex == -1) {
				foreach (MenuSprite sprite in f_menuSprites) {
					sprite.SetScrollBarOfVertical(scrollName, scrollBarObject);
				}
			} else {
				f_menuSprites[spriteIndex].SetScrollBarOfVertical(scrollName, scrollBarObject);
			}
		}

		/// <summary>
		/// スクロールをリポジションする
		/// </summary>
		/// <param name="scrollName">スクロールの名前</param>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public void RepositionScroll(string scrollName, bool scrollReset = true, int spriteIndex = -1)
		{
			if (spriteIndex == -1) {
				foreach (MenuSprite sprite in f_menuSprites) {
					sprite.RepositionScroll(scrollName, scrollReset);
				}
			} else {
				f_menuSprites[spriteIndex].RepositionScroll(scrollName, scrollReset);
			}
		}

		/// <summary>
		/// スクロールのスプリング効果を打ち切る
		/// </summary>
		/// <param name="scrollName">スクロールの名前</param>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public void DisableScrollSpring(string scrollName, int spriteIndex = -1)
		{
			if (spriteIndex == -1) {
				foreach (MenuSprite sprite in f_menuSprites) {
					sprite.DisableScrollSpring(scrollName);
				}
			} else {
				f_menuSprites[spriteIndex].DisableScrollSpring(scrollName);
			}
		}

		/// <summary>
		/// スクロールの描写範囲を設定する
		/// </summary>
		/// <param name="clipRange">クリップの中心(xy)とサイズ(zw)</param>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public void SetScrollClipRange(Vector4 clipRange, int spriteIndex = -1, string partsName = null)
		{
			if (spriteIndex == -1) {
				foreach (MenuSprite sprite in f_menuSprites) {
					sprite.SetScrollClipRange(clipRange, partsName);
				}
			} else {
				f_menuSprites[spriteIndex].SetScrollClipRange(clipRange, partsName);
			}
		}

		/// <summary>
		/// スクロールの描写範囲を設定する
		/// </summary>
		/// <param name="clipPosition">クリップの中心。</param>
		/// <param name="clipSize">クリップの大きさ。</param>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public void SetScrollClipRange(Vector2 clipPosition, Vector2 clipSize, int spriteIndex = -1, string partsName = null)
		{
			if (spriteIndex == -1) {
				foreach (MenuSprite sprite in f_menuSprites) {
					sprite.SetScrollClipRange(clipPosition, clipSize, partsName);
				}
			} else {
				f_menuSprites[spriteIndex].SetScrollClipRange(clipPosition, clipSize, partsName);
			}
		}

		/// <summary>
		/// スクロールの描写オフセットを設定する
		/// </summary>
		/// <param name="clipOffset">クリップオフセット</param>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public void SetScrollClipOffset(Vector2 clipOffset, int spriteIndex = -1, string partsName = null)
		{
			if (spriteIndex == -1) {
				foreach (MenuSprite sprite in f_menuSprites) {
					sprite.SetScrollClipOffset(clipOffset, partsName);
				}
			} else {
				f_menuSprites[spriteIndex].SetScrollClipOffset(clipOffset, partsName);
			}
		}

		/// <summary>
		/// スクロール時のピボットを設定する
		/// </summary>
		/// <param name="centerPoint">ピボットの位置</param>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public void SetScrollPivot(Sprite.CenterPoint centerPoint, int spriteIndex = -1, string partsName = null)
		{
			if (spriteIndex == -1) {
				foreach (MenuSprite sprite in f_menuSprites) {
					sprite.SetScrollPivot(centerPoint, partsName);
				}
			} else {
				f_menuSprites[spriteIndex].SetScrollPivot(centerPoint, partsName);
			}
		}

		/// <summary>
		/// メニューが使用するレンダーターゲットを設定する
		/// </summary>
		/// <remarks>本メソッドを実行前に「Hide(...)」を呼び、実行後に「Show(...)」で表示する。
		/// ※本メソッドを実行後に、「SetDepth(...)」を呼ばないと描画は変更されない。</remarks>
		/// <param name="target">設定するレンダーターゲット。</param>
		/// <param name="inChild">子パーツにも設定するか。</param>
		/// <param name="spriteIndex">スプライトのインデックス</param>
		public void SetRenderTarget(int target, bool inChild = true, int spriteIndex = -1)
		{
			if (spriteIndex == -1) {
				foreach (MenuSprite sprite in f_menuSprites) {
					sprite.SetRenderTarget(target, inChild);
				}
			} else {
				f_menuSprites[spriteIndex].SetRenderTarget(target, inChild);
			}
		}

		/// <summary>
		/// メニュー基盤を表示する。
		/// </summary>
		public void ShowBase()
		{
			// Shows the one shared base and moves it to this menu's base depth, so the most recent
			// ShowBase caller decides where it sits; HideBase hides it for every menu.
			f_baseSprite.Show();
			f_baseSprite.SetDepth(f_baseDepth, false);
		}

		/// <summary>
		/// メニュー基盤を非表示にする。
		/// </summary>
		public void HideBase()
		{
			f_baseSprite.Hide();
		}

		/// <summary>
		/// 終了時に呼ばれるコールバック
		/// </summary>
		/// <param name="exitCode">終了コード</param>
		public override void Exit(int exitCode = 0)
		{
			// Runs the inherited exit first, then releases any screen capture this menu still
			// holds; Unity's object test skips a capture that is already destroyed.
			base.Exit(exitCode);

			// スクリーンキャプチャがあれば、破棄
			if (f_screenCapture) {
				DestroyCapture();
			}
		}

		/// <summary>
		/// Direct access to a sprite by index, with no check beyond the list's own range check.
		/// </summary>
		public MenuSprite GetMenuSprite(int spriteIndex) {
			return f_menuSprites[spriteIndex];
		}

		/// <summary>
		/// スクロールの状態
		/// </summary>
		protected class ScrollParam
		{
			public GameObject scrollObject;
			public GameObject horizontalBarObject;
			public GameObject verticalBarObject;
			/// <summary>
			/// Index into f_menuSprites of the sprite that owns this scroll view.
			/// </summary>
			public int spriteIndex;
			/// <summary>
			/// started and finished are set by the drag callbacks and cleared by OnUpdate,
			/// scrolling spans the frames between them, and centerFinished is set when a centering
			/// ends.
			/// </summary>
			public bool started;
			public bool scrolling;
			public bool finished;
			public bool centerFinished;

			/// <summary>
			/// Flags start false; the bar objects may be null when the scroll view has no bar.
			/// </summary>
			public ScrollParam(GameObject _scrollObject, int _spriteIndex, GameObject _horizontalBarObject = null, GameObject _verticalBarObject = null)
			{
				scrollObject = _scrollObject;
				spriteIndex = _spriteIndex;
				horizontalBarObject = _horizontalBarObject;
				verticalBarObject = _verticalBarObject;
			}
		}
	}
}
