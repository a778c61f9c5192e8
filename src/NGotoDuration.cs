/*
 * Runs a navigation step after a set delay, or when GO is called directly, by switching which
 * NavigationObject is active and updating NavigationManager.current. The delay is counted in
 * unscaled time, so pausing the game does not stop it.
 */
using UnityEngine;
public class NGotoDuration : MonoBehaviour {
	public string todisable;
	public string togo;
	public float seconds;
	float enabletime;



	void OnEnable () {
		enabletime = Time.unscaledTime;
	}
	void Update () {
		if(Time.unscaledTime - enabletime > seconds)
		{
			GO();
			// Removing the component stops Update from firing GO again.
			Destroy(this);
		}
	}

	public void GO()
	{
		AssetManager.playSound("Click",Vector3.zero);
		// With both names empty, this is a back step that swaps current and previous, so a second
		// back step returns to the screen just left.
		if(todisable == string.Empty && togo == string.Empty)
		{
			if(NavigationManager.current)
			{
				NavigationManager.current.gameObject.SetActive(false); //go back
				if(NavigationManager.current.previous)
				{
					NavigationManager.current.previous.gameObject.SetActive(true); //go back
					NavigationManager.current.previous.previous = NavigationManager.current;
					NavigationManager.current = NavigationManager.current.previous;
				}
			}
		}
		else {

			var g =  NavigationManager.Get(togo);
			if(g)
			{
				g.gameObject.SetActive(true);
				Debug.Log("found " + g.name);
			}

			NavigationObject hide;
			// An empty todisable hides this object's own NavigationObject, "current" hides
			// whatever is current, and any other value is looked up by key.
			if(todisable == string.Empty)
			{
				hide = gameObject.GetComponent<NavigationObject>();
			}
			else if(todisable == "current")
			{
				hide = NavigationManager.current;
			}
			else hide = NavigationManager.Get(todisable);

			NavigationManager.current = g;
			if(hide)
			{
				hide.gameObject.SetActive(false);
			}

			if(g)
				g.previous = hide;
		}
	}
}
