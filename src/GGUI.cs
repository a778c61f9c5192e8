using UnityEngine;

public class GGUI : MonoBehaviour
{
	public string key;
	protected GameGUI.Value val;

	/// <summary>
	/// Binds val to the key's registered value; null when nothing is registered under it.
	/// </summary>
	public virtual void Start ()
	{
		GameGUI.values.TryGetValue (key, out val);
	}
}
