/*
 * Drives the in-app purchase screen. On Start it registers itself with InAppManager.Instance so
 * the manager can later toggle the spinner and message panel and refresh the displayed totals; it
 * then fills the gold and candy labels from PlayerPrefsPlus and hides the spinner and message.
 * Button handlers play a click sound when the stored SFX flag is on, then forward to InAppManager
 * (purchase by button id, restore) or to the Fader to return to the menu. The free-reward buttons
 * point the static HeyzapController.onFreeGoldReward callback at a local handler before showing a
 * rewarded video, and that handler adds the granted amount to the stored total.
 */
using UnityEngine;
using UnityEngine.UI;

public class InAppController : MonoBehaviour {

    public Text[] totalCostInfo;
    [SerializeField]
    private GameObject spinnerObj, messageObj;
    [SerializeField]
    private Text textMessage, totalGoldCoins, totalCandy;

    
	// Use this for initialization
	void Start () {
        // Each Start overwrites the manager's reference with this instance, which must happen
        // before any purchase so the manager's spinner, message and UpdateGoods calls reach the
        // live screen.
        InAppManager.Instance.InAppControllerRef = this;
        if (InAppManager.Instance.InAppControllerRef == null)
        {
            Debug.Log("InApp Controller is NULL");
        }
        if (totalCostInfo.Length <= 0)
        {
            Debug.Log("Length is NULL");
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
        if (spinnerObj == null)
        {
            Debug.Log("Spinner is NULL");
        }
        else
        {
            // Only reached when spinnerObj is assigned, because SetSpinner itself does no null
            // check.
            SetSpinner(false);
        }
        if (messageObj == null)
        {
            Debug.Log("Message is NULL");
        }
        else
        {
            SetMessage(false, string.Empty);
        }
    }

    public void SetSpinner(bool _val)
    {
        // Precondition: spinnerObj must be assigned in the Inspector, since Start only logs when
        // it is missing.
        spinnerObj.SetActive(_val);
    }

    /// <summary>
    /// Hiding with an empty message also clears the text, so an old message is not shown again the
    /// next time the panel opens.
    /// </summary>
    public void SetMessage(bool _active, string _message = "")
    {
        messageObj.SetActive(_active);
        textMessage.text = _message;
    }

    public void ProductClicked(int _buttonId)
    {
        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
        {
            SoundManager.Instance.PlaySfxSound(EGameSfx.SOUND_SFX_CLICK, 1.0f);
        }
        // The button id is passed through unchanged; which product it maps to is decided inside
        // InAppManager.PurchaseProduct.
        InAppManager.Instance.PurchaseProduct(_buttonId);
    }


    /// <summary>
    /// Both totals are reread as strings from PlayerPrefsPlus, so the labels show whatever the
    /// store holds after the manager credits a purchase.
    /// </summary>
    public void UpdateGoods()
    {
        totalGoldCoins.text = PlayerPrefsPlus.Instance.GetString(EKeys.KEY_TOTAL_GOLDCOIN.ToString());
        totalCandy.text = PlayerPrefsPlus.Instance.GetString(EKeys.KEY_TOTAL_CANDY.ToString());
    }

    public void OkClicked()
    {
        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
        {
            SoundManager.Instance.PlaySfxSound(EGameSfx.SOUND_SFX_CLICK, 1.0f);
        }
        SetMessage(false, string.Empty);
    }

    public void RestorePurchaseClicked()
    {
        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
        {
            SoundManager.Instance.PlaySfxSound(EGameSfx.SOUND_SFX_CLICK, 1.0f);
        }
        InAppManager.Instance.RestorePurchase();
    }

    public void BackClicked()
    {
        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
        {
            SoundManager.Instance.PlaySfxSound(EGameSfx.SOUND_SFX_CLICK, 1.0f);
        }
        Fader.Instance.FadeAndLoad((int)EScene.SCENE_MENU, false);
    }

    public void onFreeGoldsClicked()
    {
        // Gold and candy share this one static callback, so whichever button was pressed last
        // decides which handler receives the reward.
        HeyzapController.onFreeGoldReward = onFreeGoldsReward;
        HeyzapController.controller.displayRewardedVideo();
    }

    /// <summary>
    /// Example: stored gold 120 and number 50 give 170 in the store, and the label is then reread
    /// to show it.
    /// </summary>
    public void onFreeGoldsReward(int number)
    {
        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
        {
            SoundManager.Instance.PlaySfxSound(EGameSfx.SOUND_SFX_UPGRADECOIN, 1.0f);
        }
        int _goldtotal = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_TOTAL_GOLDCOIN.ToString());
        PlayerPrefsPlus.Instance.SetInt(EKeys.KEY_TOTAL_GOLDCOIN.ToString(), _goldtotal + number);
        totalGoldCoins.text = PlayerPrefsPlus.Instance.GetString(EKeys.KEY_TOTAL_GOLDCOIN.ToString());

        SetMessage(true, I2.Loc.ScriptLocalization.Get("rewardcoinsmessage"));
    }

    public void onFreeCandiesClicked()
    {
        HeyzapController.onFreeGoldReward = onFreeCandiesReward;
        HeyzapController.controller.displayRewardedVideo();
    }

    /// <summary>
    /// Unlike the gold reward, this plays no sound and shows no message.
    /// </summary>
    public void onFreeCandiesReward(int number)
    {
        int _candyTotal = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_TOTAL_CANDY.ToString());
        PlayerPrefsPlus.Instance.SetInt(EKeys.KEY_TOTAL_CANDY.ToString(), _candyTotal + number);
        totalCandy.text = PlayerPrefsPlus.Instance.GetString(EKeys.KEY_TOTAL_CANDY.ToString());
    }


}
