/*
 * Fills the achievement screen. Start reads the achievement list from the achievements manager and
 * shows the saved gold and candy totals from PlayerPrefsPlus. It then copies each achievement's
 * sprites, localized description and bonus amount into the matching serialized UI slot.
 * BackClicked plays a click sound when the SFX setting is on and fades back to the menu scene.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class AchievementController : MonoBehaviour
{
	/**
		* PRIVATE VARS
		**/
	[SerializeField]
	private Text totalGoldCoins;
	[SerializeField]
	private Text totalCandy;
	[SerializeField]
	private AchievementStruct[] achievementData;

	private AchievementsBase[] achievementList;


	/**
		* UNITY MONOBEHAVIOUR METHODS
		**/
	void Start()
	{
		achievementList = GameManager.Instance.AchievementsManagerRef.GetAllAchievementList();
		if( achievementList == null )
		{
			Debug.Log( "List is NULL" );
		}

		if( achievementData == null )
		{
			Debug.Log( "Data is NULL" );
		}

		if( totalGoldCoins == null )
		{
			Debug.Log( "Text is NULL" );
		}
		else
		{
			totalGoldCoins.text = PlayerPrefsPlus.Instance.GetString( EKeys.KEY_TOTAL_GOLDCOIN.ToString() );
		}

		if( totalCandy == null )
		{
			Debug.Log( "Text is NULL" );
		}
		else
		{
			totalCandy.text = PlayerPrefsPlus.Instance.GetString( EKeys.KEY_TOTAL_CANDY.ToString() );
		}

		SetAchievements();
	}
	
	
	/**
		* PRIVATE METHODS
		**/
	private void SetAchievements()
	{
		for( int i = 0; i < achievementList.Length; i++ )
		{
			// A completed achievement gets the complete background sprite, and any other gets the
			// incomplete one.
			if( achievementList[i].AchievementCompleted )
			{
				achievementData[i].imageBg.sprite = achievementList[i].ImageComplete;
			}
			else
			{
				achievementData[i].imageBg.sprite = achievementList[i].ImageInComplete;
			}
			achievementData[i].achievementDescription.text = I2.Loc.ScriptLocalization.Get( achievementList[i].Description, false );
			achievementData[i].bonusImage.sprite = achievementList[i].BonusSprite;
			achievementData[i].bonusAmount.text = achievementList[i].BonusCurrencyAmount.ToString();
		}
	}


	/**
		* PUBLIC METHODS
		**/
	public void BackClicked()
	{
		if( PlayerPrefsPlus.Instance.GetBool( EKeys.KEY_SFX.ToString() ) )
		{
			SoundManager.Instance.PlaySfxSound( EGameSfx.SOUND_SFX_CLICK, 1.0f );
		}

		Fader.Instance.FadeAndLoad( EScenes.SCENE_MENU, false );
	}
}
