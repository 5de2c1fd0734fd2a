/*
 * Plays the game through Host.Run, the same command lines the host reads on standard input, then
 * checks the scene, Controller's fields and GUI.drawn from the last frame. Helpers bundle repeated
 * sequences: Shot holds the hit button and lets the shot run, Next sets Controller.next and runs
 * one frame, and ClearLevelThree wins level 3 at once. Engine.scene, Engine.log, PlayerPrefs,
 * Time.timeScale and Controller's statics outlive each test. A play command clears only the scene,
 * through Engine.Load, so tests that compare the log clear it first.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The tests share the engine's static scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the game through the host's commands, on the example's own scene.
public class ControllerTests {
	/// <summary>
	/// Calling Host.Run directly lets an exception fail the test, where Main would only print
	/// "error:".
	/// </summary>
	static void Run(params string[] lines) {
		foreach (string line in lines) Host.Run(line);
	}

	/// <summary>
	/// Find skips objects taken out by Engine.Asset, so only the instantiated copy matches; it is
	/// null once that copy is destroyed.
	/// </summary>
	static GameObject CueBall { get { return GameObject.Find("cue_ball(Clone)"); } }
	static Transform Cam { get { return Host.controller.transform; } }
	static GameObject Cue { get { return Host.controller.danda; } }

	/// <summary>
	/// GetField returns null for a missing field name, so GetValue would then throw a
	/// NullReferenceException.
	/// </summary>
	static int Shots { get { return (int)typeof(Controller).GetField("nos", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Host.controller); } }

	/// <summary>
	/// Holding for 0.4 s is 20 frames of 0.02 s on the hit button; the 0.5 s wait lets the cue's
	/// pull and push play out.
	/// </summary>
	static void Shot() { Run("hold 1216 736 0.4", "wait 0.5"); }

	/// <summary>
	/// "wait 0.02" is exactly one frame, because Round(0.02 / 0.02) = 1.
	/// </summary>
	static void Next() { Run("set next", "wait 0.02"); }

	// Level 3 won with its first shot.
	static void ClearLevelThree() {
		// The host's level3 layout holds ball_3 to ball_5, so potting all three after the Done tap
		// leaves the table empty for the next shot.
		Run("play 1 3", "tap 1170 60", "pot ball_3", "pot ball_4", "pot ball_5");
		Next();
	}

	/// <summary>
	/// Engine.Frame clears GUI.drawn first, so this sees only the last frame's draws.
	/// </summary>
	static bool Shown(string start) { return GUI.drawn.Any(d => d.StartsWith(start)); }

	/// <summary>
	/// The precision 2 compares each coordinate rounded to two decimals.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual) {
		Assert.Equal(expected.x, actual.x, 2);
		Assert.Equal(expected.y, actual.y, 2);
		Assert.Equal(expected.z, actual.z, 2);
	}

	[Fact]
	public void ArcadeStartRacksFifteenFrozenBallsAndWaitsForThePlacement() {
		Engine.log.Clear();
		Run("play 0 1");
		// Host.Build racks rows of 1 to 5 balls, 15 in all.
		Assert.Equal(15, GameObject.Find("all_balls(Clone)").transform.childCount);
		for (int i = 1; i <= 15; i++)
			Assert.Equal(RigidbodyConstraints.FreezeAll, GameObject.Find("ball_" + i).rigidbody.constraints);
		Assert.Equal(7, Shots);
		Near(new Vector3(15, 270, 0), Cam.eulerAngles);
		// The camera sits 25 along x and 10 above the cue ball.
		Near(CueBall.transform.position + new Vector3(25, 10, 0), Cam.position);
		Assert.False(Cue.activeSelf);
		Assert.True(Shown("label \"Place The CueBall...\""));
		Assert.Contains("AdsManager.HideBanner", Engine.log);
	}

	[Fact]
	public void EachLevelLoadsItsOwnLayoutAndShotLimit() {
		for (int n = 1; n <= 10; n++) {
			Run("play 1 " + n);
			Assert.Equal("level" + n + "(Clone)", Assert.Single(Engine.scene, g => g.name.StartsWith("level")).name);
			Assert.Equal("level" + n + "(Clone)", GameObject.Find("ball_" + n).transform.parent.gameObject.name);
		}
		Run("play 1 8");
		Assert.Equal(10, Shots);
	}

	[Fact]
	public void PlacementDragMovesTheCueBallAgainstTheDragWithinTheHeadEnd() {
		Run("play 0 1");
		CueBall.rigidbody.velocity = new Vector3(1, 1, 1);
		// Ten frames of (-10, 10) pixels move the ball from (44, -18) to (46, -20), 2 units per
		// 100 pixels; the stale velocity must be zeroed.
		Run("drag 600 400 -10 10 10");
		Near(new Vector3(46, 20, -20), CueBall.transform.position);
		Near(Vector3.zero, CueBall.rigidbody.velocity);
		// Two hundred frames run the ball into its limits, x 36 and z -1.9.
		Run("drag 600 400 10 -10 200");
		Near(new Vector3(36, 20, -1.9f), CueBall.transform.position);
	}

	[Fact]
	public void DoneReleasesTheBallsShowsTheCueAndCountsAShot() {
		Run("play 0 1", "tap 1170 60");
		Assert.Equal(RigidbodyConstraints.None, GameObject.Find("ball_9").rigidbody.constraints);
		Assert.True(Cue.activeSelf);
		// The cue is placed 17 along x and 0.8 above the cue ball.
		Near(CueBall.transform.position + new Vector3(17, 0.8f, 0), Cue.transform.position);
		Assert.Equal(6, Shots);
		Run("wait 0.02");
		Assert.True(Shown("label \"6\" timeStyle") && Shown("label \"15\" timeStyle"));
	}

	[Fact]
	public void AimTurnsCameraAndCueAboutTheCueBallAndLinesUpTheFirstBall() {
		Run("play 0 1", "editor on", "wait 0.02");
		Assert.Empty(Host.controller.lr.points);
		Run("tap 1170 60", "wait 0.02");
		Near(CueBall.transform.position, Host.controller.lr.points[0]);
		Near(GameObject.Find("ball_1").transform.position + new Vector3(Physics.ballRadius, 0, 0), Host.controller.lr.points[1]);
		// 0.02 more each frame up to 1 degree: 25.5 over the first 50 frames, then 10 x 1.
		Run("mouse 1.2");
		// The yaw of 270 drops by 35.5 to 234.5, and the cue's yaw goes from 90 to 54.5.
		Assert.Equal(234.5f, Cam.eulerAngles.y, 2);
		Assert.Equal(54.5f, Cue.transform.eulerAngles.y, 2);
		Vector3 back = Cam.position - CueBall.transform.position;
		Assert.Equal(25, System.Math.Sqrt(back.x * back.x + back.z * back.z), 2);
		Run("play 0 1", "editor off", "tap 1170 60", "drag 600 400 -10 0 3");
		// Three frames of -10 pixels turn the camera 1.2 degrees from 270.
		Assert.Equal(268.8f, Cam.eulerAngles.y, 2);
		Vector3 aim = Host.controller.lr.points[1] - CueBall.transform.position, heading = Cam.forward;
		// A zero cross product in the xz plane means the aim line runs along the camera heading.
		Assert.Equal(0, aim.x * heading.z - aim.z * heading.x, 3);
		Vector3 ball = Host.controller.lr.points[1] - GameObject.Find("ball_2").transform.position;
		// The line ends where Physics.Raycast enters ball_2, one ballRadius from its centre.
		Assert.Equal(Physics.ballRadius, System.Math.Sqrt(ball.x * ball.x + ball.z * ball.z), 3);
		Run("hold 1216 736 0.4", "wait 0.02");
		Assert.Empty(Host.controller.lr.points);
	}

	[Fact]
	public void HeldHitButtonBuildsPowerAndTheReleaseShoots() {
		Run("play 0 1", "tap 1170 60");
		GUI.pointer = new Vector2(1216, 736);
		GUI.held = true;
		Run("wait 0.4");
		GUI.held = false;
		Assert.Equal(2, Controller.variable, 3);
		Assert.True(Shown("texture pb (1230, 605, 63, -164"));
		// Pull-back velocity is -400 x power along the camera heading.
		float pullBack = -400 * 2 * Cam.forward.x;
		Run("wait 0.02");
		Assert.Equal(pullBack, Cue.rigidbody.velocity.x, 2);
		Run("wait 0.38");
		Assert.Equal(pullBack, Cue.rigidbody.velocity.x, 2);
		Run("wait 0.02");
		// AddForce adds to velocity, so a push of 1000 x 2 on -800 leaves 1200, which is -1.5
		// times the pull.
		Assert.Equal(pullBack * -1.5f, Cue.rigidbody.velocity.x, 2);
		Assert.Equal(3250, Controller.clevel);
		Run("wait 1.6");
		// After the shot the camera moves up to the top view, looking down at 45 degrees.
		Near(new Vector3(16.5f, 98, 62), Cam.position);
		Near(new Vector3(45, 180, 0), Cam.eulerAngles);
	}

	[Fact]
	public void HitPointDotSetsTheBouncinessUntilTheNextShot() {
		Run("play 0 1", "tap 1170 60", "tap 60 600", "drag 640 400 0 -50 10");
		Assert.True(Shown("texture dot (640, 500, 60, 60)"));
		Run("drag 640 400 0 -10 5");
		Assert.True(Shown("texture dot (640, 400, 60, 60)"));
		Run("tap 1170 60");
		// The dot's offset gives bounciness 160 / 260.
		Assert.Equal(160 / 260f, Host.bounce.bounciness, 3);
		Next();
		// Next puts the bounciness back to 0.5.
		Assert.Equal(0.5f, Host.bounce.bounciness);
		// On a 640x400 screen the same spot is half the pixels.
		Screen.width = 640;
		Screen.height = 400;
		try {
			// Half the pixels on a half-size screen give the same rect, because GUI.matrix scales
			// the layout back.
			Run("tap 30 300", "drag 320 200 0 -5 5");
			Assert.True(Shown("texture dot (640, 400, 60, 60)"));
		}
		finally { Screen.width = 1280; Screen.height = 800; }
	}

	[Fact]
	public void ChalkButtonShowsTheChalkLevelAndRestoresIt() {
		// With pref sound 0 the chalk sound is logged, as SoundSettingMutesTheClicks also finds.
		Run("pref sound 0", "play 0 1", "tap 1170 60");
		Shot();
		Next();
		Assert.True(Shown("button l2 "));
		Engine.log.Clear();
		Run("tap 65 740");
		Assert.Equal(3500, Controller.clevel);
		Assert.Equal(new[] { "sound chalk" }, Engine.log);
	}

	[Fact]
	public void ChalkWearsOneNotchAShotDownToTheLast() {
		Run("play 0 1", "tap 1170 60");
		// The chalk level wears from 3500 by 250, then 200, and stays at 2800.
		foreach (int expected in new[] { 3250, 3000, 2800, 2800 }) {
			Shot();
			Next();
			Assert.Equal(expected, Controller.clevel);
		}
	}

	[Fact]
	public void PowerSwingsUpToFiveAndBackDown() {
		Run("play 0 1", "tap 1170 60", "hold 1216 736 1.5");
		// 75 frames of holding take power up to 5 and back down, ending near 2.5.
		Assert.InRange(Controller.variable, 2.35f, 2.65f);
	}

	[Fact]
	public void NextShotPutsCueAndCameraBackAndCountsTheShot() {
		Run("play 0 1", "tap 1170 60");
		Shot();
		Run("wait 2");
		Next();
		Near(CueBall.transform.position + new Vector3(25, 10, 0), Cam.position);
		Near(new Vector3(15, 270, 0), Cam.eulerAngles);
		Near(CueBall.transform.position + new Vector3(17, 0.8f, 0), Cue.transform.position);
		// Shots count down from 7: one for Done, one for this Next.
		Assert.Equal(5, Shots);
		Run("set gyaa");
		Next();
		Assert.Equal(6, Shots);
		ClearLevelThree();
		// Winning level 3 stores 1 under the next level's key, "4".
		Assert.Equal(1, PlayerPrefs.GetInt("4"));
		Assert.Equal(0, Time.timeScale);
		Assert.True(Shown("texture pass "));
	}

	[Fact]
	public void OutOfShotsLosesWithBallsLeftAndAClearedTableWins() {
		Run("play 0 1", "tap 1170 60");
		for (int i = 0; i < 5; i++) Next();
		Assert.False(Shown("texture dark"));
		// The sixth Next uses the last shot with balls left.
		Next();
		Assert.True(Shown("label \"YOU LOSE...\""));
		Run("play 1 3", "tap 1170 60");
		Next();
		Run("pot ball_3", "pot ball_4", "pot ball_5");
		Next();
		Assert.Equal(0, Shots);
		Assert.True(Shown("texture pass "));
	}

	[Fact]
	public void LostCueBallComesBackASecondLaterForBallInHand() {
		Engine.log.Clear();
		// The 0.98 s wait is 49 frames, one short of the cue ball's return; the 0.06 s wait that
		// follows adds three.
		Run("play 1 1", "tap 1170 60", "hold 1216 736 0.4", "pot cue_ball(Clone)", "set mana", "set fs", "wait 0.98");
		Assert.Null(CueBall);
		Run("wait 0.06");
		Near(new Vector3(44, 20, -18), CueBall.transform.position);
		Assert.False(Cue.activeSelf);
		Assert.Equal(RigidbodyConstraints.FreezeAll, GameObject.Find("ball_2").rigidbody.constraints);
		Assert.True(Shown("label \"BALL IN HAND...\""));
		Assert.Contains("MANNA GYAA", Engine.log);
		Run("drag 600 400 10 0 200");
		// Placement clamps x at 4 here, unlike the 36 of the arcade start.
		Assert.Equal(4, CueBall.transform.position.x, 2);
	}

	[Fact]
	public void PauseStopsTimeAndItsButtonsResumeOrLoadBehindTheInterstitial() {
		Run("pref sound 1", "play 0 1", "tap 1170 60", "tap 640 45", "wait 0.02");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Shown("texture gamepaused "));
		Run("tap 965 525");
		Assert.Equal(1, Time.timeScale);
		Engine.log.Clear();
		Run("tap 640 45", "tap 640 525");
		// Resuming from the pause loads the level only after the ad log and the loading bar.
		Assert.Equal(new[] { "adshow", "AdsManager.ShowAdmobInterstitial", "loading bar", "loaded level game" }, Engine.log);
		Assert.True(Shown("texture loadingtex (0, 0, 1280, 800)"));
		Run("wait 0.02", "tap 1170 60", "tap 640 45", "tap 315 525");
		Assert.Equal("mainmenu", Application.loadedLevelName);
	}

	[Fact]
	public void EscapeResumesTimeAfterThePauseButton() {
		Run("play 0 1", "tap 1170 60", "tap 640 45", "escape");
		Assert.Equal(1, Time.timeScale);
		Assert.False(Shown("texture gamepaused "));
		// Power 2 at 15 degrees down: pulled back by 400 x 2, pushed by 1000 x 2 0.4 s later.
		Run("hold 1216 736 0.4", "wait 0.4");
		// Forward x at yaw 270 and pitch 15 is -cos 15, so the net 1200 gives this x velocity.
		Assert.Equal(-1200 * System.Math.Cos(System.Math.PI / 12), Cue.rigidbody.velocity.x, 2);
		Run("escape");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Shown("texture gamepaused "));
	}

	[Fact]
	public void EndScreensOfferTheirWaysOnAndShowTheInterstitialOnce() {
		Engine.log.Clear();
		Run("play 0 1", "tap 1170 60");
		for (int i = 0; i < 6; i++) Next();
		Run("wait 0.1");
		// Five further frames still leave a single interstitial call.
		Assert.Single(Engine.log, "AdsManager.ShowUnityInterstitial");
		Run("tap 640 545", "wait 0.02");
		Assert.Equal(7, Shots);
		Run("tap 1170 60");
		for (int i = 1; i <= 15; i++) Run("pot ball_" + i);
		Next();
		Assert.True(Shown("label \"YOU WIN...\""));
		Run("tap 640 545", "wait 0.02");
		Assert.Equal(7, Shots);
		ClearLevelThree();
		Run("tap 965 525", "wait 0.02");
		Assert.Equal(4, Controller.level_no);
		Assert.NotNull(GameObject.Find("level4(Clone)"));
		// Two Nexts after Done use up level 3's shots with its balls still on the table.
		Run("play 1 3", "tap 1170 60", "set next", "wait 0.02", "set next", "wait 0.02");
		Assert.True(Shown("texture fail "));
		Run("tap 485 525");
		Assert.Equal("mainmenu", Application.loadedLevelName);
		Run("play 1 10", "tap 1170 60", "pot ball_10", "pot ball_11", "pot ball_12");
		Next();
		Assert.True(Shown("texture cong "));
		// On the last level's win screen a tap anywhere returns to the main menu.
		Run("tap 5 5");
		Assert.Equal("mainmenu", Application.loadedLevelName);
	}

	[Fact]
	public void SoundSettingMutesTheClicks() {
		Run("pref sound 1", "play 0 1", "tap 1170 60", "tap 640 45", "tap 965 525");
		Assert.DoesNotContain("sound hit_sound", Engine.log);
		Run("pref sound 0", "tap 640 45", "tap 965 525");
		Assert.Contains("sound hit_sound", Engine.log);
	}
}
