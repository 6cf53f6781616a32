// The rules the jobs rest on, related cases grouped.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Beltelio.ObteBex.TimeAdventure;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StageRules : GameTest
{
	/// <summary>
	/// Builds the stage list from a CSV in a throwaway folder. Rows "2,B" (too few columns) and
	/// "x,C" (non-numeric id) are dropped, leaving stages 1, 3 and 4, so "after" means the next
	/// kept row, not the next number.
	/// </summary>
	[Fact]
	public void The_list_skips_broken_rows_and_opens_each_stage_after_a_cleared_one()
	{
		// Kept so the finally block can point Resources.Folder back, and later tests read their
		// usual data.
		string folder = Resources.Folder;
		Resources.Folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		try
		{
			Directory.CreateDirectory(Path.Combine(Resources.Folder, "CSV"));
			// The header gives the order StageID, SceneName, Star3 time, Star2 time, the same
			// order the StageData constructor takes further down.
			File.WriteAllText(Path.Combine(Resources.Folder, "CSV", "stage_list.csv"), "StageID,SceneName,Star3,Star2\n1,A,60,30\n2,B\nx,C,60,30\n3,D,60,30\n4,E,60,30\n");
			// Saved before StageManager.Instance is read on the next line, so the opened flags
			// checked below see stage 1 as cleared.
			PlayerDataUtil.SetStageClearTime(1, 40f);
			StageManager stages = StageManager.Instance;
			Assert.Equal(3, stages.GetStageCount());
			Assert.Null(stages.GetStageDataFromStageNumber(2));
			// Stage 3 is the row after cleared stage 1, so it opens even though stage 2 is
			// missing.
			Assert.True(stages.GetStageDataFromStageNumber(3).opened);
			// Stage 4 follows stage 3, which has no clear time, so it stays closed.
			Assert.False(stages.GetStageDataFromStageNumber(4).opened);
			Assert.Equal(3, stages.GetOpenedStage());
			Assert.Equal(3, stages.GetStageFromSceneName("D"));
			// A scene name with no row gives 0 rather than a stage number.
			Assert.Equal(0, stages.GetStageFromSceneName("Z"));
		}
		finally
		{
			Resources.Folder = folder;
		}
	}

	/// <summary>
	/// Higher clear times count as better: 50 is stored and a later 40 is refused. A stage that is
	/// not open stores nothing.
	/// </summary>
	[Fact]
	public void Only_a_better_time_on_an_open_stage_is_kept()
	{
		Host.LoadScene("Title");
		StageManager stages = StageManager.Instance;
		stages.SetStage(1);
		// The first clear of stage 1 returns true, raises the new-stage flag and hands stage 2 to
		// the fade manager as the next selection.
		Assert.True(stages.UpdateCurrentStageClearTime(50f));
		// 40 is lower than the stored 50, so it is refused and the record stays 50.
		Assert.False(stages.UpdateCurrentStageClearTime(40f));
		Assert.Equal(50f, PlayerDataUtil.GetStageClearTime(1));
		Assert.True(UIStageSelectWindow.newStageOpened);
		Assert.Equal(2, FadeManager.Instance.GetAndResetSelectedStage());

		// Only stage 1 is cleared, so stage 3 is closed and even 90 is refused, leaving its time
		// at 0.
		stages.SetStage(3);
		Assert.False(stages.UpdateCurrentStageClearTime(90f));
		Assert.Equal(0f, PlayerDataUtil.GetStageClearTime(3));
	}

	/// <summary>
	/// With Star3 at 60 and Star2 at 30, zero earns no star, any positive time earns one, 30 or
	/// more earns two and 60 or more earns three. For example, 29.99 is below 30 and gets one.
	/// </summary>
	[Theory]
	[InlineData(0f, 0)]
	[InlineData(0.01f, 1)]
	[InlineData(29.99f, 1)]
	[InlineData(30f, 2)]
	[InlineData(59.99f, 2)]
	[InlineData(60f, 3)]
	public void Stars_count_the_star_times_the_clear_time_reaches(float clearTime, int stars)
	{
		StageData data = new StageData(1, "Stage0-1", 60, 30);
		data.clearTime = clearTime;
		Assert.Equal(stars, data.GetStarCount());
	}

	[Fact]
	public void A_new_stage_notice_shows_once_on_the_menu()
	{
		// Set as if a clear had just opened a stage.
		UIStageSelectWindow.newStageOpened = true;
		Host.LoadScene("StageMenu");
		Assert.True(Obj("NewStageInfo").activeSelf);
		// The second load finds no NewStageInfo, so the flag raised above is spent by the first
		// showing.
		Host.LoadScene("StageMenu");
		Assert.Null(Obj("NewStageInfo"));
	}
}

public class TimelineRules : GameTest
{
	/// <summary>
	/// Puts Rigidbody2D ahead of the extra component types and starts the body moving at the given
	/// velocity.
	/// </summary>
	GameObject Body(string name, Vector2 velocity, params System.Type[] types)
	{
		GameObject go = Scenes.Obj(name, null, new System.Type[] { typeof(Rigidbody2D) }.Concat(types).ToArray());
		go.GetComponent<Rigidbody2D>().velocity = velocity;
		return go;
	}

	[Fact]
	public void Setting_the_same_status_again_goes_back_to_normal_and_only_forward_scales_time()
	{
		TimelineManager time = TimelineManager.Instance;
		// FORWARD doubles Time.timeScale, and setting it a second time toggles back to normal at
		// 1.
		time.SetStatus(TimelineManager.TimeStatus.FORWARD);
		Assert.Equal(2f, Time.timeScale);
		time.SetStatus(TimelineManager.TimeStatus.FORWARD);
		Assert.True(time.IsStatusNormal());
		Assert.Equal(1f, Time.timeScale);
		// REVERSE changes the status without touching the time scale.
		time.SetStatus(TimelineManager.TimeStatus.REVERSE);
		Assert.Equal(1f, Time.timeScale);
		time.SetStatusNormal();
		Assert.True(time.IsStatusNormal());
	}

	[Fact]
	public void A_block_replays_its_course_backwards_and_freezes_while_stopped()
	{
		Host.LoadScene("Empty");
		Transform block = Body("Block", new Vector2(1, 0), typeof(TimelineBlock)).transform;
		// At velocity 1 the block moves 0.02 per frame, so 11 frames reach 0.22.
		Host.RunFrames(11);
		Assert.Equal(0.22f, block.position.x, 3);
		TimelineManager.Instance.SetStatus(TimelineManager.TimeStatus.REVERSE);
		// Five reverse frames replay five recorded steps backwards: 0.22 − 5 × 0.02 = 0.12.
		Host.RunFrames(5);
		Assert.Equal(0.12f, block.position.x, 3);
		// While stopped, the block neither replays nor moves.
		TimelineManager.Instance.SetStatus(TimelineManager.TimeStatus.STOP);
		Host.RunFrames(5);
		Assert.Equal(0.12f, block.position.x, 3);
		TimelineManager.Instance.SetStatusNormal();
		Host.RunFrames(5);
		// Back in normal time it moves forward again from 0.12.
		Assert.True(block.position.x > 0.15f);
	}

	[Fact]
	public void A_cannon_ball_shows_a_repeated_pose_as_often_as_it_was_recorded()
	{
		Host.LoadScene("Empty");
		CannonBall ball = Body("Ball", Vector2.zero, typeof(CircleCollider2D), typeof(CannonBall)).GetComponent<CannonBall>();
		// Reads the private recorded list by name so its entries can be checked directly.
		List<TimelineData> timeline = Field<List<TimelineData>>(ball, "timelineList");
		Host.RunFrames(3);
		ball.Shoot(new Vector2(1, 0));
		Host.RunFrames(2);
		// The three frames at rest fold into one entry with count 3, and the frames after Shoot
		// add an entry with count 0.
		Assert.Equal(new[] { 3, 0 }, timeline.Select(d => d.count));

		TimelineManager.Instance.SetStatus(TimelineManager.TimeStatus.REVERSE);
		Host.RunFrames(4);
		// After four reverse frames the shot entry is gone but the repeated resting entry remains.
		// One more frame empties the list, with the ball back at x 0.
		Assert.Single(timeline);
		Host.RunFrames(1);
		Assert.Empty(timeline);
		Assert.Equal(0f, ball.transform.position.x, 3);

		TimelineManager.Instance.SetStatusNormal();
		Host.RunFrames(2);
		// Resuming normal time gives the ball back the velocity it was shot with.
		Assert.Equal(new Vector2(1, 0), ball.GetComponent<Rigidbody2D>().velocity);
	}

	[Fact]
	public void A_slime_rewinds_its_walking_direction_and_a_mushroom_grows_only_in_fast_forward()
	{
		// In these tests Z reverses and C fast-forwards, as the pitch and growth checks below
		// show.
		LoadStage(1);
		AutoWalk slime = Get<AutoWalk>("PinkSlime");
		Host.RunFrames(10);
		slime.Flip();
		Host.RunFrames(10);
		// Flip turns the slime's negative starting speed positive and mirrors its scale.
		Assert.True(slime.speed > 0f && slime.transform.localScale.x < 0f);
		Key(KeyCode.Z, 15);
		// Fifteen reverse frames rewind past the flip made ten frames earlier, so speed and facing
		// return to their values before it.
		Assert.True(slime.speed < 0f && slime.transform.localScale.x > 0f);

		Transform top = Obj("Mushroom").transform.Find("Top");
		float rest = top.localPosition.y;
		Host.RunFrames(10);
		// Ten normal frames leave the mushroom top where it rested.
		Assert.Equal(rest, top.localPosition.y, 3);
		Key(KeyCode.C, 20);
		float grown = top.localPosition.y;
		Assert.True(grown > rest);
		Key(KeyCode.Z, 5);
		// Reverse brings it back down from its grown height.
		Assert.True(top.localPosition.y < grown);
	}

	[Fact]
	public void A_falling_block_waits_for_the_player_and_a_gimmick_moves_only_in_fast_forward_and_reverse()
	{
		LoadStage(1);
		Transform block = Obj("FallingBlock").transform;
		AnimationState turn = Get<Animation>("Gimmick").Cast<AnimationState>().Single();
		Host.RunFrames(50);
		// After 50 frames the block still rests at y 4 and the gimmick animation has not advanced
		// in normal time. By frame 100 the block has started to fall.
		Assert.Equal(4f, block.position.y, 3);
		Assert.Equal(0f, turn.time);
		Host.RunFrames(50);
		Assert.True(block.position.y < 4f);

		Key(KeyCode.C, 10);
		// Ten frames of 0.02 under time scale 2 give 0.4, inside this range, and five reverse
		// frames at that same rate bring it back to 0.2.
		Assert.InRange(turn.time, 0.38f, 0.46f);
		Key(KeyCode.Z, 5);
		Assert.InRange(turn.time, 0.15f, 0.25f);
	}

	[Fact]
	public void Each_area_has_its_bgm_and_looping_sounds_follow_the_status_until_removed()
	{
		Host.LoadScene("Empty");
		// A sound manager in a scene with no stage objects must run a frame without logging
		// errors.
		new GameObject("SoundManager", typeof(TimelineSoundManager));
		Host.Frame();
		Assert.Empty(Host.Errors);

		LoadStage(13);
		TimelineSoundManager sound = TimelineSoundManager.Instance;
		AudioSource motor = Scenes.Obj("Motor", null, typeof(AudioSource)).GetComponent<AudioSource>();
		motor.clip = Scenes.Sound("motor");
		// Adding a looping sound starts it and sets it to loop.
		sound.AddLoopingSE(motor);
		Assert.True(motor.isPlaying && motor.loop);
		// Stage 13 plays the area2 background music.
		Assert.True(Get<AudioSource>("area2").isPlaying);
		Key(KeyCode.Z, 3);
		Host.Frame();
		// After Z is released, one more frame returns the pitch to 1.
		Assert.Equal(1f, motor.pitch);
		Host.SetKey(KeyCode.Z, true);
		Host.RunFrames(3);
		// While Z is held, the looping sound plays backwards at pitch −1.
		Assert.Equal(-1f, motor.pitch);
		Host.SetKey(KeyCode.Z, false);
		sound.RemoveLoopingSE(motor);
		// Removing the sound stops it.
		Assert.False(motor.isPlaying);
	}
}

public class RunRules : GameTest
{
	/// <summary>
	/// Pause (Escape) must not undo state set before it. The slime disabled by hand stays disabled,
	/// and the falling block, already kinematic, stays kinematic.
	/// </summary>
	[Fact]
	public void A_resume_gives_back_only_what_the_pause_took()
	{
		LoadStage(1);
		Host.RunFrames(5);
		AutoWalk slime = Get<AutoWalk>("PinkSlime");
		slime.enabled = false;
		Rigidbody2D player = Get<Rigidbody2D>("Player"), block = Get<Rigidbody2D>("Block"), falling = Get<Rigidbody2D>("FallingBlock");
		block.angularVelocity = 5f;
		Assert.True(falling.isKinematic && !player.isKinematic);
		Key(KeyCode.Escape, 1);
		Assert.False(Get<PlayerAutoWalk>("Player").enabled || Get<Animator>("Player").enabled);
		// Pausing makes the player kinematic and zeroes the block's spin.
		Assert.True(player.isKinematic && block.angularVelocity == 0f);

		Key(KeyCode.Escape, 1);
		Assert.True(Get<PlayerAutoWalk>("Player").enabled && Get<Animator>("Player").enabled);
		Assert.False(slime.enabled || player.isKinematic);
		Assert.True(falling.isKinematic);
		// Resume puts back the spin of 5 that the pause removed.
		Assert.Equal(5f, block.angularVelocity);
	}

	[Fact]
	public void The_gauge_clamps_at_zero_pinches_once_and_the_player_dies_once()
	{
		LoadStage(1);
		UITimeGauge gauge = Get<UITimeGauge>("UICanvas");
		Animator anim = Get<Animator>("Player");
		Host.Frame();
		// Gauge arithmetic: +50 shows 120, and −101 leaves 19 and sets Pinched.
		gauge.IncreaseTime(50f);
		Assert.Equal(120f, gauge.GetCurrentTime());
		gauge.DecreaseTime(101f);
		Assert.True(anim.GetBool("Pinched"));
		// Pinched is cleared by hand. Then 19 + 30 − 20 = 29 does not set it again, so it fires
		// once.
		anim.SetBool("Pinched", false);
		gauge.IncreaseTime(30f);
		gauge.DecreaseTime(20f);
		Assert.False(anim.GetBool("Pinched"));

		gauge.DecreaseTime(50f);
		// 29 − 50 stops at 0 rather than going negative, and the further −1 stays at 0.
		gauge.DecreaseTime(1f);
		Assert.Equal(0f, gauge.GetCurrentTime());
		// Exactly one banner line shows the death ran once, although the gauge was hit at zero
		// twice.
		Assert.Single(Output.Split('\n'), l => l.Contains("[AdMob] banner loaded"));
		Assert.True(GameManager.Instance.IsGameOvered());
	}

	[Fact]
	public void A_cleared_player_does_not_die_and_the_banner_hides_at_the_next_scene()
	{
		LoadStage(1);
		// A player marked cleared ignores Die, so there is no game over.
		Get<PlayerImuta>("Player").SetCleared();
		Get<PlayerImuta>("Player").Die(false);
		Assert.False(GameManager.Instance.IsGameOvered());

		LoadStage(1);
		// One frame drains 0.01 to zero, which ends the game and loads the banner.
		Get<UITimeGauge>("UICanvas").SetCurrentTime(0.01f);
		Host.Frame();
		Assert.Contains("[AdMob] banner loaded", Output);
		Host.Tap("GameOverRetry");
		RunFade();
		// Retry's fade hides the banner, and the new run starts without a game over.
		Assert.Contains("[AdMob] banner hidden", Output);
		Assert.False(GameManager.Instance.IsGameOvered());
	}

	[Fact]
	public void The_player_turns_when_stalled_waits_while_falling_and_slips_faster()
	{
		LoadStage(1);
		GameObject player = Obj("Player");
		PlayerAutoWalk walk = player.GetComponent<PlayerAutoWalk>();
		Rigidbody2D body = player.GetComponent<Rigidbody2D>();
		Host.RunFrames(10);
		// Kinematic freezes the player, and 25 stalled frames make it turn, so its speed goes
		// negative.
		body.isKinematic = true;
		Host.RunFrames(25);
		Assert.True(walk.speed < 0f);
		body.isKinematic = false;
		// Flipped back for the checks that follow.
		walk.Flip();

		player.transform.position = new Vector3(2, 5, 0);
		body.velocity = new Vector2(2, -2);
		Host.RunFrames(2);
		// High up and moving down, the player stops walking and loses its sideways speed.
		Assert.False(walk.walking);
		Assert.Equal(0f, body.velocity.x);
		player.transform.position = new Vector3(2, 0, 0);
		body.velocity = Vector2.zero;
		Host.RunFrames(2);
		// Back on the ground at rest, it walks again.
		Assert.True(walk.walking);

		// A SlipFloor block under the player's feet doubles walking speed from 2 to 4 and freezes
		// the animator.
		GameObject ice = Scenes.Obj("Ice", null, player.transform.position + new Vector3(0.5f, -0.9f, 0), typeof(BoxCollider2D));
		ice.tag = "SlipFloor";
		Host.RunFrames(2);
		Assert.Equal(4f, body.velocity.x);
		Assert.Equal(0f, player.GetComponent<Animator>().speed);
		// Once moved far away, the floor no longer counts and speed is back to 2.
		ice.transform.position = new Vector3(3, -9, 0);
		Host.RunFrames(2);
		Assert.Equal(2f, body.velocity.x);

		GameObject runner = Scenes.Obj("Runner", null, typeof(Rigidbody2D), typeof(UnitySampleAssets._2D.PlatformerCharacter2D), typeof(AutoRun));
		runner.GetComponent<AutoRun>().speed = 1.5f;
		TimelineManager.Instance.SetStatus(TimelineManager.TimeStatus.FORWARD);
		Host.RunFrames(2);
		// Under FORWARD the runner's speed of 1.5 becomes 0.75, that is 1.5 divided by the time
		// scale of 2.
		Assert.Equal(0.75f, runner.GetComponent<Rigidbody2D>().velocity.x);
		runner.GetComponent<AutoRun>().Flip();
		Host.Frame();
		// Flip reverses the velocity and mirrors the scale.
		Assert.Equal(-0.75f, runner.GetComponent<Rigidbody2D>().velocity.x);
		Assert.True(runner.transform.localScale.x < 0f);
	}
}

public class ResultRules : GameTest
{
	/// <summary>
	/// With the gauge at 45.5, the test waits 277 + 75 frames before reading the stars. The first
	/// lights within 55 more frames and the second within 80 after that, while the third (60) stays
	/// dark because 45.5 is under it.
	/// </summary>
	[Fact]
	public void Stars_pop_in_the_order_the_falling_gauge_crosses_their_times()
	{
		LoadStage(1);
		Host.RunFrames(5);
		Get<UITimeGauge>("UICanvas").SetCurrentTime(45.5f);
		Host.RunFrames(277 + 75);
		Image[] stars = new[] { "Star1", "Star2", "Star3" }.Select(Get<Image>).ToArray();
		Host.RunFrames(55);
		Assert.Equal(1f, stars[0].color.a);
		Assert.Equal(0f, stars[1].color.a);
		Host.RunFrames(80);
		Assert.Equal(new[] { 1f, 1f, 0f }, stars.Select(s => s.color.a));

		LoadStage(1);
		Host.RunFrames(5);
		Get<UITimeGauge>("UICanvas").SetCurrentTime(65.74f);
		// 65.74 passes all three times, so the stored record earns three stars and all three
		// light.
		Host.RunFrames(277 + 75 + 135);
		Assert.Equal(3, StageManager.Instance.GetStageDataFromStageNumber(1).GetStarCount());
		Assert.All(new[] { "Star1", "Star2", "Star3" }, s => Assert.Equal(1f, Get<Image>(s).color.a));
	}

	[Fact]
	public void A_two_finger_touch_skips_the_count_and_share_uses_the_recording_when_there_is_one()
	{
		LoadStage(1);
		Host.RunFrames(5);
		Get<UITimeGauge>("UICanvas").SetCurrentTime(45.5f);
		Host.RunFrames(277 + 75 + 10);
		// Ten frames into the count, Share is still off.
		Assert.False(Get<Button>("Share").interactable);
		// A two-finger touch for one frame skips ahead: Share turns on, and the stars and score
		// show their final values.
		Host.SetTouchCount(2);
		Host.Frame();
		Host.SetTouchCount(0);
		Assert.True(Get<Button>("Share").interactable);
		Assert.Equal(new[] { 1f, 1f, 0f }, new[] { "Star1", "Star2", "Star3" }.Select(s => Get<Image>(s).color.a));
		// The score shown equals StageData.GetScore of the saved clear time.
		Assert.Equal(StageData.GetScore(PlayerDataUtil.GetStageClearTime(1)).ToString(), Get<Text>("Score").text);
		Host.Tap("Share");
		// With a recording available, Share hands that recording over.
		Assert.Contains("[Recorder] sharing the recording", Output);

		// With the recorder field cleared, Share falls back to posting text with the stage number
		// and score.
		Get<UIButton>("UICanvas").Set("recorder", null);
		Host.Tap("Share");
		Assert.Contains("[Share] TIME ADVENTURE STAGE 1 CLEARED! SCORE:" + Get<Text>("Score").text, Output);
	}

	[Fact]
	public void Next_after_the_last_stage_before_the_ending_plays_the_ending_retry_restarts_and_stage_select_leaves()
	{
		// Clearing stages 1 to 32 opens stage 33, the stage this test plays.
		for (int stage = 1; stage <= 32; stage++) PlayerDataUtil.SetStageClearTime(stage, 10f);
		LoadStage(33);
		Host.RunFrames(480);
		Host.Tap("NextStage");
		RunFade();
		// Next from stage 33 goes to the Ending scene instead of another stage.
		Assert.Equal("Ending", Application.loadedLevelName);

		LoadStage(1);
		Host.RunFrames(480);
		Host.Tap("Retry");
		RunFade();
		Assert.Equal("Stage0-1", Application.loadedLevelName);
		// Retry reloads the same scene with the cleared flag reset.
		Assert.False(GameManager.Instance.IsStageCleared());
		Host.RunFrames(480);
		Host.Tap("StageSelect");
		RunFade();
		Assert.Equal("StageMenu", Application.loadedLevelName);
	}

	[Fact]
	public void The_first_hint_is_an_achievement_and_a_given_hint_3_turns_the_buttons_off()
	{
		LoadStage(1);
		// Sign-in happens before any hint is taken.
		GooglePlayGames.PlayGamesPlatform.Activate();
		Social.localUser.Authenticate(ok => { });
		Host.Tap("HintButton");
		Host.Tap("Hint1");
		RunFade();
		Host.Tap("HintButton");
		Host.Tap("Hint2");
		// The second hint comes with a video shown in zone V4VCZone1.
		Assert.Contains("[AdColony] video shown in zone V4VCZone1", Output);
		RunFade();
		// After that fade, all three hint buttons are turned off.
		Assert.Equal(new[] { false, false, false }, new[] { "Hint1", "Hint2", "Hint3" }.Select(h => Get<Button>(h).interactable));

		Host.Tap("HintButton");
		Host.Tap("HintReturn");
		// Leaving the hint window ends the pause.
		Assert.False(GameManager.Instance.IsPausing());
		Host.RunFrames(480);
		// The first-hint achievement is reported within 480 frames of play resuming.
		Assert.Contains("SAMPLE_ACHIEVEMENT_ID_CHECK_HINT_FIRST", Output);
	}
}

public class MenuRules : GameTest
{
	[Fact]
	public void Escape_closes_an_open_window_before_it_leaves_the_menu()
	{
		Host.LoadScene("StageMenu");
		Host.Tap("StageButton1");
		// With the stage window open, Escape closes it (WindowOut), and after the fade the menu
		// scene is still loaded.
		Key(KeyCode.Escape, 1);
		Assert.False(Get<UIStageSelectWindow>("StageSelectWindow").IsWindowActive());
		Assert.True(Get<Animator>("StageSelectWindow").GetBool("WindowOut"));
		RunFade();
		Assert.Equal("StageMenu", Application.loadedLevelName);
	}

	[Fact]
	public void The_menu_camera_stays_inside_the_ground_and_holds_still_while_a_window_is_open()
	{
		Host.LoadScene("StageMenu");
		Transform cam = Obj("Main Camera").transform;
		Host.Frame();
		// The camera starts at 3.7 and drifts right over the next 50 frames.
		Assert.Equal(-2f + 5f + 0.7f, cam.position.x, 3);
		Host.RunFrames(50);
		Assert.True(cam.position.x > -2f + 5f + 0.7f + 0.5f);
		Vector3 center = new Vector3(640, 360, 0);
		Host.Drag(Obj("MenuBackground"), center, center - new Vector3(100000, 0, 0), 5);
		Host.Frame();
		// A very long leftward drag carries the camera to its upper bound, 52 − 5 − 0.5 = 46.5.
		Assert.Equal(52f - 5f - 0.5f, cam.position.x, 3);

		Host.Tap("StageButton1");
		Vector3 held = cam.position;
		Host.Drag(Obj("MenuBackground"), center, center + new Vector3(300, 0, 0), 5);
		// With a window open, a rightward drag gives the camera no velocity and does not pull it
		// left.
		Assert.True(cam.GetComponent<Rigidbody2D>().velocity == Vector2.zero);
		Assert.True(cam.position.x >= held.x);
	}

	[Fact]
	public void The_LR_command_opens_every_stage_either_way_and_a_wrong_press_starts_it_over()
	{
		Host.LoadScene("StageMenu");
		Assert.False(Get<Button>("StageButton40").interactable);
		// These seven presses do not unlock. The five after them do, once the fade ends, and
		// StageButton40 becomes usable.
		foreach (string button in "L L L R R L R".Split(' ')) Host.Tap("Button" + button);
		Assert.False(UIStageSelectWindow.isUnlocked);
		foreach (string button in "L R L R L".Split(' ')) Host.Tap("Button" + button);
		RunFade();
		Assert.True(UIStageSelectWindow.isUnlocked);
		Assert.True(Get<Button>("StageButton40").interactable);
	}

	[Fact]
	public void The_achievements_button_signs_in_first_then_shows_them()
	{
		Host.LoadScene("StageMenu");
		Assert.False(Social.localUser.authenticated);
		// Tapping Achievements while signed out signs in first and then shows the achievements.
		Host.Tap("AchievementButton");
		Assert.True(Social.localUser.authenticated);
		Assert.Contains("[PlayGames] signed in", Output);
		Assert.Contains("[PlayGames] achievements", Output);
	}
}
