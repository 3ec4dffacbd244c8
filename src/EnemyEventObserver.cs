/*
 * Applies an enemy's attack damage to the player. Start finds the player's PlayerHealth by the
 * Player tag and checks the inspector references, and OnAttackDone then deals
 * EnemyAttack.attackDamage to that player.
 */
using UnityEngine;

public class EnemyEventObserver : MonoBehaviour
{
	private PlayerHealth playerHealthRef;
	[SerializeField]
	private EnemyController enemyControllerRef;
	[SerializeField]
	private EnemyAttack enemyAttackRef;

	/// <summary>
	/// Sets up the referneces
	/// </summary>
	void Start ()
	{
		playerHealthRef = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerHealth>();
		if(playerHealthRef == null) 	{ Debug.LogError("Player Health is NULL");	}

		if(enemyControllerRef == null) 	{ Debug.LogError("Enemy Controller is NULL");	}

		if(enemyAttackRef == null) 	{ Debug.LogError("Enemy Attack is NULL");	}
	}

	/// <summary>
	/// Tell the player that he has attacked
	/// </summary>
	public void OnAttackDone()
	{
		// A dead player takes no more damage, so calls after death do nothing.
		if(!playerHealthRef.isDead)
		playerHealthRef.TakeDamage(enemyAttackRef.attackDamage);
	}
}
