// One test a job (shared/JOBS.md), each started as the player starts it, through the scenes the host builds.
using System.Linq;
using Beltelio.ObteBex.TimeAdventure;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Frames become game time through the stub Time: each frame adds 0.02 s times timeScale, so 50
/// frames are 1 s and RunFade's 80 frames are 1.6 s.
/// </summary>
public class JobTests : GameTest
{
	/// <summary>
	/// Checks the title in three passes. The first tap leads to the tutorial scene Stage0-0, a set
	/// tutorial flag sends the same tap to StageMenu, and a Japanese system language picks the
	/// Japanese privacy page, which the stub OpenURL prints.
	/// </summary>
	[Fact]
	public void Job01_title_tap_fades_to_the_tutorial_first_then_to_the_stage_menu()
	{
		Host.LoadScene("Title");
		Text label = Obj("TapToStartButton").transform.Find("Text").GetComponent<Text>();
		Host.RunFrames(20);
		Assert.True(label.color.a < 1f);
		Host.PointerDown(Obj("TapToStartButton"));
		Host.Frame();
		// While the button is held, the label is scaled to 0.93.
		Assert.Equal(0.93f, label.rectTransform.localScale.x, 3);
		Host.PointerUp();
		Host.RunFrames(20);
		// Single requires exactly one texture drawn by OnGUI in this frame, and 0.4 s after
		// release it is drawn with an alpha above 0.4.
		Assert.True(GUI.drawn.Single().Value.a > 0.4f);
		Host.RunFrames(60);
		// The 80 frames after release, as many as RunFade runs, end with the tutorial scene loaded
		// while the tutorial flag is still 0.
		Assert.Equal("Stage0-0", Application.loadedLevelName);

		PlayerDataUtil.SetTutorialFlag(1);
		Host.LoadScene("Title");
		Host.Tap("TapToStartButton");
		RunFade();
		Assert.Equal("StageMenu", Application.loadedLevelName);

		Application.systemLanguage = SystemLanguage.Japanese;
		Host.LoadScene("Title");
		Host.Tap("PrivacyPolicyButton");
		Assert.Contains("privacypolicy_ja_f.html", Output);
	}

	[Fact]
	public void Job02_escape_or_the_return_button_goes_back_to_the_title()
	{
		Host.LoadScene("StageMenu");
		Key(KeyCode.Escape, 1);
		RunFade();
		Assert.Equal("Title", Application.loadedLevelName);

		Host.LoadScene("StageMenu");
		Host.Tap("ReturnButton");
		RunFade();
		Assert.Equal("Title", Application.loadedLevelName);
	}

	/// <summary>
	/// Drives StageManager directly: 40 stages, stage 33 maps to scene Stage4-7, stage 2 starts
	/// closed, and a first clear of stage 1 in 45 s counts as a better time.
	/// </summary>
	[Fact]
	public void Job03_a_better_time_is_saved_opens_the_next_stage_and_stays_over_a_restart()
	{
		Host.LoadScene("Title");
		StageManager stages = StageManager.Instance;
		Assert.Equal(40, stages.GetStageCount());
		Assert.Equal("Stage4-7", stages.GetStageSceneNameFromStageNumber(33));
		Assert.False(stages.GetStageDataFromStageNumber(2).opened);
		stages.SetStage(1);
		Assert.True(stages.UpdateCurrentStageClearTime(45f));

		// Restart clears the singletons but keeps PlayerPrefs, so these values must come back from
		// saved data: 45 s gives 2 stars and a score of 45000, and stage 2 is now open.
		Restart();
		StageData first = StageManager.Instance.GetStageDataFromStageNumber(1);
		Assert.Equal(45f, first.clearTime);
		Assert.Equal(2, first.GetStarCount());
		Assert.Equal(45000, first.GetScore());
		Assert.True(StageManager.Instance.GetStageDataFromStageNumber(2).opened);
		Assert.Equal(2, StageManager.Instance.GetOpenedStage());
	}

	/// <summary>
	/// Saves a 45 s clear of stage 1 before the menu is built, so StageButton1 shows two stars,
	/// stage 2 is open and stage 3 stays closed.
	/// </summary>
	[Fact]
	public void Job04_stage_buttons_show_stars_and_open_the_window_that_starts_the_stage()
	{
		PlayerDataUtil.SetStageClearTime(1, 45f);
		Host.LoadScene("StageMenu");
		Transform stars = Obj("StageButton1").transform.Find("Stars");
		Assert.Equal(new[] { true, true, false }, new[] { "star1", "star2", "star3" }.Select(s => stars.Find(s).gameObject.activeSelf));
		Assert.True(Get<Button>("StageButton2").interactable);
		Assert.False(Get<Button>("StageButton3").interactable);

		UIStageSelectWindow window = Get<UIStageSelectWindow>("StageSelectWindow");
		Host.Tap("StageButton3");
		Assert.False(window.IsWindowActive());
		Host.Tap("StageButton1");
		Assert.True(window.IsWindowActive());
		Assert.Equal("STAGE 1", Obj("Title").GetComponent<Text>().text);
		// The window shows the same 45000 score that Job03 gets for 45 s.
		Assert.Equal("45000", Obj("Score").GetComponent<Text>().text);
		Assert.True(Get<Animator>("StageSelectWindow").GetBool("WindowIn"));

		Host.Tap("StartButton");
		RunFade();
		// Stage 1 plays in scene Stage0-1, and starting it from the window brings the intro with
		// it.
		Assert.Equal("Stage0-1", Application.loadedLevelName);
		Assert.NotNull(Obj("StageIntro"));
	}

	/// <summary>
	/// With the intro, no Player exists and the game is paused until StageIntro is tapped. The tap
	/// creates the player, removes the intro objects and lets the player walk right.
	/// </summary>
	[Fact]
	public void Job05_the_intro_hides_and_holds_the_player_until_a_tap()
	{
		LoadStage(1, intro: true);
		Host.Frame();
		Assert.Null(GameObject.Find("Player"));
		Assert.True(GameManager.Instance.IsPausing());

		Host.Tap("StageIntro");
		GameObject player = GameObject.Find("Player");
		Assert.NotNull(player);
		Assert.False(GameManager.Instance.IsPausing());
		Assert.Null(Obj("StageIntro"));
		Assert.Null(Obj("IntroBackdrop"));
		float x = player.transform.position.x;
		Host.RunFrames(10);
		Assert.True(player.transform.position.x > x);
	}

	/// <summary>
	/// 50 frames are 1 s of walking, which puts the player between 1.8 and 2.1. After a turn, 25
	/// frames (0.5 s) carry it about 1 unit back, within 0.1, and its x scale becomes negative.
	/// </summary>
	[Fact]
	public void Job06_the_player_walks_by_itself_and_the_turn_button_flips_it()
	{
		LoadStage(1);
		Transform player = Obj("Player").transform;
		Host.RunFrames(50);
		Assert.InRange(player.position.x, 1.8f, 2.1f);

		Host.Tap("TurnButton");
		Host.Frame();
		float x = player.position.x;
		Host.RunFrames(25);
		Assert.InRange(player.position.x, x - 1.1f, x - 0.9f);
		Assert.True(player.localScale.x < 0f);
	}

	/// <summary>
	/// Holds each time key in turn and measures the Elevator: Z reverses, X stops, C fast-forwards,
	/// and R restarts the stage with new objects.
	/// </summary>
	[Fact]
	public void Job07_held_keys_reverse_stop_and_fast_forward_the_stage_objects()
	{
		LoadStage(1);
		Transform lift = Obj("Elevator").transform;
		UIButton ui = Get<UIButton>("UICanvas");
		Host.RunFrames(50);
		float start = lift.position.y;

		Host.SetKey(KeyCode.Z, true);
		Host.RunFrames(2);
		// Two frames into the hold, the frame effect is more than half visible. By frame 25 the
		// status is REVERSE and the effect is back at 0.
		Assert.True(Get<Image>("BGFrameEffect").color.a > 0.5f);
		Host.RunFrames(23);
		Assert.Equal(TimelineManager.TimeStatus.REVERSE, TimelineManager.Instance.GetStatus());
		Assert.Same(Get<Image>("PushedReverse").sprite, Get<Image>("ReverseButton").sprite);
		Assert.True(treeController.isReversed);
		Assert.Equal(0f, Get<Image>("BGFrameEffect").color.a);
		Host.SetKey(KeyCode.Z, false);
		Host.Frame();
		Assert.Equal(TimelineManager.TimeStatus.NORMAL, TimelineManager.Instance.GetStatus());
		// 25 reversed frames leave the lift about 0.5 below where it was when the hold began.
		Assert.InRange(lift.position.y, start - 0.55f, start - 0.45f);

		float stopped = lift.position.y;
		Key(KeyCode.X, 25);
		// While time is stopped, the lift may drift by at most 0.03.
		Assert.InRange(lift.position.y, stopped, stopped + 0.03f);

		Transform slime = Obj("PinkSlime").transform;
		float slimeX = slime.position.x;
		Host.Frame();
		// One normal frame of slime movement sets the step that a fast-forwarded frame must beat
		// by at least half again.
		float slimeStep = Mathf.Abs(slime.position.x - slimeX);
		float before = lift.position.y;
		Host.SetKey(KeyCode.C, true);
		Host.RunFrames(24);
		slimeX = slime.position.x;
		Host.Frame();
		Assert.True(Mathf.Abs(slime.position.x - slimeX) > slimeStep * 1.5f);
		// With C held, timeScale is 2, so each of these frames is 0.04 s of game time.
		Assert.Equal(2f, Time.timeScale);
		Host.SetKey(KeyCode.C, false);
		Host.Frame();
		Assert.InRange(lift.position.y, before + 1.95f, before + 2.1f);

		Key(KeyCode.R, 1);
		RunFade();
		// After the restart fade, the Elevator is a new object.
		Assert.NotSame(lift, Obj("Elevator").transform);
	}

	/// <summary>
	/// Follows music pitch and animator speed through the statuses. Stop gives 0 along with the
	/// grayscale and colour-correction blits, reverse gives -1 and active noise lines, forward
	/// gives 1.5 for the music and 2 for the grass, and releasing the key brings the pitch back to
	/// 1.
	/// </summary>
	[Fact]
	public void Job08_time_effects_follow_the_time_status()
	{
		LoadStage(1);
		AudioSource bgm = Get<AudioSource>("area1");
		Animator tree = Get<Animator>("treeController");

		Host.SetKey(KeyCode.X, true);
		Host.RunFrames(3);
		Assert.True(Get<GrayscaleEffect>("Main Camera").enabled);
		Assert.Contains(Graphics.blits, m => m.shader.name == "Hidden/Grayscale Effect");
		Assert.Contains(Graphics.blits, m => m.shader.name == "Hidden/Color Correction Effect");
		Assert.Equal(0f, bgm.pitch);
		Assert.True(Get<AudioSource>("clockLoop").isPlaying);
		Assert.Equal(0f, tree.speed);
		// X is let go and Z pressed before any frame runs, so the next frame sees both changes
		// together.
		Host.SetKey(KeyCode.X, false);

		Host.SetKey(KeyCode.Z, true);
		Host.RunFrames(10);
		Assert.False(Get<GrayscaleEffect>("Main Camera").enabled);
		Assert.DoesNotContain(Graphics.blits, m => m.shader.name == "Hidden/Grayscale Effect");
		Assert.Contains(Obj("NoiseLine").transform.Cast<Transform>(), t => t.gameObject.activeSelf);
		Assert.Equal(-1f, bgm.pitch);
		Assert.Equal(-1f, tree.speed);
		Host.SetKey(KeyCode.Z, false);

		Host.SetKey(KeyCode.C, true);
		Host.RunFrames(3);
		Assert.Equal(1.5f, bgm.pitch);
		Assert.Equal(2f, Get<Animator>("grassController").speed);
		Host.SetKey(KeyCode.C, false);
		Host.RunFrames(3);
		Assert.Equal(1f, bgm.pitch);
		Assert.DoesNotContain(Obj("NoiseLine").transform.Cast<Transform>(), t => t.gameObject.activeSelf);
	}

	/// <summary>
	/// 60 frames are 1.2 s, so the gauge reads 118.8, the timer text shows 119 and the gauge text
	/// shows two decimals.
	/// </summary>
	[Fact]
	public void Job09_the_gauge_counts_real_time_turns_to_the_pinch_and_ends_the_run_at_zero()
	{
		LoadStage(1);
		UITimeGauge gauge = Get<UITimeGauge>("UICanvas");
		Host.RunFrames(60);
		Assert.Equal(118.8f, gauge.GetCurrentTime(), 2);
		Assert.Equal("119", Get<Text>("TimerText").text);
		Assert.Equal("118.80", Get<Text>("GaugeText").text);

		gauge.SetCurrentTime(20.01f);
		// Two frames take 0.04 s off 20.01, leaving 19.97. That must set the player's Pinched flag
		// without ending the run.
		Host.RunFrames(2);
		Assert.True(Get<Animator>("Player").GetBool("Pinched"));
		Assert.False(GameManager.Instance.IsGameOvered());

		gauge.SetCurrentTime(0.01f);
		// One frame takes 0.02 s off 0.01. The run ends, the gauge stops at 0 rather than going
		// negative, and the banner load is printed.
		Host.Frame();
		Assert.True(GameManager.Instance.IsGameOvered());
		Assert.Equal(0f, gauge.GetCurrentTime());
		Assert.Contains("[AdMob] banner loaded", Output);
	}

	/// <summary>
	/// Saved 10 s clears of stages 1 to 4 open stage 5, as Job03 shows a clear opening the next
	/// stage. The sign-in comes first so that the achievement can be reported.
	/// </summary>
	[Fact]
	public void Job10_the_goal_records_the_time_ends_the_time_controls_and_the_result_counts_up_with_stars()
	{
		for (int stage = 1; stage <= 4; stage++) PlayerDataUtil.SetStageClearTime(stage, 10f);
		Host.LoadScene("Title");
		PlayGamesPlatform.Activate();
		Social.localUser.Authenticate(ok => { });
		LoadStage(5);
		Assert.Equal(8, Application.loadedLevel);
		// 300 frames are 6 s, enough to reach the goal of stage 5, and two more frames stop the
		// walk.
		Host.RunFrames(300);
		Assert.True(GameManager.Instance.IsStageCleared());
		Host.RunFrames(2);
		Assert.False(GameManager.Instance.IsPlayerWalking());
		float time = PlayerDataUtil.GetStageClearTime(5);
		Assert.InRange(time, 114f, 115f);
		Assert.True(Obj("ClearText").activeSelf);
		Assert.False(Get<Button>("NextStage").interactable);

		Host.RunFrames(80);
		Assert.True(Get<Animator>("UICanvas").GetBool("StageClear"));
		Host.SetKey(KeyCode.C, true);
		Host.RunFrames(10);
		Assert.Equal(TimelineManager.TimeStatus.NORMAL, TimelineManager.Instance.GetStatus());
		Host.SetKey(KeyCode.C, false);
		Host.RunFrames(120);
		// After the count-up, the Score text equals StageData.GetScore of the saved time, all
		// three stars are fully shown, a new record is flagged and the achievement is printed.
		Assert.Equal(StageData.GetScore(time).ToString(), Get<Text>("Score").text);
		Assert.All(new[] { "Star1", "Star2", "Star3" }, s => Assert.Equal(1f, Get<Image>(s).color.a));
		Assert.True(Obj("NewRecord").activeSelf);
		Assert.True(Get<Button>("NextStage").interactable);
		Assert.Contains("SAMPLE_ACHIEVEMENT_ID_COMPLETE_STAGE_5", Output);
	}

	/// <summary>
	/// 480 frames (9.6 s) take stage 1 to its result. Next then fades to the menu with the stage 2
	/// window already in.
	/// </summary>
	[Fact]
	public void Job11_next_opens_the_next_stage_window_on_the_menu()
	{
		LoadStage(1);
		Host.RunFrames(480);
		Host.Tap("NextStage");
		RunFade();
		Assert.Equal("StageMenu", Application.loadedLevelName);
		UIStageSelectWindow window = Get<UIStageSelectWindow>("StageSelectWindow");
		Assert.True(window.IsWindowActive());
		Assert.Equal("STAGE 2", Obj("Title").GetComponent<Text>().text);
		Assert.True(Get<Animator>("StageSelectWindow").GetBool("WindowInFinish"));
	}

	/// <summary>
	/// Turning at 0.1 s sends the player back into the damage block within 2 s. Game over then
	/// shows its screen, disables the slime's AutoWalk, freezes the player and loads no ad banner.
	/// </summary>
	[Fact]
	public void Job12_a_damage_block_ends_the_run_with_the_game_over_screen_and_halts_enemies()
	{
		LoadStage(1);
		Host.RunFrames(5);
		Transform player = Obj("Player").transform;
		Host.Tap("TurnButton");
		Host.RunFrames(100);
		Assert.True(GameManager.Instance.IsGameOvered());
		Assert.True(Get<Animator>("UICanvas").GetBool("GameOver"));
		Assert.False(Get<AutoWalk>("PinkSlime").enabled);
		float x = player.position.x;
		Host.RunFrames(20);
		Assert.Equal(x, player.position.x, 3);
		Assert.DoesNotContain("[AdMob]", Output);
		// Moving the player onto the goal after game over must save no clear time.
		player.position = Obj("Goal").transform.position;
		Host.RunFrames(2);
		Assert.Equal(0f, PlayerDataUtil.GetStageClearTime(1));
	}

	/// <summary>
	/// Escape for one frame pauses, and the gauge, the player and the scenery controllers stand
	/// still for 10 frames. A second Escape resumes all of them.
	/// </summary>
	[Fact]
	public void Job13_escape_pauses_and_stops_the_scenery_and_the_player_then_resumes()
	{
		LoadStage(1);
		UITimeGauge gauge = Get<UITimeGauge>("UICanvas");
		Host.RunFrames(5);
		Key(KeyCode.Escape, 1);
		Assert.True(GameManager.Instance.IsPausing());
		Assert.True(Get<Animator>("UICanvas").GetBool("IsPaused"));
		Assert.True(FishController.isStopped && BirdController.isStopping);
		float time = gauge.GetCurrentTime();
		Transform player = Obj("Player").transform;
		float x = player.position.x;
		Host.RunFrames(10);
		Assert.Equal(time, gauge.GetCurrentTime());
		Assert.Equal(x, player.position.x);

		Key(KeyCode.Escape, 1);
		Assert.False(GameManager.Instance.IsPausing());
		Assert.False(FishController.isStopped);
		Host.RunFrames(10);
		Assert.True(gauge.GetCurrentTime() < time);
		Assert.True(player.position.x > x);
	}

	/// <summary>
	/// At first only the first hint is offered. Using it prints the video ad and restarts Stage0-1,
	/// after which hints 2 and 3 are offered instead. On the menu, HintManager still allows hint 1
	/// but not hint 2.
	/// </summary>
	[Fact]
	public void Job14_a_hint_button_pays_with_a_video_then_the_stage_restarts_with_the_next_hints()
	{
		LoadStage(1);
		Host.Tap("HintButton");
		Assert.True(GameManager.Instance.IsPausing());
		Assert.True(Get<Animator>("UICanvas").GetBool("ShowHintInStage"));
		Assert.Equal(new[] { true, false, false }, new[] { "Hint1", "Hint2", "Hint3" }.Select(h => Get<Button>(h).interactable));

		Host.Tap("Hint1");
		Assert.Contains("[UnityAds] video shown", Output);
		RunFade();
		Assert.Equal("Stage0-1", Application.loadedLevelName);
		Assert.Equal(new[] { false, true, true }, new[] { "Hint1", "Hint2", "Hint3" }.Select(h => Get<Button>(h).interactable));
		Assert.True(UIHintPanel.isHintUsed);

		Host.LoadScene("StageMenu");
		Host.Frame();
		Assert.True(HintManager.Instance.CanShowHint1());
		Assert.False(HintManager.Instance.CanShowHint2());
	}

	/// <summary>
	/// Loads the tutorial scene directly. After 0.6 s its text window and Step2 are up, Stop is
	/// greyed to a red of 0.41 and Forward has no trigger list.
	/// </summary>
	[Fact]
	public void Job15_tutorial_steps_grey_the_buttons_wait_and_remember_the_end()
	{
		Host.LoadScene("Stage0-0");
		Host.RunFrames(30);
		Assert.True(Obj("TextWindow").activeSelf);
		Assert.NotNull(Obj("Step2"));
		Assert.Equal(0.41f, Get<Image>("StopButton").color.r, 2);
		Assert.Null(Get<EventTrigger>("ForwardButton").delegates);

		Host.PointerDown(Obj("ReverseButton"));
		Host.RunFrames(3);
		Assert.Equal(TimelineManager.TimeStatus.REVERSE, TimelineManager.Instance.GetStatus());
		// Reverse works while pressed and ends on release, while holding Stop for 3 frames changes
		// nothing and the tutorial flag stays 0.
		Host.PointerUp();
		Host.Frame();
		Assert.Equal(TimelineManager.TimeStatus.NORMAL, TimelineManager.Instance.GetStatus());
		Host.Hold("StopButton", 3);
		Assert.Equal(TimelineManager.TimeStatus.NORMAL, TimelineManager.Instance.GetStatus());
		Assert.Equal(0, PlayerDataUtil.GetTutorialFlag());

		// 130 more frames finish the tutorial: the window goes, Stop returns to full colour,
		// Forward gets its triggers and flag 1 is saved.
		Host.RunFrames(130);
		Assert.Null(Obj("TextWindow"));
		Assert.Equal(1f, Get<Image>("StopButton").color.r);
		Assert.NotNull(Get<EventTrigger>("ForwardButton").delegates);
		Assert.Equal(1, PlayerDataUtil.GetTutorialFlag());
	}

	[Fact]
	public void Job16_texts_follow_the_system_language_and_russian_gets_the_small_font()
	{
		Application.systemLanguage = SystemLanguage.Japanese;
		LoadStage(1);
		Host.Frame();
		Assert.Equal("ヒント", Get<Text>("Hint.Title").text);
		Host.LoadScene("Title");
		Host.Frame();
		Assert.Equal("タップしてスタート", Obj("TapToStartButton").transform.Find("Text").GetComponent<Text>().text);

		// Restart clears the static fields, including UIHintPanelText's languageMgr, before the
		// language changes.
		Restart();
		Application.systemLanguage = SystemLanguage.Russian;
		LoadStage(1);
		Host.Frame();
		Assert.Equal("ПОДСКАЗКИ", Get<Text>("Hint.Title").text);
		// Russian sets the hint title to size 8, while a hint text keeps the Text default of 14.
		Assert.Equal(8, Get<Text>("Hint.Title").fontSize);
		Assert.Equal(14, Get<Text>("Hint.Hint1").fontSize);
	}

	/// <summary>
	/// At 1024x768 the background camera's rect starts at y 0.125. The main camera starts at the
	/// left limit, which is half its width (orthographicSize 5 times aspect) to the right of x =
	/// -6.
	/// </summary>
	[Fact]
	public void Job17_the_stage_camera_follows_the_player_inside_the_limits_and_glides_to_rest_after_a_drag()
	{
		Screen.SetResolution(1024, 768, false);
		LoadStage(1);
		Transform cam = Obj("Main Camera").transform;
		Camera bg = Get<Camera>("BGCamera");
		Assert.Equal(0.125f, bg.rect.y, 3);
		float minX = -6f + 5f * bg.aspect;
		Assert.Equal(minX, cam.position.x, 2);

		Host.RunFrames(400);
		Transform player = Obj("Player").transform;
		// After 400 frames the camera trails the player by at most 2.5 and leads it by at most
		// 0.1. BGCamera copies its x a frame later, and Mountain sits between 1/19 and 1/15 of the
		// camera's x, on the opposite side.
		Assert.InRange(cam.position.x, player.position.x - 2.5f, player.position.x + 0.1f);
		Host.Frame();
		Assert.Equal(cam.position.x, Obj("BGCamera").transform.position.x, 3);
		Assert.InRange(Obj("Mountain").transform.position.x, -cam.position.x / 15f, -cam.position.x / 19f);
		player.position += new Vector3(0.5f, 0f, 0f);
		Host.RunFrames(100);
		Assert.True(cam.position.x > player.position.x + 1f);

		Vector3 from = new Vector3(512, 384, 0);
		float before = cam.position.x;
		// Dragging 100 px to the left over 5 frames moves the camera about 1 to the right. It
		// keeps gliding after release until its Rigidbody2D velocity is nearly zero.
		Host.Drag(Obj("CameraDrag"), from, from - new Vector3(100, 0, 0), 5);
		Assert.InRange(cam.position.x, before + 0.9f, before + 1.1f);
		float released = cam.position.x;
		Host.RunFrames(10);
		Assert.True(cam.position.x > released);
		Host.RunFrames(200);
		Assert.True(Get<Rigidbody2D>("Main Camera").velocity.magnitude < 0.01f);
		Assert.InRange(cam.position.x, player.position.x - 2.5f, player.position.x + 3.1f);
		Assert.Equal(Obj("BannerSpace").transform.position.y - 4.5f, Obj("banner").transform.position.y, 3);

		// A slow 300 px drag over 150 frames leaves a release velocity of about 1.
		Host.Drag(Obj("CameraDrag"), from, from - new Vector3(300, 0, 0), 150);
		Assert.InRange(Get<Rigidbody2D>("Main Camera").velocity.x, 0.9f, 1.1f);

		// A StageCamera in an empty scene must run two frames without any message throwing.
		Host.LoadScene("Empty");
		Scenes.MainCamera(typeof(StageCamera));
		Host.RunFrames(2);
		Assert.Empty(Host.Errors);
	}

	/// <summary>
	/// After 10 frames DamageBlock is tinted full red with green between 0.3 and 0.7, and
	/// GameOverText is nearly opaque. HintSign starts at alpha 0.3 and is above 0.9 after 100
	/// frames.
	/// </summary>
	[Fact]
	public void Job18_small_effects_tint_fade_and_turn()
	{
		LoadStage(1);
		Host.RunFrames(10);
		Color tint = Get<SpriteRenderer>("DamageBlock").material.color;
		Assert.True(tint.r == 1f && tint.g > 0.3f && tint.g < 0.7f);
		Assert.InRange(Get<Text>("GameOverText").color.a, 0.85f, 0.95f);
		float far = Get<SpriteRenderer>("HintSign").color.a;
		Host.RunFrames(90);
		Assert.Equal(0.3f, far, 3);
		Assert.True(Get<SpriteRenderer>("HintSign").color.a > 0.9f);

		Transform wheel = Obj("Wheel").transform;
		Vector3 center = Camera.main.WorldToScreenPoint(wheel.position);
		Host.Drag(null, center + new Vector3(100, 0, 0), center + new Vector3(0, 100, 0), 5);
		// For a rotation about z alone, 2 times atan2(z, w) is the angle, converted here to
		// degrees. Dragging from 100 px right of the wheel's centre to 100 px above it is a
		// quarter turn, so about 90.
		Assert.InRange(2f * Mathf.Atan2(wheel.rotation.z, wheel.rotation.w) * Mathf.Rad2Deg, 80f, 95f);

		bool overlayTapped = false;
		// An overlay canvas with its own raycaster gets a second TurnButton. The tap must still
		// reach the stage's button, which flips the player, and not the overlay's handler.
		GameObject overlay = new GameObject("Overlay", typeof(Canvas), typeof(GraphicRaycaster));
		Scenes.ButtonObj("TurnButton", overlay.transform, () => overlayTapped = true);
		Host.Tap("TurnButton");
		Host.RunFrames(3);
		Assert.False(overlayTapped);
		Assert.True(Obj("Player").transform.localScale.x < 0f);

		GameObject parent = new GameObject("Key");
		parent.transform.localScale = new Vector3(-1, 1, 1);
		GameObject effect = Scenes.Obj("KeyEffect", parent.transform, typeof(Animator), typeof(AudioSource), typeof(GetKeyEffect));
		effect.GetComponent<GetKeyEffect>().OnGetKey();
		Assert.True(effect.GetComponent<Animator>().GetBool("OnKeyGet") && effect.GetComponent<AudioSource>().isPlaying);
		// The parent's x scale is -1, so a local x scale of -1 gives the effect a world x scale of
		// +1.
		Assert.Equal(-1f, effect.transform.localScale.x);
	}
}
