using UnityEngine;

/// <summary>
/// A screen that NavigationManager finds by key.
/// </summary>
public class NavigationObject : MonoBehaviour
{
	public string key;
	public NavigationObject previous;
}
