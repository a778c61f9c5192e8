/*
 * Destroys its own game object `time` seconds after Start, using a coroutine.
 */
using UnityEngine;
using System.Collections;

public class DestroyTimer : MonoBehaviour {

	public float time;

	// Use this for initialization
	void Start () {
		StartCoroutine (die ());
	}

	IEnumerator die(){
		yield return new WaitForSeconds (time);
		Destroy (gameObject);
	}

}
