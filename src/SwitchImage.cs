/*
 * Shows an on or off sprite for the music or sound-effects setting, chosen by the saved bool for
 * that setting. Start applies the state set in the inspector. Any ESprite value other than the two
 * handled leaves the image unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwitchImage : MonoBehaviour 
{
	[SerializeField]
	private ESprite State;

	[SerializeField]
	private Image currSprite;

	[SerializeField]
	private Sprite spriteOn;

	[SerializeField]
	private Sprite spriteOff;

	void Start () 
	{
		if(currSprite == null)
		{
			Debug.Log("Sprite is NULL");
		}

		if(spriteOn == null)
		{
			Debug.Log("Sprite is NULL");
		}

		if(spriteOff == null)
		{
			Debug.Log("Sprite is NULL");
		}

		SetState(State);
	}

	/// <summary>
	/// Reads through PlayerPrefsPlus.Instance, so that singleton must already exist. Call again
	/// after the setting changes to refresh the image.
	/// </summary>
	public void SetState(ESprite _state)
	{
		if(_state == ESprite.SOUND_MUSIC)
		{
			if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_MUSIC.ToString()))
			{
				currSprite.sprite = spriteOn;
			}
			else
			{
				currSprite.sprite = spriteOff;
			}
		}
		else if(_state == ESprite.SOUND_SFX)
		{
			if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
			{
				currSprite.sprite = spriteOn;
			}
			else
			{
				currSprite.sprite = spriteOff;
			}
		}
	}
}
