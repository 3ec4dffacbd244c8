using UnityEngine;

/// <summary>
/// Drives the animator bools and the nav agent together, so every state change goes through
/// EnemyState and exactly one state bool is true at a time.
/// </summary>
public class EnemyController : MonoBehaviour
{
	#region Fields

	//animator
	private string[] animatorState = { "isIdle", "isWalk", "isAttack", "isDamage", "isDie" };
	[SerializeField]
	private Animator animatorRef;
	[SerializeField]
	private EnemyMovement enemyMovementRef;

	//enum
	private EEnemyState _currEnemyAnimatorState;
	private int prevRandDamage;

	#endregion

	/// <summary>
	/// Sets up the references
	/// </summary>
	void Awake()
	{
		//Set the components
		if (animatorRef == null) 	    { Debug.LogError("Enemy Animator is NULL"); 		}		
		// Only logs; a missing reference still throws later in the EnemyState setter.
		if (enemyMovementRef == null) 	{ Debug.LogError("Enemy Movement is NULL"); 		}
		EnemyState = EEnemyState.ENEMY_STATE_WALK;
	}


	/// <summary>
	/// Setting this also calls EnemyMovement.SetState, which may schedule further state changes, so
	/// assigning the same state again still reruns the side effects.
	/// </summary>
	public EEnemyState EnemyState
	{
		get { return _currEnemyAnimatorState; }

		set 
		{
			//set the new state
			_currEnemyAnimatorState = value; 

			//turn on and turn of the animations
			for (int i = 0; i < animatorState.Length; i++)
			{
				//turn on
				if (i == (int)_currEnemyAnimatorState)
				{
					//randomize damage
					if (i == (int)EEnemyState.ENEMY_STATE_DAMAGE)
					{
						//set the randome
						int randDamage  =  UnityEngine.Random.Range(0, 2);
						//make sure it is not the last
						while(prevRandDamage == randDamage) {
							// Range(0, 2) only yields 0 or 1, so this loop flips to the other
							// value and damage clips always alternate.
							randDamage = UnityEngine.Random.Range(0, 2);
						}
						animatorRef.SetInteger("randDamage", randDamage);
						//set for later
						prevRandDamage = randDamage;
					}

					//randomize death
					if (i == (int)EEnemyState.ENEMY_STATE_DIE)
					{
						//set death
						animatorRef.SetInteger("randDie", UnityEngine.Random.Range(0, 2));
					}

					//set on the true animation
					animatorRef.SetBool(animatorState[i], true);
					//tell the nav mesh about the new state
					enemyMovementRef.SetState(_currEnemyAnimatorState);
				}
				//turn off
				else 
				{
					// The bool names are indexed by the enum's integer value, so the enum order
					// must match animatorState exactly.
					animatorRef.SetBool(animatorState[i], false);
				}
			}
		}			
	}

	/// <summary>Current Animation</summary>
	public AnimatorStateInfo EnemyAnimatorStateInfo { get { return animatorRef.GetCurrentAnimatorStateInfo(0); } }
	/// <summary>Current FadeIN or OUT</summary>
	public AnimatorTransitionInfo EnemyAnimatorTransitionInfo { get { return animatorRef.GetAnimatorTransitionInfo(0); } }

}
