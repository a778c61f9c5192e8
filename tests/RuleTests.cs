/*
 * Each test starts from a clean state through Play, drives the game with scripted click and wait
 * commands checked by Play.Do, then changes objects directly and asserts on mob counts, panels,
 * animator flags and saved prefs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests
{
	[Fact]
	public void SpawnerKeepsAtMost15MobsAndBringsTheRestOnePerKill ()
	{
		Play.Start ();
		// FindObjectsOfTypeAll also returns inactive objects, so the spawner can be set up before
		// the level starts.
		var spawner = (MobSpawner)Resources.FindObjectsOfTypeAll (typeof(MobSpawner)) [0];
		spawner.count = 17;
		spawner.killcount = 10;
		Play.Do ("click Level1", "wait 0.1");
		Assert.Equal (15, Play.Mobs ().Length);
		foreach (var mob in Play.Mobs ().Take (3))
			mob.Die ();
		Play.Do ("wait 0.1");
		// With 17 to spawn and 15 on the field, 2 wait; killing 3 leaves 12 and brings both back,
		// giving 14.
		Assert.Equal (14, Play.Mobs ().Length);
	}

	[Fact]
	public void Level2EndsWhenItsDroppedItemIsPickedUpAfterTheKills ()
	{
		Play.Start ();
		PlayerPrefs.SetInt ("lvl2", 1);
		Application.LoadLevel (0);
		Play.Do ("wait 0.1", "click Level2", "wait 0.1");
		Assert.Contains ("texts: Kill 3x | Pick 1x\n", Host.Look ());
		foreach (var mob in Play.Mobs ().Take (3))
			mob.Die ();
		Assert.False (LevelManager.instance.Complete.activeSelf);
		// Placing the gem at the dragon's position is what counts as picking it up here.
		Play.Named ("Gem(Clone)").transform.position = Play.One<Dragon> ().transform.position;
		Play.Do ("wait 0.1");
		Assert.True (LevelManager.instance.Complete.activeSelf);
	}

	[Fact]
	public void DeathFailsTheLevelAndKeepsItFromCompleting ()
	{
		Play.Level1 ();
		var dragon = Play.One<Dragon> ();
		dragon.Hit (200);
		Assert.True (dragon.GetComponent<Animator> ().GetBool ("dead"));
		foreach (var mob in Play.Mobs ().Take (3))
			mob.Die ();
		Assert.True (LevelManager.instance.Failed.activeSelf);
		Assert.False (LevelManager.instance.Complete.activeSelf);
		// lvl2 still reads 0, since Play.Start cleared all prefs and the failed run never set it.
		Assert.Equal (0, PlayerPrefs.GetInt ("lvl2"));
	}

	[Fact]
	public void NGotoDurationWithNoNamesGoesBackToThePreviousScreen ()
	{
		Play.Level1 ();
		var back = Play.Named ("ingame").AddComponent<NGotoDuration> ();
		back.todisable = "";
		back.togo = "";
		Play.Do ("wait 0.1");
		Assert.True (Play.Shown ("Quest"));
		Assert.False (Play.Shown ("ingame"));
		Assert.Equal ("ingame", NavigationManager.current.previous.key);
	}

	[Fact]
	public void LandingIsRefusedFrom200UpAndTheFlyingPanelComesBack ()
	{
		Play.Level1 ();
		var dragon = Play.One<Dragon> ();
		Play.Do ("click Fly", "wait 0.1");
		// 250 puts the dragon above the 200 limit, so the next Fly click must be refused.
		dragon.transform.position = new Vector3 (0, 250, 0);
		Play.Do ("wait 0.1", "click Fly");
		Assert.True (Play.Shown ("Grounded"));
		Play.Do ("wait 0.5");
		Assert.True (Play.Shown ("Flying"));
		Assert.False (Play.Shown ("Grounded"));
		Assert.True (dragon.GetComponent<Animator> ().GetBool ("Flying"));
	}
}
