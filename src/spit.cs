using UnityEngine;

public class spit : MonoBehaviour
{
	public GameObject explosion;
	float stime;
	public float time=2;
	public float speed=10;
	// Set by the first Dest, since Destroy waits for the end of the frame.
	bool done;
	// Use this for initialization
	void Start ()
	{
		// Layer 31 ignores the Player layer so the fireball misses its shooter; this holds for
		// every object on layer 31.
		gameObject.layer = 31;	
		Physics.IgnoreLayerCollision (31, LayerMask.NameToLayer ("Player"));
		transform.GetComponent<Rigidbody> ().velocity = transform.forward * speed;
	
		stime = Time.time;
	}
	
	// Update is called once per frame
	void Update ()
	{
		var dtime = Time.time - stime;
		// Explodes after time seconds if nothing was hit.
		if (dtime > time) {
			Dest ();
		}
	}

	void OnTriggerEnter(){
		Dest ();
	}
	public void Dest(){
		if (done)
			return;
		done = true;
		Instantiate (explosion).transform.position=transform.position;

		Destroy (gameObject);
	}
}
