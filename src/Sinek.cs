/*
 * An Enemy that wanders around its start position until AttackMe gives it a player, then turns
 * toward that player and chases at double speed. Update handles turning and, while no player is
 * set, eases its height toward one unit above the ground below. FixedUpdate sets the Rigidbody
 * velocity and the animator's Attack flag. HitTarget applies damage to the player. Die marks the
 * object dead, plays the death trigger and sound, and removes the component and then the object.
 */
using UnityEngine;
using System.Collections;

public class Sinek : Enemy
{
	Animator anim;
	public float range;
	Vector3 startpos;
	public float damage=2;
	Rigidbody rigid;
	public AudioClip sfx_die, sfx_attack;
	bool dead;
	/// <summary>
	/// Mask for the ground raycast: every layer except 8 and 9.
	/// </summary>
	int mask = ~(1 << 8 | 1 << 9);
	// Use this for initialization
	void Start ()
	{
		anim = GetComponent<Animator> ();
		startpos = transform.position;
		// wander picks a new target, waits 2 to 14 whole seconds (integer Random.Range), then
		// restarts itself.
		StartCoroutine (wander ());
		rigid = GetComponent<Rigidbody> ();
	}

	float speed, turnspeed = 1;
	Vector3 direction,target;
	Quaternion dir;
	RaycastHit hit;
	
	// Update is called once per frame
	void Update ()
	{
		if (dead)
			return;
		
		if (enemy) {
			
			// Once a player is set, it turns toward that player three times faster than it turns
			// toward the wander heading.
			dir = Quaternion.LookRotation (enemy.transform.position - transform.position);
			transform.rotation = Quaternion.Lerp (transform.rotation, dir, Time.deltaTime * turnspeed * 3);		
		} else {
			transform.rotation = Quaternion.Lerp (transform.rotation, dir, Time.deltaTime * turnspeed);		

		}
		
		if (!enemy)
		if (Physics.Raycast (transform.position, Vector3.down, out hit, 10, mask)) {
			var pos = transform.position;
			// Eases toward one unit above the hit point; if no ground lies within the 10-unit ray,
			// the height is left unchanged.
			pos.y = Mathf.Lerp (pos.y, hit.point.y + 1, Time.deltaTime * 2);
			transform.position = pos;
			
			
		}
	}

	void FixedUpdate ()
	{
		if (!dead)
		if (enemy) {
			// Within 1.2 units it attacks at most once per 0.5 s. Attack is true only on the step
			// the attack starts, and velocity is zeroed only then.
			if (Vector3.Distance (enemy.transform.position, transform.position) < 1.2f) {
				if (Time.time - timelattack > .5f) {
					rigid.velocity = Vector3.zero;
					anim.SetBool ("Attack", true);
					timelattack = Time.time;

				} else {
					anim.SetBool ("Attack", false);

				}
			} else {
				rigid.velocity = transform.forward * speed*2;
				anim.SetBool ("Attack", false);

			}
		} else {
			rigid.velocity = transform.forward * speed;
			anim.SetBool ("Attack", false);
		}

	}
	/// <summary>
	/// Starts at -1 so that the first attack check passes at once.
	/// </summary>
	float timelattack=-1;
	public void HitTarget(){
		if (enemy)
		enemy.Hit (damage);
		Utility.playclip (gameObject, sfx_attack, transform.position, Random.Range (.9f, 1.2f), .5f);

	}

	IEnumerator wander ()
	{
		MoveRandom ();
		yield return new WaitForSeconds (Random.Range (2, 15));
		StartCoroutine (wander ());
		
	}

	void MoveRandom ()
	{
		// The int overload excludes its maximum, so speed is a whole number from 5 to 9.
		speed = Random.Range (5, 10);
		turnspeed = Random.Range (.7f, 1.3f);
		target = startpos + getRandom ();
		direction = (target - transform.position).normalized*speed;
		dir = Quaternion.LookRotation (direction);

	}

	Vector3 getRandom ()
	{
		// Horizontal offset, with each axis in [-range, range] and y fixed at 0.
		return new Vector3 (Random.Range (-range, range), 0, Random.Range (-range, range));
	}

	public override GameObject Die (params string[] vals)
	{
		
		// OnDead is sent only on the first call, but repeat calls still replay the trigger and the
		// sound.
		if (!dead)gameObject.SendMessage ("OnDead");
		anim.SetTrigger ("geber");
		if (sfx_die) {
			Utility.playclip (gameObject, sfx_die, transform.position, Random.Range (.9f, 1.2f), .5f);
		}
		dead = true;
		// Removing this component stops further Update and FixedUpdate calls, and the object
		// follows two seconds later.
		Destroy (this);
		Destroy (gameObject, 2);
		return gameObject;
	}

	public override void AttackMe (Player player)
	{
		enemy = player;
		
	}
}
