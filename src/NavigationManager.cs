/*
 * Holds a static map from key to NavigationObject plus the current screen, shared by every caller
 * through static methods. Awake rebuilds the map from every loaded NavigationObject, including
 * inactive ones, and then makes "Main" current.
 */
using UnityEngine;
using System.Collections.Generic;

public class NavigationManager : MonoBehaviour {
	static Dictionary<string,NavigationObject> vals = new Dictionary<string, NavigationObject>();
	public static NavigationObject current;

	public static void Set (string key, NavigationObject obj)
	{
		if(key == null) return;
		// A key already present is overwritten, so with duplicate keys the last object registered
		// wins.
		if (vals.ContainsKey (key))
				vals [key] = obj;
		else
				vals [key] = obj;
	}
	
	public static NavigationObject Get (string key)
	{
		if(vals.ContainsKey(key))
			return vals[key];
		else
			return null;
	}


	public static void SetActive(string key,bool val)
	{
		var g = Get(key);
		if(g)
		{
			g.gameObject.SetActive(val);
		}
	}

	bool init = false;
	public void Awake(){
		vals.Clear();
		Object[] gosall = Resources.FindObjectsOfTypeAll(typeof(NavigationObject));
		foreach (Object go in gosall) {
			NavigationObject nav =  go as NavigationObject;
			// Only objects with no hideFlags are registered.
			if(nav.hideFlags == 0)
			{
				Set(nav.key,nav);
			}
		}

		current = Get ("Main");

		
		init = false;
	}
	
}
