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
		// The intro video is loaded when the video flag is set, and the splash otherwise.
		if( PlayerPrefsPlus.Instance.GetBool( EKeys.KEY_SHOW_VIDEO.ToString() ) )
		{
			Application.LoadLevel( (int)EScenes.SCENE_VIDEO );
		}
		else
		{
			Application.LoadLevel( (int)EScenes.SCENE_SPLASH );
		}
	}
}
