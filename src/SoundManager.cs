using UnityEngine;

/// <summary>
/// Persistent player of the background music and the sound effects. The clip arrays hold one clip
/// per EGameMusic and EGameSfx value, in enum order.
/// </summary>
public class SoundManager : MonoBehaviour
{
	private static SoundManager _instance;

	[SerializeField]
	private AudioSource musicSource;
	[SerializeField]
	private AudioSource sfxSource;
	[SerializeField]
	private AudioClip[] musicClips;
	[SerializeField]
	private AudioClip[] sfxClips;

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

		if( musicSource == null || sfxSource == null )
		{
			Debug.Log( "Audio Source is NULL" );
		}
	}

	public static SoundManager Instance
	{
		get { return _instance; }
		private set { _instance = value; }
	}

	/// <summary>
	/// Starts the track, unless it is the one already playing: that one goes on.
	/// </summary>
	public void PlayBackgroundMusic( EGameMusic _music )
	{
		if( musicSource.isPlaying && musicSource.clip == musicClips[ (int)_music ] )
		{
			return;
		}

		musicSource.clip = musicClips[ (int)_music ];
		musicSource.loop = true;
		musicSource.Play();
	}

	public void StopBackgroundMusic()
	{
		musicSource.Stop();
	}

	public void PauseBackgroundMusic()
	{
		musicSource.Pause();
	}

	public void ResumeBackgroundMusic()
	{
		musicSource.UnPause();
	}

	/// <summary>
	/// Replaces the effect that is playing.
	/// </summary>
	public void PlaySfxSound( EGameSfx _sfx, float _volume = 1.0f )
	{
		sfxSource.clip = sfxClips[ (int)_sfx ];
		sfxSource.volume = _volume;
		sfxSource.Play();
	}

	/// <summary>
	/// Plays over whatever is playing.
	/// </summary>
	public void PlaySfxOneShot( EGameSfx _sfx, float _volume = 1.0f )
	{
		sfxSource.PlayOneShot( sfxClips[ (int)_sfx ], _volume );
	}
}
