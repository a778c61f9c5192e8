using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Plays scene 0 as the example lays it out, from a fresh start with nothing saved.
/// </summary>
static class Play
{
	public static void Start (bool bat = false)
	{
		PlayerPrefs.DeleteAll ();
		GameManager.level = -1;
		GameManager.make = null;
		Random.InitState (1);
		Screen.SetResolution (1280, 720, true);
		Host.Start (bat);
	}

	/// Starts level 1 and waits until its quest panel has closed.
	public static void Level1 (bool bat = false)
	{
		Start (bat);
		Do ("click Level1", "wait 3.5");
	}

	public static void Do (params string[] lines)
	{
		foreach (var line in lines)
			Assert.Equal ("", Host.Do (line));
	}

	public static GameObject Named (string name)
	{
		return Object.FindObjectsOfType<Transform> ().First (t => t.name == name).gameObject;
	}

	public static bool Shown (string key)
	{
		return NavigationManager.Get (key).gameObject.activeInHierarchy;
	}

	public static T One<T> ()
	{
		return Object.FindObjectOfType<T> ();
	}

	public static Sinek[] Mobs ()
	{
		return Object.FindObjectsOfType<Sinek> ();
	}
}
