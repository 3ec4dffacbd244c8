using UnityEngine;

/// <summary>
/// Counts progress on the achievement list asset. A completed achievement pays its bonus and, while
/// a level's notification pool is registered, shows its description there.
/// </summary>
public class AchievementsManager : MonoBehaviour
{
	/**
	  * PUBLIC VARS
	  **/
	public AchievementsInfo achievementAsset;

	/// <summary>
	/// Registered by the level's NotificationPoolManager in its Start.
	/// </summary>
	[HideInInspector]
	public NotificationPoolManager notifPoolManagerRef;


	/**
	  * UNITY MONOBEHAVIOUR METHODS
	  **/
	void Awake()
	{
		if( achievementAsset == null )
		{
			Debug.Log( "Achievement Asset is NULL" );
		}
	}


	/**
	  * PUBLIC METHODS
	  **/
	public AchievementsBase[] GetAllAchievementList()
	{
		return achievementAsset.AchievementList;
	}

	public void AddProgressToAchievement( EAchievementId _id, float _progress )
	{
		AchievementsBase _achievement = achievementAsset.AchievementList[ (int)_id ];
		if( _achievement.AchievementCompleted )
		{
			return;
		}

		_achievement.Progress += _progress;
		if( _achievement.Progress >= _achievement.Target )
		{
			_achievement.AchievementCompleted = true;

			EKeys _key = _achievement.BonusCurrency == ECurrencyType.CURRENCY_TYPE_CANDY ? EKeys.KEY_TOTAL_CANDY : EKeys.KEY_TOTAL_GOLDCOIN;
			int _total = PlayerPrefsPlus.Instance.GetInt( _key.ToString() );
			PlayerPrefsPlus.Instance.SetInt( _key.ToString(), _total + _achievement.BonusCurrencyAmount );

			if( notifPoolManagerRef != null )
			{
				notifPoolManagerRef.ShowNotificationMessage( _achievement.Description );
			}
		}
	}

	/// <summary>
	/// True when every achievement but the one for completing them all is done.
	/// </summary>
	public bool GetAllAchievementsCompleted()
	{
		for( int i = 0; i < achievementAsset.AchievementList.Length; i++ )
		{
			if( i != (int)EAchievementId.ACHIEVEMENT_COMPLETEDALL && !achievementAsset.AchievementList[i].AchievementCompleted )
			{
				return false;
			}
		}

		return true;
	}

	public void ResetAll()
	{
		for( int i = 0; i < achievementAsset.AchievementList.Length; i++ )
		{
			achievementAsset.AchievementList[i].Progress = 0;
			achievementAsset.AchievementList[i].AchievementCompleted = false;
		}
	}
}
