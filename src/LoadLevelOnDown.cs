/*
 * Clicking this object clears GameGUI.values and loads a scene after the frame ends, running the
 * coroutine on a MonoBehaviour found on the root object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LoadLevelOnDown : MonoBehaviour,IPointerClickHandler {

	public int level;
	bool shouldload;


	public void OnPointerClick (PointerEventData eventData)
	{
		transform.root.GetComponent<MonoBehaviour>().StartCoroutine(loadlevel());
	}



	IEnumerator loadlevel () {
		yield return new WaitForEndOfFrame();
		GameGUI.values.Clear();
		// Level 999 reloads the scene already loaded, and a load already in progress skips this
		// one.
		if(!Application.isLoadingLevel)
		Application.LoadLevel(level == 999 ? Application.loadedLevel : level);
	}
}
