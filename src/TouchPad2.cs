/*
 * On-screen joystick knob that follows a drag within a circle of radius max, writes both
 * CrossInput axes, and snaps back on release.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;

public class TouchPad2 : MonoBehaviour,IDragHandler,IEndDragHandler {
	public float max;
	Vector2 pos;

	void Start () {
		pos = new Vector2 (transform.position.x, transform.position.y);
		// Scales the radius to screen width, so max 100 becomes 150 on a 1920-wide screen.
		max *= Screen.width / 1280f;
		StartCoroutine (init ());
	}

	/// <summary>
	/// Reads the resting position again after four end-of-frame waits, once layout has placed the
	/// knob.
	/// </summary>
	IEnumerator init(){
		for (int i = 0; i < 2; i++) {
			yield return new WaitForEndOfFrame ();
			yield return new WaitForEndOfFrame ();
		}
		pos = new Vector2 (transform.position.x, transform.position.y);
		Debug.Log ("acildi "+pos);
	}

	void Update () {

	}

	public void OnDrag(PointerEventData eventData)
	{
		Vector2 cur = eventData.position;
		Vector2 diff = eventData.position - pos;
		// Each axis is clamped to a square and then divided by max, so drag (150, 0) with max 100
		// gives Horizontal 1.
		float x = Mathf.Clamp (diff.x, -max, max);
		float y = Mathf.Clamp (diff.y, -max, max);

		if(diff.magnitude < max)	
		transform.position = eventData.position;
		else 
		{
			
		// Beyond the radius the knob sits on the circle edge in the drag direction.
		float angle = Mathf.Atan2(cur.y - pos.y, cur.x - pos.x);
		diff.x=max * Mathf.Cos(angle);  
		diff.y=max * Mathf.Sin (angle); 
		transform.position = pos + diff;
		}
		CrossInput.SetAxis ("Horizontal", x / max);
		CrossInput.SetAxis ("Vertical", y / max);
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		transform.position = pos;
		CrossInput.SetAxis ("Vertical", 0);
		CrossInput.SetAxis ("Horizontal", 0);
	}
}
