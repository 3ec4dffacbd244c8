using UnityEngine;

/// <summary>
/// Moves the NavMeshAgent according to the controller state and times the recovery after a hit.
/// </summary>
public class EnemyMovement : MonoBehaviour
{
	public float movementSpeed;
	
	[SerializeField]
	private EnemyController enemyControllerRef;
	[SerializeField]
	private NavMeshAgent navMeshAgentRef;
	private Transform playerRef;
	[SerializeField]
	private int stopTime = 1;

	/// <summary>
	/// Sets up the references
	/// </summary>
	void Start ()
	{
		//Set the NavMeshAgent and EnemyController
		if (enemyControllerRef == null)  { Debug.LogError("Enemy Controller is NULL"); 		}
		if (navMeshAgentRef == null)  	 {	Debug.LogError("NavMesh Agent is NULL"); 			}

		playerRef = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
		if(playerRef  == null) 			 {  Debug.LogError("Player is NULL"); 					}
	}

	void Update ()
	{
		//Walking? --> Move to the PlayerPos
		if(enemyControllerRef.EnemyState == EEnemyState.ENEMY_STATE_WALK)
		{
			// The destination is refreshed every frame while walking so the agent keeps following
			// the player.
			SetDestination(playerRef.position);
		}
		//attacks? --> Look at the player
		else if(enemyControllerRef.EnemyState == EEnemyState.ENEMY_STATE_ATTACK) 
		{
			//direction
			// Includes the vertical offset, so height differences tilt the enemy.
			Vector3 lookPos = (playerRef.position - this.transform.position).normalized;

			Quaternion targetRot = Quaternion.LookRotation(lookPos, Vector3.up);
			// Turns toward the player at a rate tied to frame time instead of snapping.
			this.transform.rotation = Quaternion.Slerp(this.transform.rotation, targetRot, Time.deltaTime * 2);
		}
	}
	
	/// <summary>
	/// Sets the Destination of this NAVMesh
	/// </summary>
	public void SetDestination(Vector3 _position)
	{
		navMeshAgentRef.SetDestination(_position);
	}
	
	/// <summary>
	/// Stops the NavMeshAgent
	/// </summary>
	public void StopAgent()
	{
		navMeshAgentRef.Stop();
	}
	
	/// <summary>
	/// Sets the correct state for the NavMeshAgent (IDLE or WALKING or STOP or Else)
	/// </summary>
	public void SetState(EEnemyState _state)
	{
		switch(_state)
		{
			//idle
			case EEnemyState.ENEMY_STATE_IDLE:
				navMeshAgentRef.Stop();
				break;
			//walking
			case EEnemyState.ENEMY_STATE_WALK:
				navMeshAgentRef.speed = movementSpeed;	
				navMeshAgentRef.Resume();
				break;
			//attacking
			case EEnemyState.ENEMY_STATE_ATTACK:
				navMeshAgentRef.Stop();	
				break; 
			//damaged
			case EEnemyState.ENEMY_STATE_DAMAGE:
				// Clears the pending timers from an earlier hit so repeated hits restart the
				// recovery.
				CancelInvoke();	
				navMeshAgentRef.Stop();	
				// Goes to idle after 0.1 s, then back to walking after stopTime seconds.
				Invoke("InvokeGoIdle", 0.1f);
				Invoke("InvokeDamageDone", stopTime);
				break;
			//die
			case EEnemyState.ENEMY_STATE_DIE:
				// Clears pending recovery so a dying enemy never returns to walking.
				CancelInvoke();	
				navMeshAgentRef.Stop();
				break;
		}
	}

	/// <summary>
	/// Sets the enemy to idle.
	/// </summary>
	private void InvokeGoIdle()
	{
		enemyControllerRef.EnemyState = EEnemyState.ENEMY_STATE_IDLE;
	}

	/// <summary>
	/// Sets the enemy back to walking.
	/// </summary>
	private void InvokeDamageDone()
	{
		enemyControllerRef.EnemyState = EEnemyState.ENEMY_STATE_WALK;
	}
}
