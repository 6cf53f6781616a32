// The scenes, built in code from the game's own classes as the scene files would hold them: names, child
// paths, serialized fields and the UI events wired to the game's handlers. Art and sound are blank.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Beltelio.ObteBex.TimeAdventure;
using SmartLocalization.Editor;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Holds one builder method per kind of scene, plus helpers that make named objects, buttons, texts
/// and event hooks.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// RegisterAll gives these layer numbers names. StageBase puts the player on layer 9 and the
	/// ground on layer 8.
	/// </summary>
	public const int GroundLayer = 8, PlayerLayer = 9;

	/// <summary>Registers every scene in build order: Empty, Title, StageMenu, Stage0-0, stages 1-33, Ending, stages 34-.</summary>
	public static void RegisterAll()
	{
		LayerMask.Define(GroundLayer, "Ground");
		LayerMask.Define(PlayerLayer, "Player");
		Host.AddScene("Empty", () => { });
		Host.AddScene("Title", Title);
		Host.AddScene("StageMenu", StageMenu);
		Host.AddScene("Stage0-0", Tutorial);
		// The first 33 names from the CSV are added before Ending and the rest after it. That puts
		// Ending at index 37 (Empty 0, Title 1, StageMenu 2, Stage0-0 3, stages 4 to 36). With 33
		// or fewer rows, nothing follows Ending.
		string[] stages = StageSceneNames();
		foreach (string scene in stages.Take(33)) Host.AddScene(scene, Stage);
		Host.AddScene("Ending", Ending);
		foreach (string scene in stages.Skip(33)) Host.AddScene(scene, Stage);
	}

	static string[] StageSceneNames()
	{
		// Drops the header row, splits each row on commas, skips rows with fewer than four fields,
		// and keeps the second field. For example, the row "1,Stage1-1,a,b" gives Stage1-1.
		return File.ReadAllLines(Path.Combine(Resources.Folder, "CSV", "stage_list.csv")).Skip(1)
			.Select(l => l.Split(',')).Where(p => p.Length >= 4).Select(p => p[1]).ToArray();
	}

	#region helpers
	public static GameObject Obj(string name, Transform parent, Vector3 position, params Type[] types)
	{
		GameObject go = new GameObject(name, types);
		// Passing false keeps local values, so the position set next is relative to the parent.
		// With no parent, it is a world position.
		if (parent != null) go.transform.SetParent(parent, false);
		go.transform.localPosition = position;
		return go;
	}

	public static GameObject Obj(string name, Transform parent, params Type[] types) { return Obj(name, parent, Vector3.zero, types); }

	/// <summary>
	/// A 100 by 100 texture at 100 pixels per unit gives a sprite one unit square, centred on its
	/// pivot.
	/// </summary>
	public static Sprite Blank() { return Sprite.Create(new Texture2D(100, 100), new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f), 100f); }
	/// <summary>
	/// One sample, one channel, 44100 Hz. No data is written, so the clip only fills a field.
	/// </summary>
	public static AudioClip Sound(string name) { return AudioClip.Create(name, 1, 1, 44100, false); }

	public static void On(GameObject go, EventTriggerType type, Action action)
	{
		// An existing EventTrigger is reused, so several event types can be hooked onto one
		// object.
		EventTrigger trigger = go.GetComponent<EventTrigger>() ?? go.AddComponent<EventTrigger>();
		EventTrigger.Entry entry = new EventTrigger.Entry { eventID = type };
		// The event data is dropped, so the handlers get no pointer position from this hook.
		entry.callback.AddListener(data => action());
		// Entries are appended, so hooking the same event type twice calls both actions.
		trigger.delegates.Add(entry);
	}

	public static GameObject ButtonObj(string name, Transform parent, params Action[] clicks)
	{
		GameObject go = Obj(name, parent, typeof(Image), typeof(Button));
		go.GetComponent<Image>().sprite = Blank();
		// Each action gets its own listener, added in the order given. This lets ResumeButton run
		// both ResumeStart and ResumeEnd.
		foreach (Action click in clicks) go.GetComponent<Button>().onClick.AddListener(() => click());
		return go;
	}

	public static Text TextObj(string name, Transform parent, string text, string localizedKey = null)
	{
		Text t = Obj(name, parent, typeof(Text)).GetComponent<Text>();
		t.text = text;
		// LocalizedText is added and keyed only when a key is passed; otherwise the text stays as
		// given.
		if (localizedKey != null) t.gameObject.AddComponent<LocalizedText>().localizedKey = localizedKey;
		return t;
	}

	/// <summary>The managers of every scene; the first ones are kept over loads, later copies remove themselves.</summary>
	public static GameObject Managers()
	{
		// Every scene gets this object, which also holds HintManager. The sound objects are built
		// under it only while the loaded level name is Title.
		GameObject managers = Obj("FadeManager", null, typeof(FadeManager), typeof(HintManager));
		if (Application.loadedLevelName != "Title") return managers;
		GameObject sound = Obj("SoundManager", managers.transform);
		// Eight sources, each named after its track and given a blank clip of the same name, all
		// left disabled.
		Dictionary<string, AudioSource> sources = new[] { "area1", "area2", "area3", "area4", "area5", "title", "ending", "clockLoop" }
			.ToDictionary(n => n, n => { AudioSource s = Obj(n, sound.transform, typeof(AudioSource)).GetComponent<AudioSource>(); s.clip = Sound(n); s.enabled = false; return s; });
		TimelineSoundManager manager = sound.AddComponent<TimelineSoundManager>();
		// Every source but clockLoop fills a field named after it with BgmAudioSource appended;
		// for example, area1 fills area1BgmAudioSource.
		foreach (KeyValuePair<string, AudioSource> s in sources.Where(p => p.Key != "clockLoop")) manager.Set(s.Key + "BgmAudioSource", s.Value);
		// clockLoop has its own field. The four pitch fields get 1.5, -1, 0 and 1.
		manager.Set("clockLoopAudioSource", sources["clockLoop"]).Set("BGMSpeedUpPitch", 1.5f).Set("BGMSpeedDownPitch", -1f)
			.Set("BGMPausedPitch", 0f).Set("BGMNormalPitch", 1f);
		return managers;
	}

	public static GameObject MainCamera(params Type[] types)
	{
		// The camera sits at z -10, in front of objects at z 0. Any extra component types are
		// added after Camera.
		GameObject cam = Obj("Main Camera", null, new Vector3(0, 0, -10), new[] { typeof(Camera) }.Concat(types).ToArray());
		// Camera.main finds a camera through this tag. Program's Report uses it to print the
		// camera's x when the camera has a Rigidbody2D.
		cam.tag = "MainCamera";
		return cam;
	}
	#endregion

	public static void Title()
	{
		Managers();
		MainCamera();
		// Taps reach this object through a 4 by 1 collider two units below the origin. The click
		// is hooked by EventTrigger, not a Button.
		GameObject start = Obj("TapToStartButton", null, new Vector3(0, -2, 0), typeof(BoxCollider2D));
		start.GetComponent<BoxCollider2D>().size = new Vector2(4, 1);
		TextObj("Text", start.transform, "TAP TO START", "Title.TapToStart");
		TitleStartButton button = start.AddComponent<TitleStartButton>();
		On(start, EventTriggerType.PointerClick, button.OnPushed);
		// The privacy button is a UI Button that calls OpenURL on the same TitleStartButton as the
		// tap target.
		ButtonObj("PrivacyPolicyButton", null, button.OpenURL);
	}

	public static void StageMenu()
	{
		Managers();
		// The marker stands at x 60, past the End point at x 52. It is handed to
		// StageMenuCameraAutoMove at the end of this method.
		GameObject marker = Obj("AutoMoveMarker", null, new Vector3(60, 0, 0));
		GameObject cam = MainCamera(typeof(Rigidbody2D));
		// Drag 3 slows the camera body whenever it has been given a velocity.
		cam.GetComponent<Rigidbody2D>().drag = 3f;

		GameObject grounds = Obj("Grounds", null);
		Obj("Start", grounds.transform, new Vector3(-2, -2, 0));
		Obj("End", grounds.transform, new Vector3(52, 4, 0));

		GameObject buttons = Obj("StageSelecButton", null);
		StageManager stageMgr = StageManager.Instance;
		// There is one button per stage counted by StageManager, starting at 1. Buttons step 1.5
		// units right and alternate in height: StageButton1 is at (1.5, 1.5) and StageButton2 at
		// (3, 0).
		for (int stage = 1; stage <= stageMgr.GetStageCount(); stage++)
		{
			GameObject b = ButtonObj("StageButton" + stage, buttons.transform);
			b.transform.localPosition = new Vector3(stage * 1.5f, (stage % 2) * 1.5f, 0);
			GameObject stars = Obj("Stars", b.transform);
			// Each stage button's stars are lower-case star1 to star3, unlike the window's Star1
			// to Star3.
			for (int i = 1; i <= 3; i++) Obj("star" + i, stars.transform, typeof(Image));
		}

		GameObject canvas = Obj("UICanvas", null, typeof(Canvas), typeof(GraphicRaycaster));
		// The PointerDown of MenuBackground is hooked at the end of this method, once the
		// auto-move component exists.
		GameObject background = Obj("MenuBackground", canvas.transform, typeof(Image));
		GameObject window = Obj("StageSelectWindow", canvas.transform, typeof(Animator), typeof(AudioSource));
		TextObj("NewStageInfo", window.transform, "");
		// Program's Report reads the window's Title and Score children by these names whenever the
		// window is active.
		Text title = TextObj("Title", window.transform, "");
		Text score = TextObj("Score", window.transform, "");
		List<GameObject> stars3 = Enumerable.Range(1, 3).Select(i => Obj("Star" + i, window.transform, typeof(Image))).ToList();
		UIStageSelectWindow selectWindow = window.AddComponent<UIStageSelectWindow>();
		// The Title, Score and Star texts and images are handed to the window script by field
		// name, along with two blank sound clips.
		selectWindow.Set("title", title).Set("score", score).Set("starList", stars3).Set("selectSE", Sound("select")).Set("cancelSE", Sound("cancel"));
		ButtonObj("StartButton", window.transform, selectWindow.OnStartStage);
		ButtonObj("CloseButton", window.transform, selectWindow.OnHideWindow);
		ButtonObj("AchievementButton", canvas.transform, selectWindow.ShowAchievement);
		ButtonObj("ButtonL", canvas.transform, selectWindow.OnPushButtonL);
		ButtonObj("ButtonR", canvas.transform, selectWindow.OnPushButtonR);

		// The return button is a collider under the canvas. It is clicked through EventTrigger,
		// like the title's tap target.
		GameObject back = Obj("ReturnButton", canvas.transform, new Vector3(-6, 4, 0), typeof(BoxCollider2D));
		TextObj("Text", back.transform, "TITLE");
		On(back, EventTriggerType.PointerClick, back.AddComponent<ReturnToTitleButton>().OnPushed);

		StageButtonManager buttonMgr = Obj("StageButtonManager", null, typeof(StageButtonManager)).GetComponent<StageButtonManager>();
		// The references chain here: the camera's ControlCamera gets the button manager, and the
		// button manager gets the select window.
		buttonMgr.Set("stageSelectWindow", selectWindow);
		cam.AddComponent<ControlCamera>().Set("stageButtonMgr", buttonMgr);
		StageMenuCameraAutoMove autoMove = cam.AddComponent<StageMenuCameraAutoMove>();
		autoMove.Set("autoMoveMarker", marker);
		On(background, EventTriggerType.PointerDown, autoMove.Stop);
	}

	public static void Ending()
	{
		Managers();
		MainCamera();
		// The initial text is empty; the Ending.Thanks key is handed to LocalizedText.
		TextObj("EndingText", null, "", "Ending.Thanks");
		GameObject back = Obj("ReturnButton", null, new Vector3(0, -3, 0), typeof(BoxCollider2D));
		TextObj("Text", back.transform, "TITLE");
		On(back, EventTriggerType.PointerClick, back.AddComponent<ReturnToTitleButton>().OnPushed);
	}

	public static void Tutorial()
	{
		// The tutorial is a stage without the tap intro. Its time buttons are rewired below.
		StageParts parts = StageBase(false);
		string[] names = { "ReverseButton", "StopButton", "ForwardButton" };
		foreach (string name in names)
		{
			// This path matches the Controller/Panel/Buttons hierarchy that StageCanvas builds.
			GameObject b = parts.Canvas.transform.Find("Controller/Panel/Buttons/" + name).gameObject;
			// Clearing drops the UIButton press and release hooks from StageCanvas, so only the
			// TutorialUIButton hooks added next remain.
			b.GetComponent<EventTrigger>().delegates.Clear();
			TutorialUIButton tb = b.AddComponent<TutorialUIButton>();
			tb.Set("targetButton", b.GetComponent<Button>()).Set("pushedButton", Blank());
			// The handler pair is chosen by button name. Any name other than ReverseButton or
			// StopButton gets the skip pair, which here means ForwardButton.
			Action down = name == "ReverseButton" ? (Action)tb.StartReverse : name == "StopButton" ? (Action)tb.StartStop : tb.StartSkip;
			Action up = name == "ReverseButton" ? (Action)tb.FinishReverse : name == "StopButton" ? (Action)tb.FinishStop : tb.FinishSkip;
			On(b, EventTriggerType.PointerDown, down);
			On(b, EventTriggerType.PointerUp, up);
		}

		GameObject textWindow = Obj("TextWindow", parts.Canvas.transform, typeof(TextWindowController));
		TextObj("Text", textWindow.transform, "", "Tutorial.Reverse");
		// The text window starts hidden, with its text keyed to Tutorial.Reverse.
		textWindow.SetActive(false);
		GameObject steps = Obj("TutorialSteps", null);
		TextWindowController window = textWindow.GetComponent<TextWindowController>();
		// The steps are built last to first, so each can be handed the next one. Step1 stays
		// active and leads to Step2, then Step3; both of those start inactive.
		GameObject step3 = Obj("Step3", steps.transform, typeof(TutorialWindowChecker));
		step3.GetComponent<TutorialWindowChecker>().Set("controller", window);
		step3.SetActive(false);
		GameObject step2 = Obj("Step2", steps.transform, typeof(TutorialWait));
		// Step2 gets a 2 second wait, pauseFlag false, greyStop and greyForward true, and Step3 as
		// its next step.
		step2.GetComponent<TutorialWait>().Set("waitTime", 2f).Set("pauseFlag", false).Set("greyStop", true).Set("greyForward", true).Set("nextStep", step3);
		step2.SetActive(false);
		GameObject step1 = Obj("Step1", steps.transform, typeof(TutorialWindowChecker));
		step1.GetComponent<TutorialWindowChecker>().Set("controller", window).Set("effectType", 0).Set("nextStep", step2);
	}

	public static void Stage()
	{
		StageParts parts = StageBase(true);
		// PausableObjectParent freezes whatever sits under this parent while the game is paused.
		// FallStart, the targets, the wall, the cannon, the reflectors, the damage block, the hint
		// sign and the goal are not under it.
		Transform pausable = parts.Pausable;

		Obj("Block", pausable, new Vector3(5, 0, 0), typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(TimelineBlock));
		GameObject fallStart = Obj("FallStart", null, new Vector3(3, 0, 0));
		GameObject falling = Obj("FallingBlock", pausable, new Vector3(7, 4, 0), typeof(Rigidbody2D), typeof(BoxCollider2D));
		// The falling block starts at (7, 4), moving down at one unit a second. It is handed
		// FallStart's transform as its start position.
		falling.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -1);
		falling.tag = "FallingRock";
		falling.AddComponent<TimelineBlock2>().startPosition = fallStart.transform;

		GameObject liftTarget = Obj("ElevatorTarget", null, new Vector3(9, 6, 0));
		// Program's Report finds this object by the name Elevator to print its y. The lift is
		// given a target three units up, at (9, 6), and a move time of 3 seconds.
		Elevator lift = Obj("Elevator", pausable, new Vector3(9, 3, 0), typeof(BoxCollider2D), typeof(Elevator)).GetComponent<Elevator>();
		lift.target = liftTarget.transform;
		lift.moveTime = 3f;

		// The target at (3, 8) is five units above the mushroom. Top sits half a unit up and holds
		// the two named sprite parts.
		GameObject shroomTarget = Obj("MushroomTarget", null, new Vector3(3, 8, 0));
		GameObject shroom = Obj("Mushroom", pausable, new Vector3(3, 3, 0));
		GameObject top = Obj("Top", shroom.transform, new Vector3(0, 0.5f, 0));
		foreach (string part in new[] { "stemTopAlt", "shroomRedAltMidAlt" }) Obj(part, top.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().sprite = Blank();
		Obj("Core", shroom.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().sprite = Blank();
		shroom.AddComponent<Mushroom>().target = shroomTarget.transform;

		// A 2 second clip is added under the name Turn before AnimationGimmick is added.
		AnimationClip clip = new AnimationClip { length = 2f };
		GameObject gimmick = Obj("Gimmick", pausable, new Vector3(6, 5, 0), typeof(Animation));
		gimmick.GetComponent<Animation>().AddClip(clip, "Turn");
		gimmick.AddComponent<AnimationGimmick>();

		Obj("Wall", null, new Vector3(14.5f, 2, 0), typeof(BoxCollider2D));
		// Host turns the ball into a prefab for the cannon. The cannon at (18, 2) fires from 0.5
		// units to its left, with a velocity of 2 units a second leftward.
		GameObject ball = Host.Prefab(Obj("CannonBall", null, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(CannonBall)));
		Cannon cannon = Obj("Cannon", null, new Vector3(18, 2, 0)).AddComponent<Cannon>();
		cannon.releasePoint = Obj("ReleasePoint", cannon.transform, new Vector3(-0.5f, 0, 0));
		cannon.cannonBallPrefab = ball;
		cannon.initialVelocity = new Vector2(-2, 0);

		// The reflectors stand at x 15.5 and 19, either side of the slime at x 17.
		foreach (float x in new[] { 15.5f, 19f }) Obj("Refrector", null, new Vector3(x, -0.3f, 0), typeof(BoxCollider2D)).tag = "Refrector";
		// Every object tagged Refrector in the scene becomes a trigger, not only the two made
		// here.
		foreach (Collider2D c in GameObject.FindGameObjectsWithTag("Refrector").Select(g => g.GetComponent<Collider2D>())) c.isTrigger = true;
		GameObject slime = Obj("PinkSlime", pausable, new Vector3(17, -0.3f, 0), typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(Animator), typeof(UnitySampleAssets._2D.PlatformerCharacter2D));
		slime.tag = "Enemy";
		AutoWalk slimeWalk = slime.AddComponent<AutoWalk>();
		// The slime walks at speed -1 with affectedByTimeScale set, and sits under the pausable
		// parent.
		slimeWalk.speed = -1f;
		slimeWalk.affectedByTimeScale = true;
		slime.AddComponent<PinkSlime>();

		Obj("DamageBlock", null, new Vector3(-4, 0, 0), typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(Damager));
		Obj("HintSign", null, new Vector3(4, 1, 0), typeof(SpriteRenderer), typeof(HintImage));

		// The goal at x 12 is a trigger tagged Goal. The damage block at x -4 lies behind the
		// player's start at the origin.
		GameObject goal = Obj("Goal", null, new Vector3(12, 0, 0), typeof(BoxCollider2D));
		goal.tag = "Goal";
		goal.GetComponent<BoxCollider2D>().isTrigger = true;
	}

	/// <summary>
	/// StageBase returns this so Tutorial and Stage can reach the objects they add to.
	/// </summary>
	public class StageParts
	{
		public GameObject Player, Canvas, Camera;
		public Transform Pausable;
	}

	/// <summary>What every stage holds: the player, the ground, the cameras, the scenery and the stage UI.</summary>
	public static StageParts StageBase(bool withIntro)
	{
		StageParts parts = new StageParts();
		Managers();
		// Program's Report treats the presence of a GameManager object as being in a stage.
		Obj("GameManager", null, typeof(GameManager));
		parts.Pausable = Obj("PausableObjects", null, typeof(PausableObjectParent)).transform;

		GameObject player = Obj("Player", parts.Pausable, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Animator), typeof(UnitySampleAssets._2D.PlatformerCharacter2D));
		player.tag = "Player";
		player.layer = PlayerLayer;
		// A 0.5 by 1 box centred at the origin puts the feet at y -0.5. GroundCheck sits 0.05
		// below them.
		player.GetComponent<BoxCollider2D>().size = new Vector2(0.5f, 1f);
		Obj("GroundCheck", player.transform, new Vector3(0, -0.55f, 0));
		// The walk speed is 2.
		player.AddComponent<PlayerAutoWalk>().speed = 2f;
		player.AddComponent<PlayerImuta>();
		player.AddComponent<ImutaSpineAnimationController>();
		parts.Player = player;

		GameObject ground = Obj("Ground", null, new Vector3(10, -1, 0), typeof(BoxCollider2D));
		ground.layer = GroundLayer;
		// With its centre at (10, -1) and size 40 by 1, the ground spans x -10 to 30, and its top
		// at y -0.5 meets the player's feet.
		ground.GetComponent<BoxCollider2D>().size = new Vector2(40, 1);
		GameObject limiter = Obj("CameraLimiter", null);
		// The limiter corners run from (-6, -4) to (30, 8).
		Obj("BottomLeft", limiter.transform, new Vector3(-6, -4, 0));
		Obj("TopRight", limiter.transform, new Vector3(30, 8, 0));

		GameObject cam = MainCamera(typeof(Rigidbody2D), typeof(GrayscaleEffect), typeof(GrayscaleEffectController));
		// The shaders are looked up by name.
		cam.GetComponent<GrayscaleEffect>().shader = Shader.Find("Hidden/Grayscale Effect");
		cam.GetComponent<Rigidbody2D>().drag = 3f;
		cam.AddComponent<StageCamera>();
		GameObject noise = Obj("NoiseLine", cam.transform);
		List<GameObject> patterns = Enumerable.Range(1, 3).Select(i => Obj("Noise" + i, noise.transform)).ToList();
		patterns.ForEach(p => p.SetActive(false));
		noise.AddComponent<NoiseLine>().Set("patterns", patterns).Set("intervalSec", 0.1f);
		// The background camera sits at z -20, behind the main camera, and is handed the main
		// camera as parentCamera.
		GameObject bgCam = Obj("BGCamera", null, new Vector3(0, 0, -20), typeof(Camera), typeof(ColorCorrectionEffect), typeof(BGCamera));
		bgCam.GetComponent<ColorCorrectionEffect>().shader = Shader.Find("Hidden/Color Correction Effect");
		bgCam.AddComponent<CameraFollowCamera>().Set("parentCamera", cam.GetComponent<Camera>());
		parts.Camera = cam;

		GameObject far = Obj("Far", Obj("Background", null).transform);
		Obj("Mountain", far.transform, new Vector3(0, 2, 0), typeof(ParallaxTest));
		GameObject scenery = Obj("Scenery", null);
		foreach (Type t in new[] { typeof(treeController), typeof(BirdController), typeof(BirdController2), typeof(FishController), typeof(lavaController), typeof(RainController), typeof(waterfallController), typeof(CrystallController), typeof(grassController), typeof(mushroomController) })
		{
			// Each scenery object is named after its class and given an Animator. The static flags
			// of a scenery controller class are shared by all of its objects.
			Obj(t.Name, scenery.transform, typeof(Animator), t);
		}
		Obj("BGFrameEffect", null, typeof(Image), typeof(BGFrameFader));
		GameObject bannerSpace = Obj("BannerSpace", null, typeof(positionMoving));
		Obj("banner", bannerSpace.transform);
		Obj("text", bannerSpace.transform);

		// The canvas is built after the player, because GameTimer is handed the player.
		parts.Canvas = StageCanvas(player);

		GameObject clearSet = Obj("StageClearEffectSet", null, typeof(StageClearEffect));
		// The clear text starts hidden.
		TextObj("ClearText", clearSet.transform, "STAGE CLEAR").gameObject.SetActive(false);

		if (withIntro)
		{
			// Only stages get the intro: a 20 by 12 collider and a backdrop. The backdrop is
			// handed to UIStageIntro in destroyList.
			GameObject backdrop = Obj("IntroBackdrop", parts.Canvas.transform, typeof(Image));
			GameObject intro = Obj("StageIntro", parts.Canvas.transform, typeof(BoxCollider2D));
			intro.GetComponent<BoxCollider2D>().size = new Vector2(20, 12);
			TextObj("Text", intro.transform, "TAP");
			UIStageIntro introScript = intro.AddComponent<UIStageIntro>();
			introScript.Set("destroyList", new[] { backdrop });
			On(intro, EventTriggerType.PointerClick, introScript.OnPushed);
		}
		return parts;
	}

	static GameObject StageCanvas(GameObject player)
	{
		// UIButton and ScoreCountEffect are both handed this canvas's MovieRecorder.
		GameObject canvas = Obj("UICanvas", null, typeof(Canvas), typeof(Animator), typeof(AudioSource), typeof(MovieRecorder));
		canvas.AddComponent<CustomGraphicRaycaster>()._priority = 1;
		// Tutorial rewires the time buttons under this Controller/Panel/Buttons path.
		Transform buttons = Obj("Buttons", Obj("Panel", Obj("Controller", canvas.transform).transform).transform).transform;
		UIButton ui = canvas.AddComponent<UIButton>();
		UIAnimationController anim = canvas.AddComponent<UIAnimationController>();
		// DisableControllerButtonEvent is registered for both the StageClear and GameOver
		// triggers.
		foreach (string trigger in new[] { "StageClear", "GameOver" }) canvas.GetComponent<Animator>().AddEvent(trigger, "DisableControllerButtonEvent");
		Button reverse = ButtonObj("ReverseButton", buttons).GetComponent<Button>();
		Button stop = ButtonObj("StopButton", buttons).GetComponent<Button>();
		Button skip = ButtonObj("ForwardButton", buttons).GetComponent<Button>();
		// The time buttons are hooked on press and release, not onClick, so both the start and the
		// finish of a hold reach UIButton.
		On(reverse.gameObject, EventTriggerType.PointerDown, ui.StartReverse);
		On(reverse.gameObject, EventTriggerType.PointerUp, ui.FinishReverse);
		On(stop.gameObject, EventTriggerType.PointerDown, ui.StartStop);
		On(stop.gameObject, EventTriggerType.PointerUp, ui.FinishStop);
		On(skip.gameObject, EventTriggerType.PointerDown, ui.StartSkip);
		On(skip.gameObject, EventTriggerType.PointerUp, ui.FinishSkip);
		ButtonObj("TurnButton", buttons, ui.OnTurn);
		ButtonObj("PauseButton", buttons, anim.Pause);
		ButtonObj("HintButton", buttons, anim.ShowHintPanelInStage);
		// The pushed images are in the order of the fields they fill: 0 is reverse, 1 is stop
		// (pauseButton) and 2 is forward (skipButton).
		Image[] pushed = new[] { "PushedReverse", "PushedStop", "PushedForward" }.Select(n => Obj(n, canvas.transform, typeof(Image)).GetComponent<Image>()).ToArray();
		foreach (Image image in pushed) image.sprite = Blank();
		ui.Set("reverseButton", reverse).Set("pauseButton", stop).Set("skipButton", skip).Set("pushedReverseButton", pushed[0]).Set("pushedPauseButton", pushed[1])
			.Set("pushedSkipButton", pushed[2]).Set("selectSE", Sound("select")).Set("cancelSE", Sound("cancel")).Set("recorder", canvas.GetComponent<MovieRecorder>());

		GameObject drag = Obj("CameraDrag", canvas.transform, typeof(Image));
		UICameraController dragger = drag.AddComponent<UICameraController>();
		// CameraDrag gets down, drag and up hooks. The handlers get no event data, because On
		// drops it.
		On(drag, EventTriggerType.PointerDown, dragger.OnPointerDown);
		On(drag, EventTriggerType.Drag, dragger.OnPointerDrag);
		On(drag, EventTriggerType.PointerUp, dragger.OnPointerUp);

		Transform pause = Obj("PauseMenu", canvas.transform).transform;
		ButtonObj("ResumeButton", pause, anim.ResumeStart, anim.ResumeEnd);
		ButtonObj("PauseStageSelect", pause, ui.OnStageSelect);
		ButtonObj("PauseHint", pause, ui.OnHintButtonPushed);

		// Program's Report reads StageClear/Base and its Score, NewRecord and Star children by
		// these names.
		Transform result = Obj("Base", Obj("StageClear", canvas.transform).transform).transform;
		Transform resultButtons = Obj("Buttons", result).transform;
		ButtonObj("NextStage", resultButtons, ui.OnNextStage);
		ButtonObj("Retry", resultButtons, ui.OnReset);
		ButtonObj("Share", resultButtons, ui.OnShare);
		ButtonObj("StageSelect", resultButtons, ui.OnStageSelect);
		Text score = TextObj("Score", result, "0");
		Image newRecord = Obj("NewRecord", result, typeof(Image)).GetComponent<Image>();
		// NewRecord starts inactive, and Report shows NEW RECORD only when it is active.
		newRecord.gameObject.SetActive(false);
		List<GameObject> stars = Enumerable.Range(1, 3).Select(i => Obj("Star" + i, result, typeof(Image))).ToList();
		// The stars start at alpha 0. Report counts a star only when its alpha is above 0.5, so it
		// reports 0 stars until they are raised.
		stars.ForEach(s => s.GetComponent<Image>().color = new Color(1, 1, 1, 0));
		ScoreCountEffect scoreEffect = canvas.AddComponent<ScoreCountEffect>();
		scoreEffect.Set("scoreText", score).Set("newRecord", newRecord).Set("starList", stars).Set("recorder", canvas.GetComponent<MovieRecorder>());
		scoreEffect.starSE = Sound("star");
		scoreEffect.scoreSE = Sound("score");

		Transform gameOver = Obj("GameOver", canvas.transform).transform;
		TextObj("GameOverText", gameOver, "GAME OVER").gameObject.AddComponent<textFadeEffect>();
		ButtonObj("GameOverRetry", gameOver, ui.OnReset);
		ButtonObj("GameOverStageSelect", gameOver, ui.OnStageSelect);

		GameObject hintPanel = Obj("HintPanel", canvas.transform, typeof(AudioSource));
		Transform hintButtons = Obj("Buttons", Obj("Layout", hintPanel.transform).transform).transform;
		UIHintPanel hints = hintPanel.AddComponent<UIHintPanel>();
		ButtonObj("Hint1", hintButtons, hints.OnHint1Pushed);
		ButtonObj("Hint2", hintButtons, hints.OnHint2Pushed);
		ButtonObj("Hint3", hintButtons, hints.OnHint3Pushed);
		ButtonObj("EarnPoint", hintButtons, hints.OnEarnPointPushed);
		ButtonObj("HintReturn", hintButtons, hints.OnReturnPushed);
		foreach (string key in new[] { "Hint.Title", "Hint.Hint1", "Hint.Hint2", "Hint.Hint3" })
		{
			Text label = TextObj(key, hintPanel.transform, "");
			// Each label's key serves as both its object name and its textKey.
			label.gameObject.AddComponent<UIHintPanelText>().Set("textKey", key).Set("uiText", label);
		}

		Transform gauge = Obj("TimeGauge", canvas.transform).transform;
		Image red = Obj("Red", gauge, typeof(Image)).GetComponent<Image>();
		Image yellow = Obj("Yellow", gauge, typeof(Image)).GetComponent<Image>();
		// Report finds UITimeGauge on the UICanvas object to print the gauge.
		canvas.AddComponent<UITimeGauge>().Set("redGauge", red).Set("yellowGauge", yellow).Set("text", TextObj("GaugeText", gauge, ""));
		GameTimer timer = Obj("Timer", canvas.transform, typeof(GameTimer)).GetComponent<GameTimer>();
		timer.player = player;
		timer.timerText = TextObj("TimerText", timer.transform, "120").gameObject;
		// The 120 second limit matches the timer's initial text.
		timer.gameTimeLimitSecs = 120;
		Obj("Wheel", canvas.transform, typeof(RectTransform), typeof(UIWheel));
		return canvas;
	}
}
