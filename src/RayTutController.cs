using UnityEngine;

public class RayTutController : MonoBehaviour {

	[SerializeField]
	private Animator animatorRef;

	private enum EState{ STATE_BORED, STATE_LISTNING_MUSIC, STATE_LOOK_AROUND};

	private EState _state;

	private int prevRandState = -1;

	void Start() {
		if(animatorRef == null) {
			Debug.Log("Aniamtor is NULL");
		} else {
			RayState = SetRandState();
		}
	}

	private EState RayState {
		get { return _state; }
		set { 
			_state = value;
			// The enum value becomes the animator's "randIndex" integer, so the member order must
			// match the animator's transitions.
			animatorRef.SetInteger("randIndex", (int) value); 
		}
	}

	/// <summary>
	/// Picks one of the three states, never the same as the last pick. The first pick is
	/// unrestricted because prevRandState starts at -1.
	/// </summary>
	private EState SetRandState() {
		int v_currRand = Random.Range(0, 3);
		while (prevRandState == v_currRand) {
			v_currRand = Random.Range(0, 3);
		}
		prevRandState = v_currRand;
		Debug.Log("Idle: " + (EState) v_currRand);
		return (EState) v_currRand;
	}

	private void IdleOver() {
		RayState = SetRandState();
	}

}
