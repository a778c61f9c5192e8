/*
 * Opens the app's store page on click and, when a key is set, records that in PlayerPrefs so the
 * linked object stays hidden in later sessions.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RateApp : MonoBehaviour,IPointerClickHandler {
	public string key;
	public GameObject todisable;
	public string packagename;
	public string referer = string.Empty;
	// Use this for initialization
	void Start () {
		if(key.Length != 0)
		{
			todisable.SetActive(PlayerPrefs.GetInt(key,0) == 0);
		}
	}

	
	public void OnPointerClick (PointerEventData eventData)
	{
		if(key.Length != 0)
		{
			PlayerPrefs.SetInt(key,1);
			PlayerPrefs.Save();
			if(todisable) todisable.SetActive(false);
		}

		// The referer string is appended unchanged after the package name.
		Application.OpenURL("market://details?id="+packagename+referer);
	}
}
