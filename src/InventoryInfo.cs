using System;
using UnityEngine;

/// <summary>
/// The gun list asset. Index i is the gun with EGuns value i.
/// </summary>
[Serializable]
public class InventoryInfo : ScriptableObject
{
	/**
	  * PUBLIC VARS
	  **/
	public InventoryBase[] InventoryList;
}


/// <summary>
/// One gun: its shop data, its lock and equip state, and its four upgradable stats with their
/// increments and gold costs.
/// </summary>
[Serializable]
public class InventoryBase
{
	/**
	  * PUBLIC VARS
	  **/
	public string GunName = string.Empty;
	public Sprite GunImage;
	public Sprite GunCurrencyImage;
	public int GunPrice = 0;
	public ECurrencyType currencyType = ECurrencyType.CURRENCY_TYPE_GOLDCOIN;
	public int UnlockGunAtLevel = 0;
	public bool Locked = true;
	public bool IsPrimary = false;
	public bool IsSecondary = false;
	public EGunState GunState = EGunState.GUN_STATE_BUY;

	public int GunDamageLevel = 1;
	public float GunDamageCurrent = 0;
	public float GunDamageIncrement = 0;
	public int GoldCoinsGunDamageToUpgrade = 0;

	public int GunAccuracyLevel = 1;
	public float GunAccuracyCurrent = 0;
	public float GunAccuracyIncrement = 0;
	public int GoldCoinsAccuracyToUpgrade = 0;

	public int GunClipSizeLevel = 1;
	public int GunClipSizeCapacityMax = 0;
	public int GunClipSizeCapacityCurrent = 0;
	public int GunClipSizeCapacityIncrement = 0;
	public int GoldCoinsGunClipSizeCapacityToUpgrade = 0;

	public int GunAmmoMax = 0;
	public int GunAmmoCurrent = 0;
	public int GunAmmoIncrement = 0;
	public int GoldCoinsGunAmmoToUpgrade = 0;
}
