/*
 * Runs the gun inventory screen. It takes the InventoryBase array from GameManager's inventory
 * manager, starts on the primary gun and shows one gun at a time, with the arrows cycling through
 * six slots. SetCurrentGun redraws every label from the selected entry and also sets its GunState,
 * which BuyOrEquipClicked later reads to choose between buying and equipping, so it is called
 * again after every change. Upgrade handlers check and spend gold read from PlayerPrefsPlus, write
 * the new total back, raise the stat and its next cost on the entry, then redraw. When funds are
 * short they open the no-funds panel, whose Yes button loads the in-app scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryController : MonoBehaviour {

    /// <summary>
    /// Indexed by gun id, the int value of EGuns also used for PrimaryGunId; the arrow wrap assumes
    /// at least six entries.
    /// </summary>
    private InventoryBase[] InventoryList;
    [SerializeField]
    private Text gunName, gunPrice;
    [SerializeField]
    private Image gunSprite, gunLockSprite, currencySprite;

    [SerializeField]
    private Text gunDamageCurrent, gunDamageUpgrade, gunDamageCoins;
    [SerializeField]
    private Text gunAccuracyCurrent, gunAccuracyUpgrade, gunAccuracyCoins;
    [SerializeField]
    private Text gunClipSizeCapacityMax, gunClipSizeCapacityUpgrade, gunClipSizeCoins;
    [SerializeField]
    private Text gunAmmoCurrent, gunAmmoUpgrade, gunAmmoCoins;

    
    [SerializeField]
    private Text totalGoldCoins;
    [SerializeField]
    private Text totalCandy;

    [SerializeField]
    private Button BuyOrEquipRef;
    /// <summary>
    /// Found by child name in Start; SetCurrentGun writes the Buy, Equip or Equipped label into it.
    /// </summary>
    private Text textBuyOrEquip; // Text inside Button
    [SerializeField]
    private GameObject canvasMessage;


    /// <summary>
    /// Made interactable only while the shown gun is unlocked, through ActivateButtons.
    /// </summary>
    [SerializeField]
    private Button[] Buttons;
    /// <summary>
    /// Index of the displayed gun, kept in the range 0 to 5 by the arrow handlers.
    /// </summary>
    private int currGunIndex;


    
	// Use this for initialization
	void Start () {
        GameManager.Instance.StartGameMusic();
        
        InventoryList = GameManager.Instance.InventoryManagerRef.GetAllInventoryListInfo();
        if (InventoryList == null)
        {
            Debug.Log("Inventory List is NULL");
        }

        if (totalGoldCoins == null)
        {
            Debug.Log("Text is NULL");
        }
        else
        {
            totalGoldCoins.text = PlayerPrefsPlus.Instance.GetString(EKeys.KEY_TOTAL_GOLDCOIN.ToString());
        }
        
        if (totalCandy == null)
        {
            Debug.Log("Text is NULL");
        }
        else
        {
            totalCandy.text = PlayerPrefsPlus.Instance.GetString(EKeys.KEY_TOTAL_CANDY.ToString());
        }

        if (BuyOrEquipRef == null)
        {
            Debug.Log("Button is NULL");
        }
        else 
        {
            // The lookup is by exact child name, so the button's child must be called
            // TextBuyOrEquip.
            textBuyOrEquip = BuyOrEquipRef.transform.FindChild("TextBuyOrEquip").GetComponent<Text>();
            if (textBuyOrEquip == null)
            {
                Debug.Log("Text is NULL");
            }
        }

        if (Buttons.Length <= 0)
        {
            Debug.Log("Buttons is NULL");
        }

        // Opening on the equipped gun means the first screen shows it as Equipped.
        currGunIndex = (int)GameManager.Instance.PrimaryGunId;

        SetCurrentGun(currGunIndex);

    }

    /// <summary>
    /// Precondition: _gunIndex must be a valid InventoryList index. Besides redrawing, this is
    /// where GunState is assigned, so the state always reflects the most recent redraw.
    /// </summary>
    void SetCurrentGun(int _gunIndex)
    {
        gunName.text = I2.Loc.ScriptLocalization.Get(InventoryList[_gunIndex].GunName);
        gunSprite.sprite = InventoryList[_gunIndex].GunImage;
        
        // Locked guns show their price and currency icon; for unlocked guns the icon is hidden by
        // making it fully transparent rather than disabling it.
        if (InventoryList[_gunIndex].Locked)
        {
            currencySprite.color = Color.white;
            currencySprite.sprite = InventoryList[_gunIndex].GunCurrencyImage;
            gunPrice.text = InventoryList[_gunIndex].GunPrice.ToString();
        }
        else
        {
            currencySprite.color = Color.clear;
            gunPrice.text = string.Empty;
        }

        gunDamageCurrent.text = InventoryList[_gunIndex].GunDamageCurrent.ToString();
        gunDamageUpgrade.text = "+" + InventoryList[_gunIndex].GunDamageIncrement.ToString();
        gunDamageCoins.text = InventoryList[_gunIndex].GoldCoinsGunDamageToUpgrade.ToString();

        // Two decimals are needed because accuracy upgrades multiply, giving fractional values;
        // for example 55.125 shows as 55.13%.
        gunAccuracyCurrent.text = InventoryList[_gunIndex].GunAccuracyCurrent.ToString("F2") + "%";
        gunAccuracyUpgrade.text = "+" + InventoryList[_gunIndex].GunAccuracyIncrement.ToString() + "%";
        gunAccuracyCoins.text = InventoryList[_gunIndex].GoldCoinsAccuracyToUpgrade.ToString();

        gunClipSizeCapacityMax.text = InventoryList[_gunIndex].GunClipSizeCapacityMax.ToString();
        gunClipSizeCapacityUpgrade.text = "+" + InventoryList[_gunIndex].GunClipSizeCapacityIncrement.ToString();
        gunClipSizeCoins.text = InventoryList[_gunIndex].GoldCoinsGunClipSizeCapacityToUpgrade.ToString();

        gunAmmoCurrent.text = InventoryList[_gunIndex].GunAmmoCurrent.ToString();
        gunAmmoUpgrade.text = "+" + InventoryList[_gunIndex].GunAmmoIncrement.ToString();
        gunAmmoCoins.text = InventoryList[_gunIndex].GoldCoinsGunAmmoToUpgrade.ToString();

        if (InventoryList[_gunIndex].Locked)
        {
            gunLockSprite.enabled = true;
        }
        else
        {
            gunLockSprite.enabled = false;
        }

        // Upgrades are only offered for guns already owned.
        ActivateButtons(!InventoryList[_gunIndex].Locked);

        // Equipped takes priority over locked when choosing the button label and state.
        if (InventoryList[_gunIndex].IsPrimary)
        {
            BuyOrEquipRef.interactable = false;
            textBuyOrEquip.text = I2.Loc.ScriptLocalization.Get("equipped");

            // With the button non-interactable and this state, BuyOrEquipClicked matches neither
            // branch and does nothing.
            InventoryList[_gunIndex].GunState = EGunState.GUN_STATE_EQUIPPED;
        }
        else
        {
            if (InventoryList[_gunIndex].Locked)
            {
                BuyOrEquipRef.interactable = true;
                textBuyOrEquip.text = I2.Loc.ScriptLocalization.Get("buy");
                InventoryList[_gunIndex].GunState = EGunState.GUN_STATE_BUY;
            }
            else
            {
                BuyOrEquipRef.interactable = true;
                textBuyOrEquip.text = I2.Loc.ScriptLocalization.Get("equip");
                InventoryList[_gunIndex].GunState = EGunState.GUN_STATE_EQUIP;
            }
        }
    }

    void ActivateButtons(bool _val)
    {
        for (int i = 0; i < Buttons.Length; ++i)
        {
            Buttons[i].interactable = _val;
        }
    }

    public void LeftArrowPressed()
    {
        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
        {
            SoundManager.Instance.PlaySfxSound(EGameSfx.SOUND_SFX_CLICK, 1.0f);
        }

        // Wraps from the first gun to the last: index 0 goes to 5. The count of six is fixed here,
        // independent of InventoryList.Length.
        currGunIndex--;
        if (currGunIndex < 0)
        {
            currGunIndex = 5;
        }
        SetCurrentGun(currGunIndex);
    }

    public void RightArrowPressed()
    {
        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
        {
            SoundManager.Instance.PlaySfxSound(EGameSfx.SOUND_SFX_CLICK, 1.0f);
        }
        currGunIndex++;
        // Wraps from the last gun to the first: index 5 goes to 0.
        if (currGunIndex >= 6)
        {
            currGunIndex = 0;
        }
        SetCurrentGun(currGunIndex);
    }

    public void DamageUpgradeClicked()
    {
       
        // Funds are checked before anything changes, and a balance exactly equal to the cost is
        // enough.
        int _goldTotal =  PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_TOTAL_GOLDCOIN.ToString());
        if (InventoryList[currGunIndex].GoldCoinsGunDamageToUpgrade <= _goldTotal)
        {
            if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
            {
                SoundManager.Instance.PlaySfxSound(EGameSfx.SOUND_SFX_UPGRADECOIN, 1.0f);
            }

            // The local total, the label and the stored value are updated together so the display
            // matches what is saved.
            _goldTotal -= InventoryList[currGunIndex].GoldCoinsGunDamageToUpgrade;
            totalGoldCoins.text = _goldTotal.ToString();
            PlayerPrefsPlus.Instance.SetInt(EKeys.KEY_TOTAL_GOLDCOIN.ToString(), _goldTotal);

            InventoryList[currGunIndex].GunDamageLevel++;
            InventoryList[currGunIndex].GunDamageCurrent += InventoryList[currGunIndex].GunDamageIncrement;

            // Next cost is the old cost plus sqrt(level*5)*5, with the whole sum truncated to int.
            // Example: old cost 100, new level 1 gives 100+11.18, stored as 111; new level 2 then
            // gives 111+15.81, stored as 126.
            InventoryList[currGunIndex].GoldCoinsGunDamageToUpgrade = (int)(Mathf.Sqrt(InventoryList[currGunIndex].GunDamageLevel * 5) * 5.0f + InventoryList[currGunIndex].GoldCoinsGunDamageToUpgrade);
            SetCurrentGun(currGunIndex);
        }
        else
        {
            // Nothing is spent; the no-funds panel lets the player go to the in-app scene or
            // dismiss it.
            canvasMessage.SetActive(true);
        }
    }

    public void AccuracyUpgradeClicked()
    {


        int _goldTotal = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_TOTAL_GOLDCOIN.ToString());
        if (InventoryList[currGunIndex].GoldCoinsAccuracyToUpgrade <= _goldTotal)
        {
            if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
            {
                SoundManager.Instance.PlaySfxSound(EGameSfx.SOUND_SFX_UPGRADECOIN, 1.0f);
            }

            _goldTotal -= InventoryList[currGunIndex].GoldCoinsAccuracyToUpgrade;
            totalGoldCoins.text = _goldTotal.ToString();
            PlayerPrefsPlus.Instance.SetInt(EKeys.KEY_TOTAL_GOLDCOIN.ToString(), _goldTotal);

            InventoryList[currGunIndex].GunAccuracyLevel++;
            // Accuracy grows by a percentage of its current value, so it compounds. Example:
            // current 50 with increment 10 becomes 50 + 0.1*50 = 55, and the next upgrade gives
            // 60.5.
            InventoryList[currGunIndex].GunAccuracyCurrent += InventoryList[currGunIndex].GunAccuracyIncrement / 100.0f * InventoryList[currGunIndex].GunAccuracyCurrent;

            // Same cost rule as damage but with factor 2: old cost 30 at new level 1 gives 30 +
            // sqrt(2)*2 = 32.83, stored as 32.
            InventoryList[currGunIndex].GoldCoinsAccuracyToUpgrade = (int)(Mathf.Sqrt(InventoryList[currGunIndex].GunAccuracyLevel * 2) * 2.0f + InventoryList[currGunIndex].GoldCoinsAccuracyToUpgrade);
            
            SetCurrentGun(currGunIndex);
        }
        else
        {
            canvasMessage.SetActive(true);
        }
    }

    public void ClipSizeUpgradeClicked()
    {


        int _goldTotal = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_TOTAL_GOLDCOIN.ToString());
        if (InventoryList[currGunIndex].GoldCoinsGunClipSizeCapacityToUpgrade <= _goldTotal)
        {
            if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
            {
                SoundManager.Instance.PlaySfxSound(EGameSfx.SOUND_SFX_UPGRADECOIN, 1.0f);
            }

            _goldTotal -= InventoryList[currGunIndex].GoldCoinsGunClipSizeCapacityToUpgrade;
            totalGoldCoins.text = _goldTotal.ToString();
            PlayerPrefsPlus.Instance.SetInt(EKeys.KEY_TOTAL_GOLDCOIN.ToString(), _goldTotal);

            InventoryList[currGunIndex].GunClipSizeLevel++;
            // Clip capacity rises by a fixed amount each time, and the cost follows the same
            // sqrt(level*2)*2 rule as accuracy.
            InventoryList[currGunIndex].GunClipSizeCapacityMax += InventoryList[currGunIndex].GunClipSizeCapacityIncrement;

            InventoryList[currGunIndex].GoldCoinsGunClipSizeCapacityToUpgrade = (int)(Mathf.Sqrt(InventoryList[currGunIndex].GunClipSizeLevel * 2) * 2.0f + InventoryList[currGunIndex].GoldCoinsGunClipSizeCapacityToUpgrade);
            SetCurrentGun(currGunIndex);
        }
        else
        {
            canvasMessage.SetActive(true);
        }
    }

    public void AmmoUpgradeClicked()
    {
        int _goldTotal = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_TOTAL_GOLDCOIN.ToString());
        if (InventoryList[currGunIndex].GoldCoinsGunAmmoToUpgrade <= _goldTotal)
        {
            if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
            {
                SoundManager.Instance.PlaySfxSound(EGameSfx.SOUND_SFX_UPGRADECOIN, 1.0f);
            }

            _goldTotal -= InventoryList[currGunIndex].GoldCoinsGunAmmoToUpgrade;
            totalGoldCoins.text = _goldTotal.ToString();
            PlayerPrefsPlus.Instance.SetInt(EKeys.KEY_TOTAL_GOLDCOIN.ToString(), _goldTotal);


            // The ammo price stays the same after each purchase, and no level counter is kept.
            InventoryList[currGunIndex].GunAmmoCurrent += InventoryList[currGunIndex].GunAmmoIncrement;

            // The maximum is raised to match, keeping current ammo no higher than the maximum.
            // Example: current 30, max 30, increment 10 makes both 40.
            if (InventoryList[currGunIndex].GunAmmoCurrent > InventoryList[currGunIndex].GunAmmoMax)
            {
                InventoryList[currGunIndex].GunAmmoMax = InventoryList[currGunIndex].GunAmmoCurrent;
            }

            SetCurrentGun(currGunIndex);
        }
        else
        {
            canvasMessage.SetActive(true);
        }
    }

    public void BuyOrEquipClicked()
    {

        // IsActive tests that the button is enabled and active in the hierarchy; it does not test
        // interactable.
        if (BuyOrEquipRef.IsActive())
        {
            // The branch depends on the GunState set by the latest SetCurrentGun call.
            if (InventoryList[currGunIndex].GunState == EGunState.GUN_STATE_BUY)
            {
                // Starts at 0, so a currency type other than gold or candy leaves the balance at 0
                // and any positive price fails the check below.
                int _currencyTotal = 0;
                if (InventoryList[currGunIndex].currencyType == ECurrencyType.CURRENCY_TYPE_GOLDCOIN)
                {
                    _currencyTotal = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_TOTAL_GOLDCOIN.ToString());
                }
                else if (InventoryList[currGunIndex].currencyType == ECurrencyType.CURRENCY_TYPE_CANDY)
                {
                    _currencyTotal = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_TOTAL_CANDY.ToString());
                }
                 
                
                
                if (InventoryList[currGunIndex].GunPrice <= _currencyTotal)
                {
                    if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
                    {
                        SoundManager.Instance.PlaySfxSound(EGameSfx.SOUND_SFX_INAPPBUY, 1.0f);
                    }

                    // The new balance is written back only to the store and label of the gun's own
                    // currency.
                    _currencyTotal -= InventoryList[currGunIndex].GunPrice;
                    if (InventoryList[currGunIndex].currencyType == ECurrencyType.CURRENCY_TYPE_GOLDCOIN)
                    {
                        totalGoldCoins.text = _currencyTotal.ToString();
                        PlayerPrefsPlus.Instance.SetInt(EKeys.KEY_TOTAL_GOLDCOIN.ToString(), _currencyTotal);
                    }
                    else if (InventoryList[currGunIndex].currencyType == ECurrencyType.CURRENCY_TYPE_CANDY)
                    {
                        totalCandy.text = _currencyTotal.ToString();
                        Debug.Log("CANDY3: "+ _currencyTotal);
                        PlayerPrefsPlus.Instance.SetInt(EKeys.KEY_TOTAL_CANDY.ToString(), _currencyTotal);
                    }
                    // Buying only unlocks the gun; the redraw switches it to the Equip state and
                    // enables the upgrade buttons, and a second press equips it.
                    InventoryList[currGunIndex].Locked = false;

                    SetCurrentGun(currGunIndex);
                }
                else
                {
                    if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
                    {
                        SoundManager.Instance.PlaySfxSound(EGameSfx.SOUND_SFX_CLICK, 1.0f);
                    }
                    canvasMessage.SetActive(true);
                }

            }
            else if (InventoryList[currGunIndex].GunState == EGunState.GUN_STATE_EQUIP)
            {
                if (!InventoryList[currGunIndex].IsPrimary)
                {
                    if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
                    {
                        SoundManager.Instance.PlaySfxSound(EGameSfx.SOUND_SFX_GUNEQUIP, 1.0f);
                    }

                    // The cast back to EGuns relies on gun ids matching array indices; the redraw
                    // then reads IsPrimary to show the Equipped label.
                    GameManager.Instance.PrimaryGunId = (EGuns)currGunIndex;
                    SetCurrentGun(currGunIndex);
                }
            }
        }
    }

    public void NoFundsYesClicked()
    {
        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
        {
            SoundManager.Instance.PlaySfxSound(EGameSfx.SOUND_SFX_CLICK, 1.0f);
        }
        canvasMessage.SetActive(false);
        // The panel is closed before the fade so it is not left open if the player returns to this
        // screen.
        Fader.Instance.FadeAndLoad((int)EScene.SCENE_INAPP, false);
    }

    public void NoFundsNoClicked()
    {
        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
        {
            SoundManager.Instance.PlaySfxSound(EGameSfx.SOUND_SFX_CLICK, 1.0f);
        }
        canvasMessage.SetActive(false);
    }

    public void BackClicked()
    {
        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
        {
            SoundManager.Instance.PlaySfxSound(EGameSfx.SOUND_SFX_CLICK, 1.0f);
        }
        Fader.Instance.FadeAndLoad((int)EScene.SCENE_MENU, false);
    }
}
