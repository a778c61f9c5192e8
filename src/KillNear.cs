/*
 * On start, calls Die on each Enemy component among Enemy-layer colliders within radius, then
 * destroys itself after two seconds.
 */
using UnityEngine;

public class KillNear : MonoBehaviour {
	public float radius=3;
	// Use this for initialization
	void Start () {
	
		var cols = Physics.OverlapSphere ( transform.position,radius, 1 << LayerMask.NameToLayer( "Enemy"));
		foreach (var item in cols) {
			if (item.GetComponent<Enemy> ()) {
				item.GetComponent<Enemy> ().Die ();
			}
		}
		
		Destroy (gameObject, 2);

	}
	

}
