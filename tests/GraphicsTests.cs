// The framework's graphics the game does not reach, each added by a task through Graphic on a small asset of tests/Resources/Graphics.
using System;
using System.Linq;
using Evlelia;
using UnityEngine;
using Xunit;
using Camera = Evlelia.Camera;
using Light = Evlelia.Light;
using Mathf = UnityEngine.Mathf;
using Sprite = Evlelia.Sprite;
using Task = Evlelia.Task;
using Text = Evlelia.Text;

public abstract class GraphicsTest : EngineTest
{
	protected Probe task;
	protected GraphicsTest(Engine e) : base(e) { }
	protected static Graphic graphic => Graphic.GetInstance();
	protected static Resource resource => Resource.GetInstance();
	// runs f inside the test task's next update, as a task's own code would
	protected T InTask<T>(Func<T> f)
	{
		task = task ?? NewTask();
		T r = default;
		task.onUpdate = p => { r = f(); p.onUpdate = null; };
		Frames(1);
		return r;
	}
	// a model of a prefab file, placed at `at` if given
	protected T AddModel<T>(string file, Vector3? at = null) where T : Model => InTask(() =>
	{
		resource.LoadRsPrefab(file);
		var m = (T)graphic.AddModel(typeof(T));
		m.SetData(file);
		if (at != null) m.SetPosition(at.Value);
		return m;
	});
	/// <summary>
	/// Compares by the length of the difference vector, with 1e-3 as the tolerance, so float drift
	/// from transforms and tweens does not fail the test.
	/// </summary>
	protected static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 1e-3f, expected + " != " + actual);
}

public class StillSpriteTests : GraphicsTest
{
	public StillSpriteTests(Engine e) : base(e) { }

	StillSprite AddStill(string file) => InTask(() =>
	{
		resource.LoadRsPrefab(file);
		var s = (StillSprite)graphic.AddSprite(typeof(StillSprite));
		s.SetData(file);
		return s;
	});

	[Fact]
	public void ATk2dSpriteSwapsImageCollectionAndTexturePlaysItsClipFlipsTintsAndIsHitInItsBounds()
	{
		var still = AddStill("Graphics/still");
		// Both the second sheet and the texture are loaded up front, inside a task, because
		// SetCollection and SetTexture further down look them up by name.
		Assert.True(InTask(() => resource.LoadRsSpriteCollection("Graphics/still_sheet2") && resource.LoadRsTexture("Graphics/dot")));
		var tk = still.GetGameObject().GetComponent<tk2dSprite>();
		Assert.Equal("a", tk.CurrentSprite.name);
		still.SetImage("b");
		Assert.Equal("b", tk.CurrentSprite.name);
		// After the image becomes "b", the box collider takes that sprite's bounds, with 0.2 as
		// its depth.
		Assert.Equal(new Vector3(64, 32, 0.2f), still.GetGameObject().GetComponent<BoxCollider>().size);

		still.PlayAnimation("blink");
		// Two frames into "blink", the sprite still shows "b". While paused for 6 frames it stays
		// on "b" and still reports playing. Four unpaused frames then end the clip on "a".
		Frames(2);
		Assert.Equal("b", tk.CurrentSprite.name);
		graphic.Pause(true, task);
		Frames(6);
		Assert.True(still.IsAnimationPlaying());
		Assert.Equal("b", tk.CurrentSprite.name);
		graphic.Pause(false, task);
		Frames(4);
		Assert.Equal("a", tk.CurrentSprite.name);
		Assert.False(still.IsAnimationPlaying());
		still.PlayAnimation("blink");
		// Stopping straight after starting leaves the current image "b" in place, even after 3
		// more frames.
		still.StopAnimation();
		Frames(3);
		Assert.Equal("b", tk.CurrentSprite.name);

		still.SetFlipMode(Sprite.FlipMode.MirrorV);
		// MirrorV is expected to set only FlipX on the tk2d sprite.
		Assert.True(tk.FlipX && !tk.FlipY);
		still.SetColor(new Color(1, 0, 0));
		Assert.Equal(new Color(1, 0, 0), tk.color);
		still.SetCollection("Graphics/still_sheet2", "c");
		Assert.Equal(("still_sheet2", "c"), (tk.Collection.name, tk.CurrentSprite.name));
		still.SetTexture("Graphics/dot");
		Assert.Same(resource.GetRsTexture("Graphics/dot").GetTexture(), tk.texture);

		// sprite "c" is 20x10 with its centre 5 to the right of the pivot
		still.SetPosition(100, 50, 0);
		// With the sprite at (100, 50), the centre of "c" sits at (105, 50), so its box spans x
		// 95..115 and y 45..55. That puts (114, 54) inside, x 116 past the right edge, and y 56
		// above the top.
		Assert.True(still.HitTest(114, 54, 0));
		Assert.False(still.HitTest(116, 50, 0));
		Assert.False(still.HitTest(105, 56, 0));
	}

	[Fact]
	public void ANamedPartPlaysAndStopsItsClipAlone()
	{
		var still = AddStill("Graphics/still_pair");
		var root = still.GetGameObject().GetComponent<tk2dSpriteAnimator>();
		var eye = still.GetGameObject("eye").GetComponent<tk2dSpriteAnimator>();
		// A clip started on the "eye" part runs on that child's animator alone and leaves the root
		// animator idle. Stopping "eye" later leaves the root's clip running.
		still.PlayAnimation("blink", 0, "eye");
		Assert.True(eye.Playing && still.IsAnimationPlaying("eye"));
		Assert.False(root.Playing);
		still.PlayAnimation("blink");
		still.StopAnimation("eye");
		Assert.False(eye.Playing || still.IsAnimationPlaying("eye"));
		Assert.True(root.Playing);
	}
}

public class AnimationSpriteTests : GraphicsTest
{
	public AnimationSpriteTests(Engine e) : base(e) { }

	/// <summary>
	/// Builds the full-path hash that Unity's Animator reports for a state on the base layer, so
	/// IsAnimating can be checked against a named state.
	/// </summary>
	static int State(string name) => Animator.StringToHash("Base Layer." + name);

	[Fact]
	public void AnAnimatorSpritePlaysByTriggerAndParametersSwapsItsSpriteByNameAndTints()
	{
		var anim = InTask(() =>
		{
			resource.LoadRsPrefab("Graphics/anim");
			var s = (AnimationSprite)graphic.AddSprite(typeof(AnimationSprite));
			s.SetData("Graphics/anim");
			return s;
		});
		Assert.True(anim.IsAnimating(State("Idle")));
		anim.PlayAnimation("Jump");
		// Seven frames into the "Jump" trigger, the animator is in Jump and reports animating.
		// After 10 more frames it is back in Idle and no longer counts as animating.
		Frames(7);
		Assert.True(anim.IsAnimating(State("Jump")) && anim.IsAnimating());
		Assert.Equal(7, anim.GetAnimationReceiveParam());
		Frames(10);
		Assert.True(anim.IsAnimating(State("Idle")));
		Assert.False(anim.IsAnimating());

		anim.StopAnimation();
		// The float is set while the animator is stopped, so the Idle to Run transition only
		// happens after PauseAnimation(false) lets it run again.
		anim.SetAnimationConditionsOfFloat("Speed", 1f);
		Frames(2);
		Assert.True(anim.IsAnimating(State("Idle")));    // a stopped animator holds its state
		anim.PauseAnimation(false);
		Frames(1);
		Assert.True(anim.IsAnimating(State("Run")));
		Assert.Equal(1f, anim.GetAnimationConditionsOfFloat("Speed"));

		var renderer = anim.GetGameObject().GetComponent<SpriteRenderer>();
		// ExistsSprite is false for "frown", which the asset does not have.
		Assert.True(anim.ExistsSprite("smile") && !anim.ExistsSprite("frown"));
		anim.SetSprite("smile");
		Assert.Equal("smile", renderer.sprite.name);
		anim.SetColor(0f, 1f, 0f);
		Assert.Equal(new Color(0, 1, 0), renderer.color);

		// the smile is 2 x 1, its centre 0.5 right of its pivot: hit where the sprite stands, at its scale and turn
		anim.SetPosition(3, 4, 0);
		anim.SetScale(2, 2, 1);
		// At scale 2 the 2 x 1 sprite covers 4 x 2, and its centre moves 1 right, to (4, 4), so
		// the box spans x 2..6 and y 3..5. Both near-corner points fall inside, and x 1.9, x 6.1
		// and y 5.1 fall outside.
		Assert.True(anim.HitTest(5.9f, 4.9f, 0) && anim.HitTest(2.1f, 3.1f, 0));
		Assert.False(anim.HitTest(1.9f, 4, 0) || anim.HitTest(6.1f, 4, 0) || anim.HitTest(3, 5.1f, 0));
		anim.SetRotation(0, 0, 90);
		// Turned 90 degrees about z, the centre offset points up: the centre moves to (3, 5) and
		// the box spans x 2..4 and y 3..7. So y 6.9 is inside, while y 2.9 and x 4.5 are outside.
		Assert.True(anim.HitTest(3, 6.9f, 0));
		Assert.False(anim.HitTest(3, 2.9f, 0) || anim.HitTest(4.5f, 4, 0));
	}
}

public class TextTests : GraphicsTest
{
	public TextTests(Engine e) : base(e) { }

	Text AddText(Type type) => InTask(() =>
	{
		// A plain Text uses the TextMesh font prefab, and any other type uses the system-font
		// prefab. Each test checks which one was instantiated through the object's name.
		resource.LoadRsPrefab(type == typeof(Text) ? "FontPrefabs/unity_font" : "FontPrefabs/main_font");
		resource.LoadRsText("Graphics/lines");
		var t = graphic.AddText(type);
		t.SetColor(new Color(1, 0, 0));
		t.SetFontSize(24);
		t.SetFontStyle(Text.FontStyle.Bold);
		t.SetAlignment(Text.Alignment.Right);
		// Line index 1 of the text resource is its second line. CenterPoint.Bottom is expected to
		// become TextAnchor.LowerCenter on a TextMesh and PivotAlignment.Bottom on a SysFontText.
		t.SetString("Graphics/lines", 1, Sprite.CenterPoint.Bottom);
		return t;
	});

	[Fact]
	public void ATextMeshShowsALineOfATextResourceInItsColourSizeStyleAndAlignment()
	{
		var text = AddText(typeof(Text));
		var mesh = text.GetGameObject().GetComponent<TextMesh>();
		Assert.Equal("FontPrefabs/unity_font", text.GetGameObject().name);
		Assert.Equal(("second line", 24, UnityEngine.FontStyle.Bold, TextAlignment.Right, TextAnchor.LowerCenter),
			(mesh.text, mesh.fontSize, mesh.fontStyle, mesh.alignment, mesh.anchor));
		// On a TextMesh, the colour is checked on the renderer's material.
		Assert.Equal(new Color(1, 0, 0), mesh.GetComponent<Renderer>().material.color);
		text.SetString("Hello");
		text.SetColor(new Color(0, 0, 1));
		Assert.Equal(("Hello", new Color(0, 0, 1)), (mesh.text, mesh.GetComponent<Renderer>().material.color));
	}

	[Fact]
	public void ASystemFontTextShowsALineOfATextResourceInItsColourSizeStyleAndAlignment()
	{
		var text = AddText(typeof(SystemFontText));
		var sys = text.GetGameObject().GetComponent<SysFontText>();
		Assert.Equal("FontPrefabs/main_font", text.GetGameObject().name);
		Assert.Equal(("second line", new Color(1, 0, 0), 24, true, false, SysFont.Alignment.Right, SysFontText.PivotAlignment.Bottom),
			(sys.Text, sys.FontColor, sys.FontSize, sys.IsBold, sys.IsItalic, sys.Alignment, sys.Pivot));
		// Setting Italic replaces Bold rather than adding to it.
		text.SetFontStyle(Text.FontStyle.Italic);
		text.SetString("Hello");
		Assert.Equal(("Hello", false, true), (sys.Text, sys.IsBold, sys.IsItalic));
	}
}

public class ModelTests : GraphicsTest
{
	public ModelTests(Engine e) : base(e) { }

	[Fact]
	public void AModelIsPlacedTintedGivenCollidersAndTurnedToLookAtAPoint()
	{
		var model = AddModel<Model>("Graphics/model");
		model.SetPosition(1, 2, 3);
		Near(new Vector3(1, 2, 3), model.transform.localPosition);
		model.SetColor(1f, 0f, 0f);
		model.SetAlpha(0.5f);
		// SetColor and SetAlpha reach both the root, found under the prefab's own name, and the
		// "head" child.
		foreach (var part in new[] { "Graphics/model", "head" })
			Assert.Equal(new Color(1, 0, 0, 0.5f), model.GetParts(part).GetComponent<Renderer>().material.color);
		model.SetGlobalAlpha(0.5f, "head");
		// SetGlobalAlpha multiplies into the head's alpha: 0.5 already set times 0.5 gives 0.25.
		Assert.Equal(new Color(1, 0, 0, 0.25f), model.GetParts("head").GetComponent<Renderer>().material.color);

		var sphere = (SphereCollider)model.GetCollider(GraphicObject.ColliderType.Sphere, "head");
		// The sphere collider is read before it is changed. Its radius and enabled flag are then
		// checked on that same component, so the calls must act on the existing collider.
		model.SetColliderRadiusOfSphere(0.5f, "head");
		model.DisableCollider(GraphicObject.ColliderType.Sphere, "head");
		Assert.Equal((0.5f, false), (sphere.radius, sphere.enabled));
		model.AddCollider(GraphicObject.ColliderType.Box);
		model.SetColliderSizeOfBox(new Vector3(2, 2, 2));
		model.EnableColliderTrigger(GraphicObject.ColliderType.Box);
		var box = (BoxCollider)model.GetCollider(GraphicObject.ColliderType.Box);
		// A box added with no part name goes on the model's own game object.
		Assert.True(box.gameObject == model.gameObject && box.isTrigger);
		Near(new Vector3(2, 2, 2), box.size);

		model.SetLookAtObject(11, 2, 3);
		// From (1, 2, 3), the point (11, 2, 3) lies straight along +x, which is a 90 degree yaw
		// about y.
		Near(new Vector3(0, 90, 0), model.transform.localEulerAngles);
		Near(new Vector3(0, 90, 0), model.GetRotation());
	}

	[Fact]
	public void AnAnimationModelPlaysItsLegacyClipsOneAfterAnotherAndHoldsThemWhilePaused()
	{
		var walker = AddModel<AnimationModel>("Graphics/walker");
		Assert.Equal(new[] { "walk", "jump" }, walker.GetAnimationNames());
		Assert.True(walker.PlayAnimation("walk", AnimationModel.AnimationWrapMode.Once));
		// Played Once, "walk" is still running after 10 frames and has finished by frame 16.
		Frames(10);
		Assert.True(walker.IsAnimating("walk"));
		Frames(6);
		Assert.False(walker.IsAnimating());

		walker.PlayAnimation(new[] { "walk", "jump" }, lastLoop: true);
		// With the queue "walk" then "jump", walk is still playing at frame 14 and jump has taken
		// over by frame 17.
		Frames(14);
		Assert.True(walker.IsAnimating("walk") && !walker.IsAnimating("jump"));
		Frames(3);
		Assert.True(walker.IsAnimating("jump") && walker.IsAnimating());
		graphic.Pause(true, task);
		// Thirty paused frames and thirty running frames leave "jump" still playing, because
		// lastLoop makes the last queued clip loop.
		Frames(30);
		graphic.Pause(false, task);
		Frames(30);
		Assert.True(walker.IsAnimating("jump"));        // the last of the queue loops
		walker.StopAnimation();
		Assert.False(walker.IsAnimating("jump"));

		walker.PlayAnimation("jump", AnimationModel.AnimationWrapMode.Once, directionForward: false);
		graphic.Pause(true, task);
		// Even a reversed one-shot holds for 12 paused frames, and it ends within 10 frames of
		// resuming.
		Frames(12);
		Assert.True(walker.IsAnimating("jump"));
		graphic.Pause(false, task);
		Frames(10);
		Assert.False(walker.IsAnimating("jump"));
	}

	[Fact]
	public void ARichAnimationModelDrivesItsOwnAnimatorAndEachAnimatorPartByItsName()
	{
		var rich = AddModel<RichAnimationModel>("Graphics/rich");
		Assert.True(rich.PlayAnimation("Spin"));
		Frames(2);
		// The "Base Layer.Spin" hash is checked on the model's own animator. The "body" part has
		// its own animator, which is not animating at this point.
		Assert.True(rich.IsAnimating(Animator.StringToHash("Base Layer.Spin")) && rich.IsAnimating() && !rich.IsAnimating("body"));
		Frames(6);
		Assert.False(rich.IsAnimating());
		Assert.True(rich.IsAnimating(Animator.StringToHash("Base Layer.Idle"), "body"));
		rich.SetAnimationConditionsOfInteger("Mood", 2, "body");
		Frames(2);
		// Mood is set back to 0 once Wave has started, so body finishes Wave and returns to Idle
		// rather than re-entering it.
		rich.SetAnimationConditionsOfInteger("Mood", 0, "body");
		Assert.True(rich.IsAnimating(Animator.StringToHash("Base Layer.Wave"), "body") && rich.IsAnimating("body"));
		Frames(6);
		Assert.True(rich.IsAnimating(Animator.StringToHash("Base Layer.Idle"), "body"));
		Assert.False(rich.IsAnimating("body"));

		Frames(3);
		rich.PauseAnimation(true, "arm");
		float held = rich.GetAnimationFrame("arm");
		Frames(3);
		// While paused, the arm's frame does not move.
		Assert.Equal(held, rich.GetAnimationFrame("arm"));
		graphic.Pause(true, task);
		graphic.Pause(false, task);
		// A global pause and resume does not resume a part the game paused itself.
		Frames(3);
		Assert.Equal(held, rich.GetAnimationFrame("arm"));    // a part paused by the game stays paused
		// Passing a null name with true is what restarts the arm.
		Assert.True(rich.PlayAnimation(null, true, "arm"));
		Frames(3);
		Assert.Equal(0.1f, rich.GetAnimationFrame("arm"), 3);
	}

	[Fact]
	public void AParticleEmitsForItsDurationStopsAndTakesItsColours()
	{
		var sparks = AddModel<Particle>("Graphics/sparks");
		var ps = sparks.GetParts("Graphics/sparks").GetComponent<ParticleSystem>();
		Assert.False(sparks.IsAnimating());
		sparks.PlayAnimation(false);
		sparks.SetColor(0f, 0f, 1f);
		// SetColor is expected to write the system's start colour.
		Assert.Equal(new Color(0, 0, 1), ps.startColor);
		Color red = new Color(1, 0, 0), green = new Color(0, 1, 0);
		sparks.SetColors(new[] { red, green });
		Frames(10);
		Assert.True(sparks.IsAnimating());
		// 100 slots is the buffer size used to read the live particles back.
		var live = new ParticleSystem.Particle[100];
		int n = ps.GetParticles(live);
		Assert.True(n > 0 && live.Take(n).All(p => p.color == red || p.color == green));
		// a particle born in one of the colours keeps it, though it holds the colour in bytes
		Color teal = new Color(0.1f, 0.6f, 0.7f), plum = new Color(0.5f, 0.2f, 0.4f);
		sparks.SetColor(teal);
		sparks.SetColors(new[] { teal, plum });
		Frames(10);
		int born = ps.GetParticles(live);
		// Particles store colour as bytes, so the expected colour goes through a Color32 round
		// trip before the exact compare. Only particles after the first n are checked, which
		// assumes GetParticles lists new ones after old ones.
		Assert.True(born > n && live.Skip(n).Take(born - n).All(p => p.color == (Color)(Color32)teal));
		Frames(11);
		Assert.False(sparks.IsAnimating());              // a one-shot ends after its duration
		sparks.PlayAnimation(true);
		// Played with looping on, the system is still running after 40 frames, well past the point
		// where the one-shot had stopped.
		Frames(40);
		Assert.True(sparks.IsAnimating());
		sparks.StopAnimation();
		Assert.False(sparks.IsAnimating());
	}

	[Fact]
	public void ALightLightsThe3DLayerAndGoesWithItsTask()
	{
		var light = InTask(() => (Light)graphic.AddLight(typeof(Light)));
		var lamp = light.GetComponent<UnityEngine.Light>();
		int layer = Config.layerDefault3D;
		// A new light culls only the default 3D layer and sits on that layer itself.
		Assert.True(lamp != null && lamp.cullingMask == 1 << layer && light.gameObject.layer == layer);
		light.SetCullingMask(7);
		// SetCullingMask adds layer 7 to the mask rather than replacing it.
		Assert.Equal(1 << layer | 1 << 7, lamp.cullingMask);
		Assert.Equal(1, graphic.GetNumOfLight());
		task.Exit();
		Frames(3);
		// Unity's overloaded equality makes destroyed objects compare equal to null, so this
		// checks that the task's exit destroyed both the wrapper and the light.
		Assert.True(light == null && lamp == null);
	}
}

public class CameraTests : GraphicsTest
{
	public CameraTests(Engine e) : base(e) { }

	[Fact]
	public void ACameraSetsUpFor2DOr3DCullsItsLayersAndRaycastsToTheColliderItSees()
	{
		var cam = InTask(() => graphic.AddCamera());
		var unity = cam.GetCameraOfUnityEngine();
		// A new camera starts as a 2D camera: orthographic with size 480, near plane at -1000,
		// depth-only clear, and the default 2D layer as its only culled layer.
		Assert.Equal((true, 480f, -1000f, CameraClearFlags.Depth, 1 << Config.layerDefault2D),
			(unity.orthographic, unity.orthographicSize, unity.nearClipPlane, unity.clearFlags, unity.cullingMask));
		cam.SetDefaultSetting(Camera.TargetMode.Target3D);
		// Target3D switches it to perspective with a 90 degree field of view, a 0.1 near plane, a
		// solid-colour clear and the 3D layer, and GetDepth reads -1.
		Assert.Equal((false, 90f, 0.1f, CameraClearFlags.SolidColor, 1 << Config.layerDefault3D, -1f),
			(unity.orthographic, unity.fieldOfView, unity.nearClipPlane, unity.clearFlags, unity.cullingMask, cam.GetDepth()));
		cam.SetCullingMask(5);
		cam.SetDepth(2);
		// As with lights, the layer is added to the existing culling mask.
		Assert.Equal((1 << Config.layerDefault3D | 1 << 5, 2f), (unity.cullingMask, unity.depth));

		var wall = AddModel<Model>("Graphics/wall", new Vector3(0, 0, 10));
		// The wall is placed at z 10, straight ahead, and the raycast returns the wall's root
		// object.
		Assert.Same(wall.GetParts("Graphics/wall"), cam.Raycast(0, 0, 10));
		Frames(1);
		Assert.Null(cam.Raycast(5, 0, 10));
	}

	[Fact]
	public void ATasksExitTakesOnlyItsOwnCamerasWithIt()
	{
		var mine = InTask(() => graphic.AddCamera());
		var other = NewTask();
		Camera theirs = null;
		// The ?? keeps this per-frame callback from adding a second camera on later updates.
		other.onUpdate = p => theirs = theirs ?? graphic.AddCamera();
		Frames(1);
		// Each camera goes with the task that added it: exiting the test task destroys only its
		// own camera, and the other camera survives until the other task exits.
		task.Exit();
		Frames(2);
		Assert.True(mine == null && theirs != null);
		other.Exit();
		Frames(2);
		Assert.True(theirs == null);
	}

	[Fact]
	public void ImageEffectsOnACameraWriteTheirSettingsIntoTheirMaterialsEachFrame()
	{
		var cam = InTask(() => graphic.AddCamera());
		var mosaic = (MosaicCameraEffect)cam.AddEffect(typeof(MosaicCameraEffect));
		var raster = (RasterScrollCameraEffect)cam.AddEffect(typeof(RasterScrollCameraEffect));
		// Adding a type that is already present returns the existing effect instead of a second
		// one.
		Assert.Same(mosaic, cam.AddEffect(typeof(MosaicCameraEffect)));
		Assert.Same(raster, cam.GetEffect(typeof(RasterScrollCameraEffect)));
		mosaic.size = 12;
		(raster.frequency, raster.power, raster.speed) = (3, 0.5f, 20);
		Frames(1);
		// The material is read from BaseCameraEffect's non-public f_material field through
		// reflection.
		Material Of(BaseCameraEffect e) => (Material)typeof(BaseCameraEffect).GetField("f_material", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(e);
		// After one frame, each effect's fields show up as its shader's float properties. The
		// later change of size to 30 is picked up on the next frame.
		Assert.Equal(("Custom/ImageEffect/Mosaic", 12f), (Of(mosaic).shader.name, Of(mosaic).GetFloat("_Size")));
		var m = Of(raster);
		Assert.Equal(("Custom/ImageEffect/RasterScroll", 3f, 0.5f, 20f), (m.shader.name, m.GetFloat("_Frequency"), m.GetFloat("_Power"), m.GetFloat("_Speed")));
		mosaic.size = 30;
		Frames(1);
		Assert.Equal(30f, Of(mosaic).GetFloat("_Size"));
	}

	[Fact]
	public void AScreenCaptureSavesAPngOfTheCamerasFrame()
	{
		var cam = InTask(() => graphic.AddCamera());
		cam.SetRect(0, 0, 0.1f, 0.1f);          // 64 x 113 pixels of the 640 x 1136 screen
		cam.SetClearFlag(Camera.ClearFlags.SolidColor);
		cam.SetBackGroundColor(new Color(0, 0.2f, 1, 1));
		var capture = Evlelia.ScreenCapture.Capture(cam);
		Frames(1);
		Assert.True(capture.IsCaptured());
		capture.Save("graphics-shot");
		var png = new Texture2D(1, 1);
		Assert.True(png.LoadImage(System.IO.File.ReadAllBytes(capture.GetFilePath())));
		// The rect's 0.1 scales 640 x 1136 to 64 x 113.6, which comes out as 113 rows. Pixel (32,
		// 56) is near the centre of that.
		Assert.Equal((64, 113), (png.width, png.height));
		Color[] px = png.GetPixels(32, 56, 1, 1), corner = png.GetPixels(0, 0, 1, 1);
		Assert.Equal((0f, 0.2f, 1f, 1f), (px[0].r, px[0].g, px[0].b, px[0].a));
		Assert.Equal(0f, corner[0].a);        // the capture's edge is cut clear
		// capturing again takes a new frame
		cam.SetBackGroundColor(new Color(1, 0, 0, 1));
		// A fresh Capture is not done until a frame has rendered.
		Assert.False(Evlelia.ScreenCapture.Capture(cam).IsCaptured());
		Frames(1);
		Assert.True(capture.IsCaptured());
		// The earlier capture handle is what the test reads the new red frame through.
		Assert.Equal(new Color(1, 0, 0, 1), capture.GetTexture().GetPixels(32, 56, 1, 1)[0]);
	}
}

public class CameraControllerTests : GraphicsTest
{
	public CameraControllerTests(Engine e) : base(e) { }

	[Fact]
	public void ACameraControllerOrbitsItsCameraAroundItsTargetPointByTweenAndBack()
	{
		var (cam, orbit) = InTask(() =>
		{
			var c = graphic.AddCamera();
			c.SetDefaultSetting(Camera.TargetMode.Target3D);
			var k = Add<CameraController>(task);
			k.SetTarget(c);
			return (c, k);
		});
		// At the start, GetFieldOfView reads 20.
		Near(new Vector3(0, 1, -1), cam.GetPosition());   // 1 away at 270 degrees, 1 high
		Assert.Equal(20f, cam.GetFieldOfView());
		orbit.Store();
		orbit.Move(Vector3.zero, 2, 360, 3, 40, Vector3.up, Evlelia.Mathf.InterpolationMode.Linear, 10);
		Frames(5);
		// Halfway through the 10-frame linear move, the expected point is the midpoint of each
		// value: radius 1.5 between 1 and 2, angle 315 between 270 and 360, and height 2 between 1
		// and 3.
		Near(new Vector3(1.5f * Mathf.Cos(315 * Mathf.Deg2Rad), 2, 1.5f * Mathf.Sin(315 * Mathf.Deg2Rad)), cam.GetPosition());
		Frames(6);
		Near(new Vector3(2, 3, 0), cam.GetPosition());
		// At the end the camera sits at radius 2, angle 360 and height 3, which is (2, 3, 0). It
		// faces the origin, along (-2, -3, 0).
		Near(new Vector3(-2, -3, 0).normalized, cam.transform.rotation * Vector3.forward);
		Assert.Equal(40f, cam.GetFieldOfView(), 3);
		// Restore tweens back to what Store saved before the move, which is the starting position
		// and the 20 degree field of view.
		orbit.Restore(Evlelia.Mathf.InterpolationMode.Linear, 10);
		Frames(11);
		Near(new Vector3(0, 1, -1), cam.GetPosition());
		Assert.Equal(20f, cam.GetFieldOfView(), 3);
		orbit.SetUpDirection(new Vector3(1, 0, 0));            // the camera's top turns to the up direction
		Frames(1);
		Near(new Vector3(1, 0, 0), cam.transform.rotation * Vector3.up);
	}
}

public class ScrollAndHitTests : GraphicsTest
{
	public ScrollAndHitTests(Engine e) : base(e) { }

	[Fact]
	public void ATextureScrollerMovesItsTextureAWrappedStepEachFrameUnlessItsSpriteIsPaused()
	{
		var menu = InTask(() =>
		{
			resource.LoadRsPrefab("Graphics/scroller");
			var m = graphic.AddMenuSprite(typeof(MenuSprite));
			m.SetData("Graphics/scroller");
			return m;
		});
		var band = menu.GetParts("band").GetComponent<UITexture>();
		Frames(12);
		// A step of 0.1 per frame for 12 frames reaches 1.2, which wraps to 0.2.
		Assert.Equal(0.2f, band.uvRect.x, 3);        // 12 steps of 0.1, wrapped at the width
		Assert.Equal(0.2f, band.uvRect.y, 3);        // and the same up, at 90 degrees
		graphic.Pause(true, task);
		Frames(5);
		// No steps are taken while the task is paused. Three more frames then take it from 0.2 to
		// 0.5.
		Assert.Equal(0.2f, band.uvRect.x, 3);
		graphic.Pause(false, task);
		Frames(3);
		Assert.Equal(0.5f, band.uvRect.x, 3);
		Assert.Equal(0.5f, band.uvRect.y, 3);
	}

	[Fact]
	public void AHitObjectListKeepsTheCollisionsAndTriggersItsBodyTouchesByName()
	{
		// The ball starts clear of the wall at x 5 and the gate at y 5. Moving it to x 4 brings it
		// into the wall, and moving it to y 4 brings it into the gate.
		var ball = AddModel<Model>("Graphics/ball", new Vector3(0, 0, 0));
		var wall = AddModel<Model>("Graphics/wall", new Vector3(5, 0, 0)).GetParts("Graphics/wall");
		var gate = AddModel<Model>("Graphics/gate", new Vector3(0, 5, 0)).GetParts("Graphics/gate");
		var hits = ball.GetParts("Graphics/ball").GetComponent<HitObjectList>();
		Assert.Empty(hits.GetHitCollisions());
		ball.SetPosition(4, 0, 0);
		Frames(1);
		// The Begin status lasts only one frame, but the collision itself stays listed while the
		// contact lasts.
		Assert.Same(wall, hits.GetHitPrefab("Graphics/wall", HitObjectList.HitStatus.Begin));
		Frames(1);
		Assert.Null(hits.GetHitPrefab("Graphics/wall", HitObjectList.HitStatus.Begin));
		Assert.Same(wall.GetComponent<Collider>(), hits.GetHitCollision("Graphics/wall").collider);
		ball.SetPosition(0, 4, 0);
		Frames(1);
		Assert.Null(hits.GetHitPrefab("Graphics/wall"));
		// The wall's entry is gone once the ball leaves it. The gate is reported as a trigger, not
		// as a collision.
		Assert.Same(gate.GetComponent<Collider>(), hits.GetHitTrigger("Graphics/gate"));
		Assert.Empty(hits.GetHitCollisions());
		ball.SetPosition(0, 0, 0);
		Frames(1);
		Assert.Empty(hits.GetHitTriggers());
	}
}

public class PinHoleAndEffectTests : GraphicsTest
{
	public PinHoleAndEffectTests(Engine e) : base(e) { }

	[Fact]
	public void APinHoleMenuSpritePlacesAndSizesItsHoleInTheMaterialAndTweensTheSize()
	{
		var pin = InTask(() =>
		{
			resource.LoadRsPrefab("Graphics/pinhole");
			var m = (PinHoleMenuSprite)graphic.AddMenuSprite(typeof(PinHoleMenuSprite));
			m.SetData("Graphics/pinhole");
			return m;
		});
		// the material of the pin-hole shader, with the properties that shader declares
		var material = new Material(Shader.Find("Custom/PinHole"));
		foreach (var p in new[] { "_HolePosX", "_HolePosY", "_HoleSize", "_BlurThick", "_MaskSize" }) material.SetFloat(p, 0);
		material.SetTexture("_MaskTex", null);
		pin.GetParts("hole").GetComponent<UITexture>().material = material;
		pin.SetPinHolePosition(100, 200);
		pin.SetPinHoleSize(50);
		Frames(1);
		Assert.Equal((100f, 200f, 50f), (material.GetFloat("_HolePosX"), material.GetFloat("_HolePosY"), material.GetFloat("_HoleSize")));
		Assert.Equal(new Vector2(100, 200), pin.GetPinHolePosition());
		pin.MovePinHoleSize(150, 10);
		// Five frames into a 10-frame move from 50 to 150, the size is halfway, at 100. It has
		// stopped at 150 after 10 frames.
		Frames(5);
		Assert.True(pin.IsPinHoleSizeMoving());
		Assert.Equal(100f, material.GetFloat("_HoleSize"), 3);
		Frames(5);
		Assert.False(pin.IsPinHoleSizeMoving());
		Assert.Equal((150f, 150f), (pin.GetPinHoleSize(), material.GetFloat("_HoleSize")));
	}

	public class Spark : EffectObject
	{
		public int lived;
		public Vector3 Position => f_position;
		/// <summary>
		/// The effect exits on its (2 + f_param)th update.
		/// </summary>
		public override void OnUpdate() { if (++lived == 2 + f_param) Exit(); }
	}

	[Fact]
	public void TheEffectPoolRunsACallersEffectsUpToItsLimitAndFreesTheSlotsTheyLeave()
	{
		var pool = InTask(() => Add<Effect>(task));
		pool.SetObjectMax(2);
		var shortOne = (Spark)pool.Entry(typeof(Spark), new Vector3(1, 2, 3));
		var longOne = (Spark)pool.Entry(typeof(Spark), 0, 0, 0, 10);
		// SetObjectMax(2) caps the pool at two, so a third entry is refused with null.
		Assert.Null(pool.Entry(typeof(Spark)));
		Assert.Equal(2, pool.GetEntryEffectNum());
		Near(new Vector3(1, 2, 3), shortOne.Position);
		Frames(3);
		// The short spark has exited and freed its slot, so a new entry succeeds.
		Assert.Equal(1, pool.GetEntryEffectNum());
		Assert.NotNull(pool.Entry(typeof(Spark)));
		pool.CancelAll();
		Frames(1);
		Assert.Equal(0, pool.GetEntryEffectNum());
		// The long spark was given 10, so it would live to its twelfth update. lived < 12 shows
		// that CancelAll ended it first.
		Assert.True(longOne.IsExited() && longOne.lived < 12);
	}
}
