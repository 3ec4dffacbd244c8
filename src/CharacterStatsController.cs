/*
 * Shows the player's saved totals on a stats screen. Start logs any unassigned text field, then
 * SetAllData writes each value read from PlayerPrefsPlus into its text. Gold and candy are read as
 * stored strings, and the other seven counts are read as integers and turned into text.
 * BackClicked logs, plays the click sound if the SFX setting is on, and fades to the menu scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterStatsController : MonoBehaviour
{
	/**
		* PRIVATE VARS
		**/
	[SerializeField]
	private Text totalGoldCoins;
	[SerializeField]
	private Text totalCandy;
	[SerializeField]
	private Text gamesPlayed;
	[SerializeField]
	private Text totalKills;
	[SerializeField]
	private Text totalBarnPlayed;
	[SerializeField]
	private Text totalCrystalMinePlayed;
	[SerializeField]
	private Text totalSwampPlayed;
	[SerializeField]
	private Text dreamsCompleted;
	[SerializeField]
	private Text dreamsFailed;


	/**
		* UNITY MONOBEHAVIOUR METHODS
		**/
	void Start()
	{
		if( totalGoldCoins == null )
		{
			Debug.Log( "Text is NULL" );
		}

		if( totalCandy == null )
		{
			Debug.Log( "Text is NULL" );
		}

		// One message covers all seven count fields, so the log does not say which of them is
		// missing.
		if( gamesPlayed == null || totalKills == null || totalBarnPlayed == null || totalCrystalMinePlayed == null || totalSwampPlayed == null || dreamsCompleted == null || dreamsFailed == null )
		{
			Debug.Log( "Text is NULL" );
		}

		SetAllData();
	}
	
	
	/**
		* PRIVATE METHODS
		**/
	private void SetAllData()
	{
		// Every field is written here after the checks in Start, so each text must be assigned in
		// the Inspector before the scene runs.
		totalGoldCoins.text = PlayerPrefsPlus.Instance.GetString( EKeys.KEY_TOTAL_GOLDCOIN.ToString() );
		totalCandy.text = PlayerPrefsPlus.Instance.GetString( EKeys.KEY_TOTAL_CANDY.ToString() );
		gamesPlayed.text = PlayerPrefsPlus.Instance.GetInt( EKeys.KEY_TOTAL_GAMESPLAYED.ToString() ).ToString();
		totalKills.text = PlayerPrefsPlus.Instance.GetInt( EKeys.KEY_TOTAL_KILLS.ToString() ).ToString();
		totalBarnPlayed.text = PlayerPrefsPlus.Instance.GetInt( EKeys.KEY_TOTAL_BARNPLAYED.ToString() ).ToString();
		totalCrystalMinePlayed.text = PlayerPrefsPlus.Instance.GetInt( EKeys.KEY_TOTAL_CRYSTALPLAYED.ToString() ).ToString();
		totalSwampPlayed.text = PlayerPrefsPlus.Instance.GetInt( EKeys.KEY_TOTAL_SWAMPPLAYED.ToString() ).ToString();
		dreamsCompleted.text = PlayerPrefsPlus.Instance.GetInt( EKeys.KEY_TOTAL_DREAMSCOMPLETED.ToString() ).ToString();
		dreamsFailed.text = PlayerPrefsPlus.Instance.GetInt( EKeys.KEY_TOTAL_DREAMSFAILED.ToString() ).ToString();
	}


	/**
		* PUBLIC METHODS
		**/
	public void BackClicked()
	{
		Debug.Log( "Back clicked" );

		// The click sound depends on the saved SFX flag; the scene change happens either way.
		if( PlayerPrefsPlus.Instance.GetBool( EKeys.KEY_SFX.ToString() ) )
		{
			SoundManager.Instance.PlaySfxSound( EGameSfx.SOUND_SFX_CLICK, 1.0f );
		}

		// Fades and loads the menu, the same scene the achievement screen returns to.
		Fader.Instance.FadeAndLoad( EScenes.SCENE_MENU, false );
	}
}
