using System;
using System.Collections.Generic;

/// <summary>
/// Binds the HUD to the game: a key per value or action. Registering a key again replaces it.
/// </summary>
public static class GameGUI
{
	public class Value
	{
		public Func<object> obj;
		public Action<object[]> objparam;
	}

	public static Dictionary<string, Value> values = new Dictionary<string, Value> ();

	public static void Register (string key, Func<object> getter)
	{
		values [key] = new Value { obj = getter };
	}

	public static void RegisterP (string key, Action<object[]> action)
	{
		values [key] = new Value { objparam = action };
	}
}
