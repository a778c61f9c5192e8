/*
 * Loads scene 0 through the engine's scene-builder list and then drives the game from typed lines.
 * Do splits a line into words and routes it: "wait" steps whole frames, "press" and "release" hold
 * or let go of CrossInput buttons, "click", "drag" and "drop" call pointer handlers on an object
 * found by name, and "look" returns a text snapshot of screens, texts, bars, player, enemies,
 * camera and tiles. An empty reply means the command ran with nothing to report. Do and Look
 * search only the objects created by Start's scene load.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Does the engine host's part: loads scene 0, runs frames while a wait asks, and turns typed lines
/// into the taps, drags and button presses a player makes.
/// </summary>
public static class Host
{
	public static void Start (bool bat)
	{
		// Set before loading, because Build reads the flag while laying out the scene.
		Scene0.bat = bat;
		Application.sceneBuilders.Clear ();
		Application.sceneBuilders.Add (Scene0.Build);
		// Clearing the list first makes Scene0.Build the builder at index 0, which this load runs.
		Application.LoadLevel (0);
		Engine.Frame ();
	}

	public static void Wait (float seconds)
	{
		// The 1e-4 margin absorbs float drift: for wait 0.1 at 0.02 s frames, five steps leave t
		// close to 0.1, and the loop stops there instead of running a sixth frame. A time of zero
		// or less runs no frame.
		for (float t = 0; t < seconds - 1e-4f; t += Time.unscaledDeltaTime)
			Engine.Frame ();
	}

	static float Number (string s)
	{
		// Parsing with the invariant culture makes "0.5" read the same on every locale; text that
		// is not a number throws, and Do does not catch that.
		return float.Parse (s, CultureInfo.InvariantCulture);
	}

	public static string Do (string line)
	{
		// Dropping empty entries lets words be separated by several spaces; a blank line gives an
		// empty reply.
		var w = line.Split (new [] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length < 1)
			return "";
		if (w [0] == "look")
			return Look ();
		if (w.Length < 2)
			return "what? " + line;
		if (w [0] == "wait")
			Wait (Number (w [1]));
		else if (w [0] == "press" || w [0] == "release")
			CrossInput.SetButton (w [1], w [0] == "press");
		else if (w [0] == "click" || w [0] == "drag" || w [0] == "drop")
			return Touch (w);
		else
			return "what? " + line;
		return "";
	}

	static string Touch (string[] w)
	{
		// Takes the first active match, so of the two buttons named Fly only the one on the
		// visible screen is found.
		var target = Object.FindObjectsOfType<Transform> ().FirstOrDefault (t => t.name == w [1]);
		if (!target)
			return "no active object " + w [1];
		var e = new PointerEventData ();
		if (w.Length > 3)
			e.position = new Vector2 (Number (w [2]), Number (w [3]));
		try {
			// Every matching component on the object gets the event, not just the first.
			foreach (var c in Object.FindObjectsOfType<MonoBehaviour> ().Where (c => c.gameObject == target.gameObject).ToArray ())
				if (w [0] == "click" && c is IPointerClickHandler)
					((IPointerClickHandler)c).OnPointerClick (e);
				else if (w [0] == "drag" && c is IDragHandler)
					((IDragHandler)c).OnDrag (e);
				else if (w [0] == "drop" && c is IEndDragHandler)
					((IEndDragHandler)c).OnEndDrag (e);
		} catch (Exception ex) {
			// A handler's exception becomes the reply, so the input loop keeps running.
			return ex.GetType ().Name + ": " + ex.Message;
		}
		return "";
	}

	public static string Look ()
	{
		var s = new StringBuilder ();
		s.AppendLine ("screens: " + string.Join (" ", Object.FindObjectsOfType<NavigationObject> ().Select (n => n.key)));
		s.AppendLine ("texts: " + string.Join (" | ", Object.FindObjectsOfType<Text> ().Where (t => t.text != "").Select (t => t.text)));
		s.AppendLine ("bars: " + string.Join (" ", Object.FindObjectsOfType<GGUI_Bar> ().Select (b => b.key + " " + b.GetComponent<Slider> ().value.ToString ("0"))));
		var p = GameManager.GetPlayer ();
		var stats = p ? p.GetComponent<Player> () : null;
		s.AppendLine ("player: " + p.name + " " + p.transform.position + (stats ? " hp " + stats.HP.ToString ("0") + " mp " + stats.MP.ToString ("0") : ""));
		s.AppendLine ("enemies: " + Object.FindObjectsOfType<Enemy> ().Length);
		s.AppendLine ("camera: " + Object.FindObjectOfType<Camera> ().transform.position);
		s.Append ("land: " + string.Join (" ", Object.FindObjectsOfType<Transform> ().Where (t => t.name.StartsWith ("Tile")).Select (t => t.position)));
		return s.ToString ();
	}
}
