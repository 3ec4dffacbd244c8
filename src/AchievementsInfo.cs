using System;
using UnityEngine;

/// <summary>
/// The achievement list asset. Index i is the achievement with EAchievementId value i.
/// </summary>
[Serializable]
public class AchievementsInfo : ScriptableObject
{
	/**
	  * PUBLIC VARS
	  **/
	public AchievementsBase[] AchievementList;
}


/// <summary>
/// One achievement: Description is a localization term; Progress counts up to Target, and the
/// bonus is paid in BonusCurrency when it is reached.
/// </summary>
[Serializable]
public class AchievementsBase
{
	/**
	  * PUBLIC VARS
	  **/
	public string Description = string.Empty;
	public Sprite ImageComplete;
	public Sprite ImageInComplete;
	public Sprite BonusSprite;
	public ECurrencyType BonusCurrency = ECurrencyType.CURRENCY_TYPE_GOLDCOIN;
	public int BonusCurrencyAmount = 0;
	public float Target = 1;
	public float Progress = 0;
	public bool AchievementCompleted = false;
}
