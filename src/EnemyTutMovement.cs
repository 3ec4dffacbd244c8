/*
 * Moves a tutorial enemy according to the shared EnemyTutController state. In the walk state it
 * sends the NavMeshAgent toward the player every frame, and in the attack state it turns toward
 * the player. SetState adjusts the agent for a new state. The damage state stops the agent, goes
 * idle after 0.1 seconds and returns to walk after stopTime seconds, both through Invoke; the die
 * state cancels those timers.
 */
using UnityEngine;

public class EnemyTutMovement : MonoBehaviour {

	public float 				movementSpeed;

	[SerializeField] private EnemyTutController		enemyControllerRef;

	[SerializeField] private NavMeshAgent 			navMeshAgentRef;

	private Transform 			playerRef;

	[SerializeField] private int stopTime = 1;

	void Start() {
		if (enemyControllerRef == null) {
			Debug.LogError("Enemy Controller is NULL");
		}

		if (navMeshAgentRef == null) {
			Debug.LogError("NavMesh Agent is NULL");
		}

		playerRef	= GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();

		if (playerRef == null) {
			Debug.LogError("Player is NULL");
		}
	}

	void Update() {

		if (enemyControllerRef.EnemyState == EEnemyState.ENEMY_STATE_WALK) {
			SetDestination(playerRef.position);
		} else if (enemyControllerRef.EnemyState == EEnemyState.ENEMY_STATE_ATTACK) {
			Vector3 _direction = (playerRef.position - transform.position).normalized;
			Quaternion _lookRotation = Quaternion.LookRotation (_direction, Vector3.up);
			// The slerp factor Time.deltaTime * 2 eases the turn, so it slows as the enemy nears
			// facing the player.
			transform.rotation = Quaternion.Slerp (transform.rotation, _lookRotation, Time.deltaTime * 2.0f);
		}
	}

	public void SetDestination(Vector3 _position) {
		navMeshAgentRef.SetDestination(_position);
	}

	public void StopAgent() {
		navMeshAgentRef.Stop();
	}

	public void SetState(EEnemyState _state) {
		switch(_state) {

		case EEnemyState.ENEMY_STATE_IDLE:
			navMeshAgentRef.Stop();
			break;

		case EEnemyState.ENEMY_STATE_WALK:
			navMeshAgentRef.speed = movementSpeed;
			navMeshAgentRef.Resume();
			break;

		case EEnemyState.ENEMY_STATE_ATTACK:
			navMeshAgentRef.Stop();
			break;

		case EEnemyState.ENEMY_STATE_DAMAGE:
			// Clearing earlier timers first means a repeated hit restarts the stun window.
			CancelInvoke();
			navMeshAgentRef.Stop();
			Invoke("InvokeGoIdle", 0.10f);
			Invoke("InvokeDamageDone", stopTime);
			break;

		case EEnemyState.ENEMY_STATE_DIE:
			// Cancelling here stops a pending InvokeDamageDone from setting a dead enemy back to
			// walk.
			CancelInvoke();
			navMeshAgentRef.Stop();
			break;
		}
	}

	void InvokeGoIdle() {
		enemyControllerRef.EnemyState = EEnemyState.ENEMY_STATE_IDLE;
	}

	void InvokeDamageDone() {
		enemyControllerRef.EnemyState = EEnemyState.ENEMY_STATE_WALK;
	}
}
