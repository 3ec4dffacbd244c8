using UnityEngine.UI;

/// <summary>
/// One slot of the achievements screen.
/// </summary>
[System.Serializable]
public class AchievementStruct
{
	public Image imageBg;
	public Text achievementDescription;
	public Image bonusImage;
	public Text bonusAmount;
}
