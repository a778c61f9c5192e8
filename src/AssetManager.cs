using UnityEngine;

public class AssetManager : MonoBehaviour
{
	static AssetManager instance;
	public AudioClip[] sounds;

	void Awake ()
	{
		instance = this;
	}

	/// <summary>
	/// Plays the scene's clip of that name at position.
	/// </summary>
	public static void playSound (string name, Vector3 position)
	{
		if (!instance)
			return;
		foreach (var s in instance.sounds)
			if (s.name == name)
				instance.gameObject.playclip (s, position);
	}
}
