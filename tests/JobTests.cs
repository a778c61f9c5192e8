/*
 * End-to-end xUnit tests drive the game through Play and Host commands (clicks, presses, drags,
 * drops and waits) and then check scene objects, input axes, time scale, navigation and saved
 * PlayerPrefs. Most tests begin from Play.Start or Play.Level1 and move the game on only through
 * wait commands, so each assertion reads the state left by the waits before it. Reload reloads
 * scene 0, so a test can show that a fresh scene applies values saved earlier.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.Utility;
using Xunit;
using Object = UnityEngine.Object;

public class JobTests
{
	/// <summary>
	/// Two vectors match when they lie within 0.01 of each other, and a failure message shows both
	/// of them.
	/// </summary>
	static void Near (Vector3 expected, Vector3 actual)
	{
		Assert.True (Vector3.Distance (expected, actual) < 0.01f, expected + " != " + actual);
	}

	static void Reload ()
	{
		Application.LoadLevel (0);
		Play.Do ("wait 0.1");
	}

	[Fact]
	public void LevelSelectOpensOnlyUnlockedLevels ()
	{
		Play.Start ();
		// No lvl2 flag has been set yet, so clicking Level2 must leave Game hidden.
		Play.Do ("click Level2");
		Assert.False (Play.Shown ("Game"));
		Play.Do ("click Level1", "wait 0.1");
		Assert.True (Play.Shown ("Game"));
		Assert.False (Play.Shown ("Starter"));
		Assert.Equal (1, Play.One<LevelManager> ().level);

		// lvl2 is the key that completing level 1 saves (see the goal test below), and after a
		// reload it lets Level2 open level 2.
		PlayerPrefs.SetInt ("lvl2", 1);
		Reload ();
		Play.Do ("click Level2", "wait 0.1");
		Assert.Equal (2, Play.One<LevelManager> ().level);
	}

	[Fact]
	public void LevelStartShowsItsStageAndGoalsThenTheQuestClosesWithAClick ()
	{
		Play.Start ();
		Play.Do ("click Level1", "wait 0.1");
		Assert.Equal ("Stage1", Play.One<MobSpawner> ().name);
		Assert.Single (Object.FindObjectsOfType<MobSpawner> ());
		// The text from Host.Look must hold the goal line Kill 3x, and time runs at full speed
		// while Quest shows.
		Assert.Contains ("texts: Kill 3x\n", Host.Look ());
		Assert.Equal (1, Time.timeScale);
		// Waits in steps of 0.025 until Quest hides, then checks that the Click sound played and
		// that navigation went from Quest to ingame.
		while (Play.Shown ("Quest"))
			Host.Wait (0.025f);
		Assert.Contains (Object.FindObjectsOfType<AudioSource> (), a => a.clip.name == "Click");
		Assert.Equal ("ingame", NavigationManager.current.key);
		Assert.Equal ("Quest", NavigationManager.current.previous.key);

		// A closer with nowhere to go only hides its screen, once.
		Reload ();
		// The closer is changed before the level starts; Assert.False on it below passes once the
		// component is destroyed, through Object's implicit bool.
		var closer = NavigationManager.Get ("Quest").GetComponent<NGotoDuration> ();
		closer.todisable = "Quest";
		closer.togo = "";
		Play.Do ("click Level1", "wait 3.5");
		Assert.False (Play.Shown ("Quest"));
		Assert.False (closer);
	}

	[Fact]
	public void HudBarsFollowThePlayerAndMpRefillsUpTo100 ()
	{
		Play.Level1 ();
		var dragon = Play.One<Dragon> ();
		// Starting from 50, one unit of wait gives 55, a refill of 5 per unit; ten more units
		// would reach 105, so the range 100 to 100.2 shows the cap at 100.
		dragon.MP = 50;
		Play.Do ("wait 1");
		Assert.Contains ("bars: hp " + dragon.HP.ToString ("0") + " mp 55\n", Host.Look ());
		Play.Do ("wait 10");
		Assert.InRange (dragon.MP, 100f, 100.2f);
	}

	[Fact]
	public void PadAndYokeSetTheAxesWithinMaxAndLetGo ()
	{
		Play.Level1 ();
		var pad = Play.Named ("Pad").transform;
		// The pad rests at 200,200 and reaches at most 100 pixels: 250 gives vertical 50/100 =
		// 0.5, and 500 is clamped to 300 for a horizontal of 1.
		Play.Do ("drag Pad 200 250");
		Assert.Equal (0.5f, CrossInput.vertical);
		Near (new Vector3 (200, 250, 0), pad.position);
		Play.Do ("drag Pad 500 200");
		Assert.Equal (1, CrossInput.horizontal);
		Near (new Vector3 (300, 200, 0), pad.position);
		Play.Do ("drop Pad");
		Assert.Equal (0, CrossInput.horizontal);
		Assert.Equal (0, CrossInput.vertical);
		Near (new Vector3 (200, 200, 0), pad.position);

		// Unlike the pad, dropping the yoke zeroes horizontal but leaves vertical at 0.6, checked
		// to three decimals.
		Play.Do ("drag Yoke 1040 260");
		Assert.Equal (-0.4f, CrossInput.horizontal, 3);
		Near (new Vector3 (1040, 260, 0), Play.Named ("Yoke").transform.position);
		Play.Do ("drop Yoke");
		Assert.Equal (0, CrossInput.horizontal);
		Assert.Equal (0.6f, CrossInput.vertical, 3);

		// On a 1920-pixel screen the limit is 150, however often the yoke is shown again.
		Screen.SetResolution (1920, 1080, true);
		Play.Do ("click Pause", "wait 0.1", "click Pause", "wait 0.1", "click Pause", "wait 0.1", "click Pause", "wait 0.1");
		Play.Do ("drag Yoke 1020 200");
		Assert.Equal (-0.4f, CrossInput.horizontal, 3);
	}

	[Fact]
	public void DragonTakesOffClimbsFliesTurnsDivesGlidesAndLands ()
	{
		Play.Level1 ();
		var dragon = Play.One<Dragon> ().transform;
		var anim = dragon.GetComponent<Animator> ();
		Play.Do ("click Fly", "press FlyUp", "wait 3", "release FlyUp");
		Assert.InRange (dragon.position.y, 17f, 19f);
		// By the pad numbers above, 300 in y is the full vertical of 1 and 300 in x the full
		// horizontal of 1, so the dragon flies forward and then turns.
		Play.Do ("drag Pad 200 300", "wait 2");
		Assert.True (dragon.position.z > 3);
		Play.Do ("drag Pad 300 200", "wait 0.5", "drop Pad");
		Assert.InRange (dragon.eulerAngles.y, 20f, 180f);
		Play.Do ("press FlyDown", "wait 1", "release FlyDown");
		Assert.InRange (dragon.position.y, 11f, 13f);
		Play.Do ("press Turn", "wait 0.1", "release Turn", "click Glide", "wait 0.5");
		Assert.True (anim.GetBool ("Turn"));
		Assert.True (anim.GetBool ("Gliding"));
		Play.Do ("click Glide", "click Fly", "wait 3");
		Assert.False (anim.GetBool ("Flying"));
		Assert.Equal (0, dragon.position.y, 1);
	}

	[Fact]
	public void BiteEatsTheMobAtTheMouthAndFireBurnsMobsAheadWhileMpLasts ()
	{
		Play.Level1 ();
		var dragon = Play.One<Dragon> ();
		var mobs = Play.Mobs ();
		// The mob at the mouth is eaten, and Bite leaves MP between 90 and 91.
		mobs [0].transform.position = dragon.mouth.position;
		Play.Do ("click Bite", "wait 0.1");
		Assert.InRange (dragon.MP, 90f, 91f);
		Assert.False (mobs [0]);

		mobs [1].transform.position = dragon.transform.position + dragon.transform.forward * 7;
		Play.Do ("click Fire", "wait 0.6");
		Assert.False (mobs [1]);
		// Two more Fires bring MP to 30 or below, and a further Fire must then leave MP exactly as
		// it was.
		Play.Do ("click Fire", "click Fire");
		float left = dragon.MP;
		Assert.InRange (left, 0f, 30f);
		Play.Do ("click Fire");
		Assert.Equal (left, dragon.MP);
	}

	[Fact]
	public void MobsSpawnOnTheGroundAroundTheSpawnerThenChaseAndBiteThePlayer ()
	{
		Play.Start ();
		Play.Do ("click Level1", "wait 0.1");
		var spawner = Play.One<MobSpawner> ().transform.position;
		Assert.Equal (5, Play.Mobs ().Length);
		foreach (var mob in Play.Mobs ()) {
			Assert.InRange (mob.transform.position.y, 1f, 7f);
			Assert.InRange (Vector3.Distance (spawner, mob.transform.position), 1f, 14f);
		}
		var dragon = Play.One<Dragon> ();
		Play.Do ("wait 20");
		Assert.Contains (Play.Mobs (), m => m.enemy == dragon);
		Assert.True (dragon.HP < 100);
	}

	[Fact]
	public void KillingTheGoalCompletesTheLevelAndSavesTheNextOneUnlocked ()
	{
		Play.Level1 ();
		// Killing three mobs meets the Kill 3x goal: Complete shows, and lvl2 is 1 both in
		// PlayerPrefs and in its file.
		foreach (var mob in Play.Mobs ().Take (3))
			mob.Die ();
		Assert.True (LevelManager.instance.Complete.activeSelf);
		Assert.Equal (1, PlayerPrefs.GetInt ("lvl2"));
		Assert.Contains ("lvl2=1", File.ReadAllText (PlayerPrefs.file));
	}

	[Fact]
	public void CrashingWhileGlidingLeavesARagdollThatTheCameraFollows ()
	{
		Play.Level1 ();
		// Gliding with the yoke held at 1080,300 ends in a crash: the Dragon is gone, and
		// Ragdoll(Clone) becomes both the player and the camera's target.
		Play.Do ("click Fly", "press FlyUp", "wait 2", "release FlyUp", "click Glide", "drag Yoke 1080 300", "wait 4");
		var ragdoll = Play.Named ("Ragdoll(Clone)");
		Assert.Null (Play.One<Dragon> ());
		Assert.True (Play.Shown ("GameOver") && Play.Shown ("gameover"));
		Assert.False (Play.Shown ("Game"));
		Assert.Equal (ragdoll, GameManager.GetPlayer ());
		Assert.Equal (ragdoll.transform, Play.One<MultiCam> ().Target);
		Assert.InRange (Vector3.Distance (Play.One<Camera> ().transform.position, ragdoll.transform.position), 5f, 20f);
	}

	[Fact]
	public void NextRestartAndMenuReloadTheScene ()
	{
		Play.Level1 ();
		foreach (var mob in Play.Mobs ().Take (3))
			mob.Die ();
		Play.Do ("click Next", "wait 0.1");
		Assert.Equal (2, Play.One<LevelManager> ().level);
		// A hit of 200 is twice the HP of 100 that Restart is shown to restore; Next and Restart
		// both keep level 2, while Menu goes back to Starter.
		Play.One<Dragon> ().Hit (200);
		Play.Do ("click Restart", "wait 0.1");
		Assert.Equal (2, Play.One<LevelManager> ().level);
		Assert.Equal (100, Play.One<Dragon> ().HP);
		Play.One<Dragon> ().Hit (200);
		Play.Do ("click Menu", "wait 0.1");
		Assert.True (Play.Shown ("Starter"));
		Assert.False (Play.Shown ("Game"));
	}

	[Fact]
	public void PauseStopsTimeAndSoundAndHidesTheListedObjects ()
	{
		Play.Level1 ();
		var mob = Play.Mobs () [0].transform;
		var before = mob.position;
		Play.Do ("click Pause", "wait 1");
		Assert.Equal (0, Time.timeScale);
		Assert.True (AudioListener.pause);
		Assert.Equal (before, mob.position);
		// Pad is hidden while paused, so Host.Do returns this message instead of dragging it.
		Assert.Equal ("no active object Pad", Host.Do ("drag Pad 1 1"));
		Play.Do ("click Pause", "wait 0.5");
		Assert.Equal (1, Time.timeScale);
		Assert.NotEqual (before, mob.position);
		Assert.True (Play.Named ("Pad").activeSelf);
	}

	[Fact]
	public void CameraStaysAboveTheWaterAndCyclesFlyByFixedPointsAndFollow ()
	{
		Play.Level1 ();
		var cam = Play.One<Camera> ().transform;
		// The camera starts 5 high, and each Camera click moves it to the next mode: 10 high,
		// FixedPoint1, FixedPoint2, then back to following at local 0,4,-12.
		Assert.Equal (5, cam.position.y, 1);
		Play.Do ("click Camera", "wait 0.1");
		Assert.Equal (10, cam.position.y, 1);
		Play.Do ("click Camera", "wait 0.1");
		Near (Play.Named ("FixedPoint1").transform.position, cam.position);
		Play.Do ("click Camera", "wait 0.1");
		Near (Play.Named ("FixedPoint2").transform.position, cam.position);
		Play.Do ("click Camera", "wait 0.1");
		Near (new Vector3 (0, 4, -12), cam.localPosition);
	}

	[Fact]
	public void LandKeepsA3x3GridCentredOnThePlayer ()
	{
		Play.Level1 ();
		Play.One<Dragon> ().transform.position = new Vector3 (160, 30, -40);
		Play.Do ("wait 0.5");
		// With tiles 100 apart, a player at x 160 and z -40 gives centres of 200 and 0, consistent
		// with rounding to the nearest tile, so the grid spans x 100 to 300 and z -100 to 100.
		var tiles = Object.FindObjectsOfType<Transform> ().Where (t => t.name.StartsWith ("Tile")).Select (t => t.position).ToArray ();
		Assert.Equal (9, tiles.Length);
		Assert.Equal (new float[] { 100, 200, 300 }, tiles.Select (p => p.x).Distinct ().OrderBy (x => x));
		Assert.Equal (new float[] { -100, 0, 100 }, tiles.Select (p => p.z).Distinct ().OrderBy (z => z));
	}

	[Fact]
	public void QualityButtonsChangeSaveAndShowTheLevelThatTheNextStartApplies ()
	{
		QualitySettings.SetQualityLevel (2);
		Play.Start ();
		Play.Do ("click QualityUp");
		Assert.Equal ("3", Play.One<SettingsPanel> ().quality.text);
		Assert.Equal (3, PlayerPrefs.GetInt ("quality"));
		// Setting level 0 directly before the reload shows that the new scene applies the saved 3
		// rather than the live level.
		QualitySettings.SetQualityLevel (0);
		Reload ();
		Assert.Equal (3, QualitySettings.GetQualityLevel ());
		Play.Do ("click QualityDown");
		Assert.Equal ("2", Play.One<SettingsPanel> ().quality.text);
	}

	[Fact]
	public void RateSavesTheFlagHidesThePromptAndOpensTheStorePage ()
	{
		Play.Start ();
		var console = Console.Out;
		var output = new StringWriter ();
		// Console output is captured only around the click and is restored before any assert runs.
		Console.SetOut (output);
		Play.Do ("click Rate");
		Console.SetOut (console);
		Assert.Contains ("OpenURL market://details?id=com.example.flyer", output.ToString ());
		Assert.Equal (1, PlayerPrefs.GetInt ("rated"));
		Reload ();
		Assert.Equal ("no active object Rate", Host.Do ("click Rate"));
	}

	[Fact]
	public void BatWaitsForItsQuestThenBitesAndSpitsAFireballThatKillsMobsNearItsBurst ()
	{
		Play.Start (true);
		Play.Do ("click Level1", "wait 0.1");
		var mob = Play.Mobs () [0].transform;
		var before = mob.position;
		// With Start(true), time stands at 0 after the level click and the mob does not move; by
		// 3.5 units of wait time runs again.
		Play.Do ("wait 1");
		Assert.Equal (0, Time.timeScale);
		Assert.Equal (before, mob.position);
		Play.Do ("wait 2.5");
		Assert.Equal (1, Time.timeScale);

		var bat = Play.One<bat> ();
		var mobs = Play.Mobs ();
		mobs [0].transform.position = bat.mouth.position;
		Play.Do ("click Bite", "wait 2.1");
		Assert.False (mobs [0]);
		mobs [1].transform.position = bat.mouth.position + bat.transform.forward;
		// A mob one unit ahead of the mouth and one three units to its right both die from a
		// single Fire.
		mobs [2].transform.position = bat.mouth.position + bat.transform.right * 3;
		Play.Do ("click Fire", "wait 0.2");
		Assert.False (mobs [1]);
		Assert.False (mobs [2]);
	}
}
