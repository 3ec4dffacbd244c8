/*
 * Switches the enemy controller between walking and attacking as an object tagged Player enters or
 * leaves this trigger; attackDamage is not read in this class.
 */
using UnityEngine;

public class EnemyAttack : MonoBehaviour
{
	[SerializeField]
	private EnemyController enemyControllerRef;
	public int attackDamage;

	/// <summary>
	/// Awake only logs a missing controller; a later contact with the Player would then throw.
	/// </summary>
	void Awake()
	{
		if( enemyControllerRef == null )
		{
			Debug.LogError( "Enemy Controller is NULL" );
		}
	}

	void OnTriggerEnter( Collider _collider )
	{
		// Only WALK turns into ATTACK, and only ATTACK turns back into WALK.
		if( _collider.tag.Equals( "Player" ) && enemyControllerRef.EnemyState == EEnemyState.ENEMY_STATE_WALK )
		{
			enemyControllerRef.EnemyState = EEnemyState.ENEMY_STATE_ATTACK;
		}
	}

	void OnTriggerExit( Collider _collider )
	{
		if( _collider.tag.Equals( "Player" ) && enemyControllerRef.EnemyState == EEnemyState.ENEMY_STATE_ATTACK )
		{
			enemyControllerRef.EnemyState = EEnemyState.ENEMY_STATE_WALK;
		}
	}
}
