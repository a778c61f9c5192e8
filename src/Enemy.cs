using UnityEngine;

public abstract class Enemy : MonoBehaviour
{
	// The player this enemy attacks.
	public Player enemy;
	public Transform attackpos;

	public abstract GameObject Die (params string[] vals);

	public abstract void AttackMe (Player player);
}
