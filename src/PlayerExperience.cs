using UnityEngine;

/// <summary>
/// The player's experience, kept under KEY_PLAYER_EXPERIENCE_CURRENT. Reaching the current level's
/// threshold (level × 100) spends it, raises the player level and unlocks the guns up to it.
/// </summary>
public class PlayerExperience : MonoBehaviour
{
	public const float EXPERIENCE_PER_LEVEL = 100.0f;

	public float ExperienceCurrent
	{
		get
		{
			return PlayerPrefsPlus.Instance.GetFloat( EKeys.KEY_PLAYER_EXPERIENCE_CURRENT.ToString() );
		}
		set
		{
			float _experience = value;
			int _level = PlayerPrefsPlus.Instance.GetInt( EKeys.KEY_PLAYER_LEVEL.ToString() );

			while( _experience >= Mathf.Max( _level, 1 ) * EXPERIENCE_PER_LEVEL )
			{
				_experience -= Mathf.Max( _level, 1 ) * EXPERIENCE_PER_LEVEL;
				_level++;
				PlayerPrefsPlus.Instance.SetInt( EKeys.KEY_PLAYER_LEVEL.ToString(), _level );
				Debug.Log( "Level Up: " + _level );
				GameManager.Instance.InventoryManagerRef.UnlockInventory();
			}

			PlayerPrefsPlus.Instance.SetFloat( EKeys.KEY_PLAYER_EXPERIENCE_CURRENT.ToString(), _experience );
		}
	}
}
