/*
 * Starts a fade on an Animator when fadeState is set.
 */
using UnityEngine;


public class FadeInOutImage : MonoBehaviour
{
	/**
		* PRIVATE VARS
		**/
	[SerializeField]
	private Animator animatorRef;
	private string[] strfade = new string[]{ "bFade" };
	private EFade _currState;

	public EFade fadeState
	{
		get
		{
			return _currState;
		}
		set
		{
			_currState = value;
			// strfade has one entry, so bFade is set to true only for a state whose integer value
			// is 0; nothing here sets it to false.
			for( int i = 0; i < strfade.Length; i++ )
			{
				if( i == (int)_currState )
				{
					animatorRef.SetBool( strfade[0], true );
				}
			}
		}
	}

	/**
		* UNITY MONOBEHAVIOUR METHODS
		**/
	void Start()
	{
		if( animatorRef == null )
		{
			Debug.Log( "Animator is NULL" );
		}
	}
}
