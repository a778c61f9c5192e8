/*
 * Every half second, kills with the "burn" reason each Enemy found in a box ahead of this object,
 * on the zombiemask layers; Start launches the repeating check.
 */
using UnityEngine;
using System.Collections;

public class CheckFire : MonoBehaviour {
	Vector3 size=new Vector3(3,3,10);
	int zombiemask=512;
	// Use this for initialization
	void Start () {
		StartCoroutine(CheckCollisions());
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator CheckCollisions()
	{
		// OverlapBox takes half extents, so size*0.5 yields a full 3x3x10 box, centred five units
		// forward and turned with this object.
		var cols=Physics.OverlapBox(transform.position + transform.forward*5, size*0.5f, transform.rotation, zombiemask);
		foreach(Collider c in cols)
			if(c.GetComponent<Enemy>())
				c.GetComponent<Enemy>().Die(new string[]{"burn"});
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(CheckCollisions());
	}
}
