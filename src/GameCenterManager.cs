using UnityEngine;

/// <summary>
/// Persistent link to the platform's leaderboard.
/// </summary>
public class GameCenterManager : MonoBehaviour
{
	private static GameCenterManager _instance;

	[SerializeField]
	private string leaderboardId = "leaderboard_total_kills";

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
	}

	public static GameCenterManager Instance
	{
		get { return _instance; }
		private set { _instance = value; }
	}

	/// <summary>
	/// Signs the player in to the platform once: it refuses every score until then.
	/// </summary>
	void Start()
	{
		Social.localUser.Authenticate( ( bool _success ) =>
		{
			Debug.Log( "Leaderboard sign-in " + ( _success ? "succeeded" : "failed" ) );
		} );
	}

	public void AddScoreToLeaderboard( int _score )
	{
		Social.ReportScore( _score, leaderboardId, ( bool _success ) =>
		{
			Debug.Log( "Leaderboard score " + _score + ( _success ? " reported" : " not reported" ) );
		} );
	}
}
