/*
 * These xUnit tests launch the example scene with Host.Build and drive it with Host.Press lines.
 * They assert on the text that Host.Show returns and on what the stubs print. xUnit builds a new
 * instance for each test, so each test has its own temporary folder and output capture. Launch may
 * run several times in one test. Every launch reads the same folder, so progress the game saved in
 * one launch appears in the next.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's scene through GameMgr's handlers, on a data folder of its own.
public class GameTests {
	string dir = Directory.CreateTempSubdirectory().FullName;
	StringWriter printed = new StringWriter();
	GameMgr mgr;

	public GameTests() {
		// Analytics events, shares, opened links and scene loads all land here. Assertions search
		// the whole text, not just the last line.
		Console.SetOut(printed);
	}

	// A new launch, with the progress given saved before it; what its first frame shows.
	string Launch(params (string key, int value)[] saved) {
		return Launch(null, saved);
	}
	string Launch(Action<GameMgr> setup, params (string key, int value)[] saved) {
		// Setting the folder drops the PlayerPrefs cache. The previous launch's file is read
		// again, and the given keys are written over it before the game is built.
		Application.persistentDataPath = dir;
		foreach ((string key, int value) in saved) {
			PlayerPrefs.SetInt(key, value);
		}
		PlayerPrefs.Save();
		mgr = Host.Build(dir);
		setup?.Invoke(mgr);
		// One frame runs Start on every behaviour, so the returned line shows the scene after the
		// game's setup.
		return Play("wait 1");
	}

	/// <summary>
	/// With no lines, this returns null. Otherwise only the last line's screen is returned.
	/// </summary>
	string Play(params string[] lines) {
		string shown = null;
		foreach (string line in lines) {
			shown = Host.Press(mgr, line);
		}
		return shown;
	}

	// The jump, each trick held for its frames in turn (720° and 540° a second), then time to land and count.
	string Run(int right, int left = 0) {
		// The two frames after the release let the player leave READY before any trick is pressed.
		Play("game_ready", "player_jump_down", "wait 30", "player_jump_up", "wait 2");
		if (right > 0) {
			Play("player_right_down", "wait " + right, "player_right_up");
		}
		if (left > 0) {
			Play("player_left_down", "wait " + left, "player_left_up");
		}
		return Play("wait 250");
	}

	[Fact]
	public void Launch_shows_the_saved_progress_at_the_furthest_unlocked_spawn() {
		string shown = Launch(("credit", 7), ("best", 42), ("level0_spawn", 2), ("right", 2));
		// Saved spawn 2 is the spawn whose order is 2. In Host's layout that is child spawn1, at x
		// = 8 × 1 = 8. The level text reads order + 1 = 3 of 4.
		Assert.StartsWith("READY at (8.0, 0.0, 0.0)", shown);
		Assert.Contains("StartScreen", shown);
		Assert.Contains("rightImg=trick2", shown);
		Assert.Contains("coinsTxt=\"7\" bestTxt=\"42\" currentLevelTxt=\"3\" maxLevelTxt=\" / 4\"", shown);
		Assert.Contains(Engine.scene, g => g.activeInHierarchy && g.GetComponent<SkinnedMeshRenderer>()?.sharedMesh?.name == "gymnast");
		Assert.Contains("HandleRewardBasedVideoLoaded", printed.ToString());
		// Host builds only levels 0 and 1, so a saved level 2 gives no player and shows the
		// finished panel.
		Assert.Matches("^no player .* FinishedPnl", Launch(("level", 2)));
	}

	[Fact]
	public void Spawn_buttons_pick_among_the_unlocked_spawns() {
		string shown = Launch(("level0_spawn", 1));
		Assert.Contains("currentLevelTxt=\"2\"", shown);
		Assert.Contains("prevSpawnBtn", shown);
		// At the furthest unlocked spawn the next button is hidden, so Press refuses the handler
		// instead of calling it.
		Assert.Equal("nextSpawnBtn is not shown", Play("spawn_next"));
		shown = Play("spawn_prev");
		Assert.Contains("currentLevelTxt=\"1\"", shown);
		Assert.Contains("nextSpawnBtn", shown);
		Assert.DoesNotContain("prevSpawnBtn", shown);
		Assert.Contains("currentLevelTxt=\"2\"", Play("spawn_next"));
	}

	[Fact]
	public void Start_choices_change_their_images_and_the_player_at_the_spawn() {
		Launch();
		Assert.Contains("rightImg=trick2 leftImg=trick1", Play("change_right"));
		Assert.Contains("rightImg=trick2 leftImg=trick0", Play("change_left"));
		string shown = Play("change_position", "change_clock");
		Assert.Contains("clockImg=clock1 positionImg=position1", shown);
		Assert.Contains("cw=-1 anim=0 inverse=True", shown);
	}

	[Fact]
	public void Ready_on_the_first_spawn_guides_the_jump_and_the_trick_and_saves_the_choices() {
		Launch();
		string shown = Play("change_right", "game_ready");
		Assert.Contains("GameScreen", shown);
		Assert.Contains("TutoPanel1", shown);
		Assert.DoesNotContain("TutoPanel1", Play("player_jump_down"));
		Assert.Contains("TutoPanel2", Play("wait 55"));
		shown = Play("player_jump_up", "wait 2", "player_right_down");
		Assert.StartsWith("JUMP", shown);
		Assert.DoesNotContain("TutoPanel2", shown);
		// A fresh launch still shows trick2, so the choice made before game_ready was saved.
		Assert.Contains("rightImg=trick2", Launch());
	}

	[Fact]
	public void A_landed_run_shows_the_win_screen_and_counts_the_flip() {
		Launch(("level0_spawn", 1));
		string shown = Run(25);
		Assert.StartsWith("LANDED", shown);
		Assert.Contains("WinScreen", shown);
		Assert.Contains("flipTxt=\"1\" comboTxt=\"x1\" landingTxt=\"5\"", shown);
		// The backreference \1 requires the best text to equal the score text.
		Assert.Matches("scoreTxt=\"(\\d+)\" totalTxt=\"6\" coinsTxt=\"6\" bestTxt=\"\\1\" newbestTxt", shown);
		Assert.Matches("coinsTxt=\"6\" bestTxt=\"6\\d\"", Launch());
	}

	[Fact]
	public void Landing_points_follow_the_tilt_and_two_turned_tricks_make_a_combo() {
		Launch(("level0_spawn", 1));
		Assert.Contains("landingTxt=\"2\"", Run(24));
		// This launch reuses the saved progress, so spawn 1 is still unlocked without passing it
		// again.
		Launch();
		Assert.Contains("landingTxt=\"1\"", Run(23));
		Launch();
		Assert.Contains("flipTxt=\"2\" comboTxt=\"x3\" landingTxt=\"3\"", Run(25, 34));
		Launch();
		string shown = Run(21);
		Assert.StartsWith("OUT", shown);
		Assert.Contains("OverScreen", shown);
	}

	[Fact]
	public void Going_on_unlocks_the_next_spawn_then_the_next_level_then_finishes() {
		Launch(("level0_spawn", 2));
		Run(25);
		// Winning on the spawn with order 2 unlocks order 3, whose text is 4.
		Assert.Contains("currentLevelTxt=\"4\"", Play("win_next"));
		Assert.Contains("currentLevelTxt=\"4\"", Launch());
		Run(25);
		Play("win_next");
		// Going on past level 0's last spawn loads the Menu scene.
		Assert.Contains("scene Menu", printed.ToString());
		// Order 3 is level 1's last spawn. Level 1 is Host's last level, so going on from there
		// shows the finished panel.
		Launch(("level1_spawn", 3));
		Assert.Contains("level_start level_name=1", printed.ToString());
		Run(25);
		Assert.Contains("FinishedPnl", Play("win_next"));
	}

	[Fact]
	public void A_crash_shows_game_over_and_start_over_goes_back_to_the_first_spawn_alone() {
		Launch(("level0_spawn", 2));
		string shown = Run(12);
		Assert.StartsWith("OUT", shown);
		Assert.Contains("OverScreen", shown);
		shown = Play("continue_over");
		Assert.Contains("StartScreen", shown);
		Assert.Contains("currentLevelTxt=\"3\"", shown);
		Assert.DoesNotContain("nextSpawnBtn", shown);
		Run(12);
		shown = Play("start_over");
		// Starting over returns to the spawn with order 0, which is Host's child spawn3 ((3 + 1) %
		// 4 = 0) at x = 8 × 3 = 24.
		Assert.StartsWith("READY at (24.0, 0.0, 0.0)", shown);
		Assert.Contains("StartScreen", shown);
		Assert.DoesNotContain("OverScreen", shown);
		// GetComponentsInChildren includes inactive spawns here, so this checks that exactly one
		// spawn stays active and that it is the first.
		Assert.Equal(0, Assert.Single(mgr.LevelObj.GetComponentsInChildren<Spawn>(), s => s.gameObject.activeSelf).order);
	}

	[Fact]
	public void Pause_stops_the_run_until_resumed() {
		Launch(("level0_spawn", 1));
		Play("game_ready", "player_jump_down", "wait 30", "player_jump_up", "wait 5");
		string paused = Play("game_pause");
		Assert.Contains("PauseScreen", paused);
		Assert.DoesNotContain("GameScreen", paused);
		// While paused, 30 frames change nothing that is shown.
		Assert.Equal(paused, Play("wait 30"));
		string resumed = Play("game_resume", "wait 5");
		Assert.Contains("GameScreen", resumed);
		// Only the player part before the first '|' is compared, to show that the run moved again
		// after resuming.
		Assert.NotEqual(paused.Split('|')[0], resumed.Split('|')[0]);
	}

	[Fact]
	public void A_win_offers_the_video_that_adds_the_coins_again_unless_it_failed_to_load() {
		Launch(("level0_spawn", 1));
		Assert.Contains("DoubleAds", Run(25));
		Assert.DoesNotContain("DoubleAds", Play("win_double"));
		Assert.Contains("coinsTxt=\"12\"", Launch());
		Play("ShowInter");
		Assert.Contains("HandleAdOpened event received", printed.ToString());
		// An empty unit id makes the ad stub fail to load, so no double offer appears.
		Launch(m => m.ios_video_unit = m.android_video_unit = "");
		Assert.DoesNotContain("DoubleAds", Run(25));
	}

	[Fact]
	public void The_gif_of_a_run_is_saved_then_shared() {
		Launch(("level0_spawn", 1));
		string shown = Play("toggle_gif");
		Assert.Contains("onoff", shown);
		Assert.DoesNotContain("Panel0", shown);
		// A second toggle turns the gif option back on.
		Assert.Contains("Panel0 Panel1", Play("toggle_gif"));
		Run(25);
		Assert.Contains("Panel0 Panel2 Panel3 MaskOverlay", Play("open_gif"));
		string gif = Assert.Single(Directory.GetFiles(dir, "*.gif"));
		Assert.EndsWith("Panel0 Panel2", Play("wait 1"));
		Play("open_gif");
		Assert.Contains(" " + gif, printed.ToString().Split('\n').Last(l => l.StartsWith("share ")));
	}

	[Fact]
	public void A_screenshot_is_shared_once_its_file_is_there() {
		Launch();
		// The share button stays off until the screenshot's file exists, and after 20 frames it is
		// on again.
		Assert.Contains("ShareBtn(off)", Play("open_screen"));
		Assert.DoesNotContain("ShareBtn(off)", Play("wait 20"));
		string png = Assert.Single(Directory.GetFiles(dir, "*.png"));
		Assert.Contains(" " + png, printed.ToString().Split('\n').Last(l => l.StartsWith("share ")));
	}

	[Fact]
	public void The_leaderboard_gets_the_best_score() {
		Launch(("best", 42));
		Play("open_leaderboard");
		Assert.Contains("leaderboard LEADERBOARD_ID: best 42", printed.ToString());
	}

	[Fact]
	public void Links_open_their_addresses() {
		Launch();
		Play("open_rate", "open_fb", "open_tw", "open_google");
		string[] opened = printed.ToString().Split('\n').Where(l => l.StartsWith("open ")).ToArray();
		Assert.Equal(new[] { "open https://example.com/rate", "open https://example.com/fb", "open https://example.com/tw" }, opened.Take(3));
		// The fourth address comes from open_google, which is not one of Host's three links.
		Assert.Equal(4, opened.Length);
	}

	[Fact]
	public void Character_select_loads_the_menu_at_normal_speed() {
		Launch();
		Play("game_pause", "char_select");
		Assert.Contains("scene Menu", printed.ToString());
		Assert.Equal(1.2f, Time.timeScale);
	}
}
