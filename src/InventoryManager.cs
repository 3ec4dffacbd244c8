/*
 * Reads and changes gun data in the InventoryInfo asset's InventoryList, and every method reads
 * and writes that array in place. A gun's position in the list is its EGuns id, so the list order
 * must follow the EGuns values. Unlocking compares the saved player level with each gun's unlock
 * level. After either the primary or the secondary setter, at most one gun carries that flag and
 * no gun carries both. ResetAll restores the starting stats of the first six guns.
 */
using UnityEngine;

public class InventoryManager : MonoBehaviour
{
	/**
		* PUBLIC VARS
		**/
	public InventoryInfo inventoryAsset;


	/**
		* UNITY MONOBEHAVIOUR METHODS
		**/
	void Awake ()
	{
		// Every method below reads inventoryAsset, so it must be assigned in the Inspector.
		if( inventoryAsset == null )
		{
			Debug.Log( "Inventory Asset is NULL" );
		}
	}


	/**
		* PUBLIC METHODS
		**/
	public void UnlockInventory()
	{
		// Walks the whole list and unlocks each locked gun whose unlock level the saved player
		// level has reached; unlocked guns are not touched, and nothing is ever locked here.
		InventoryBase[] _itemList = GetAllInventoryListInfo();
		if( _itemList == null )
		{
			Debug.Log( "Inventory List is NULL" );
		}

		// With a saved level of 4, a locked gun with UnlockGunAtLevel 3 or 4 unlocks, while one at
		// 5 stays locked.
		for( int i = 0; i < _itemList.Length; i++ )
		{
			// A gun unlocks once the saved player level reaches its unlock level, so a gun still
			// locked from a level passed earlier unlocks too.
			if( _itemList[i].Locked && ( PlayerPrefsPlus.Instance.GetInt( EKeys.KEY_PLAYER_LEVEL.ToString() ) >= _itemList[i].UnlockGunAtLevel ) )
			{
				_itemList[i].Locked = false;
			}
		}
	}

	/// <summary>
	/// Indexes the list by position, so the id is an EGuns value cast to int; an id outside the
	/// list throws IndexOutOfRangeException.
	/// </summary>
	public InventoryBase GetInventoryInfo( int _inventoryId )
	{
		return inventoryAsset.InventoryList[ _inventoryId ];
	}

	/// <summary>
	/// Returns the asset's array itself, not a copy.
	/// </summary>
	public InventoryBase[] GetAllInventoryListInfo()
	{
		return inventoryAsset.InventoryList;
	}

	/// <summary>
	/// Returns the first gun flagged primary, or null when none is; unlike GetPrimaryGunId, it does
	/// not check the secondary flag.
	/// </summary>
	public InventoryBase GetPrimaryGunInfo()
	{
		// Stays null unless the loop finds a primary gun; the break keeps the first match.
		InventoryBase _currInventory = null;

		InventoryBase[] _itemList = GetAllInventoryListInfo();
		for( int i = 0; i < _itemList.Length; i++ )
		{
			if( _itemList[i].IsPrimary )
			{
				_currInventory = _itemList[i];
				break;
			}
		}

		return _currInventory;
	}

	/// <summary>
	/// Flags only the gun at _gunId as primary and clears the flag on every other gun. A gun
	/// already flagged secondary is refused: with gun 2 as secondary, SetPrimaryGun with id 2
	/// leaves no gun primary.
	/// </summary>
	public void SetPrimaryGun( EGuns _gunId )
	{
		InventoryBase[] _itemList = GetAllInventoryListInfo();
		for( int i = 0; i < _itemList.Length; i++ )
		{
			// An id beyond the list's length matches no entry, so the loop simply clears every
			// primary flag.
			if( i == (int)_gunId && !_itemList[i].IsSecondary )
			{
				_itemList[i].IsPrimary = true;
			}
			else
			{
				_itemList[i].IsPrimary = false;
			}
		}
	}

	/// <summary>
	/// Returns the id of the first gun that is primary and not secondary, or GUN_NONE when there is
	/// none.
	/// </summary>
	public EGuns GetPrimaryGunId()
	{
		EGuns _currPrimaryGunId = EGuns.GUN_NONE;

		InventoryBase[] _itemList = GetAllInventoryListInfo();
		for( int i = 0; i < _itemList.Length; i++ )
		{
			if( _itemList[i].IsPrimary && !_itemList[i].IsSecondary )
			{
				_currPrimaryGunId = (EGuns)i;
				break;
			}
		}

		return _currPrimaryGunId;
	}

	/// <summary>
	/// Returns the first gun flagged secondary, or null when none is.
	/// </summary>
	public InventoryBase GetSecondaryGunInfo()
	{
		InventoryBase _currInventory = null;

		InventoryBase[] _itemList = GetAllInventoryListInfo();
		for( int i = 0; i < _itemList.Length; i++ )
		{
			if( _itemList[i].IsSecondary )
			{
				_currInventory = _itemList[i];
				break;
			}
		}

		return _currInventory;
	}

	/// <summary>
	/// Mirrors SetPrimaryGun: flags only the gun at _gunId as secondary unless it is already
	/// primary, and clears the flag on all others. With gun 0 primary, SetSecondaryGun with id 0
	/// leaves no gun secondary.
	/// </summary>
	public void SetSecondaryGun( EGuns _gunId )
	{
		InventoryBase[] _itemList = GetAllInventoryListInfo();
		for( int i = 0; i < _itemList.Length; i++ )
		{
			// An id that matches no entry clears every secondary flag.
			if( i == (int)_gunId && !_itemList[i].IsPrimary )
			{
				_itemList[i].IsSecondary = true;
			}
			else
			{
				_itemList[i].IsSecondary = false;
			}
		}
	}

	/// <summary>
	/// Returns the id of the first gun that is secondary and not primary, or GUN_NONE.
	/// </summary>
	public EGuns GetSecondaryGunId()
	{
		EGuns _currSecondaryGunId = EGuns.GUN_NONE;

		InventoryBase[] _itemList = GetAllInventoryListInfo();
		for( int i = 0; i < _itemList.Length; i++ )
		{
			if( _itemList[i].IsSecondary && !_itemList[i].IsPrimary )
			{
				_currSecondaryGunId = (EGuns)i;
				break;
			}
		}

		return _currSecondaryGunId;
	}

	/// <summary>
	/// Unlocks every gun whatever the player level, and stops early when the list is missing.
	/// </summary>
	public void UnlockAllGuns()
	{
		InventoryBase[] _itemList = GetAllInventoryListInfo();
		if( _itemList == null )
		{
			Debug.Log( "Inventory List is NULL" );
			return;
		}
		
		for( int i = 0; i < _itemList.Length; i++ )
		{
			if( _itemList[i].Locked )
			{
				_itemList[i].Locked = false;
			}
		}
	}

	/// <summary>
	/// Restores starting values entry by entry; the branches are chosen by position, so they follow
	/// the list's order.
	/// </summary>
	public void ResetAll()
	{
		// Each gun restarts with damage, accuracy and clip size at level 1, and with clip and ammo
		// filled to their new maximums.
		for( int i = 0; i < inventoryAsset.InventoryList.Length; i++ )
		{
			// Gun 0 is the starting gun: unlocked, primary and equipped. Guns 1 to 5 are locked,
			// not primary, and in the buy state.
			if( i == 0 )
			{
				inventoryAsset.InventoryList[i].GunDamageLevel = 1;
				inventoryAsset.InventoryList[i].GunDamageCurrent = 5.00f;
				inventoryAsset.InventoryList[i].GunDamageIncrement = 1.00f;
				inventoryAsset.InventoryList[i].GoldCoinsGunDamageToUpgrade = 850;

				inventoryAsset.InventoryList[i].GunAccuracyLevel = 1;
				inventoryAsset.InventoryList[i].GunAccuracyCurrent = 45.00f;
				inventoryAsset.InventoryList[i].GunAccuracyIncrement = 0.18f;
				inventoryAsset.InventoryList[i].GoldCoinsAccuracyToUpgrade = 80;

				inventoryAsset.InventoryList[i].GunClipSizeLevel = 1;
				inventoryAsset.InventoryList[i].GunClipSizeCapacityMax = 50;
				// The current clip is copied from the max just set, so a max of 50 gives a current
				// of 50.
				inventoryAsset.InventoryList[i].GunClipSizeCapacityCurrent = inventoryAsset.InventoryList[i].GunClipSizeCapacityMax;
				inventoryAsset.InventoryList[i].GunClipSizeCapacityIncrement = 25;
				inventoryAsset.InventoryList[i].GoldCoinsGunClipSizeCapacityToUpgrade = 250;

				inventoryAsset.InventoryList[i].GunAmmoMax = 750;
				// Ammo likewise starts full: 750 current out of 750 max.
				inventoryAsset.InventoryList[i].GunAmmoCurrent = inventoryAsset.InventoryList[i].GunAmmoMax;
				inventoryAsset.InventoryList[i].GunAmmoIncrement = 50;
				inventoryAsset.InventoryList[i].GoldCoinsGunAmmoToUpgrade = 150;
				
				inventoryAsset.InventoryList[i].Locked = false;
				inventoryAsset.InventoryList[i].IsPrimary = true;
				// GunState and IsPrimary are set together, so the equipped starting gun is also
				// the primary one.
				inventoryAsset.InventoryList[i].GunState = EGunState.GUN_STATE_EQUIPPED;
			}
			else if( i == 1 )
			{
				inventoryAsset.InventoryList[i].GunDamageLevel = 1;
				inventoryAsset.InventoryList[i].GunDamageCurrent = 8.00f;
				inventoryAsset.InventoryList[i].GunDamageIncrement = 1.00f;
				inventoryAsset.InventoryList[i].GoldCoinsGunDamageToUpgrade = 825;

				inventoryAsset.InventoryList[i].GunAccuracyLevel = 1;
				inventoryAsset.InventoryList[i].GunAccuracyCurrent = 52.00f;
				inventoryAsset.InventoryList[i].GunAccuracyIncrement = 0.12f;
				inventoryAsset.InventoryList[i].GoldCoinsAccuracyToUpgrade = 110;

				inventoryAsset.InventoryList[i].GunClipSizeLevel = 1;
				inventoryAsset.InventoryList[i].GunClipSizeCapacityMax = 100;
				inventoryAsset.InventoryList[i].GunClipSizeCapacityCurrent = inventoryAsset.InventoryList[i].GunClipSizeCapacityMax;		// Current
				inventoryAsset.InventoryList[i].GunClipSizeCapacityIncrement = 25;
				inventoryAsset.InventoryList[i].GoldCoinsGunClipSizeCapacityToUpgrade = 210;

				inventoryAsset.InventoryList[i].GunAmmoMax = 500;
				inventoryAsset.InventoryList[i].GunAmmoCurrent = inventoryAsset.InventoryList[i].GunAmmoMax;
				inventoryAsset.InventoryList[i].GunAmmoIncrement = 25;
				inventoryAsset.InventoryList[i].GoldCoinsGunAmmoToUpgrade = 125;

				inventoryAsset.InventoryList[i].Locked = true;
				inventoryAsset.InventoryList[i].IsPrimary = false;
				inventoryAsset.InventoryList[i].GunState = EGunState.GUN_STATE_BUY;
			}
			else if( i == 2 )
			{
				inventoryAsset.InventoryList[i].GunDamageLevel = 1;
				inventoryAsset.InventoryList[i].GunDamageCurrent = 12.00f;
				inventoryAsset.InventoryList[i].GunDamageIncrement = 1.00f;
				inventoryAsset.InventoryList[i].GoldCoinsGunDamageToUpgrade = 900;

				inventoryAsset.InventoryList[i].GunAccuracyLevel = 1;
				inventoryAsset.InventoryList[i].GunAccuracyCurrent = 48.00f;
				inventoryAsset.InventoryList[i].GunAccuracyIncrement = 0.14f;
				inventoryAsset.InventoryList[i].GoldCoinsAccuracyToUpgrade = 125;

				inventoryAsset.InventoryList[i].GunClipSizeLevel = 1;
				inventoryAsset.InventoryList[i].GunClipSizeCapacityMax = 100;
				inventoryAsset.InventoryList[i].GunClipSizeCapacityCurrent = inventoryAsset.InventoryList[i].GunClipSizeCapacityMax;		// Current
				inventoryAsset.InventoryList[i].GunClipSizeCapacityIncrement = 30;
				inventoryAsset.InventoryList[i].GoldCoinsGunClipSizeCapacityToUpgrade = 175;

				inventoryAsset.InventoryList[i].GunAmmoMax = 600;
				inventoryAsset.InventoryList[i].GunAmmoCurrent = inventoryAsset.InventoryList[i].GunAmmoMax;
				inventoryAsset.InventoryList[i].GunAmmoIncrement = 50;
				inventoryAsset.InventoryList[i].GoldCoinsGunAmmoToUpgrade = 150;
				
				inventoryAsset.InventoryList[i].Locked = true;
				inventoryAsset.InventoryList[i].IsPrimary = false;
				inventoryAsset.InventoryList[i].GunState = EGunState.GUN_STATE_BUY;
			}
			else if( i == 3 )
			{
				inventoryAsset.InventoryList[i].GunDamageLevel = 1;
				inventoryAsset.InventoryList[i].GunDamageCurrent = 12.00f;
				inventoryAsset.InventoryList[i].GunDamageIncrement = 1.00f;
				inventoryAsset.InventoryList[i].GoldCoinsGunDamageToUpgrade = 1350;

				inventoryAsset.InventoryList[i].GunAccuracyLevel = 1;
				inventoryAsset.InventoryList[i].GunAccuracyCurrent = 42.00f;
				inventoryAsset.InventoryList[i].GunAccuracyIncrement = 0.15f;
				inventoryAsset.InventoryList[i].GoldCoinsAccuracyToUpgrade = 165;

				inventoryAsset.InventoryList[i].GunClipSizeLevel = 1;
				inventoryAsset.InventoryList[i].GunClipSizeCapacityMax = 15;					// Max
				inventoryAsset.InventoryList[i].GunClipSizeCapacityCurrent = inventoryAsset.InventoryList[i].GunClipSizeCapacityMax;		// Current
				inventoryAsset.InventoryList[i].GunClipSizeCapacityIncrement = 5;
				inventoryAsset.InventoryList[i].GoldCoinsGunClipSizeCapacityToUpgrade = 300;

				inventoryAsset.InventoryList[i].GunAmmoMax = 350;
				inventoryAsset.InventoryList[i].GunAmmoCurrent = inventoryAsset.InventoryList[i].GunAmmoMax;
				inventoryAsset.InventoryList[i].GunAmmoIncrement = 10;
				inventoryAsset.InventoryList[i].GoldCoinsGunAmmoToUpgrade = 250;
				
				inventoryAsset.InventoryList[i].Locked = true;
				inventoryAsset.InventoryList[i].IsPrimary = false;
				inventoryAsset.InventoryList[i].GunState = EGunState.GUN_STATE_BUY;
			}
			else if( i == 4 )
			{
				inventoryAsset.InventoryList[i].GunDamageLevel = 1;
				inventoryAsset.InventoryList[i].GunDamageCurrent = 18.00f;
				inventoryAsset.InventoryList[i].GunDamageIncrement = 1.00f;
				inventoryAsset.InventoryList[i].GoldCoinsGunDamageToUpgrade = 1150;

				inventoryAsset.InventoryList[i].GunAccuracyLevel = 1;
				inventoryAsset.InventoryList[i].GunAccuracyCurrent = 52.00f;
				inventoryAsset.InventoryList[i].GunAccuracyIncrement = 0.21f;
				inventoryAsset.InventoryList[i].GoldCoinsAccuracyToUpgrade = 225;

				inventoryAsset.InventoryList[i].GunClipSizeLevel = 1;
				inventoryAsset.InventoryList[i].GunClipSizeCapacityMax = 50;				// Max
				inventoryAsset.InventoryList[i].GunClipSizeCapacityCurrent = inventoryAsset.InventoryList[i].GunClipSizeCapacityMax;		// Current
				inventoryAsset.InventoryList[i].GunClipSizeCapacityIncrement = 10;
				inventoryAsset.InventoryList[i].GoldCoinsGunClipSizeCapacityToUpgrade = 215;

				inventoryAsset.InventoryList[i].GunAmmoMax = 300;
				inventoryAsset.InventoryList[i].GunAmmoCurrent = inventoryAsset.InventoryList[i].GunAmmoMax;
				inventoryAsset.InventoryList[i].GunAmmoIncrement = 20;
				inventoryAsset.InventoryList[i].GoldCoinsGunAmmoToUpgrade = 300;
				
				inventoryAsset.InventoryList[i].Locked = true;
				inventoryAsset.InventoryList[i].IsPrimary = false;
				inventoryAsset.InventoryList[i].GunState = EGunState.GUN_STATE_BUY;
			}
			else if( i == 5 )
			{
				inventoryAsset.InventoryList[i].GunDamageLevel = 1;
				inventoryAsset.InventoryList[i].GunDamageCurrent = 25.00f;
				inventoryAsset.InventoryList[i].GunDamageIncrement = 1.00f;
				inventoryAsset.InventoryList[i].GoldCoinsGunDamageToUpgrade = 1500;

				inventoryAsset.InventoryList[i].GunAccuracyLevel = 1;
				inventoryAsset.InventoryList[i].GunAccuracyCurrent = 55.00f;
				inventoryAsset.InventoryList[i].GunAccuracyIncrement = 0.20f;
				inventoryAsset.InventoryList[i].GoldCoinsAccuracyToUpgrade = 265;

				inventoryAsset.InventoryList[i].GunClipSizeLevel = 1;
				inventoryAsset.InventoryList[i].GunClipSizeCapacityMax = 25;					// Max
				inventoryAsset.InventoryList[i].GunClipSizeCapacityCurrent = inventoryAsset.InventoryList[i].GunClipSizeCapacityMax;		// Current
				inventoryAsset.InventoryList[i].GunClipSizeCapacityIncrement = 5;
				inventoryAsset.InventoryList[i].GoldCoinsGunClipSizeCapacityToUpgrade = 275;

				inventoryAsset.InventoryList[i].GunAmmoMax = 500;
				inventoryAsset.InventoryList[i].GunAmmoCurrent = inventoryAsset.InventoryList[i].GunAmmoMax;
				inventoryAsset.InventoryList[i].GunAmmoIncrement = 50;
				inventoryAsset.InventoryList[i].GoldCoinsGunAmmoToUpgrade = 350;
				
				inventoryAsset.InventoryList[i].Locked = true;
				inventoryAsset.InventoryList[i].IsPrimary = false;
				inventoryAsset.InventoryList[i].GunState = EGunState.GUN_STATE_BUY;
			}

			// Runs for every entry, so after a reset no gun is secondary; entries past index 5 get
			// only this change and keep their other values.
			inventoryAsset.InventoryList[i].IsSecondary = false;
		}
	}
}
