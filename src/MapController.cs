/*
 * Builds the mission map from the shared level manager. Start reads the spawn points of three
 * scene roots, shows the saved coin and candy totals, and works out how many mission slots the
 * current dream level allows. It then fills or refreshes those slots. An empty slot gets a new
 * scene, mode, spawn count, timer, position and rewards. An active slot keeps its setup but has
 * its enemy level and rewards rescaled to the player level. Every shown slot gets a button keyed
 * by scene id: clicking it opens a reward popup, whose start button loads that scene.
 */
using UnityEngine;
using UnityEngine.UI;
using AssemblyCSharp;
using I2.Loc;

public class MapController : MonoBehaviour {

	public GameObject canvasParent;
    public RootPoint BarnyardRootPoint;
    public RootPoint SwampRootPoint;
    public RootPoint CrystalMineRootPoint;

    /// <summary>
    /// Copied from the matching root in Start, and GetValidHudPosition picks a random entry from
    /// them. A scene whose root is unassigned leaves its array null.
    /// </summary>
    SpawnPoint[] barnyardSpawnPoint;
    SpawnPoint[] swampSpawnPoint;
    SpawnPoint[] crystalSpawnPoint;

    [SerializeField] GameObject objStartMission;
    [SerializeField] Text totalGoldCoins;
    [SerializeField] Text totalCandy;
    [SerializeField] Text rewardCoins;
    [SerializeField] Text rewardCandy;
    [SerializeField] Text rewardXp;
    [SerializeField] Image imagePopupBanner;
    [SerializeField] ImageData[] imageData;
    
    /// <summary>
    /// Number of mission slots for the dream level, from 0 to 3. Start sets it before
    /// GenerateNewMissions, and it also bounds the scans in GetValidSceneId and
    /// isBossModeAvailable.
    /// </summary>
    int missionCount;
    /// <summary>
    /// PlayLevelClicked sets this scene id and levelBase together, before the popup and the start
    /// button read them.
    /// </summary>
    int sceneToPlay;
    LevelBase levelBase;



    void Start () {
        // Shows an interstitial ad on entering the map when the saved show-ad flag is set.
        if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SHOW_AD.ToString()))
        {
            HeyzapController.controller.displayInterstitalAd();
        }

        // The reference checks below only log and Start carries on, so a missing reference fails
        // later where it is used.
        if (canvasParent == null)
        {
            Debug.Log("Parent is NULL");
        }

        if (BarnyardRootPoint == null)
        {
            Debug.Log("Barnyard Root is NULL");
        }
        else
        {
            barnyardSpawnPoint = BarnyardRootPoint.spawnPoints;
        }

        if (SwampRootPoint == null)
        {
            Debug.Log("Swamp Root is NULL");
        }
        else
        {
            swampSpawnPoint = SwampRootPoint.spawnPoints;
        }

        if (CrystalMineRootPoint == null)
        {
            Debug.Log("CrystalMine Root is NULL");
        }
        else
        {
            crystalSpawnPoint = CrystalMineRootPoint.spawnPoints;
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

        if(objStartMission == null)
        {
            Debug.Log("Obj is NULL");
        }

        if(rewardCoins == null)
        {
            Debug.Log("Text is NULL");
        }

        if(rewardCandy == null)
        {
            Debug.Log("Text is NULL");
        }

        if(rewardXp == null)
        {
            Debug.Log("Text is NULL");
        }

        if(imagePopupBanner == null)
        {
            Debug.Log("Image is NULL");
        }

        if (imageData.Length <= 0)
        {
            Debug.Log("Data is NULL");
        }


        // Must run before GenerateNewMissions, because the slot loops and the scene and boss
        // checks all read missionCount.
        missionCount = MissionCountToShow();


        GenerateNewMissions();
    }

    void GenerateNewMissions()
    {
        int playerLevel = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_PLAYER_LEVEL.ToString());

        int activeMission = GameManager.Instance.LevelManagerRef.GetActiveMissions(missionCount);

        Debug.Log("ActiveMissions: " + activeMission + " MissionCount: " + missionCount);
        // When fewer slots are active than allowed, every slot is visited and the inactive ones
        // are rebuilt. Otherwise only the active slots are refreshed. With missionCount 0 neither
        // loop runs, so no button is made.
        if (activeMission < missionCount)
        {
            for (int i = 0; i < missionCount; i++)
            {
                LevelBase tempLevel = GameManager.Instance.LevelManagerRef.GetLevelInfoByIndex(i);
                // Slots are filled in index order and a slot is marked active only at the end.
                // GetValidSceneId therefore checks against the slots already active, including
                // those filled earlier in this pass.
                if (!tempLevel.isActive)
                {
                    tempLevel.Reset();
                    tempLevel.sceneId = (EScenes)GetValidSceneId();
                    tempLevel.enemyLevel = playerLevel;
                    // The mode must be set before the timer, spawn count and boss flag, which all
                    // branch on it.
                    tempLevel.levelMode = (ELevelMode)GetValidLevelMode();

                    if (tempLevel.levelMode == ELevelMode.LEVEL_MODE_SURVIVAL)
                    {
                        // sqrt(10π) is about 5.605, so enemy level 4 gives 60 + (int)22.42 = 82.
                        tempLevel.survivalTimer = 60 + (int)(Mathf.Sqrt(10 * Mathf.PI) * tempLevel.enemyLevel);
                    }
                    else
                    {
                        tempLevel.survivalTimer = 0;
                    }

                    if (tempLevel.levelMode != ELevelMode.LEVEL_MODE_SURVIVAL)
                    {
                        // Integer Random.Range excludes the max, so the count runs from min to max
                        // - 1. At player level 9 that is 14 to 18.
                        tempLevel.spawnCount = Random.Range(GetMinSpawnCount(), GetMaxSpawnCount());
                    }
                    else
                    {
                        tempLevel.spawnCount = 0;
                    }

                    if (tempLevel.levelMode == ELevelMode.LEVEL_MODE_BOSSFIGHT)
                    {
                        tempLevel.isBossMode = true;
                    }
                    else
                    {
                        tempLevel.isBossMode = false;
                    }
                    Debug.Log("MC:" + i + " Scene: " + tempLevel.sceneId + " Level: " + tempLevel.levelMode + " isBoss: " + tempLevel.isBossMode + " SpawnCount: " + tempLevel.spawnCount);
                    // Picks one of the chosen scene's spawn points, so sceneId has to be set
                    // first.
                    tempLevel.hudPosition = GetValidHudPosition(tempLevel.sceneId);

                    // The rewards read isBossMode, so the boss flag must be set above.
                    tempLevel.rewardCoins = GetRewardCoins(playerLevel, tempLevel.isBossMode);
                    tempLevel.rewardCandy = GetRewardCandy(playerLevel, tempLevel.isBossMode);
                    tempLevel.rewardXP = GetRewardXp(playerLevel, tempLevel.isBossMode);
                    tempLevel.isPlaying = false;
                    // Once active, the slot blocks its scene id for later picks and is not rebuilt
                    // on later visits.
                    tempLevel.isActive = true;
                    CreateButton(tempLevel.sceneId,tempLevel.levelMode,tempLevel.hudPosition);
                }
                else
                {
                    // An active slot keeps its scene, mode and position and is only rescaled to
                    // the current player level.
                    tempLevel.enemyLevel = playerLevel;
                    tempLevel.rewardCoins = GetRewardCoins(playerLevel, tempLevel.isBossMode);
                    tempLevel.rewardCandy = GetRewardCandy(playerLevel, tempLevel.isBossMode);
                    tempLevel.rewardXP = GetRewardXp(playerLevel, tempLevel.isBossMode);
                    CreateButton(tempLevel.sceneId, tempLevel.levelMode, tempLevel.hudPosition);
                }                
            }
        }
        else
        {
            for (int i = 0; i < missionCount; i++)
            {
                LevelBase tempLevel = GameManager.Instance.LevelManagerRef.GetLevelInfoByIndex(i);
                if (tempLevel.isActive)
                {
                    tempLevel.enemyLevel = playerLevel;
                    tempLevel.rewardCoins = GetRewardCoins(playerLevel, tempLevel.isBossMode);
                    tempLevel.rewardCandy = GetRewardCandy(playerLevel, tempLevel.isBossMode);
                    tempLevel.rewardXP = GetRewardXp(playerLevel, tempLevel.isBossMode);
                    CreateButton(tempLevel.sceneId, tempLevel.levelMode, tempLevel.hudPosition);
                }
            }
        }

    }

    void CreateButton(EScenes _sceneId, ELevelMode _mode, Vector2 _pos)
    {
        // Clones the ButtonMap prefab from Resources under the canvas. The lookups below depend on
        // the prefab's children being named Button, ImageLoc and TextMode.
        GameObject temp = Instantiate(Resources.Load("ButtonMap")) as GameObject;

        temp.transform.SetParent(canvasParent.transform);
        // Uses the spawn point's world position, not a local offset.
        temp.transform.position = _pos;
        temp.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);


        Button btn = temp.transform.FindChild("Button").GetComponent<Button>();

        // The click passes the scene id, not the slot index. GetValidSceneId rerolls any scene
        // already held by an active slot, so a newly filled slot never shares a scene with an
        // active one.
        AddListener(btn, (int)_sceneId);
                
        Image btnImage = btn.transform.FindChild("ImageLoc").GetComponent<Image>();
        btnImage.sprite = GetValidButtonSprite(_sceneId);

        Text txt = btn.transform.FindChild("TextMode").GetComponent<Text>();
        txt.text = GetValidMode(_mode);
    }

    void AddListener(Button _btn, int _val)
    {
        // Each call has its own parameter, so each lambda captures its own _val.
        _btn.onClick.AddListener(() => PlayLevelClicked(_val));
    }

    /// <summary>
    /// Uses the first entry for the scene and returns one of its button sprites at random. It
    /// returns null when no entry matches, and the matched entry needs at least one sprite.
    /// </summary>
    Sprite GetValidButtonSprite(EScenes _sceneId)
    {
        Sprite sprite = null;
        for(int i=0; i<imageData.Length; i++)
        {
            if(imageData[i].sceneId == _sceneId)
            {
                int randomValue = Random.Range(0, imageData[i].buttonImages.Length);
                sprite = imageData[i].buttonImages[randomValue];
                break;
                
            }
        }
        return sprite;
    }

    string GetValidMode(ELevelMode _mode)
    {
        // Localized lookup by key. Any other mode returns null.
        string modeText = null;

        if(_mode.Equals(ELevelMode.LEVEL_MODE_KILLALL))
        {
            modeText = ScriptLocalization.Get("modekillall");
        }
        else if(_mode.Equals(ELevelMode.LEVEL_MODE_SURVIVAL))
        {
            modeText = ScriptLocalization.Get("modesurvival");
        }
        else if (_mode.Equals(ELevelMode.LEVEL_MODE_BOSSFIGHT))
        {
            modeText = ScriptLocalization.Get("modebossfight");
        }
        return modeText;
    }

    int GetMinSpawnCount()
    {
        int playerLevel = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_PLAYER_LEVEL.ToString());

        // 8 plus twice the square root of player level, truncated. Level 4 gives 8 + 4 = 12.
        return 8 + (int)(Mathf.Sqrt(playerLevel) * 2);
    }

    int GetMaxSpawnCount()
    {
        int playerLevel = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_PLAYER_LEVEL.ToString());

        // Always 5 above GetMinSpawnCount, since both add the same term. Level 4 gives 17.
        return 13 + (int)(Mathf.Sqrt(playerLevel) * 2);

    }

    int GetSurvivalTimer()
    {
        int playerLevel = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_PLAYER_LEVEL.ToString());

        // 30 plus player level times π, truncated. Level 2 gives 30 + 6 = 36.
        return 30 + (int)(playerLevel * Mathf.PI);
    }

    Sprite GetValidPopupSprite(EScenes _sceneId)
    {
        Sprite sprite = null;

        for(int i=0; i<imageData.Length; i++)
        {
            if(imageData[i].sceneId == _sceneId)
            {
                // There is no break here, so when several entries share the scene the last one
                // wins. GetBannerPopUpImage keeps the first instead.
                sprite = imageData[i].popupImage;         
            }
        }
        return sprite;
    }

    int GetValidSceneId()
    {
        // Candidate scene id from 1 to missionCount, since the integer Range excludes the max.
        int value = 1 + Random.Range(0, missionCount);

        LevelBase[] tempLevel = GameManager.Instance.LevelManagerRef.GetAllLevelInfo();
        int i = 0;
        while (i < missionCount)
        {
            // On a clash with an active slot the id is rerolled and the scan restarts at slot 0,
            // so the returned id matches no active slot. Example: with missionCount 3 and slot 0
            // active on scene 2, a roll of 2 is thrown away.
            if ((value == (int)tempLevel[i].sceneId) && tempLevel[i].isActive)
            {
                value = 1 + Random.Range(0, missionCount);
                i = 0;
            }
            else
            {
                i++;
            }
        }
        return value;
     }

    int GetValidLevelMode()
    {
        int currentDreamLevel = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_CURRENT_DREAM.ToString());
        int value =0;

        // A dream level that is a multiple of 5, 0 included, gives mode value 2, unless one of the
        // first missionCount slots already has its boss flag set.
        if((currentDreamLevel%5==0) && !isBossModeAvailable())
        {
            value = 2;
        }
        else if(currentDreamLevel>0 && currentDreamLevel<=2)
        {
            // With an exclusive max of 1 this yields 0, so dream levels 1 and 2 that miss the
            // branch above get mode value 0.
            value = 0 + Random.Range(0, 1);
        }
        else if(currentDreamLevel>2)
        {
            // Mode value 0 or 1 at random. A negative dream level falls through every branch and
            // keeps 0.
            value = 0 + Random.Range(0, 2);
        }
        return value;
    }

    Vector2 GetValidHudPosition(EScenes _sceneId)
    {
        // Any other scene gets Vector2.zero, and the conversion to Vector2 drops the spawn point's
        // z.
        Vector2 hudPos = Vector2.zero;
        
        if(_sceneId == EScenes.SCENE_BARNYARD)
        {
            hudPos = barnyardSpawnPoint[Random.Range(0, barnyardSpawnPoint.Length)].transform.position;
        }
        else if(_sceneId == EScenes.SCENE_SWAMP)
        {
            hudPos = swampSpawnPoint[Random.Range(0, swampSpawnPoint.Length)].transform.position;
        }
        else if(_sceneId == EScenes.SCENE_CRYSTALMINE)
        {
            hudPos = crystalSpawnPoint[Random.Range(0, crystalSpawnPoint.Length)].transform.position;
        }
        return hudPos;
    }

    bool isBossModeAvailable()
    {
        LevelBase[] tempLevel = GameManager.Instance.LevelManagerRef.GetAllLevelInfo();

        bool bIsBossAvailable = false;
        // Reads only the boss flag, not isActive, over the first missionCount slots.
        for (int i = 0; i < missionCount; i++)
        {
            if(tempLevel[i].isBossMode)
            {
                bIsBossAvailable = true;
            }
        }
        return bIsBossAvailable;
    }

    public int MissionCountToShow()
    {
        int currentDreamLevel = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_CURRENT_DREAM.ToString());
        int tempCount = 0;
        // A dream level of 1 gives 1 slot, 2 and 3 give 2, and above 3 gives 3. Zero or less gives
        // 0, so no buttons are made.
        if (currentDreamLevel > 0 && currentDreamLevel <= 1)
        {
            tempCount = 1;
        }
        else if (currentDreamLevel > 1 && currentDreamLevel <= 3)
        {
            tempCount = 2;
        }
        else if (currentDreamLevel > 3)
        {
            tempCount = 3;
        }
        return tempCount;
    }

    public void PlayLevelClicked(int _sceneId)
    {
        if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
            SoundManager.Instance.PlaySfxSound(EGameSfx.SOUND_SFX_CLICK, 1f);

        sceneToPlay = _sceneId;

        // The level record is fetched by scene id, and ShowStartMissionPopup reads it.
        levelBase = GameManager.Instance.LevelManagerRef.GetLevelInfo(sceneToPlay);
        ShowStartMissionPopup();
    }

    public void StartMissionClicked()
    {
        // Loads only if the level manager accepts the scene; otherwise the click does nothing.
        if (GameManager.Instance.LevelManagerRef.SetLevelToPlay(sceneToPlay))
        {
            if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
                SoundManager.Instance.PlaySfxOneShot(EGameSfx.SOUND_SFX_CLICK, 1f);

            Fader.Instance.FadeAndLoad(sceneToPlay, true);
        }
    }

    void ShowStartMissionPopup()
    {
        // Needs PlayLevelClicked to have run first, since it reads sceneToPlay and levelBase.
        objStartMission.SetActive(true);

        imagePopupBanner.sprite = GetBannerPopUpImage(sceneToPlay);
        rewardCoins.text = levelBase.rewardCoins.ToString();
        rewardCandy.text = levelBase.rewardCandy.ToString();
        rewardXp.text = levelBase.rewardXP.ToString();
    }

    public void CloseMissionPopup()
    {
        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
            SoundManager.Instance.PlaySfxSound(EGameSfx.SOUND_SFX_CLICK, 1f);

        objStartMission.SetActive(false);
    }

    Sprite GetBannerPopUpImage(int _scene)
    {
        Sprite sprite = null;

        // Takes the first entry whose scene id equals the given int, or null if none matches.
        for (int i = 0; i < imageData.Length; i++)
        {
            if ((int)imageData[i].sceneId == _scene)
            {
                sprite = imageData[i].popupImage;
                break;
            }
        }
        return sprite;
    }
    
    int GetRewardCoins(int _level, bool _isBossMode)
    {
        int value = 0;

        if(_isBossMode)
        {
            // The cast applies to the root before the multiply. At level 3, sqrt(300) ≈ 17.32
            // truncates to 17, giving 1000 + 850 = 1850 for a boss and 500 + 765 = 1265 otherwise.
            value = 1000 + (int)Mathf.Sqrt(_level * 100)*50;
        }
        else
        {
            value = 500 + (int)Mathf.Sqrt(_level * 100)*45;
        }
        return value;
    }

    int GetRewardCandy(int _level, bool _isBossMode)
    {
        int value = 0;

        if(_isBossMode)
        {
            value = 1 + (int)Mathf.Sqrt(_level);
        }
        else
        {
            // _level/5 is integer division before the root. Level 3 gives 0 and so 1 candy; level
            // 10 gives sqrt(2), truncated to 1, and so 2. A boss at level 3 gets 1 + 1 = 2.
            value = 1+(int)Mathf.Sqrt(_level/5);
        }
        return value;
    }

    int GetRewardXp(int _level, bool _isBossMode)
    {
        int value = 0;

        if(_isBossMode)
        {
            // Boss and normal XP differ only in the base. Level 3 gives 50 + 17 = 67 for a boss or
            // 10 + 17 = 27 otherwise.
            value = 50 + (int)Mathf.Sqrt(_level * 100);
        }
        else
        {
            value = 10 + (int)Mathf.Sqrt(_level * 100);
        }
        return value;
    }

    public void BackClicked()
    {
        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
            SoundManager.Instance.PlaySfxSound(EGameSfx.SOUND_SFX_CLICK, 1f);

        Fader.Instance.FadeAndLoad(ESceneIndex.SCENE_MENU, false);

    }

}
