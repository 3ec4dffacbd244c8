using UnityEngine;

/// <summary>
/// One loading screen hint: a character image and a localization term.
/// </summary>
[System.Serializable]
public class loadingData
{
	public Sprite imageCharacter;
	public string textDescription;
}
