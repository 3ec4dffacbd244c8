/*
 * Holds the enemy's current state and mirrors it into the Animator by setting one bool true and
 * clearing the others. It also forwards the state to the movement component. Other enemy scripts
 * change state only through the EnemyState setter.
 */
using UnityEngine;

public class EnemyTutController : MonoBehaviour 
{
	[SerializeField]
	private Animator animatorRef;

	[SerializeField]
	private EnemyTutMovement enemyMovementRef;

	private EEnemyState _currEnemyAnimatorState;
	private int prevRandDamage;
	/// <summary>
	/// The index of each name must equal the numeric value of the matching EEnemyState, because the
	/// setter compares the loop index with the cast state.
	/// </summary>
	private string [] animatorState = {"isIdle", "isWalk", "isAttack", "isDamage", "isDie"};
	
	void Awake () 
	{
		if(animatorRef == null)
		{
			Debug.LogError("Enemy Animator is NULL");
		}
		if(enemyMovementRef == null)
		{
			Debug.LogError("Enemy Movement is NULL");
		}

		EnemyState = EEnemyState.ENEMY_STATE_WALK;
	}

	public EEnemyState EnemyState 
	{
		set 
		{
			_currEnemyAnimatorState = value;
			for (int i = 0; i < animatorState.Length; i++) 
			{
				if(i == (int)_currEnemyAnimatorState)
				{
					if(i == (int)EEnemyState.ENEMY_STATE_DAMAGE)
					{
						// Range(0,2) gives 0 or 1, and the loop redraws until the value differs
						// from the last one, so damage variants alternate; prevRandDamage starts
						// at 0, so the first hit picks 1.
						int _randNum = UnityEngine.Random.Range(0,2);
						while(prevRandDamage == _randNum)
						{
							_randNum = UnityEngine.Random.Range(0,2);
						}
						animatorRef.SetInteger("randDamage" , _randNum);
						prevRandDamage = _randNum;
					}
					if(i == (int)EEnemyState.ENEMY_STATE_DIE)
					{
						animatorRef.SetInteger("randDie" , UnityEngine.Random.Range(0,2));
					}
					animatorRef.SetBool(animatorState[i], true);
					// Runs only in the iteration that matches the state; a value outside the
					// array's range clears every bool and never reaches the movement component.
					enemyMovementRef.SetState(_currEnemyAnimatorState);
				}
				else
				{
					animatorRef.SetBool(animatorState[i], false);
				}
			}
		}
		get
		{
			return _currEnemyAnimatorState;
		}
	}

	public AnimatorStateInfo EnemyAnimatorStateInfo
	{
		get 
		{
			return animatorRef.GetCurrentAnimatorStateInfo(0);
		}
	}

	public AnimatorTransitionInfo EnemyAnimatorTransitionInfo
	{
		get 
		{
			return animatorRef.GetAnimatorTransitionInfo(0);
		}
	}
}
