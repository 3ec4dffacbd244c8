/*
 * Runs the main menu. Start begins the game music, logs missing references, shows the saved coin
 * and candy totals, hides the reset confirmation and points an arrow at a random menu item. Scene
 * buttons fade to other scenes. The settings button opens a panel from which the language, help
 * and credits panels are switched in. A shared bClicked flag lets only the first scene or settings
 * click act until settings is closed. Confirming a reset wipes progress through the game manager
 * and refreshes the sound switches.
 */
using UnityEngine;
using UnityEngine.UI;
using AssemblyCSharp;


public class MenuController : MonoBehaviour {

    [SerializeField] GameObject arrowRef;
    public MenuData[] menuDataList;
    public Text totalGoldCoins;
    public Text totalCandy;
    /// <summary>
    /// SpawnArrow rerolls while its roll equals this index. At -1, any first roll is accepted.
    /// </summary>
    int prevSpawnPoint = -1;
    /// <summary>
    /// Set by the first scene or settings click, so further clicks on those buttons do nothing.
    /// Only SettingsCloseClicked clears it.
    /// </summary>
    bool bClicked = false;

    /// <summary>
    /// The values index menuScreen, so the inspector order of menuScreen must follow this enum.
    /// </summary>
    enum EMenuScreen
    {
        CANVAS_SETTINGS,
        CANVAS_CREDITS,
        CANVAS_LANGUAGES,
        CANVAS_HELP
    }

    [SerializeField] GameObject[] menuScreen;
    [SerializeField] GameObject messageScreenRef;
    [SerializeField] SwitchImage switchMusicRef;
    [SerializeField] SwitchImage switchSfxRef;
	void Start () {
        GameManager.Instance.StartGameMusic();

        // These checks only log and Start continues, so a missing reference fails where it is
        // first used.
        if (arrowRef == null)
        {
            Debug.LogError("Arrow is NULL");
        }

        if (menuDataList.Length <= 0)
        {
            Debug.Log("Position is NULL");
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


        if (menuScreen.Length <= 0)
        {
            Debug.Log("menuSCreen is NULL");
        }

        if (messageScreenRef == null)
        {
            Debug.Log("MessageScreen is NULL");
        }
        else
        {
            // The reset confirmation stays hidden until ResetGameClicked shows it.
            messageScreenRef.SetActive(false);
        }


        if (switchMusicRef == null)
        {
            Debug.Log("SwitchMusic is NULL");
        }

        if(switchSfxRef == null)
        {
            Debug.Log("SwitchSfx is NULL");
        }

        SpawnArrow();

        
           
	}

    void SpawnArrow()
    {
        int value = Random.Range(0, menuDataList.Length);
        while(prevSpawnPoint == value)
        {
            value = Random.Range(0, menuDataList.Length);
        }
        // Moves the arrow to the chosen entry's anchor. Then only that entry's fade image runs and
        // every other one is stopped.
        arrowRef.transform.position = menuDataList[value].arrowPoints.transform.position;

        for (int i = 0; i < menuDataList.Length; i++)
        {
            if (i == value)
            {
                menuDataList[i].fadeImage.fadeState = EFade.FADE_START;
            }
            else
            {
                menuDataList[i].fadeImage.fadeState = EFade.FADE_STOP;
            }
        }
    }

    void SetScreen(EMenuScreen _screen, bool _value)
    {
        // Activating one screen deactivates all the others. Passing false turns every screen off.
        for (int i = 0; i < menuScreen.Length; i++)
        {
            if (i == (int)_screen)
            {
                menuScreen[i].SetActive(_value);
            }
            else
            {
                menuScreen[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Each scene button follows the same pattern: check bClicked, play the optional click sound,
    /// then fade to its scene.
    /// </summary>
    public void RayClicked()
    {
        if (!bClicked)
        {
            bClicked = true;

            if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
                SoundManager.Instance.PlaySfxSound(EGameSfx.SOUND_SFX_CLICK, 1f);

            Fader.Instance.FadeAndLoad(ESceneIndex.SCENE_RAY, false);
        }
    }

    public void PiggyClicked()
    {
        if (!bClicked)
        {
            bClicked = true;

            if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
                SoundManager.Instance.PlaySfxSound(EGameSfx.SOUND_SFX_CLICK, 1f);

            Fader.Instance.FadeAndLoad(ESceneIndex.SCENE_PIGGY_BANK, false);

        }
    }

    public void RibbonClicked()
    {
        if (!bClicked)
        {
            bClicked = true;

            if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
                SoundManager.Instance.PlaySfxSound(EGameSfx.SOUND_SFX_CLICK, 1f);

            Fader.Instance.FadeAndLoad(ESceneIndex.SCENE_RIBBON_WALL, false);
        }
    }
    public void ToyBoxClicked()
    {
        if (!bClicked)
        {
            bClicked = true;

            if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
                SoundManager.Instance.PlaySfxSound(EGameSfx.SOUND_SFX_CLICK, 1f);

            Fader.Instance.FadeAndLoad(ESceneIndex.SCENE_TOY, false);
        }
    }

    public void ComputerClicked()
    {
        if (!bClicked)
        {
            bClicked = true;

            if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
                SoundManager.Instance.PlaySfxSound(EGameSfx.SOUND_SFX_CLICK, 1f);

            Fader.Instance.FadeAndLoad(ESceneIndex.SCENE_COMPUTER, false);
        }
    }
    

    public void SettingsClicked()
    {
        if (!bClicked)
        {
            bClicked = true;

            if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
                SoundManager.Instance.PlaySfxSound(EGameSfx.SOUND_SFX_CLICK, 1f);


            // Settings also sets bClicked, so the scene buttons stay blocked while the panel is
            // open.
            SetScreen(EMenuScreen.CANVAS_SETTINGS, true);
        }
    }

    public void MusicToggle()
    {
        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
            SoundManager.Instance.PlaySfxSound(EGameSfx.SOUND_SFX_CLICK, 1f);

        // The click sound is checked before the toggle, so it follows the old setting. The switch
        // image is updated afterwards.
        GameManager.Instance.HandleMusic();

        switchMusicRef.SetState(ESprite.SOUND_MUSIC);
    }

    public void SfxToggle()
    {
        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
            SoundManager.Instance.PlaySfxSound(EGameSfx.SOUND_SFX_CLICK, 1f);

        // As with music, the click sound uses the SFX setting from before the toggle.
        GameManager.Instance.HandleSfx();

        switchSfxRef.SetState(ESprite.SOUND_SFX);
    }

    public void ReviewClicked()
    {
        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
            SoundManager.Instance.PlaySfxSound(EGameSfx.SOUND_SFX_CLICK, 1f);

        Application.OpenURL("market://details?id=com.alterix.spookyrealm");
    }

    /// <summary>
    /// The language, credits and help panels ignore bClicked. Their close handlers go back to
    /// settings rather than hiding everything.
    /// </summary>
    public void LanguagesClicked()
    {
        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
            SoundManager.Instance.PlaySfxSound(EGameSfx.SOUND_SFX_CLICK, 1f);

        SetScreen(EMenuScreen.CANVAS_LANGUAGES, true);
    }

    public void CreditsClicked()
    {
        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
            SoundManager.Instance.PlaySfxSound(EGameSfx.SOUND_SFX_CLICK, 1f);

        SetScreen(EMenuScreen.CANVAS_CREDITS, true);
    }


    public void MoreGamesClicked()
    {
        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
            SoundManager.Instance.PlaySfxSound(EGameSfx.SOUND_SFX_CLICK, 1f);

        Application.OpenURL("https://play.google.com/store/apps/dev?id=DEVELOPER_ID");
    }

    public void ResetGameClicked()
    {
        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
            SoundManager.Instance.PlaySfxSound(EGameSfx.SOUND_SFX_CLICK, 1f);

        // Only shows the confirmation; nothing is reset until ResetYesClicked.
        messageScreenRef.SetActive(true);
    }
    public void HelpClicked()
    {
        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
            SoundManager.Instance.PlaySfxSound(EGameSfx.SOUND_SFX_CLICK, 1f);

        SetScreen(EMenuScreen.CANVAS_HELP, true);
    }

    public void ResetYesClicked()
    {
        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
            SoundManager.Instance.PlaySfxSound(EGameSfx.SOUND_SFX_CLICK, 1f);

        messageScreenRef.SetActive(false);

        GameManager.Instance.ResetAll();

        // Music restarts and both switches refresh only after ResetAll, so they reflect the
        // settings it leaves.
        GameManager.Instance.StartGameMusic();
        switchMusicRef.SetState(ESprite.SOUND_MUSIC);
        switchSfxRef.SetState(ESprite.SOUND_SFX);
    }

    public void ResetNoClicked()
    {
        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
            SoundManager.Instance.PlaySfxSound(EGameSfx.SOUND_SFX_CLICK, 1f);

        messageScreenRef.SetActive(false);
    }

    public void SettingsCloseClicked()
    {
        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
            SoundManager.Instance.PlaySfxSound(EGameSfx.SOUND_SFX_CLICK, 1f);

        // Clearing bClicked here re-enables the scene and settings buttons.
        bClicked = false;
        SetScreen(EMenuScreen.CANVAS_SETTINGS, false);
    }

    public void ShareClicked()
    {
        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
            SoundManager.Instance.PlaySfxSound(EGameSfx.SOUND_SFX_CLICK, 1f);

        // Sharing is skipped silently when no share controller exists. The message and URL come
        // from localized strings.
        if(ShareGameController.controller != null)
        {
            ShareGameController.controller.shareURL(I2.Loc.ScriptLocalization.Get("sharemessage"), I2.Loc.ScriptLocalization.Get("shareandroidurl"));
        }
    }

    public void LanguagesCloseClicked()
    {
        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
            SoundManager.Instance.PlaySfxSound(EGameSfx.SOUND_SFX_CLICK, 1f);

        // SetScreen shows settings and hides the languages panel in the same call.
        SetScreen(EMenuScreen.CANVAS_SETTINGS, true);
    }

    public void HelpCloseClicked()
    {
        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
            SoundManager.Instance.PlaySfxSound(EGameSfx.SOUND_SFX_CLICK, 1f);

        SetScreen(EMenuScreen.CANVAS_SETTINGS, true);
    }

    public void CreditsCloseClicked()
    {
        Debug.Log("Credits Close clicked");
        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
            SoundManager.Instance.PlaySfxSound(EGameSfx.SOUND_SFX_CLICK, 1f);

        SetScreen(EMenuScreen.CANVAS_SETTINGS, true);
    }
}

/// <summary>
/// Pairs a menu item's fade image with the anchor the arrow moves to.
/// </summary>
[System.Serializable]
public class MenuData
{
    public FadeInOutImage fadeImage;
    public RectTransform arrowPoints;
}
