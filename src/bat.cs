/*
 * A flying player character driven by CrossInput. Awake registers Attack with GameGUI under
 * "Attack". Attack spends MP, stores the chosen skill and sets the animator's Attack trigger, and
 * spit acts on the stored skill: it either kills the first enemy in a box at the mouth and moves
 * its body there, or spawns the fire prefab facing forward. Every two seconds CheckEnemies tells
 * each nearby Enemy on layer 9 to attack this bat. FixedUpdate blends animator root motion with
 * input into the Rigidbody velocity.
 */
using UnityEngine;
using System.Collections;

public class bat : Player
{

	Animator anim;
	Rigidbody rigid;

	public AudioClip sfx_flap, sfx_hit, sfx_die;
	public Transform mouth;
	public GameObject fire;
	AttackSkill skill;

	public override void Awake(){
		base.Awake();
		GameGUI.RegisterP ("Attack", Attack);
	}
	void Start ()
	{
		anim = GetComponent<Animator> ();
		rigid = GetComponent<Rigidbody> ();
		StartCoroutine (CheckEnemies ());
	}

	float height;
	RaycastHit hit;

	public override void Hit (float val)
	{
		base.Hit (val);
		anim.SetTrigger ("Hit");
		Utility.playclip (gameObject, sfx_hit, transform.position, Random.Range (.8f, 1.5f), .5f);
	}

	public enum AttackSkill
	{
		bite = 0,
		fire = 1

	}
		
	IEnumerator CheckEnemies ()
	{
		yield return new WaitForSeconds (2);
		// Half-extents are 10 per axis, so the box is a 20-unit cube centred on the bat.
		var cols = Physics.OverlapBox ( transform.position, Vector3.one * 10, Quaternion.identity,zombiemask);
		for (int i = 0; i < cols.Length; i++) {
			var en = cols [i].GetComponent<Enemy> ();
			if (en) {
				en.AttackMe (this);

			}
		}
		// Restarts itself so the scan repeats every two seconds, with the first scan two seconds
		// after Start.
		StartCoroutine (CheckEnemies ());
		

	}

	void Attack (object[] ats)
	{	int attack = (int)ats [0];
		switch ((AttackSkill)attack) {
		case AttackSkill.bite:
			if (!ConsumeMP ( 10))
				return;
			break;
		case AttackSkill.fire:
			if (! ConsumeMP ( 30))
				return;
			break;
		}
		skill = (AttackSkill)attack;
		anim.SetTrigger ("Attack");
	}

	void spit(){
		switch (skill) {
		case AttackSkill.bite:
			var cols = Physics.OverlapBox (mouth.position, Vector3.one * 2, Quaternion.identity,zombiemask);

			if (cols.Length > 0) {
				// Only the first overlapping collider is used. The child Rigidbody of the object
				// that Die returns is then moved to the mouth.
				var ene = cols [0].transform.GetComponentInParent<Enemy> ();
				GameObject obj = ene.Die();
				var body = obj.GetComponentInChildren<Rigidbody> ();
				body.transform.position = mouth.position;
				Debug.Log (cols.Length + " tane collider");

			}
			break;
		case AttackSkill.fire:
			var fi = Instantiate (fire);
			fi.transform.position = mouth.position;
			fi.transform.forward = transform.forward;

			break;
		}
	}

	int zombiemask=1<<9;
	int layermask = ~(1 << 8);
	public override void Update ()
	{
		base.Update ();

	}
	Vector3 rvel;
	public void FixedUpdate ()
	{
		
		float lr = CrossInput.horizontal;
		float ud = CrossInput.vertical;
		
		// Adds yaw from horizontal input, scaled by 40 and by the frame time, to the animator's
		// root angular velocity.
		rigid.angularVelocity = anim.angularVelocity + transform.up * lr * 40 * Time.deltaTime;
		
		float bud = 0;
		if (  CrossInput.GetButton ("FlyUp"))
			bud = 3;
		else if (  CrossInput.GetButton ("FlyDown"))
			bud = -3;
		
		
		// At full vertical input, forward speed rises by 15 units/s. FlyUp and FlyDown add 6 or -6
		// to the vertical speed.
		var vel = anim.velocity + transform.forward * ud*30*.5f;
		vel.y += bud * 2;
		
		
		// Horizontal velocity eases toward the target by deltaTime/2 each step, while vertical
		// velocity takes the target at once.
		rvel = Vector3.Lerp (rvel, vel, Time.deltaTime / 2);
		rvel.y = vel.y;
		
		
		// After death this stops setting velocity, so the body is left to gravity.
		if (!Dead){
			
		rigid.velocity = rvel;
			}
		
	}
	void flap ()
	{
		if (sfx_flap)
			Utility.playclip (gameObject, sfx_flap, transform.position, Random.Range (.5f, 1.5f), .9f);
	}
	
	void OnAnimatorMove ()
	{
	}

	public override void OnDead ()
	{
		base.OnDead ();
		Utility.playclip (gameObject, sfx_die, transform.position, Random.Range (.9f, 1.2f), .5f);
		anim.SetTrigger ("dead");
		// Unfreezing rotation and enabling gravity let the body tumble and fall.
		rigid.freezeRotation = false;
		rigid.useGravity = true;
		LevelManager.LevelFailed ();
		
	}
	
}
