/*
 * Player-controlled dragon that walks, flies and glides on a Rigidbody, mixing the Animator's root
 * motion with CrossInput axes and buttons. OnAnimatorMove reads input and the current state tag,
 * and it tilts the body while gliding. FixedUpdate measures height with a downward ray, takes off
 * by itself over drops, and writes the final velocity and yaw. GameGUI buttons call Fly, Glide and
 * Attack, which toggle Animator parameters or spend MP. Die swaps the dragon for a posed ragdoll
 * and switches the UI panels to game over.
 */
using UnityEngine;
using JsonFx.Json;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class Dragon : Player {

	public enum AttackSkill{bite,fire}

	/// <summary>
	/// Compared in FixedUpdate with curranimhash, the tag of the current state on Animator layer 0.
	/// </summary>
	static int groundtag = Animator.StringToHash("Ground");

	public Transform mouth;

	public GameObject Ragdoll;

	/// <summary>
	/// Declared with `new`, so this class reads and writes its own flag, not the base class member.
	/// </summary>
	new bool flying;

	Animator anim;

	Vector3 rvel = Vector3.zero;

	Rigidbody rigid;

	public AudioClip sfx_flap;
	public AudioClip sfx_footstep;
	public AudioClip sfx_hit;
	public AudioClip sfx_die;

	public AudioSource wind;

	int layermask;

	/// <summary>
	/// Metres from two units above the pivot down to the first hit, capped at 400 when the ray
	/// finds nothing.
	/// </summary>
	float height;

	public float speed = 1000f;

	bool gliding;

	Vector3 tmp;

	public GameObject firethrow;

	int zombiemask = 512;

	public Transform head;
	public Transform h2;

	Enemy targ;

	bool isturning = false;

	bool move = false;

	Vector3 lpos;

	Vector3 dampvel;

	RaycastHit hit;

	/// <summary>
	/// Keeps the fall check in Update and the crash in OnCollisionEnter from calling Die twice.
	/// </summary>
	bool died;

	public override void Awake(){
		base.Awake ();
		GameGUI.RegisterP ("Fly", Fly);
		GameGUI.RegisterP ("Glide", Glide);
		GameGUI.RegisterP ("Attack", Attack);
	}

	/// <summary>
	/// Every two seconds, each Enemy found in a 20-unit box around the dragon is told to attack it.
	/// The coroutine then starts a fresh copy of itself instead of looping.
	/// </summary>
	IEnumerator CheckEnemies(){
		yield return new WaitForSeconds (2f);
		var colliders = Physics.OverlapBox (transform.position,Vector3.one*10f,Quaternion.identity,zombiemask);
		for (int i = 0; i < colliders.Length; i++) {
			Enemy c = colliders [i].GetComponent<Enemy>();
			if (c) {
				c.AttackMe (this);
			}
		}
		StartCoroutine (CheckEnemies ());
	}

	/// <summary>
	/// p[0] picks the skill. Bite costs 10 MP and fire costs 30, and a failed ConsumeMP leaves the
	/// animation untouched. Values outside the enum match no case, so they animate without spending
	/// MP.
	/// </summary>
	void Attack(object[] p){
		int atype = (int)p [0];
		switch((AttackSkill)atype){
		case AttackSkill.bite:
			if (!ConsumeMP (10))
				return;
			break;
		case AttackSkill.fire:
			if (!ConsumeMP (30))
				return;
			break;
		}
		anim.SetTrigger ("attack1");
		anim.SetInteger ("Attack", atype);
	}

	/// <summary>
	/// Only the first overlapping collider counts; its parent Enemy dies and its ragdoll body is
	/// moved to the mouth.
	/// </summary>
	void CheckAttack(){
		var colliders = Physics.OverlapBox (mouth.position,Vector3.one*2f,Quaternion.identity,zombiemask);
		if (colliders.Length > 0) {
			Enemy c = colliders [0].transform.GetComponentInParent<Enemy> ();
			var go = c.Die ();
			Rigidbody rid = go.GetComponentInChildren<Rigidbody> ();
			rid.transform.position = mouth.transform.position;
			Debug.Log (colliders.Length + " tane collider");
		}
		targ = null;
	}

	public override void Hit (float val)
	{
		base.Hit (val);
		anim.SetTrigger ("Hit");
		playclip (sfx_hit, transform.position,Random.Range(0.8f,1.5f));
	}

	void Start(){

		anim = GetComponent<Animator> ();
		rigid = GetComponent<Rigidbody> ();
		// Every layer except layer 8, used by the height ray.
		layermask = ~(1 << 8);
		StartCoroutine (CheckEnemies ());
	}

	/// <summary>
	/// The flag toggles when grounded, or when flying below 200. At 250 it stays set, and with UI
	/// present the Flying panel is restored 0.3 s later.
	/// </summary>
	public void Fly(object[] b){
		if((flying && height < 200) || !flying){
			flying = !flying;
			anim.SetBool ("Flying", flying);
		}else if(UI){
			StartCoroutine (disablelater());
		}
	}
		
	public void Glide(object[] p){
		gliding = !gliding;
		anim.SetBool ("Gliding", gliding);
		Debug.Log ("glide");
	}

	public void Fire(){

		// The flame is parented to the mouth so it follows the head.
		GameObject g = Instantiate (firethrow);
		g.transform.position = mouth.position;
		g.transform.parent = mouth;
		g.transform.forward = transform.forward;

		Collider[] cols = Physics.OverlapBox (mouth.position, Vector3.one * 3f,Quaternion.identity,zombiemask);
		foreach (var item in cols) {
			if (item.GetComponent<Enemy> ()) {
				item.GetComponent<Enemy> ().Die("burn");
			}
		}
	}

	void OnDrawGizmos(){
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireCube (mouth.position,Vector3.one*3f);
	}


	public override void Update(){
		base.Update ();
		tmp = transform.eulerAngles;
		// Eases roll and pitch back toward zero each frame, undoing the tilt added while gliding.
		tmp.z = Mathf.LerpAngle (tmp.z, 0, Time.deltaTime * 2);
		tmp.x = Mathf.LerpAngle (tmp.x, 0, Time.deltaTime * 2);
		transform.eulerAngles = tmp;

		if (CrossInput.GetButtonDown ("Turn")) {
			anim.SetTrigger ("Turn");
		}

		// Falling below y = -1 counts as death.
		if (transform.position.y < -1 && !died) {
			Die ();
		}
	}

	public void StartMove(){
		move = true;
	}
	public void StopMove(){
		move = false;
	}
	void LateUpdate(){
		// Runs after animation, so the head pose set here overrides the animated one; lpos keeps
		// the smoothed position between frames.
		if (targ && move) {
			lpos = Vector3.Lerp (lpos, targ.attackpos.position,Time.deltaTime*6);
				head.position = lpos;
			head.LookAt (targ.transform.position, head.forward);
			head.right = -((lpos - targ.attackpos.position).normalized);
			head.up = -head.up;
		}
	}


	IEnumerator disablelater(){
		yield return new WaitForSeconds (0.3f);
		NavigationManager.Get ("Grounded").gameObject.SetActive (false);
		NavigationManager.Get ("Flying").gameObject.SetActive (true);
		Debug.Log ("opps2");
	}

	public void FixedUpdate(){
		if (Physics.Raycast (transform.position + Vector3.up*2, -Vector3.up, out hit, 400f,layermask)) {
			height = hit.distance;
		} else {
			height = 400;
		}

		// Auto take-off: on a state tagged Ground with more than 10 units below, such as at a
		// cliff edge.
		if (!flying && height > 10 && curranimhash == groundtag) {
			fly ();
		}

		anim.SetFloat ("height", height);

		if (wind) {
			// Wind volume follows speed, so 50 units per second gives 0.5.
			wind.volume = Mathf.Clamp01 (rigid.velocity.magnitude/100f);
		}

		float hor = CrossInput.horizontal;
		float ver = CrossInput.vertical;

		rigid.angularVelocity = anim.angularVelocity + transform.up * hor * 100 * Time.deltaTime;

		if (flying) {
			if (gliding) {
				rvel = Vector3.Lerp (rvel, transform.forward * speed, Time.deltaTime * 3);
			} else {
				float updown = 0;
				if(CrossInput.GetButton("FlyUp")){
					updown = 3f;
				}else if(CrossInput.GetButton("FlyDown")){
					updown = -3;
				}
				// Vertical input pushes forward at half speed. FlyUp or FlyDown adds ±6 to y,
				// which is applied at once, while the rest eases in at deltaTime/2.
				Vector3 rv = anim.velocity + transform.forward * ver * speed*0.5f;
				rv.y += updown*2;
				rvel = Vector3.Lerp (rvel, rv,Time.deltaTime/2);
				rvel.y = rv.y;
			}
			rigid.angularVelocity = anim.angularVelocity + transform.up * hor * 71 * Time.deltaTime;
		} else {
			Vector3 rv = anim.velocity;
			// On the ground the current fall speed is kept and lowered by 1 each step, adding
			// extra pull downward.
			rv.y = rigid.velocity.y-1;
			rvel = rv;
			rigid.angularVelocity = anim.angularVelocity + transform.up * hor * 150 * Time.deltaTime;
		}

		if(!Dead)
		rigid.velocity = rvel;
	}

	int curranimhash;

	float smoothv;

	void OnAnimatorMove(){
		// A zero deltaTime means the game is paused, so no input is processed.
		if (Time.deltaTime == 0) {
			return;
		}
		float ver = CrossInput.vertical;
		float hor = CrossInput.horizontal;

		curranimhash = anim.GetCurrentAnimatorStateInfo (0).tagHash;

		smoothv = Mathf.Lerp (smoothv, ver, Time.deltaTime * 2);

		if (flying) {
			if (gliding) {
				anim.SetFloat ("dir", -smoothv);
				// Roll from horizontal input only when not pulling up; pitch always follows
				// vertical input. The early return skips the grounded parameters.
				if (ver <= 0) {
					transform.Rotate (Vector3.forward, -hor * 60 * Time.deltaTime, Space.World);
				} 
					transform.Rotate (Vector3.right, ver * 95 * Time.deltaTime, Space.World);
				return;
			} 
		} else {
			anim.SetBool ("isMoving", ver != 0);
			anim.SetFloat ("Speed", smoothv);
		}

	}

	/// <summary>
	/// Unlike Fly, this only sets the flag and switches the panels at once.
	/// </summary>
	void fly(){
		flying = true;
		anim.SetBool ("Flying", flying);
		if (UI) {
			NavigationManager.Get ("Grounded").gameObject.SetActive (false);
			NavigationManager.Get ("Flying").gameObject.SetActive (true);
		}
	}

	void footstep(){
		if (sfx_footstep) {
			playclip (sfx_footstep, transform.position,Random.Range(0.8f,1.5f));
		}
	}

	void flap(){
		if (sfx_flap) {
			playclip (sfx_flap, transform.position,Random.Range(0.5f,1.5f));
		}
	}

	/// <summary>
	/// Any collision while gliding in flight is a crash, as long as a Ragdoll prefab is set.
	/// </summary>
	void OnCollisionEnter(){
		if (Ragdoll && flying && gliding && !died) {
			Die ();
		}
	}

	public void Die(){
		died = true;
		// The ragdoll inherits the current velocity and pose, so the body keeps moving as the
		// dragon did.
		GameObject g = Instantiate (Ragdoll);
		g.GetComponentInChildren<Rigidbody> ().velocity = rigid.velocity;
		CopyTransformsRecurse (transform,g.transform);
		Destroy (gameObject);
		NavigationManager.Get ("ingame").gameObject.SetActive (false);
		NavigationManager.Get ("gameover").gameObject.SetActive (true);
		NavigationManager.Get ("GameOver").gameObject.SetActive (true);
		NavigationManager.Get ("Game").gameObject.SetActive (false);
		GameManager.SetPlayer (g, false);
	}

	public void CopyTransformsRecurse(Transform src, Transform dst)
	{
		dst.position = src.position;
		dst.rotation = src.rotation;
		dst.localScale = src.localScale;

		// Children are matched by name among the direct children of src only; unmatched ones keep
		// their prefab pose.
		foreach (Transform child in dst)
		{
			// Match the transform with the same name
			var curSrc = src.Find(child.name);
			if (curSrc)
			{
				CopyTransformsRecurse(curSrc, child);
			}
		}
	}

	public void playclip(AudioClip c,Vector3 pos,float pitch =1 ){
		if (!c)
			return;
		// A new object per call lets clips overlap. A 2-second clip at pitch 0.5 is removed after
		// 4 seconds.
		GameObject g = new GameObject ("One Shoot");
		AudioSource aud = g.AddComponent<AudioSource> ();
		aud.clip = c;
		aud.pitch = pitch;
		aud.minDistance = 100;
		g.transform.position = pos;
		aud.Play ();
		// The temporary object lives as long as the clip plays at its pitch.
		Destroy (g, c.length / pitch);
	}

	public override void OnDead(){
		base.OnDead ();
		Utility.playclip (gameObject, sfx_die, transform.position,Random.Range(0.9f, 1.2f),0.5f);
		anim.SetTrigger ("dead");
		rigid.freezeRotation = false;
		LevelManager.LevelFailed ();
	}

}
