/*
 * Lays out all of scene 0 in code when Engine.LoadLevel calls Build: layer names and collision
 * rules, an inactive Prefabs holder of templates, the managers, the menu and game screens with
 * their HUD, a level manager with two stages and their quests, the camera rig and the generated
 * land. The small helpers create, place and fit out GameObjects, which keeps Build a plain list of
 * objects. The bat flag, set by Host.Start before the load, chooses a bat that spits fireballs or
 * a dragon with fire-throw and ragdoll, and the bat gets no grounded or flying screens. LoadLevel
 * activates the root objects only after Build returns.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

/// <summary>
/// Lays out scene 0 in code, as the scene file would. Art is blank: clips are silent placeholders,
/// and each animator gets the animation events that its clips would send.
/// </summary>
public static class Scene0
{
	/// <summary>
	/// Read only while Build runs; changing it later takes effect at the next build of the scene.
	/// </summary>
	public static bool bat;

	static GameObject Make (string name, GameObject parent, bool active = true)
	{
		var g = new GameObject (name);
		if (parent)
			g.transform.parent = parent.transform;
		// An object made inactive here keeps its whole subtree out of the frame messages and out
		// of Host's searches until something activates it.
		g.SetActive (active);
		return g;
	}

	static GameObject Place (GameObject g, float x, float y, float z)
	{
		// Sets the local position, so the numbers are relative to the parent.
		g.transform.localPosition = new Vector3 (x, y, z);
		return g;
	}

	static GameObject Box (string name, GameObject parent, Vector3 size, float centerY, int layer, bool trigger = false)
	{
		var g = Make (name, parent);
		g.layer = layer;
		var box = g.AddComponent<BoxCollider> ();
		box.size = size;
		// The center is raised by centerY to seat the box against its origin: the dragon's box,
		// height 2 with centerY 1, spans y 0 to 2, and a tile, height 1 with centerY -0.5, spans y
		// -1 to 0, so its top face lies at the origin.
		box.center = new Vector3 (0, centerY, 0);
		box.isTrigger = trigger;
		return g;
	}

	static Rigidbody Body (GameObject g, bool gravity)
	{
		var rb = g.AddComponent<Rigidbody> ();
		// Gravity is switched on only for the ragdoll; fireball, mob, dragon and bat are given
		// bodies without it.
		rb.useGravity = gravity;
		return rb;
	}

	/// Pairs of "parameter value" and the message that the clip sends.
	static void Animate (GameObject g, params string[] events)
	{
		var anim = g.AddComponent<Animator> ();
		// Each key joins a parameter and its value the way the stub Animator forms them, so
		// SetBool ("Attack", true) looks up "Attack True", because a bool prints as True, and the
		// mob then receives HitTarget.
		for (int i = 0; i < events.Length; i += 2)
			anim.events [events [i]] = events [i + 1];
	}

	static NavigationObject Screen (string key, GameObject parent, bool active)
	{
		// The GameObject takes the key as its name, which lets Look's screen list and Host's name
		// search line up.
		var n = Make (key, parent, active).AddComponent<NavigationObject> ();
		n.key = key;
		return n;
	}

	static GameObject Button (string name, GameObject parent, Action onClick = null)
	{
		var g = Make (name, parent);
		// Assigning replaces any handler set before; the Fly buttons below overwrite the null set
		// here.
		g.AddComponent<Button> ().onClick = onClick;
		return g;
	}

	static GameObject HudButton (string name, GameObject parent, string key, int vv = 0)
	{
		var g = Button (name, parent);
		var b = g.AddComponent<GGUI_Button> ();
		b.key = key;
		// Bite and Fire share the key Attack and differ only by vv 0 and 1, the values that the
		// dragon's animator table lists for its Attack parameter.
		b.vv = vv;
		return g;
	}

	static Text Label (string name, GameObject parent, string text, bool active = true)
	{
		var t = Make (name, parent, active).AddComponent<Text> ();
		t.text = text;
		return t;
	}

	static void LoadOnDown (GameObject button, int level)
	{
		// Level 0 is this scene, so each of these buttons rebuilds scene 0.
		button.AddComponent<LoadLevelOnDown> ().level = level;
	}

	public static void Build ()
	{
		LayerMask.names [0] = "Default";
		LayerMask.names [8] = "Player";
		LayerMask.names [9] = "Enemy";
		LayerMask.names [10] = "Item";
		// Layer 9, given to mobs, and layer 10, given to gems, do not collide, so a dropped gem
		// does not push against mobs.
		Physics.IgnoreLayerCollision (9, 10);

		// The templates sit under an inactive holder, so they stay dormant; a copy takes its
		// source's own active flag, so clones of these children come out active.
		var prefabs = Make ("Prefabs", null, false);
		var explosion = Make ("Explosion", prefabs);
		explosion.AddComponent<KillNear> ().radius = 4;
		var fireball = Box ("Fireball", prefabs, Vector3.one * 0.5f, 0, 0, true);
		Body (fireball, false);
		fireball.AddComponent<spit> ().explosion = explosion;
		var firethrow = Make ("FireThrow", prefabs);
		firethrow.AddComponent<CheckFire> ();
		firethrow.AddComponent<DestroyTimer> ().time = 2;
		var ragdoll = Box ("Ragdoll", prefabs, new Vector3 (2, 2, 4), 1, 0);
		Body (ragdoll, true);
		var gem = Box ("Gem", prefabs, Vector3.one * 2, 0, 10, true);
		var mob = Box ("Mob", prefabs, Vector3.one, 0, 9);
		Body (mob, false);
		Animate (mob, "Attack True", "HitTarget");
		mob.AddComponent<Sinek> ().range = 6;
		// 100 by 100, the same as the generator's PartSize, so parts meet edge to edge.
		var tile = Box ("Tile", prefabs, new Vector3 (100, 1, 100), -0.5f, 0);

		var managers = Make ("GameManager", null);
		var gm = managers.AddComponent<GameManager> ();
		managers.AddComponent<NavigationManager> ();
		// 4410 samples at 44100 Hz make a clip 0.1 s long, found by its name Click.
		managers.AddComponent<AssetManager> ().sounds = new [] { AudioClip.Create ("Click", 4410, 1, 44100, false) };

		// Main starts active and Game inactive, so the first frame shows the menu screens.
		var main = Screen ("Main", null, true).gameObject;
		var starter = Screen ("Starter", main, true).gameObject;
		var levels = Make ("Levels", starter);
		levels.AddComponent<ScrollRect> ();
		var selector = Make ("LevelSelector", levels).AddComponent<LevelSelector> ();
		// Two levels, matching the two Level buttons, the two Stage spawners and the two entries
		// in LevelQuests.
		selector.levelcount = 2;
		for (int i = 1; i <= 2; i++) {
			var helper = Button ("Level" + i, selector.gameObject).AddComponent<LevelSelectorHelper> ();
			helper.selector = selector;
			helper.level = i;
		}
		var settings = Make ("SettingsPanel", starter).AddComponent<SettingsPanel> ();
		settings.quality = Label ("Quality", settings.gameObject, "");
		Button ("QualityUp", settings.gameObject, settings.QualityNext);
		Button ("QualityDown", settings.gameObject, settings.QualityPrev);
		var rate = Make ("Rate", starter).AddComponent<RateApp> ();
		rate.key = "rated";
		rate.todisable = rate.gameObject;
		rate.packagename = "com.example.flyer";

		var game = Screen ("Game", null, false).gameObject;
		var player = bat ? Bat (game, fireball) : Dragon (game, firethrow, ragdoll);
		gm.player = player;
		var cameraSettings = player.AddComponent<CameraSettings> ();
		// The points are children of the player, so they move with it.
		cameraSettings.FixedPoints = new [] {
			Place (Make ("FixedPoint1", player), 0, 3, -4).transform,
			Place (Make ("FixedPoint2", player), 8, 5, 8).transform
		};

		var ingame = Screen ("ingame", game, true).gameObject;
		// Each bar object is named after its key, and Look reports it as that key with its slider
		// value.
		foreach (var key in new [] { "hp", "mp" }) {
			var bar = Make (key, ingame);
			bar.AddComponent<Slider> ();
			bar.AddComponent<GGUI_Bar> ().key = key;
		}
		if (!bat) {
			// Grounded starts active and Flying inactive; each Fly button swaps the two, so only
			// one Fly is ever active.
			var grounded = Screen ("Grounded", ingame, true).gameObject;
			var flying = Screen ("Flying", ingame, false).gameObject;
			HudButton ("Fly", grounded, "Fly").GetComponent<Button> ().onClick = () => {
				grounded.SetActive (false);
				flying.SetActive (true);
			};
			HudButton ("Fly", flying, "Fly").GetComponent<Button> ().onClick = () => {
				flying.SetActive (false);
				grounded.SetActive (true);
			};
			HudButton ("Glide", flying, "Glide");
		}
		var bite = HudButton ("Bite", ingame, "Attack", 0);
		var fire = HudButton ("Fire", ingame, "Attack", 1);
		HudButton ("Pause", ingame, "pause");
		HudButton ("Camera", ingame, "cameraswitch");
		// The pad sits near the left edge and the yoke near the right of a 1280-wide screen, both
		// 200 up.
		var pad = Place (Make ("Pad", ingame), 200, 200, 0);
		pad.AddComponent<TouchPad2> ().max = 100;
		var yoke = Place (Make ("Yoke", ingame), 1080, 200, 0);
		yoke.AddComponent<YokePad> ().max = 100;
		gm.disableOnPause = new [] { pad, yoke, bite, fire };

		var quest = Screen ("Quest", game, true).gameObject;
		// Assigning a DragonQuest to the QuestUI variable means DragonQuest derives from QuestUI.
		var questUI = bat ? quest.AddComponent<QuestUI> () : quest.AddComponent<DragonQuest> ();
		// Named kill and Gem to match the quest keys below.
		Label ("kill", quest, "");
		Label ("Gem", quest, "");
		questUI.items = new QuestUI.uiitem[0];
		questUI.set ();
		var closer = quest.AddComponent<NGotoDuration> ();
		closer.todisable = "";
		closer.togo = "ingame";
		closer.seconds = 3;

		var manager = Make ("LevelManager", game).AddComponent<LevelManager> ();
		for (int i = 1; i <= 2; i++) {
			// Both stages start inactive; stage 1 drops nothing, and stage 2 drops one gem, which
			// the level 2 quest "Pick 1x" needs.
			var spawner = Make ("Stage" + i, manager.gameObject, false).AddComponent<MobSpawner> ();
			spawner.prefab = mob;
			spawner.range = 8;
			spawner.items = i == 1 ? new MobSpawner.DropItem[0] : new [] { new MobSpawner.DropItem { frequency = 1, obj = gem, count = 1 } };
		}
		// The same kill task object is shared by both levels.
		var kill = new LevelManager.TQuest { key = "kill", format = "Kill {0}x", count = 3 };
		manager.LevelQuests = new [] {
			new LevelManager.LQuest { tasks = new [] { kill } },
			new LevelManager.LQuest { tasks = new [] { kill, new LevelManager.TQuest { key = "Gem", format = "Pick {0}x", count = 1 } } }
		};
		manager.ui = questUI;
		manager.Timer = Label ("Timer", game, "", false);
		manager.Complete = Make ("Complete", game, false);
		Label ("Won", manager.Complete, "Level complete");
		// The Next button carries both its click handler and a loader of level 0.
		LoadOnDown (Button ("Next", manager.Complete, manager.LoadNextLevel), 0);
		manager.Failed = Make ("Failed", game, false);
		Label ("Lost", manager.Failed, "Level failed");
		LoadOnDown (Button ("Restart", manager.Failed, manager.RestartLevel), 0);
		LoadOnDown (Button ("Menu", manager.Failed), 0);

		var gameOver = Screen ("GameOver", null, false).gameObject;
		Label ("Over", Screen ("gameover", gameOver, false).gameObject, "Game over");
		LoadOnDown (Button ("Menu", gameOver), 0);

		var rig = Make ("CameraRig", null);
		rig.AddComponent<MultiCam> ().m_Target = player.transform;
		Place (Make ("Camera", Make ("Offset", Make ("Pivot", rig))), 0, 4, -12).AddComponent<Camera> ();
		// The scene's own tile has no frequency set, so it keeps the default of zero, while the
		// tile prefab gets frequency 1.
		var land = Box ("Tile", null, new Vector3 (100, 1, 100), -0.5f, 0);
		var generator = Make ("PartGenerator", null).AddComponent<PartGenerator> ();
		generator.target = player.transform;
		generator.PartSize = 100;
		generator.parts = new [] {
			new PartGenerator.Part { part = land },
			new PartGenerator.Part { part = tile, frequency = 1 }
		};
		Make ("Water", null).AddComponent<WaterLevel> ().level = 1;
	}

	static GameObject Dragon (GameObject game, GameObject firethrow, GameObject ragdoll)
	{
		var g = Box ("Dragon", game, new Vector3 (2, 2, 4), 1, 8);
		Body (g, false);
		// Bite sets Attack 0, which sends CheckAttack, and Fire sets Attack 1, which sends Fire.
		Animate (g, "Attack 0", "CheckAttack", "Attack 1", "Fire");
		var dragon = g.AddComponent<Dragon> ();
		dragon.speed = 20;
		// The mouth is at z 2.5, just past the box's front face at z 2.
		dragon.mouth = Place (Make ("Mouth", g), 0, 1, 2.5f).transform;
		dragon.head = Place (Make ("Head", g), 0, 1.5f, 2).transform;
		dragon.firethrow = firethrow;
		dragon.Ragdoll = ragdoll;
		return g;
	}

	static GameObject Bat (GameObject game, GameObject fireball)
	{
		// Lifted 3 above the land, whose top face lies at y 0.
		var g = Place (Box ("Bat", game, Vector3.one, 0.5f, 8), 0, 3, 0);
		Body (g, false);
		Animate (g, "Attack True", "spit");
		var b = g.AddComponent<bat> ();
		b.mouth = Place (Make ("Mouth", g), 0, 0.5f, 1.5f).transform;
		b.fire = fireball;
		return g;
	}
}
