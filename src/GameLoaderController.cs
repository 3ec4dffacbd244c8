using UnityEngine;

public class GameLoaderController : MonoBehaviour
{
	/**
	  * UNITY MONOBEHAVIOUR METHODS
	  **/
	void Start()
	{
		// LoadNextScene is called by name after three seconds, so renaming it stops the call.
		Invoke( "LoadNextScene", 3f );
	}


	/**
	  * PUBLIC METHODS
	  **/
	public void LoadNextScene()
	{
		// Build index 4 is loaded when the video flag is set, and build index 5 otherwise.
		if( PlayerPrefsPlus.Instance.GetBool( EKeys.KEY_SHOW_VIDEO.ToString() ) )
		{
			Application.LoadLevel( 4 );
		}
		else
		{
			Application.LoadLevel( 5 );
		}
	}
}
