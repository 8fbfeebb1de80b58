// The framework's rules run in-process on the engine stand-in: Task, Resource/ResourceLoader, Sheet, SaveData, Date, MenuSprite, tweens.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Evlelia;
using UnityEngine;
using Xunit;
using File = Evlelia.File;
using Task = Evlelia.Task;

// The framework keeps process-wide state (Task's statics, the Resource/Graphic/... singletons made once per process),
// so its tests share one booted scene, never run in parallel, and each cleans up the tasks it made.
[CollectionDefinition("engine", DisableParallelization = true)]
public class EngineCollection : ICollectionFixture<Engine> { }

/// <summary>
/// Records what the framework calls on a task. Each OnUpdate bumps a counter, logs the phase time
/// it saw and then runs the optional hook. Back keys are counted and pause changes listed in order,
/// so tests can assert exact call sequences.
/// </summary>
public class Probe : Task
{
	/// <summary>
	/// Runs after the count and phase time are recorded, so a hook that changes phase shows only in
	/// later frames.
	/// </summary>
	public Action<Probe> onUpdate;
	public int updates, backKeys;
	public List<bool> pauses = new List<bool>();
	public List<int> phaseTimes = new List<int>();
	public override void OnUpdate() { ++updates; phaseTimes.Add(GetPhaseTime()); onUpdate?.Invoke(this); }
	protected override void OnBackKey() { ++backKeys; }
	public override void OnPause(bool paused) { pauses.Add(paused); }
	/// <summary>
	/// Uses the task's own AddTask, so the new probe is a child that ends when this one exits.
	/// </summary>
	public Probe Child() => (Probe)AddTask(typeof(Probe));
}

// The scene as player/Scene.cs lays it out, with a probe task as the root.
public class Engine
{
	/// <summary>
	/// Every task a test makes is added under this root, so exiting a test's tasks leaves the root
	/// running for the next test.
	/// </summary>
	public readonly Probe root;
	public Engine()
	{
		// Uses a new folder under the temp path for each process, so saves written by earlier runs
		// are never read.
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "alnair-fw-" + Guid.NewGuid().ToString("N"), "files");
		Directory.CreateDirectory(Application.persistentDataPath);
		Resources.searchPaths.Add(Path.Combine(AppContext.BaseDirectory, "Resources"));
		var camera = new GameObject("Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<UnityEngine.Camera>();
		camera.AddComponent<UICamera>();
		var go = new GameObject("Root");
		// The object stays inactive while SystemConfig and the probe are added. Unity holds back
		// Awake on inactive objects, so neither component starts before both are attached.
		go.SetActive(false);
		go.AddComponent<SystemConfig>();
		root = go.AddComponent<Probe>();
		go.SetActive(true);
		// One frame lets the root start before any test adds tasks below it.
		Frames(1);
	}
	/// <summary>
	/// Each step is one EngineHost.RunFrame with no wall-clock wait, unlike Until.
	/// </summary>
	public static void Frames(int n) { for (int i = 0; i < n; ++i) EngineHost.RunFrame(); }
}

[Collection("engine")]
public abstract class EngineTest : IDisposable
{
	readonly Engine engine;
	/// <summary>
	/// Tasks made by NewTask, kept so Dispose can exit any that a test left running.
	/// </summary>
	readonly List<Probe> made = new List<Probe>();
	protected EngineTest(Engine engine) { this.engine = engine; }
	protected Probe NewTask() { var t = engine.root.Child(); made.Add(t); return t; }
	protected static void Frames(int n) => Engine.Frames(n);
	/// <summary>
	/// Takes the first SystemConfig found; Engine puts one on the root.
	/// </summary>
	protected static SystemConfig Config => UnityEngine.Object.FindObjectsOfType<SystemConfig>()[0];
	// a child task of owner, as the owner's own AddTask makes it
	protected static T Add<T>(Task owner) where T : Task =>
		(T)typeof(Task).GetMethod("AddTask", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(owner, new object[] { typeof(T), new object[0] });
	// frames at the phone's pace (30 a second) until done, at most max of them
	protected static void Until(Func<bool> done, int max = 100)
	{
		// Sleeps 33 ms before each frame so code timed on the wall clock advances as on a phone.
		// It stops as soon as done holds. If done still fails after max frames, the assert below
		// fails; for example, LoadAll's 10 frames allow about 330 ms.
		for (int i = 0; i < max && !done(); ++i) { Thread.Sleep(33); Frames(1); }
		Assert.True(done());
	}
	protected static void LoadAll() => Until(() => !ResourceLoader.GetInstance().IsLoading(), 10);
	/// <summary>
	/// Pause and back-key settings are static, so each test resets them or they would carry into
	/// the next one.
	/// </summary>
	public void Dispose()
	{
		// The Unity bool check skips tasks that were already exited and destroyed.
		foreach (var t in made) if (t) t.Exit();
		// Clears every pause group and enables every back-key group, up to Num, whichever ones the
		// test touched.
		for (int g = 0; g < (int)Task.PauseGroup.Num; ++g) Task.Pause((Task.PauseGroup)g, false);
		for (int g = 0; g < (int)Task.BackKeyGroup.Num; ++g) Task.EnableBackKey((Task.BackKeyGroup)g);
		// Two frames let the exits above take effect before the next test starts.
		Frames(2);
	}
}

public class TaskTests : EngineTest
{
	public TaskTests(Engine e) : base(e) { }

	[Fact]
	public void PhaseTimeCountsUpdatesAndRestartsWithEachNewPhase()
	{
		var t = NewTask();
		// The hook switches to phase 1 when phase 0 reaches time 2. The five frames therefore see
		// times 0, 1, 2 in phase 0, then 0, 1 in phase 1.
		t.onUpdate = p => { if (p.GetPhase() == 0 && p.GetPhaseTime() == 2) p.SetPhase(1); };
		Frames(5);
		// the first OnUpdate of a phase sees time 0 (the tasks' "phaseTime == 0" set-up step)
		Assert.Equal(new[] { 0, 1, 2, 0, 1 }, t.phaseTimes);
		Assert.Equal(1, t.GetPhase());
		Assert.Equal(0, t.GetLastPhase());
		Assert.Equal(2, t.GetLastPhaseTime());
		t.SetPhase(1);
		Assert.Equal(2, t.GetPhaseTime());       // the same phase again changes nothing
		t.SetPhase(1, true);
		Assert.Equal(0, t.GetPhaseTime());       // unless forced
		// Alive time counts all five updates, whatever phase changes happened.
		Assert.Equal(5, t.GetAliveTime());
	}

	[Fact]
	public void ExitEndsTheTaskAndItsChildrenAndDestroysThem()
	{
		var parent = NewTask();
		var child = parent.Child();
		var grandchild = child.Child();
		var other = NewTask();
		string ended = null;
		// The second callback receives the task's name when it exits, as the assert below checks.
		parent.SetEvent(null, name => ended = name);
		Frames(1);
		// With true, ExistsChild searches all descendants; without it, only direct children are
		// checked.
		Assert.True(parent.ExistsChild(grandchild, true));
		Assert.False(parent.ExistsChild(grandchild));
		// Exit marks the whole subtree exited at once and records the code. The sibling `other` is
		// untouched.
		parent.Exit(7);
		Assert.True(child.IsExited() && grandchild.IsExited());
		Assert.False(other.IsExited());
		Assert.Equal(7, parent.GetExitCode());
		Assert.Equal(parent.GetName(), ended);
		Assert.Equal(0, parent.GetTaskCount());
		int updates = grandchild.updates;
		Frames(2);
		Assert.Equal(updates, grandchild.updates);  // an exited task is not updated
		// After the frames, the exited tasks compare equal to null under Unity's check for
		// destroyed objects.
		Assert.True(parent == null && child == null && grandchild == null);
		Assert.True(other != null);
	}

	[Fact]
	public void PausingAGroupHoldsOnlyItsTasks()
	{
		var a = NewTask();
		var b = NewTask();
		var bChild = b.Child();
		// bChild was made before b joined group B, yet it is asserted below to pause with b.
		b.SetPauseGroup(Task.PauseGroup.B, true);
		Frames(1);
		Task.Pause(Task.PauseGroup.B, true);
		Frames(1);                               // the pause takes hold at the end of the frame
		Assert.True(b.IsPausing() && bChild.IsPausing());
		Assert.False(a.IsPausing());
		// OnPause is called once, with true, when the pause takes hold.
		Assert.Equal(new[] { true }, b.pauses);
		int aUpdates = a.updates, bUpdates = b.updates, bTime = b.GetPhaseTime();
		// Over three paused frames `a` updates each frame, while b's update count and phase time
		// stand still.
		Frames(3);
		Assert.Equal(aUpdates + 3, a.updates);
		Assert.Equal(bUpdates, b.updates);
		Assert.Equal(bTime, b.GetPhaseTime());
		Task.Pause(Task.PauseGroup.B, false);
		Frames(2);
		Assert.False(b.IsPausing());
		Assert.Equal(new[] { true, false }, b.pauses);
		// Two frames after the resume, b has updated only once, so the resume also takes hold a
		// frame late.
		Assert.Equal(bUpdates + 1, b.updates);
	}

	[Fact]
	public void TheBackKeyReachesTheLiveTasksOfEnabledGroups()
	{
		var a = NewTask();
		var c = NewTask();
		c.SetBackKeyGroup(Task.BackKeyGroup.C);
		var gone = NewTask();
		Frames(1);
		// Group C is disabled and `gone` is exited before the key, so only `a` can receive it.
		Task.DisableBackKey(Task.BackKeyGroup.C);
		gone.Exit();
		UnityEngine.Input.InjectKey(KeyCode.Escape);
		Frames(2);
		Assert.Equal(1, a.backKeys);
		Assert.Equal(0, c.backKeys);
		Assert.Equal(0, gone.backKeys);
		// After C is re-enabled, one frame is enough for the key to reach both a and c.
		Task.EnableBackKey(Task.BackKeyGroup.C);
		UnityEngine.Input.InjectKey(KeyCode.Escape);
		Frames(1);
		Assert.Equal(2, a.backKeys);
		Assert.Equal(1, c.backKeys);
	}
}

public class ResourceTests : EngineTest
{
	public ResourceTests(Engine e) : base(e) { }

	[Fact]
	public void QueuedLoadsFinishAndAMissingFileFailsWithoutHoldingTheQueue()
	{
		var t = NewTask();
		var loader = ResourceLoader.GetInstance();
		var resource = Resource.GetInstance();
		int before = resource.GetNumRsObject();
		// Queues a batch that includes a name with no file, to show the failure does not stall the
		// sheet queued after it.
		loader.LoadRsPrefab(new[] { "Test/menu", "Test/nothing" }, t);
		loader.LoadRsSheet("Test/sheet", t);
		// Loading is asynchronous: right after queuing, the loader is busy and the prefab is not
		// yet available.
		Assert.True(loader.IsLoading());
		Assert.Null(resource.GetRsPrefab("Test/menu"));
		LoadAll();
		Assert.NotNull(resource.GetRsPrefab("Test/menu").GetGameObject());
		Assert.NotNull(resource.GetRsSheet("Test/sheet").GetExcelData());
		Assert.Null(resource.GetRsPrefab("Test/nothing"));
		// Only the menu prefab and the sheet were added; the missing name adds nothing.
		Assert.Equal(before + 2, resource.GetNumRsObject());
		// an atlas the loader brings is found in its prefab, and stays there when unloaded
		var atlasOwner = NewTask();
		loader.LoadRsAtlas("Test/atlas", atlasOwner);
		LoadAll();
		Assert.NotNull(resource.GetRsAtlas("Test/atlas").GetAtlas());
		// Once the atlas owner exits, a direct Resource load of the atlas still succeeds, because
		// the atlas is found in its prefab.
		atlasOwner.Exit();
		Assert.True(resource.LoadRsAtlas("Test/atlas", t));
		Assert.NotNull(resource.GetRsAtlas("Test/atlas").GetAtlas());
		// A direct Resource load answers at once, and gives false for a missing file.
		Assert.False(resource.LoadRsText("Test/nothing", t));
		// the game's own placeholder art: Main's letterbox images are real 1 x 1 PNGs
		loader.LoadRsTexture(Main.CommonTextureDataNames, t);
		LoadAll();
		foreach (string name in Main.CommonTextureDataNames)
		{
			var png = (Texture2D)resource.GetRsTexture(name).GetTexture();
			Assert.Equal((1, 1), (png.width, png.height));
		}
	}

	[Fact]
	public void AnAssetStaysLoadedUntilItsLastOwnerExits()
	{
		var first = NewTask();
		var second = NewTask();
		var resource = Resource.GetInstance();
		ResourceLoader.GetInstance().LoadRsPrefab("Test/menu", first);
		LoadAll();
		// A second owner, added through Resource, keeps the prefab loaded when the first owner
		// exits. The prefab goes only after both have exited.
		Assert.True(resource.LoadRsPrefab("Test/menu", second));
		first.Exit();
		Assert.True(resource.ExistsRsPrefab("Test/menu"));
		second.Exit();
		Assert.False(resource.ExistsRsPrefab("Test/menu"));
	}

	[Fact]
	public void ExitDropsTheTasksQueuedLoads()
	{
		var t = NewTask();
		ResourceLoader.GetInstance().LoadRsSheet("Test/sheet", t);
		// Exiting the owner drops its queued load at once: the queue empties, and the sheet never
		// arrives in later frames.
		t.Exit();
		Assert.False(ResourceLoader.GetInstance().IsLoading());
		Frames(2);
		Assert.False(Resource.GetInstance().ExistsRsSheet("Test/sheet"));
	}
}

public class SheetTests : EngineTest
{
	public SheetTests(Engine e) : base(e) { }

	[Fact]
	public void CellsByColumnRowAndByNameAcrossBothSheets()
	{
		var t = NewTask();
		Assert.True(Resource.GetInstance().LoadRsSheet("Test/sheet", t));
		var sheet = new Sheet();
		sheet.SetData("Test/sheet");
		// The test sheet has two sheets, with three rows on the first.
		Assert.Equal(2, sheet.GetSheetCount());
		Assert.Equal(3, sheet.GetRowMax());
		Assert.Equal("apple", sheet.GetString(1, 1));
		// Column and row are zero-based: (1, 1) and "B2" name the same cell.
		Assert.Equal("apple", sheet.GetString("B2"));
		Assert.Equal(2, sheet.GetInteger(0, 2, 0));
		Assert.Equal(1.5f, sheet.GetFloat(2, 1, 0));
		// A cell that does not parse as a number gives 0 from GetInteger.
		Assert.Equal(0, sheet.GetInteger(1, 1, 0));        // not a number
		Assert.True(sheet.IsEmpty(1, 2, 0));               // an empty cell
		Assert.True(sheet.IsEmpty(0, 3, 0));               // past the last row: empty, not the next sheet's first cell
		Assert.Null(sheet.GetString("A4"));
		// the second sheet, by number and by name
		Assert.Equal(10, sheet.GetInteger(1, 1, 1));
		// The sheet named "Data" is sheet 1; it can be reached by name or by number.
		Assert.Equal("bet", sheet.GetString(0, 1, "Data"));
		Assert.Equal("10", sheet.GetString("B2", 1));
		Assert.True(sheet.IsEmpty(0, 2, 1));               // past the end of the data
		Assert.Null(sheet.GetString("A3", "Data"));
	}
}

public class SaveDataTests : EngineTest
{
	public SaveDataTests(Engine e) : base(e) { }

	/// <summary>
	/// Writes its fields in a fixed order with a checksum after them. Load must read them back in
	/// the same order and widths, then compare a checksum computed over what it read against the
	/// stored one.
	/// </summary>
	public class TestSave : SaveData
	{
		public const string NAME = "fw-test.bin";
		public long date; public int coins; public bool sound; public byte[] states = new byte[3]; public bool[] flags; public char[] tag = new char[2];
		/// <summary>
		/// The buffer size is set on awake, before any Save or Load uses the buffer.
		/// </summary>
		public override void OnAwake() { base.OnAwake(); SetTempBufferSize(48); }
		public override bool Init() => Save();
		public override bool Save()
		{
			// The cursor is reset before each write, so a repeated Save starts at the front of the
			// buffer again.
			InitTempBufferCursor();
			// flags is left unset by the test; WriteBools still writes two entries, which read
			// back as false.
			WriteLong(date); WriteInt(coins); WriteBool(sound); WriteBytes(states, states.Length); WriteBools(flags, 2); WriteChars(tag, tag.Length);
			WriteCheckSum(CalcCheckSum());
			return File.Write(NAME, File.DOCUMENT_DIRECTORY_NAME, GetTempBuffer());
		}
		public override bool Load()
		{
			// Load fails at once if the file cannot be read into the buffer.
			if (!CopyToTempBuffer(File.Read(NAME, File.DOCUMENT_DIRECTORY_NAME))) return false;
			InitTempBufferCursor();
			date = ReadLong(); coins = ReadInt(); sound = ReadBool(); states = ReadBytes(3); flags = ReadBools(2); tag = ReadChars(2);
			// The checksum is computed over the fields just read, before the stored checksum is
			// read after them.
			return CalcCheckSum() == ReadCheckSum();
		}
		public override bool Delete() => File.Delete(NAME, File.DOCUMENT_DIRECTORY_NAME);
	}

	static TestSave Make() => new GameObject("save").AddComponent<TestSave>();

	[Fact]
	public void WrittenValuesReadBackAndATamperedFileFailsItsChecksum()
	{
		var saved = Make();
		// Values at the edges: a negative long beyond the int range, a negative int, bytes 0 and
		// 255, and a non-ASCII char.
		saved.date = -5000000000L; saved.coins = -123; saved.sound = true; saved.states = new byte[] { 0, 2, 255 }; saved.tag = new[] { 'ガ', 'a' };
		Assert.True(saved.Save());
		var loaded = Make();
		Assert.True(loaded.Load());
		Assert.Equal(-5000000000L, loaded.date);
		Assert.Equal(-123, loaded.coins);
		Assert.True(loaded.sound);
		Assert.Equal(new byte[] { 0, 2, 255 }, loaded.states);
		Assert.Equal(new[] { false, false }, loaded.flags);    // none given: written as false
		Assert.Equal("ガa", new string(loaded.tag));

		// Builds the same path File.Write used: the current directory, then the document folder,
		// then the file name.
		string path = File.GetCurrentDirectory() + File.DOCUMENT_DIRECTORY_NAME + TestSave.NAME;
		byte[] bytes = System.IO.File.ReadAllBytes(path);
		// Flipping one bit of the written file must make Load fail.
		bytes[9] ^= 1;
		System.IO.File.WriteAllBytes(path, bytes);
		Assert.False(Make().Load());
		// Once the file is deleted, Load fails because there is nothing to read.
		Assert.True(saved.Delete());
		Assert.False(Make().Load());
	}
}

public class DateTests : EngineTest
{
	public DateTests(Engine e) : base(e) { }

	[Fact]
	public void UnixTimeTakesTheZonesOffsetOnThatDay()
	{
		string tz = Environment.GetEnvironmentVariable("TZ");
		Environment.SetEnvironmentVariable("TZ", "America/New_York");	// 5 hours behind UTC in winter, 4 in summer
		// Clears .NET's cached zone, so the new TZ value is used; the finally block restores both.
		TimeZoneInfo.ClearCachedData();
		try
		{
			// Noon local time maps to 17:00 UTC in winter and 16:00 in summer, so both offsets are
			// exercised.
			foreach (var (local, utcHour) in new[] { (new DateTime(2026, 1, 15, 12, 0, 0), 17), (new DateTime(2026, 7, 15, 12, 0, 0), 16) })
			{
				long unix = new DateTimeOffset(local.Year, local.Month, local.Day, utcHour, 0, 0, TimeSpan.Zero).ToUnixTimeSeconds();
				Assert.Equal(unix, Date.GetUnixTime(local.Ticks));
				// The conversion back must return the same local time.
				Assert.Equal(local, Date.UnixTimeToDateTime(unix));
			}
		}
		finally
		{
			Environment.SetEnvironmentVariable("TZ", tz);
			TimeZoneInfo.ClearCachedData();
		}
	}
}

public class MenuSpriteTests : EngineTest
{
	public MenuSpriteTests(Engine e) : base(e) { }

	/// <summary>
	/// Records each position a finished move reports, and lets the test set the container fit rate,
	/// a protected field.
	/// </summary>
	public class TrackedSprite : MenuSprite
	{
		public List<Vector3> completed = new List<Vector3>();
		public override void OnPositionMoveCompleted(Vector3 position) { completed.Add(position); }
		public float fitRate { set { f_fitRateToContainer = value; } }
	}

	// a menu of two copies of Test/menu, the first added without button and slider checks
	public class TwoSpriteMenu : Menu
	{
		public List<string> events = new List<string>();
		public MenuSprite Sprite(int i) => f_menuSprites[i];
		/// <summary>
		/// The first copy is bound without button and slider checks; AddData then adds a second
		/// copy as sprite index 1.
		/// </summary>
		public void Set() { SetData("Test/menu", 0, false, true, false); AddData(new[] { "Test/menu" }); }
		/// <summary>
		/// Enables the buttons of the group being opened, so taps on that group are accepted.
		/// </summary>
		protected override void OnOpened(int groupNo) { EnableButtonByGroupNo(groupNo); }
		protected override void OnButtonDecided(string buttonName, int spriteIndex) { events.Add(buttonName + " " + spriteIndex); }
		protected override void OnSliderChanging(string sliderName, int spriteIndex) { events.Add(sliderName + " " + spriteIndex); }
	}

	/// <summary>
	/// Loads the Test/menu prefab owned by the task, then has Graphic add a MenuSprite, or the
	/// given subtype, and binds the sprite to the prefab.
	/// </summary>
	MenuSprite Menu(Probe owner, Type type = null)
	{
		Assert.True(Resource.GetInstance().LoadRsPrefab("Test/menu", owner));
		var sprite = Graphic.GetInstance().AddMenuSprite(type ?? typeof(MenuSprite), owner);
		sprite.SetData("Test/menu");
		return sprite;
	}
	/// <summary>
	/// Searches inactive children too, and picks the UIButton whose parent has the given name.
	/// </summary>
	static GameObject Button(MenuSprite sprite, string name) =>
		sprite.GetComponentsInChildren<UIButton>(true).First(b => b.transform.parent.name == name).gameObject;

	[Fact]
	public void ATapDecidesItsButtonForOneFrameAndADisabledButtonIgnoresIt()
	{
		var t = NewTask();
		var sprite = Menu(t);
		var ok = new List<bool>();
		var no = new List<bool>();
		// Records, once per update, whether each button reads as decided.
		t.onUpdate = p => { ok.Add(sprite.IsButtonDecided("button_ok")); no.Add(sprite.IsButtonDecided("button_no")); };
		Frames(1);
		Assert.True(UICamera.Tap(Button(sprite, "button_ok")));
		Frames(3);
		// After one idle frame, the tap reads as decided on exactly the next update and is cleared
		// after it: false, true, false, false.
		Assert.Equal(new[] { false, true, false, false }, ok);
		Assert.All(no, Assert.False);

		sprite.DisableButton("button_no");
		Assert.False(sprite.IsButtonEnabled("button_no"));
		// Tapping a disabled button is refused and records nothing.
		Assert.False(UICamera.Tap(Button(sprite, "button_no")));
		Frames(2);
		Assert.All(no, Assert.False);
		sprite.EnableButton("button_no");
		Assert.True(UICamera.Tap(Button(sprite, "button_no")));
		Frames(1);
		Assert.True(no.Last());
	}

	[Fact]
	public void AMenuTellsTheButtonsAndSlidersOfASpriteAddedAfterAnUncheckedOneByThatSpritesIndex()
	{
		var t = NewTask();
		Assert.True(Resource.GetInstance().LoadRsPrefab("Test/menu", t) && Resource.GetInstance().LoadRsPrefab("Test/atlas", t));
		// The base file is set to the atlas prefab before the menu is added.
		Evlelia.Menu.SetBaseFileName("Test/atlas");
		var menu = Add<TwoSpriteMenu>(t);
		menu.Set();
		menu.Open();
		Frames(3);
		// Events from opening are cleared, so only the slider change and the tap are counted.
		menu.events.Clear();
		menu.Sprite(1).GetComponentInChildren<UISlider>().value = 0.5f;
		Frames(1);
		Assert.True(UICamera.Tap(Button(menu.Sprite(1), "button_ok")));
		Frames(1);
		// Both callbacks carry index 1, the second sprite, even though the first sprite had no
		// checks.
		Assert.Equal(new[] { "slider_volume 1", "button_ok 1" }, menu.events);
	}

	[Fact]
	public void AnotherPrefabTakesTheOldOnesScrollViewsAway()
	{
		var t = NewTask();
		var sprite = Menu(t);
		Assert.True(Resource.GetInstance().LoadRsPrefab("Test/list", t));
		// Rebinding the same sprite to Test/list leaves exactly one scroll entry, and its object
		// is live.
		sprite.SetData("Test/list");
		Frames(1);
		Assert.True(sprite.GetScrollInfoAll().Single().scrollObject);
	}

	[Fact]
	public void ARootAnimatorWithNoListenerPlaysAndOnceStoppedStaysStoppedThroughAPause()
	{
		var t = NewTask();
		Assert.True(Resource.GetInstance().LoadRsPrefab("Test/list", t));
		var sprite = Graphic.GetInstance().AddMenuSprite(typeof(MenuSprite), t);
		sprite.SetData("Test/list");
		Frames(1);
		sprite.PlayAnimation();
		var animator = sprite.GetComponentInChildren<Animator>();
		Assert.True(animator.enabled);
		sprite.StopAnimation();
		// The pause and resume must not turn the stopped animator back on.
		t.SetPauseGroup(Task.PauseGroup.B, true);
		Task.Pause(Task.PauseGroup.B, true);
		Frames(1);
		Task.Pause(Task.PauseGroup.B, false);
		Frames(2);
		Assert.False(animator.enabled);
	}

	[Fact]
	public void ANumberShowsItsDigitSprites()
	{
		var sprite = Menu(NewTask());
		// Digits are ordered by name and then reversed so that Shown reads them left to right.
		var digits = sprite.GetComponentsInChildren<UISprite>(true).Where(s => s.transform.parent.name == "number_coin")
			.OrderBy(s => s.name).ToArray();
		string Shown() => string.Join(" ", digits.Reverse().Where(d => d.gameObject.activeSelf).Select(d => d.spriteName));
		// 305 shows three digits; 7 shows one, with the unused digits hidden; 1234 has too many
		// digits and shows 999.
		sprite.SetNumberVolume(305, "number_coin");
		Assert.Equal("number_3 number_0 number_5", Shown());
		sprite.SetNumberVolume(7, "number_coin");
		Assert.Equal("number_7", Shown());
		sprite.SetNumberVolume(1234, "number_coin");
		Assert.Equal("number_9 number_9 number_9", Shown());
	}

	[Fact]
	public void AMoveReachesItsTargetInItsFramesAndCallsBack()
	{
		var sprite = (TrackedSprite)Menu(NewTask(), typeof(TrackedSprite));
		Frames(1);
		// A 10-frame move to (100, 50, 0); after 5 frames x is expected between 40 and 60.
		sprite.MovePosition(100f, 50f, 0f, 10);
		Frames(5);
		Assert.True(sprite.IsPositionMoving() && Tween.IsPlaying(sprite.gameObject));
		Assert.InRange(sprite.GetPosition().x, 40f, 60f);
		Assert.Empty(sprite.completed);
		Frames(5);
		Assert.False(sprite.IsPositionMoving() || Tween.IsPlaying(sprite.gameObject));
		// The move ends exactly on its target, and the callback has fired once with that position.
		Assert.Equal(new Vector3(100f, 50f, 0f), sprite.GetPosition());
		Assert.Equal(new[] { new Vector3(100f, 50f, 0f) }, sprite.completed);

		// a part moves to where it is placed, whatever the container's fit rate
		sprite.fitRate = 2f;
		// Moves the part named button_no. With a fit rate of 2, it still ends at the position
		// given.
		sprite.MovePosition(30f, 20f, 0f, 10, Evlelia.Mathf.InterpolationMode.Linear, Evlelia.Mathf.InterpolationLoopType.Once, 0, "button_no");
		Frames(11);
		Assert.Equal(new Vector3(30f, 20f, 0f), sprite.GetPosition("button_no"));
	}
}
