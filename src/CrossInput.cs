using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Input shared by the touch controls and the players: named axes, and buttons held down.
/// </summary>
public static class CrossInput
{
	public static Dictionary<string, float> axis = new Dictionary<string, float> ();
	// The frame each held button went down in.
	public static Dictionary<string, int> button = new Dictionary<string, int> ();

	public static float horizontal {
		get { return GetAxis ("Horizontal"); }
	}

	public static float vertical {
		get { return GetAxis ("Vertical"); }
	}

	public static void SetAxis (string name, float value)
	{
		axis [name] = value;
	}

	static float GetAxis (string name)
	{
		float v;
		axis.TryGetValue (name, out v);
		return v;
	}

	public static void SetButton (string name, bool down)
	{
		if (!down)
			button.Remove (name);
		else if (!button.ContainsKey (name))
			button [name] = Time.frameCount;
	}

	public static bool GetButton (string name)
	{
		return button.ContainsKey (name);
	}

	public static bool GetButtonDown (string name)
	{
		int frame;
		return button.TryGetValue (name, out frame) && frame == Time.frameCount;
	}
}
