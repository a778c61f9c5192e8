/*
 * Drives a virtual stick handle. After enabling, it waits two frame ends and records the handle's
 * rest position. Dragging clamps the offset on each axis to max, moves the handle and writes axes
 * from -1 to 1 to CrossInput. It also tilts the handle by up to 10 degrees.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class YokePad : MonoBehaviour, IDragHandler, IEndDragHandler  
{
    public float  max;
	public Vector2 pos;
	Vector3 tmp;
	// The drag limit as set, before OnEnable scales it.
	float basemax;
	void Awake()
	{
		basemax = max;
	}
	void OnEnable()
	{
		// Scales against a 1280-wide reference: 100 becomes 150 on a 1920-wide screen.
		max = basemax * Screen.width / 1280f;
		StartCoroutine (init ());
	}
	IEnumerator init()
	{

		yield return new WaitForEndOfFrame ();
		yield return new WaitForEndOfFrame ();
		pos = new Vector2 (transform.position.x, transform.position.y);
        
        Debug.Log("acildi " + pos);
	}
	// Update is called once per frame
	void Update () {
	
	}

	public void OnDrag(PointerEventData eventData)
	{
		// For example, an offset of (200,-30) with max 100 gives axes 1 and -0.3 and a tilt of -10
		// degrees.
		Vector2 v = (eventData.position - pos);
		var x = Mathf.Clamp (v.x, -max, max);
		var y = Mathf.Clamp (v.y, -max, max);


		v.x = pos.x + x;
		v.y = pos.y + y;

		transform.position = v;
                               
		x /= max;
		y /= max; 
		CrossInput.SetAxis("Horizontal",x);
        CrossInput.SetAxis("Vertical", y);
        tmp = transform.localEulerAngles;
        tmp.z = x * -10f;
        transform.localEulerAngles = tmp;
	}

	public void OnEndDrag(PointerEventData eventData)
	{		
		// Moves the handle back to its rest x and zeroes Horizontal and the tilt.
		tmp = transform.position;
		tmp.x = pos.x;
		transform.position = tmp;
		CrossInput.SetAxis("Horizontal",0);
		tmp = transform.localEulerAngles;
		tmp.z = 0;
		transform.localEulerAngles = tmp;
	}
}
