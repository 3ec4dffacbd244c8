/*
 * Every two seconds from Start, sets the Animator's randGlow integer to a random value from 0 to
 * 9.
 */
using UnityEngine;

public class GlowController : MonoBehaviour
{
	[SerializeField]
	private Animator animatorRef;

	void Start()
	{
		if( animatorRef == null )
		{
			Debug.Log( "Animator is NULL" );
		}
		else
		{
			InvokeRepeating( "RandGlow", 0.0f, 2.0f );
		}
	}

	private void RandGlow()
	{
		int _rand = UnityEngine.Random.Range(0, 10);
		animatorRef.SetInteger( "randGlow", _rand );
	}
}
