using UnityEngine;

/// <summary>
/// Persistent hub for the managers that live on the boot object, the current level and the win
/// streak. It also writes the first launch's defaults, handles the music and sfx switches and
/// resets the saved game.
/// </summary>
public class GameManager : MonoBehaviour
{
	private static GameManager _instance;

	public LevelManager LevelManagerRef;
	public InventoryManager InventoryManagerRef;
	public AchievementsManager AchievementsManagerRef;

	/// <summary>
	/// The scene id of the level being played, set by the loading screen before the load.
	/// </summary>
	[HideInInspector]
	public int CurrentLevelId;

	[HideInInspector]
	public int winStreakCount = 0;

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

		if( LevelManagerRef == null )
		{
			Debug.Log( "Level Manager is NULL" );
		}

		if( InventoryManagerRef == null )
		{
			Debug.Log( "Inventory Manager is NULL" );
		}

		if( AchievementsManagerRef == null )
		{
			Debug.Log( "Achievements Manager is NULL" );
		}
	}

	void Start()
	{
		// PlayerPrefsPlus seeds every key on a first launch, the bool ones as "0", which GetBool
		// cannot read; the defaults below make them real bools and mark the launch done.
		if( !PlayerPrefsPlus.Instance.GetBool( EKeys.KEY_FIRST_LAUNCH_DONE.ToString() ) )
		{
			SetFirstLaunchDefaults();
		}
	}

	public static GameManager Instance
	{
		get { return _instance; }
		private set { _instance = value; }
	}

	public EGuns PrimaryGunId
	{
		get { return InventoryManagerRef.GetPrimaryGunId(); }
		set { InventoryManagerRef.SetPrimaryGun( value ); }
	}

	void SetFirstLaunchDefaults()
	{
		PlayerPrefsPlus.Instance.SetBool( EKeys.KEY_MUSIC.ToString(), true );
		PlayerPrefsPlus.Instance.SetBool( EKeys.KEY_SFX.ToString(), true );
		PlayerPrefsPlus.Instance.SetBool( EKeys.KEY_SHOW_TUTORIAL.ToString(), true );
		PlayerPrefsPlus.Instance.SetBool( EKeys.KEY_SHOW_VIDEO.ToString(), true );
		// The map shows no mission at dream 0, and enemy health grows from level 1.
		PlayerPrefsPlus.Instance.SetInt( EKeys.KEY_PLAYER_LEVEL.ToString(), 1 );
		PlayerPrefsPlus.Instance.SetInt( EKeys.KEY_CURRENT_DREAM.ToString(), 1 );

		InventoryManagerRef.ResetAll();

		PlayerPrefsPlus.Instance.SetBool( EKeys.KEY_FIRST_LAUNCH_DONE.ToString(), true );
	}

	/// <summary>
	/// Plays the track of the loaded scene: a level's own, the menu's everywhere else.
	/// </summary>
	public void StartGameMusic()
	{
		if( !PlayerPrefsPlus.Instance.GetBool( EKeys.KEY_MUSIC.ToString() ) )
		{
			return;
		}

		EGameMusic _music = EGameMusic.SOUND_MUSIC_MENU;
		if( Application.loadedLevel == (int)EScenes.SCENE_BARNYARD )
		{
			_music = EGameMusic.SOUND_MUSIC_BARNYARD;
		}
		else if( Application.loadedLevel == (int)EScenes.SCENE_SWAMP )
		{
			_music = EGameMusic.SOUND_MUSIC_SWAMP;
		}
		else if( Application.loadedLevel == (int)EScenes.SCENE_CRYSTALMINE )
		{
			_music = EGameMusic.SOUND_MUSIC_CRYSTALMINE;
		}
		SoundManager.Instance.PlayBackgroundMusic( _music );
	}

	public void HandleMusic()
	{
		bool _music = !PlayerPrefsPlus.Instance.GetBool( EKeys.KEY_MUSIC.ToString() );
		PlayerPrefsPlus.Instance.SetBool( EKeys.KEY_MUSIC.ToString(), _music );

		if( _music )
		{
			StartGameMusic();
		}
		else
		{
			SoundManager.Instance.StopBackgroundMusic();
		}
	}

	public void HandleSfx()
	{
		bool _sfx = !PlayerPrefsPlus.Instance.GetBool( EKeys.KEY_SFX.ToString() );
		PlayerPrefsPlus.Instance.SetBool( EKeys.KEY_SFX.ToString(), _sfx );
	}

	public void ResumeGame()
	{
		Time.timeScale = 1.0f;
	}

	/// <summary>
	/// Back to a first launch: saved data, guns, levels, achievements and the streak.
	/// </summary>
	public void ResetAll()
	{
		PlayerPrefsPlus.Instance.ResetAll();
		SetFirstLaunchDefaults();
		LevelManagerRef.ResetAllLevels();
		AchievementsManagerRef.ResetAll();
		winStreakCount = 0;
	}
}
