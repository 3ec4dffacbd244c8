/*
 * Applies the attack damage configured on the enemy's attack component to the Player-tagged
 * object's health each time OnAttackDone is called. It skips the call once that health reports the
 * player dead.
 */
using UnityEngine;

public class EnemyTutEventObserver : MonoBehaviour 
{
	private PlayerTutHealth playerHealthRef;
	[SerializeField]
	private EnemyTutController enemyControllerRef;

	[SerializeField]
	private EnemyTutAttack enemyAttackRef;
	void Start () 
	{
		// Lookup by tag happens in Start, so the player object must already be tagged and present
		// when this enemy starts.
		playerHealthRef = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerTutHealth>();
		if(playerHealthRef == null)
		{
			Debug.LogError("Player Health is NULL");
		}

		if(enemyControllerRef == null)
		{
			Debug.LogError("Enemy Controller is NULL");
		}

		if(enemyAttackRef == null)
		{
			Debug.LogError("Enemy Attack is NULL");
		}
	}

	public void OnAttackDone()
	{
		if(!playerHealthRef.isDead)
		{
			playerHealthRef.TakeDamage(enemyAttackRef.attackDamage);
		}
	}
}
