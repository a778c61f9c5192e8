/*
 * Tracks health and mana: mana regenerates each frame, hits drain health until OnDead fires, and
 * Awake publishes both values to GameGUI when UI is set.
 */
using UnityEngine;
using UnityStandardAssets.Utility;

public class Player : MonoBehaviour
{
	public bool Dead = false;
	public float HP = 100f;
	public float MP = 100f;
	public float MPRegenerate = 5f;
	public bool UI = true;


	public virtual void Awake ()
	{
		if (UI) {
			GameGUI.Register ("hp", GetHP);
			GameGUI.Register ("mp", GetMP);
		}
	}

	object GetMP ()
	{
		return MP;
	}

	object GetHP ()
	{
		return HP;
	}

	public virtual void Update ()
	{
		if (MP < 100f)
			MP = MP + MPRegenerate * Time.deltaTime;

	}

	public virtual void Hit (float val)
	{
		HP -= val;
		// Death needs HP strictly below zero, so exactly 0 survives, and every later hit calls
		// OnDead again.
		if (HP < 0f) {
			Dead = true;
			OnDead ();
		}
	}

	public bool ConsumeMP (float val)
	{
		if (MP >= val) {
			MP -= val;
			return true;
		} else
			return false;
	}

	public virtual void OnDead ()
	{

	}
}
