/*
 * Queues typed resource load requests and works through them with a coroutine that keeps at most
 * numOfResourceLoaderParallelReadingFiles loads in flight, one per slot in f_rsObjects. The
 * LoadRsXxx methods append RsInfo entries through AddRsInfo. OnUpdate starts Load whenever entries
 * are waiting, and Load hands each entry to the matching resource.LoadRsXxxAsync call, then frees
 * the slot once its RsObject stops loading. OnUpdate also drives a progress display through up to
 * six callbacks, timed by two tick counters and fed by the loaded and total counts that Load,
 * AddRsInfo and RemoveTaskOwned keep. The UnloadRsXxx calls skip the queue and go straight to
 * resource.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Evlelia
{
	////////////////////////////////////////////////////////////////////////////////
	//
	// リソース ローダー
	//
	public class ResourceLoader : Object
	{
		#region [[[ 宣言 ]]]

		/// <summary>
		/// Selects which resource.LoadRsXxxAsync call Load makes for a queued entry; None has no
		/// case in Load's switch, so no load is started for it.
		/// </summary>
		public enum RsType
		{
			None = -1,
			Prefab,
			Binary,
			Sound,
			Text,     // ＴＸＴ
			Sheet,    // エクセル
			Texture,
			Animation,  // アニメーション
			UIAtlas,
			SpriteCollection,	// 2DTookit
			Material,
		}

		// プログレス動作モード
		public enum ProgressMode
		{
			/// <summary>
			/// In Auto mode, OnUpdate opens and closes the progress itself from the queue state; in
			/// Manual mode only OpenProgress and CloseProgress do, and SetProgressMode clears any
			/// pending counters.
			/// </summary>
			Auto,		// 自動制御
			Manual,		// 手動制御
		}

		/// <summary>
		/// Open, update and close receive the progress type captured when the open fired, while
		/// show, hide and position receive the current f_progressType; the update callback also
		/// gets a 0 to 100 percentage.
		/// </summary>
		public delegate void ProgressOpenCallback( int progressType );		// 開く
		public delegate void ProgressUpdateCallback( int progressType, int porgress );	// 更新
		public delegate void ProgressCloseCallback( int progressType );		// 閉じる
		public delegate void ProgressShowCallback( int progressType );		// 表示
		public delegate void ProgressHideCallback( int progressType );		// 非表示
		public delegate void ProgressPositionSetCallback( int progressType, float x, float y, float z );	// 座標

		/// <summary>
		/// One queued request; owner is what SearchNumResourcesOfNotLoaded and RemoveTaskOwned
		/// match against.
		/// </summary>
		public class RsInfo
		{
			public Task			owner = null;
			public RsType		type  = RsType.None;
			public string		fileName = string.Empty;
		}

		private ResourceLoader(){}

		/// <summary>
		/// The single instance is built by the static initializer, which creates a GameObject named
		/// ResourceLoader and attaches this type to it; with the private constructor, GetInstance
		/// is the way to reach it.
		/// </summary>
		private static ResourceLoader f_instance = (new GameObject("ResourceLoader")).AddComponent(typeof(ResourceLoader)) as ResourceLoader;

		/// <summary>
		/// Pending requests in arrival order; Load always takes index 0, so requests start first
		/// in, first out.
		/// </summary>
		private List<RsInfo> f_rsInfoList = new List<RsInfo>();

		private ProgressOpenCallback	f_onProgressOpen	= null;
		private ProgressUpdateCallback	f_onProgressUpdate	= null;
		private ProgressCloseCallback	f_onProgressClose	= null;
		private ProgressShowCallback	f_onProgressShow	= null;
		private ProgressHideCallback	f_onProgressHide	= null;
		private ProgressPositionSetCallback	f_onProgressPositionSet	= null;

		/// <summary>
		/// True while the Load coroutine runs; it stops OnUpdate from starting a second Load and
		/// tells AddRsInfo to grow the total.
		/// </summary>
		private bool		f_loaded = false;
		private bool		f_progressOpened = false;
		private bool		f_progressShown = true;
		private Vector3		f_progressPosition = Vector3.zero;
		private ProgressMode	f_progressMode = ProgressMode.Auto;
		/// <summary>
		/// Tick counters where -1 means stopped: f_displayedTime counts up to the open threshold
		/// and past it, f_delayTime counts up to the close. Example with
		/// resourceLoaderProgressDisplayedTime 10: the open callback fires in the eleventh OnUpdate
		/// call, counting the call that started loading, and update calls follow on every later
		/// one.
		/// </summary>
		private int				f_displayedTime = -1;
		private int				f_delayTime = -1;
		private int				f_progressType = -1;
		/// <summary>
		/// Set to f_progressType at the moment the open callback fires, so later updates and the
		/// close go to the same display even if SetProgressType changes meanwhile.
		/// </summary>
		private int				f_openProgressType = -1;
		/// <summary>
		/// Load resets both for a batch, AddRsInfo and RemoveTaskOwned adjust the total mid-batch,
		/// and OnUpdate turns them into a percentage.
		/// </summary>
		private int				f_numLoadResources = 0;
		private int				f_numLoadedResources = 0;
		/// <summary>
		/// One slot per parallel load; null means free. Sized in OnStart.
		/// </summary>
		private RsObject[]		f_rsObjects = null;

		#endregion

		public static ResourceLoader GetInstance()
		{
			return f_instance;
		}

		public override void OnAwake()
		{
			SetName("ResourceLoader");
		}

		public override void OnStart()
		{
			// Every slot starts null, i.e. free; Load, GetQueueIndexOfFree, IsQueueFreeAll,
			// IsLoading and SearchNumResourcesOfNotLoaded index this array, so they rely on
			// OnStart having run.
			f_rsObjects = new RsObject[systemConfig.numOfResourceLoaderParallelReadingFiles];
			for (int ii=0; ii<systemConfig.numOfResourceLoaderParallelReadingFiles; ++ii)
			{
				f_rsObjects[ii] = null;
			}
		}

		public override void OnUpdate()
		{
			if (f_loaded == false)
			{
				if (f_rsInfoList.Count > 0)
				{
					// StartCoroutine runs Load up to its first yield at once, so f_loaded is
					// already true when this returns and later ticks do not start a second Load.
					StartCoroutine("Load");

					// プログレスの開始
					if (f_progressMode == ProgressMode.Auto)
					{
						// A new batch cancels any pending auto close; if the progress counter is
						// not already running, it starts from zero.
						f_delayTime = -1;
						if (f_displayedTime == -1)
						{
							f_progressOpened = true;
							f_displayedTime = 0;
						}
					}
				}
				else
				{
					// プログレスの終了
					if (f_progressMode == ProgressMode.Auto)
					{
						if (f_progressOpened)
						{
							// The batch is over, since Load cleared f_loaded with the queue empty:
							// stop the open counter and start the close delay; clearing
							// f_progressOpened makes this happen once per batch.
							f_displayedTime = -1;
							if (f_delayTime == -1)
							{
								f_progressOpened = false;
								f_delayTime = 0;
							}
						}
					}
				}
			}

			if (f_displayedTime >= 0)
			{
				// Fires only when the counter equals the threshold, so a batch that ends sooner
				// never calls the open callback.
				if (f_displayedTime == systemConfig.resourceLoaderProgressDisplayedTime)
				{
					if (f_onProgressOpen != null)
					{
						f_onProgressOpen(f_progressType);
						f_openProgressType = f_progressType;
					}
				}
				else if (f_displayedTime > systemConfig.resourceLoaderProgressDisplayedTime)
				{
					if (f_onProgressUpdate != null)
					{
						// Integer percentage: 3 of 4 loaded gives 75, 1 of 3 gives 33; zero loaded
						// returns 0 before any division, and equal counts give 100.
						int progress = -1;
						if (f_numLoadedResources == 0)
						{
							progress = 0;
						}
						else if (f_numLoadResources == f_numLoadedResources)
						{
							progress = 100;
						}
						else
						{
							progress = f_numLoadedResources*100 / f_numLoadResources;
						}
						f_onProgressUpdate(f_openProgressType, progress);
					}
				}

				// Counting goes on while open, so the update callback repeats every tick until the
				// close resets the counter.
				++f_displayedTime;
			}

			if (f_delayTime >= 0)
			{
				// Once the delay is used up, notify the close and reset both counters; resetting
				// f_displayedTime also stops the update calls.
				if (f_delayTime >= systemConfig.resourceLoaderProgressDelayHideTime)
				{
					if (f_onProgressClose != null)
					{
						f_onProgressClose(f_openProgressType);
					}

					f_displayedTime = -1;
					f_delayTime = -1;
				}
				else
				{
					++f_delayTime;
				}
			}
		}

		/// <summary>
		/// Coroutine that drains f_rsInfoList into the slots. Each pass first sweeps finished slots
		/// (IsLoading false), counting each one and freeing its slot. With a free slot it starts
		/// the head entry without yielding, so several entries can start in one frame until the
		/// slots run out. It ends only when the queue is empty and every slot is free, then clears
		/// f_loaded.
		/// </summary>
		private IEnumerator Load()
		{
			// Total at start; requests added later are counted by AddRsInfo.
			f_numLoadResources = f_rsInfoList.Count;
			f_numLoadedResources = 0;
			f_loaded = true;

			while (true)
			{
				// 空いているキュー有無の確認
				if (GetQueueIndexOfFree() == -1)
				{
					// No slot free: sweep, wait a frame so running loads can advance, and check
					// again.
					int resourceLength = systemConfig.numOfResourceLoaderParallelReadingFiles;
					for (int ii=0; ii< resourceLength; ++ii)
					{
						if (f_rsObjects[ii] != null)
						{
							if (f_rsObjects[ii].IsLoading() == false)
							{
								++f_numLoadedResources;
								f_rsObjects[ii] = null;
							}
						}
					}

					yield return 0;
					continue;
				}
				else
				{
					int resourceLength = systemConfig.numOfResourceLoaderParallelReadingFiles;
					for (int ii=0; ii<resourceLength; ++ii)
					{
						if (f_rsObjects[ii] != null)
						{
							if (f_rsObjects[ii].IsLoading() == false)
							{
								++f_numLoadedResources;
								f_rsObjects[ii] = null;
							}
						}
					}
				}

				if (f_rsInfoList.Count > 0)
				{
					// Cannot be -1 here, because a free slot was found and the sweep only frees
					// more.
					int		index  = GetQueueIndexOfFree();
					RsInfo	info   = f_rsInfoList[0];
					RsObject rsObject = null;
					IEnumerator ie = null;

					switch (info.type)
					{
						case RsType.Prefab:
								ie = resource.LoadRsPrefabAsync(info.fileName, info.owner);
								break;
						case RsType.Binary:
								ie = resource.LoadRsBinaryAsync(info.fileName, info.owner);
								break;
						case RsType.Sound:
								ie = resource.LoadRsSoundAsync(info.fileName, info.owner);
								break;
						case RsType.Text:
								ie = resource.LoadRsTextAsync(info.fileName, info.owner);
								break;
						case RsType.Sheet:
								ie = resource.LoadRsSheetAsync(info.fileName, info.owner);
								break;
						case RsType.Texture:
								ie = resource.LoadRsTextureAsync(info.fileName, info.owner);
								break;
						case RsType.Animation:
								ie = resource.LoadRsAnimationAsync(info.fileName, info.owner);
								break;
						case RsType.UIAtlas:
								ie = resource.LoadRsAtlasAsync(info.fileName, info.owner);
								break;
						case RsType.SpriteCollection:
								ie = resource.LoadRsSpriteCollectionAsync(info.fileName, info.owner);
								break;
						case RsType.Material:
								ie = resource.LoadRsMaterialAsync(info.fileName, info.owner);
								break;
					}

					if (ie != null)
					{
						// StartCoroutine advances the enumerator to its first yield before it
						// returns, so Current is the first yielded value; the slot relies on that
						// being the RsObject being loaded, and stays busy until that object's
						// IsLoading turns false.
						StartCoroutine(ie);
						rsObject = (RsObject)ie.Current;
						f_rsObjects[index] = rsObject;
					}

					ie = null;

					// The entry leaves the queue even when no load was started for its type.
					f_rsInfoList.Remove(info);
				}
				else
				{
					// Queue empty: finish only when every in-flight load has been swept; otherwise
					// wait a frame and sweep again.
					if (IsQueueFreeAll())
					{
						break;
					}

					yield return 0;
				}
			}

			// The next OnUpdate with an empty queue sees f_loaded false and, in Auto mode, begins
			// the close delay.
			f_loaded = false;
		}

		/// <summary>
		/// True while anything is queued or any slot is occupied; a finished load still counts
		/// until Load's next sweep frees its slot.
		/// </summary>
		public bool IsLoading()
		{
			if (f_rsInfoList.Count > 0 || IsQueueFreeAll() == false)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Lowest free slot index, or -1 when every slot is busy.
		/// </summary>
		public int GetQueueIndexOfFree()
		{
			for (int ii=0; ii<systemConfig.numOfResourceLoaderParallelReadingFiles; ++ii)
			{
				if (f_rsObjects[ii] == null)
				{
					return ii;
				}
			}

			return -1;
		}

		public bool IsQueueFreeAll()
		{
			for (int ii=0; ii<systemConfig.numOfResourceLoaderParallelReadingFiles; ++ii)
			{
				if (f_rsObjects[ii] != null)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Show and hide only set the flag and notify with the current progress type; the open and
		/// close counters are untouched.
		/// </summary>
		public void ShowProgress()
		{
			f_progressShown = true;
			if (f_onProgressShow != null)
			{
				f_onProgressShow(f_progressType);
			}
		}

		public void HideProgress()
		{
			f_progressShown = false;
			if (f_onProgressHide != null)
			{
				f_onProgressHide(f_progressType);
			}
		}

		public bool IsProgressShown()
		{
			return f_progressShown;
		}

		/// <summary>
		/// Puts the counter at the threshold so the next OnUpdate fires the open callback at once;
		/// this is how Manual mode opens the progress, and it works in Auto mode too.
		/// </summary>
		public void OpenProgress()
		{
			f_displayedTime = systemConfig.resourceLoaderProgressDisplayedTime;
		}

		/// <summary>
		/// Puts the delay at its limit so the next OnUpdate fires the close callback and resets
		/// both counters.
		/// </summary>
		public void CloseProgress()
		{
			f_delayTime = systemConfig.resourceLoaderProgressDelayHideTime;
		}

		/// <summary>
		/// Reports whether the open counter is running; in Auto mode this is true from the start of
		/// a batch, before the open callback has fired.
		/// </summary>
		public bool IsProgressOpened()
		{
			if (f_displayedTime >= 0)
			{
				return true;
			}

			return false;
		}

		public void SetPositionOfProgress(float x, float y, float z)
		{
			f_progressPosition.x = x;
			f_progressPosition.y = y;
			f_progressPosition.z = z;

			if (f_onProgressPositionSet != null)
			{
				f_onProgressPositionSet(f_progressType, x, y, z);
			}
		}

		public Vector3 GetPositionOfProgress()
		{
			return new Vector3(f_progressPosition.x, f_progressPosition.y, f_progressPosition.z);
		}

		/// <summary>
		/// Replaces all six callbacks at once; each is null-checked where it is called, so passing
		/// null turns that notification off.
		/// </summary>
		public void SetEvent(ProgressOpenCallback onProgressOpen, ProgressUpdateCallback onProgressUpdate, ProgressCloseCallback onProgressClose, ProgressShowCallback onProgressShow, ProgressHideCallback onProgressHide, ProgressPositionSetCallback onProgressPositionSet)
		{
			f_onProgressOpen  = onProgressOpen;
			f_onProgressClose = onProgressClose;
			f_onProgressUpdate= onProgressUpdate;
			f_onProgressShow  = onProgressShow;
			f_onProgressHide  = onProgressHide;
			f_onProgressPositionSet = onProgressPositionSet;
		}

		public void SetProgressMode(ProgressMode progressMode)
		{
			// Switching to Manual stops both counters, cancelling any pending open, update or
			// close; switching to Auto keeps them as they are.
			f_progressMode = progressMode;
			if (f_progressMode == ProgressMode.Manual)
			{
				f_delayTime = -1;
				f_displayedTime = -1;
			}
		}

		public ProgressMode GetProgressMode()
		{
			return f_progressMode;
		}
		
		public void SetProgressType(int progressType)
		{
			f_progressType = progressType;
		}

		public int GetProgressType()
		{
			return f_progressType;
		}

		/// <summary>
		/// Null or empty names are dropped silently. A null owner becomes the current task, so
		/// every queued entry has an owner for the owner-based count and removal. The same file can
		/// be queued more than once.
		/// </summary>
		private void AddRsInfo(RsType rsType, string fileName, Task owner)
		{
			if (string.IsNullOrEmpty(fileName) )
			{
				return;
			}

			if (owner == null)
			{
				owner = Task.GetCurrentTask();
			}

			RsInfo info = new RsInfo();
			info.type  = rsType;
			info.fileName = fileName;
			info.owner = owner;

			f_rsInfoList.Add(info);

			// ロード中に追加されたものも総数に数える
			if (f_loaded)
			{
				// Example: 4 queued when the batch started plus 2 added while it runs gives a
				// total of 6, so the percentage is taken out of 6.
				++f_numLoadResources;
			}
		}

		private void RemoveRsInfo(RsInfo info)
		{
			f_rsInfoList.Remove(info);
		}

		/// <summary>
		/// プレハブロード
		/// </summary>
		public void LoadRsPrefab(string fileName, Task owner=null)
		{
			// Only queues the request; the load starts when OnUpdate or a running Load takes it
			// up.
			AddRsInfo(RsType.Prefab, fileName, owner);
		}

		/// <summary>
		/// プレハブロード
		/// </summary>
		public void LoadRsPrefab(string[] fileNames, Task owner=null)
		{
			// A null array throws here; each element goes through AddRsInfo, so empty names inside
			// the array are skipped.
			int lengthOfArray = fileNames.Length;
			for (int ii=0; ii<lengthOfArray; ++ii)
			{
				AddRsInfo(RsType.Prefab, fileNames[ii], owner);
			}
		}

		/// <summary>
		/// プレハブ破棄
		/// </summary>
		public void UnloadRsPrefab(string fileName, Task owner=null)
		{
			// Unloading calls resource directly and does not touch f_rsInfoList, so a request for
			// the same file still waiting in the queue is loaded later.
			resource.UnloadRsPrefab(fileName, owner);
		}

		/// <summary>
		/// プレハブ破棄
		/// </summary>
		public void UnloadRsPrefab(string[] fileNames, Task owner=null)
		{
			resource.UnloadRsPrefab(fileNames, owner);
		}

		/// <summary>
		/// バイナリロード
		/// </summary>
		public void LoadRsBinary(string fileName, Task owner=null)
		{
			AddRsInfo(RsType.Binary, fileName, owner);
		}

		/// <summary>
		/// バイナリロード
		/// </summary>
		public void LoadRsBinary(string[] fileNames, Task owner=null)		{
			int lengthOfArray = fileNames.Length;
			for (int ii=0; ii<lengthOfArray; ++ii)
			{
				AddRsInfo(RsType.Binary, fileNames[ii], owner);
			}
		}

		/// <summary>
		/// バイナリ破棄
		/// </summary>
		public void UnloadRsBinary(string fileName, Task owner=null)
		{
			resource.UnloadRsBinary(fileName, owner);
		}

		/// <summary>
		/// バイナリ破棄
		/// </summary>
		public void UnloadRsBinary(string[] fileNames, Task owner=null)
		{
			resource.UnloadRsBinary(fileNames, owner);
		}

		/// <summary>
		/// サウンドロード
		/// </summary>
		public void LoadRsSound(string fileName, Task owner=null)
		{
			AddRsInfo(RsType.Sound, fileName, owner);
		}

		/// <summary>
		/// サウンドロード
		/// </summary>
		public void LoadRsSound(string[] fileNames, Task owner=null)
		{
			int lengthOfArray = fileNames.Length;
			for (int ii=0; ii<lengthOfArray; ++ii)
			{
				AddRsInfo(RsType.Sound, fileNames[ii], owner);
			}
		}

		/// <summary>
		/// サウンド破棄
		/// </summary>
		public void UnloadRsSound(string fileName, Task owner=null)
		{
			resource.UnloadRsSound(fileName, owner);
		}

		/// <summary>
		/// サウンド破棄
		/// </summary>
		public void UnloadRsSound(string[] fileNames, Task owner=null)
		{
			resource.UnloadRsSound(fileNames, owner);
		}

		/// <summary>
		/// テキストロード
		/// </summary>
		public void LoadRsText(string fileName, Task owner=null)
		{
			AddRsInfo(RsType.Text, fileName, owner);
		}

		/// <summary>
		/// テキストロード
		/// </summary>
		public void LoadRsText(string[] fileNames, Task owner=null)
		{
			int lengthOfArray = fileNames.Length;
			for (int ii=0; ii<lengthOfArray; ++ii)
			{
				AddRsInfo(RsType.Text, fileNames[ii], owner);
			}
		}

		/// <summary>
		/// テキスト破棄
		/// </summary>
		public void UnloadRsText(string fileName, Task owner=null)
		{
			resource.UnloadRsText(fileName, owner);
		}

		/// <summary>
		/// テキスト破棄
		/// </summary>
		public void UnloadRsText(string[] fileNames, Task owner=null)
		{
			resource.UnloadRsText(fileNames, owner);
		}

		/// <summary>
		/// シートロード
		/// </summary>
		public void LoadRsSheet(string fileName, Task owner=null)
		{
			AddRsInfo(RsType.Sheet, fileName, owner);
		}

		/// <summary>
		/// シートロード
		/// </summary>
		public void LoadRsSheet(string[] fileNames, Task owner=null)
		{
			int lengthOfArray = fileNames.Length;
			for (int ii=0; ii<lengthOfArray; ++ii)
			{
				AddRsInfo(RsType.Sheet, fileNames[ii], owner);
			}
		}

		/// <summary>
		/// シート破棄
		/// </summary>
		public void UnloadRsSheet(string fileName, Task owner=null)
		{
			// Sheets are released through resource.UnloadRsText.
			resource.UnloadRsText(fileName, owner);
		}

		/// <summary>
		/// シート破棄
		/// </summary>
		public void UnloadRsSheet(string[] fileNames, Task owner=null)
		{
			resource.UnloadRsText(fileNames, owner);
		}

		/// <summary>
		/// テクスチャロード
		/// </summary>
		public void LoadRsTexture(string fileName, Task owner=null)
		{
			AddRsInfo(RsType.Texture, fileName, owner);
		}

		/// <summary>
		/// テクスチャロード
		/// </summary>
		public void LoadRsTexture(string[] fileNames, Task owner=null)
		{
			int lengthOfArray = fileNames.Length;
			for (int ii=0; ii<lengthOfArray; ++ii)
			{
				AddRsInfo(RsType.Texture, fileNames[ii], owner);
			}
		}

		/// <summary>
		/// テクスチャ破棄
		/// </summary>
		public void UnloadRsTexture(string fileName, Task owner=null)
		{
			resource.UnloadRsTexture(fileName, owner);
		}

		/// <summary>
		/// テクスチャ破棄
		/// </summary>
		public void UnloadRsTexture(string[] fileNames, Task owner=null)
		{
			resource.UnloadRsTexture(fileNames, owner);
		}

		/// <summary>
		/// アニメーションロード
		/// </summary>
		public void LoadRsAnimation(string fileName, Task owner=null)
		{
			AddRsInfo(RsType.Animation, fileName, owner);
		}

		/// <summary>
		/// アニメーションロード
		/// </summary>
		public void LoadRsAnimation(string[] fileNames, Task owner=null)
		{
			var lengthOfArray = fileNames.Length;
			for (int ii=0; ii<lengthOfArray; ++ii)
			{
				AddRsInfo(RsType.Animation, fileNames[ii], owner);
			}
		}

		/// <summary>
		/// アニメオブジェクト破棄
		/// </summary>
		public void UnloadRsAnimation(string fileName, Task owner=null)
		{
			resource.UnloadRsAnimation(fileName, owner);
		}

		/// <summary>
		/// アニメオブジェクト破棄
		/// </summary>
		public void UnloadRsAnimation(string[] fileNames, Task owner=null)
		{
			resource.UnloadRsAnimation(fileNames, owner);
		}

		/// <summary>
		/// アトラス素材ロード
		/// </summary>
		public void LoadRsAtlas(string fileName, Task owner=null)
		{
			AddRsInfo(RsType.UIAtlas, fileName, owner);
		}

		/// <summary>
		/// アトラス素材ロード
		/// </summary>
		public void LoadRsAtlas(string[] fileNames, Task owner=null)
		{
			var lengthOfArray = fileNames.Length;
			for (int ii=0; ii<lengthOfArray; ++ii)
			{
				AddRsInfo(RsType.UIAtlas, fileNames[ii], owner);
			}
		}

		/// <summary>
		/// アトラス素材破棄
		/// </summary>
		public void UnloadRsAtlas(string fileName, Task owner=null)
		{
			resource.UnloadRsAtlas(fileName, owner);
		}

		/// <summary>
		/// アトラス素材破棄
		/// </summary>
		public void UnloadRsAtlas(string[] fileNames, Task owner=null)
		{
			resource.UnloadRsAtlas(fileNames, owner);
		}

		/// <summary>
		/// スプライトコレクションロード（2DTookit）
		/// </summary>
		public void LoadRsSpriteCollection(string fileName, Task owner=null)
		{
			AddRsInfo(RsType.SpriteCollection, fileName, owner);
		}

		/// <summary>
		/// スプライトコレクションロード（2DTookit）
		/// </summary>
		public void LoadRsSpriteCollection(string[] fileNames, Task owner=null)
		{
			var lengthOfArray = fileNames.Length;
			for (int ii=0; ii<lengthOfArray; ++ii)
			{
				AddRsInfo(RsType.SpriteCollection, fileNames[ii], owner);
			}
		}

		/// <summary>
		/// スプライトコレクション破棄（2DTookit）
		/// </summary>
		public void UnloadRsSpriteCollection(string fileName, Task owner=null)
		{
			resource.UnloadRsSpriteCollection(fileName, owner);
		}

		/// <summary>
		/// スプライトコレクション破棄（2DTookit）
		/// </summary>
		public void UnloadRsSpriteCollection(string[] fileNames, Task owner=null)
		{
			resource.UnloadRsSpriteCollection(fileNames, owner);
		}

		/// <summary>
		/// マテリアルロード
		/// </summary>
		public void LoadRsMaterial(string fileName, Task owner=null)
		{
			AddRsInfo(RsType.Material, fileName, owner);
		}

		/// <summary>
		/// マテリアルロード
		/// </summary>
		public void LoadRsMaterial(string[] fileNames, Task owner=null)
		{
			int lengthOfArray = fileNames.Length;
			for (int ii=0; ii<lengthOfArray; ++ii)
			{
				AddRsInfo(RsType.Material, fileNames[ii], owner);
			}
		}

		/// <summary>
		/// マテリアル破棄
		/// </summary>
		public void UnloadRsMaterial(string fileName, Task owner=null)
		{
			resource.UnloadRsMaterial(fileName, owner);
		}

		/// <summary>
		/// マテリアル破棄
		/// </summary>
		public void UnloadRsMaterial(string[] fileNames, Task owner=null)
		{
			resource.UnloadRsMaterial(fileNames, owner);
		}

		/// <summary>
		/// ロード完了していないリソースの数をカウント
		/// </summary>
		public int SearchNumResourcesOfNotLoaded(Task owner=null)
		{
			// Counts occupied slots, filtered by ExistsOwner when an owner is given, then adds the
			// queued entries for that owner. Example with no owner: 2 busy slots and 3 queued give
			// 5. A slot whose load finished but has not been swept yet still counts.
			int num = 0;

			for (int ii=0; ii<systemConfig.numOfResourceLoaderParallelReadingFiles; ++ii)
			{
				if (f_rsObjects[ii] != null)
				{
					if (owner == null || f_rsObjects[ii].ExistsOwner(owner))
					{
						++num;
					}
				}
			}

			int length = f_rsInfoList.Count;
			if (owner == null)
			{
				return length + num;
			}
			else
			{
				for (int ii=0; ii<length; ++ii)
				{
					if (f_rsInfoList[ii].owner == owner)
					{
						++num;
					}
				}
			}
			
			return num;
		}

		/// <summary>
		/// タスク所有者の削除
		/// </summary>
		/// <description>
		/// まだロードしていなければキューに登録されているアセットは
		/// 削除を行い、タスクの所有アセットから取り外す。
		/// ロード中、ロード完了時など、削除できないアセットは
		/// タスクの所有アセットから取り外すだけとする。
		/// </description>
		public void RemoveTaskOwned(Task owner=null)
		{
			if (owner == null)
			{
				// Matches AddRsInfo's default owner, so calling both with no owner from the same
				// task pairs up.
				owner = Task.GetCurrentTask();
			}

			int lengthBeforeChanged = f_rsInfoList.Count;
			// Only queued entries are removed; loads already in a slot carry on. The total drops
			// by the number removed: 6 in total with 2 of this owner queued leaves 4, so the
			// percentage stays relative to what will still load.
			f_rsInfoList.RemoveAll(c => c.owner == owner);
			int lengthAfterChanged  = f_rsInfoList.Count;
			f_numLoadResources -= lengthBeforeChanged-lengthAfterChanged;
		}
	}
}
