using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Persistent screen fader: fades out, loads the scene (or the loading screen, which then loads it)
/// and fades each newly loaded scene in. A level starts once its scene has faded in.
/// </summary>
public class Fader : MonoBehaviour
{
	private static Fader _instance;

	[SerializeField]
	private Image fadeImage;
	[SerializeField]
	private float fadeTime = 0.5f;

	/// <summary>
	/// Set by the level's GameController in its Start.
	/// </summary>
	[HideInInspector]
	public GameController gameControllerRef;

	void Awake()
	{
		if( Instance == null )
		{
			DontDestroyOnLoad( gameObject );
			Instance = this;
		}
		else if( Instance != this )
		{
			Destroy( gameObject );
		}

		if( fadeImage == null )
		{
			Debug.Log( "Fade Image is NULL" );
		}
	}

	public static Fader Instance
	{
		get { return _instance; }
		private set { _instance = value; }
	}

	public void FadeAndLoad( EScenes _scene, bool showLoading )
	{
		FadeAndLoad( (int)_scene, showLoading );
	}

	public void FadeAndLoad( int _scene, bool showLoading )
	{
		fadeImage.gameObject.SetActive( true );
		fadeImage.DOFade( 1.0f, fadeTime ).OnComplete( () =>
		{
			if( showLoading )
			{
				LoadingManager.sceneToLoad = _scene;
				Application.LoadLevel( (int)EScenes.SCENE_LOADING );
			}
			else
			{
				Application.LoadLevel( _scene );
			}
		} );
	}

	void OnLevelWasLoaded( int _level )
	{
		fadeImage.gameObject.SetActive( true );
		fadeImage.DOFade( 0.0f, fadeTime ).OnComplete( () =>
		{
			fadeImage.gameObject.SetActive( false );

			// Only a level scene registers a GameController; the one of a scene already left is
			// destroyed and so equals null.
			if( gameControllerRef != null )
			{
				gameControllerRef.StartLevel();
			}
		} );
	}
}
