/*
 * Runs one level of a wave-based shooter: on load it caches spawn points, hides the player and
 * reads the current level's enemy and level data, and StartLevel then places the player, equips
 * the gun and starts music. SpawnAllObjects schedules enemy waves with InvokeRepeating (a fixed
 * count for normal and boss levels, a timed stream for survival) plus one ammo and one health
 * pickup. Win and loss end in GameOverWin or GameOverLose, which report analytics, update stored
 * counters and rewards, lock player input and show the result screen four seconds later. Pause,
 * weapon switching and sound toggles are driven by touch zones and UI buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using Opsive.ThirdPersonController;
using System.Collections.Generic;

/// <summary>
/// Shares state with other scripts through public fields: totalKillCount and
/// bCompletedLevelwithoutTakingDamage are only read here, and levelBase is the object returned by
/// the level manager, so its isActive and isPlaying flags are changed on that shared instance.
/// </summary>
public class GameController : MonoBehaviour {

    [SerializeField]
    RootPoint EnemySpawnPoints;
    [SerializeField]
    RootPoint BossSpawnPoints;
    [SerializeField]
    RootPoint AmmoSpawnPoints;
    [SerializeField]
    RootPoint HealthSpawnPoints;
	[SerializeField]
    Transform playerSpawnPoint;
    [SerializeField]
    GameObject playerRef;
    [SerializeField]
    public HudController hudControllerRef;
    [SerializeField]
    public NotificationHudController notificationHudControllerRef;
    [SerializeField]
    ScreenHandler screenHandlerRef;
    [SerializeField]
    public CameraManager cameraManagerRef;
    [SerializeField]
    GameObject AmmoPrefab;
    [SerializeField]
    GameObject HealthPrefab;
    [SerializeField]
    TouchController touchControllerRef;
    public ParticlePlayer particlePlayerRef;

    [HideInInspector]
    public int totalKillCount = 0;
    [SerializeField]
    SwitchImage switchMusicRef;
    [SerializeField]
    SwitchImage switchSfxRef;
    [SerializeField]
    InventoryHandler InventoryHandlerRef;
    [SerializeField]
    Text textGoldCoins;
    [SerializeField]
    Text textCandy;
    [SerializeField]
    Text textXp;

    [HideInInspector]
    public GameObject AmmoBonusRef = null;

    /// <summary>
    /// Counts enemies spawned by SpawnGhosts; survival spawning through SpawnGhostsRepeat does not
    /// touch it.
    /// </summary>
    int currSpawnCount;
	/// <summary>
	/// Copied from levelBase.spawnCount in Start; it is the number of regular enemies in normal and
	/// boss levels and the kill target for winning.
	/// </summary>
	int totalSpawnCount;
    /// <summary>
    /// These start at -1 so the first random pick is accepted on the first roll; afterwards each
    /// holds the last index used, so the same enemy type, boss or point is not picked twice in a
    /// row.
    /// </summary>
    int prevEnemySpawnIndex = -1;
    int prevBossSpawnIndex = -1;
    int prevAmmoSpawnIndex = -1;
    int prevHealthSpawnIndex = -1;

    int prevEnemySpawnPositionIndex = -1;
    int prevBossSpawnPositionIndex = -1;

    /// <summary>
    /// Filled in Start from the RootPoint references and left null when a reference is missing.
    /// </summary>
    SpawnPoint[] enemyPoints = null;
    SpawnPoint[] bossPoints = null;
    SpawnPoint[] ammoPoints = null;
    SpawnPoint[] healthPoints = null;
    EnemyBase enemyBase = null;

    [HideInInspector]
    public LevelBase levelBase = null;

    /// <summary>
    /// Gun index cycled by SwitchWeapon; -1 until SetupWeapon loads the primary gun.
    /// </summary>
    int currWeapon = -1;


    /// <summary>
    /// Exclusive upper bound for random enemy prefab indices, set once in Start by EnemySpawnCount
    /// from the stored player level.
    /// </summary>
    int enemySpawnLength = 0;
    /// <summary>
    /// Starts true; this class only reads it in GameOverWin to grant the no-damage achievement.
    /// </summary>
    [HideInInspector]
    public bool bCompletedLevelwithoutTakingDamage = true;

    /// <summary>
    /// Caches references and level data before StartLevel runs; the player object is deactivated
    /// here and stays hidden until SetPlayer reactivates it, and the camera stays cinematic until
    /// then.
    /// </summary>
    void Start() {
        SoundManager.Instance.StopBackgroundMusic();

        // Registers this controller with the Fader singleton so it can reach the current level's
        // controller.
        Fader.Instance.gameControllerRef = this;
        if (Fader.Instance.gameControllerRef == null) {
               Debug.Log("Ref is NULL");
        }

        if (EnemySpawnPoints == null) {
            Debug.LogError("Enemy SpawnPoints is NULL");
        } else {
            // Copies the arrays once; later changes to the RootPoint's array reference are not
            // seen by the spawn helpers.
            enemyPoints = EnemySpawnPoints.spawnPoints;
        }

        if (BossSpawnPoints == null) {
            Debug.Log("Boss SpawnPoints is NULL");
        } else {
            bossPoints = BossSpawnPoints.spawnPoints;
        }

        if (AmmoSpawnPoints == null) {
            Debug.Log("Ammo SpawnPoints is NULL");
        } else {
            ammoPoints = AmmoSpawnPoints.spawnPoints;
        }

        if (HealthSpawnPoints == null) {
            Debug.Log("Health SpawnPoints is NULL");
        } else {
            healthPoints = HealthSpawnPoints.spawnPoints;
        }

        if (playerSpawnPoint == null) {
            Debug.Log("Player SpawnPoint is NULL");
        }

        if (playerRef == null) {
            Debug.LogError("Player is NULL");
        } else {
            // Hidden so the player does not appear before SetPlayer moves it to the spawn point.
            playerRef.SetActive(false);
        }

        if (hudControllerRef == null) {
            Debug.Log("Hud Controller is NULL");
        }

        if (notificationHudControllerRef == null) {
            Debug.Log("Notification Hud Controller is NULL");
        }

        if (screenHandlerRef == null) {
            Debug.Log("ScreenHandler is NULL");
        }

        if (AmmoPrefab == null) {
            Debug.Log("Ammo Prefab is NULL");
        }

        if (HealthPrefab == null) {
            Debug.Log("Health Prefab is NULL");
        }

        if (switchMusicRef == null) {
            Debug.Log("SwitchMusic is NULL");
        }

        if (switchSfxRef == null) {
            Debug.Log("SwitchSfx is NULL");
        }

        if (InventoryHandlerRef == null) {
            Debug.Log("Inventory is NULL");
        }

        if (textGoldCoins == null || textCandy == null || textXp == null) {
            Debug.Log("Text is NULL");
        }

        if (touchControllerRef == null) {
            Debug.Log("Touch Controller is NULL");
        }

        if (particlePlayerRef == null) {
            Debug.Log("ParticlePlayer is NULL");
        }

        if (cameraManagerRef == null) {
            Debug.Log("CameraManager is NULL");
        } else {
            cameraManagerRef.CameraMode = ECamMode.CAMERA_MODE_CINEMATIC;
        }

        enemyBase = GameManager.Instance.LevelManagerRef.GetCurrentLevelEnemyInfo();
        if (enemyBase == null) {
            Debug.Log("EnemyList is NULL");
        } else {
            // enemySpawnLength depends on enemyBase, so it is computed only when enemy info
            // exists; otherwise it stays 0.
            enemySpawnLength = EnemySpawnCount();
        }


        levelBase = GameManager.Instance.LevelManagerRef.GetCurrentLevelInfo();
        if(levelBase == null) {
            Debug.LogError("LevelList is NULL");
        } else {
            // If levelBase is null, totalSpawnCount stays 0 and every later method that reads
            // levelBase will throw.
            totalSpawnCount = levelBase.spawnCount;
        }

    }

    /// <summary>
    /// Counts the play in stored records, starts a gameplay recording if one is available and not
    /// already running, then spawns the player before music and the intro text begin.
    /// </summary>
    public void StartLevel() {

        SetRecords();

        // Recording starts only on a supported platform and only if none is running, so calling
        // StartLevel twice does not restart it.
        if(EverplayController.controller != null && EverplayController.controller.isValidPlatform()
            && !EverplayController.controller.isRecording()) {
            EverplayController.controller.startRecording();
        }

        SetPlayer();
        GameManager.Instance.StartGameMusic();
        hudControllerRef.FadeInDreamText();
    }

    /// <summary>
    /// Always increments the total games counter; the per-world counter is incremented only for the
    /// three listed scenes, so any other scene counts only toward the total.
    /// </summary>
    void SetRecords() {
        int tempcount = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_TOTAL_GAMESPLAYED.ToString());
        PlayerPrefsPlus.Instance.SetInt(EKeys.KEY_TOTAL_GAMESPLAYED.ToString(), tempcount + 1);

        if (levelBase.sceneId == EScenes.SCENE_BARNYARD) {
            tempcount = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_TOTAL_BARNPLAYED.ToString());
            PlayerPrefsPlus.Instance.SetInt(EKeys.KEY_TOTAL_BARNPLAYED.ToString(), tempcount + 1);
        } else if (levelBase.sceneId == EScenes.SCENE_CRYSTALMINE) {
            tempcount = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_TOTAL_CRYSTALPLAYED.ToString());
            PlayerPrefsPlus.Instance.SetInt(EKeys.KEY_TOTAL_CRYSTALPLAYED.ToString(), tempcount + 1);
        } else if (levelBase.sceneId == EScenes.SCENE_SWAMP) {
            tempcount = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_TOTAL_SWAMPPLAYED.ToString());
            PlayerPrefsPlus.Instance.SetInt(EKeys.KEY_TOTAL_SWAMPPLAYED.ToString(), tempcount + 1);
        }
    }
    /// <summary>
    /// Both spawn loops start after a 2 second delay: survival spawns every 2.5 seconds for as long
    /// as the HUD timer runs, while other modes spawn every 4 seconds until totalSpawnCount is
    /// reached.
    /// </summary>
    public void SpawnAllObjects() {
        ShowTextMode();

        if (levelBase.levelMode == ELevelMode.LEVEL_MODE_SURVIVAL) {
            hudControllerRef.StartTimer(levelBase.survivalTimer);
            // The timer is started first because SpawnGhostsRepeat checks
            // hudControllerRef.isTimerRunning on each tick and ends the level as soon as it is
            // false.
            InvokeRepeating("SpawnGhostsRepeat", 2f, 2.5f);
        } else {
            InvokeRepeating("SpawnGhosts", 2f, 4f);
        }
        // Pickups go through Invoke, so a later CancelInvoke() in StopSpawnObjects also drops this
        // call if it is still pending.
        Invoke("SpawnBonus", 0f);
    }

    /// <summary>
    /// Shows one localized objective line per mode; survival appends the timer length formatted by
    /// DateTimeHelper, and an unlisted mode shows nothing.
    /// </summary>
    void ShowTextMode() {
        if (levelBase.levelMode == ELevelMode.LEVEL_MODE_NORMAL) {
            hudControllerRef.FadeInCustomText(I2.Loc.ScriptLocalization.Get("killallenemies"));
        } else if (levelBase.levelMode == ELevelMode.LEVEL_MODE_SURVIVAL) {
            hudControllerRef.FadeInCustomText(I2.Loc.ScriptLocalization.Get("survivefor") +" " + DateTimeHelper.getFormattedTimeFromSecond(levelBase.survivalTimer));
        } else if (levelBase.levelMode == ELevelMode.LEVEL_MODE_BOSSFIGHT) {
            hudControllerRef.FadeInCustomText(I2.Loc.ScriptLocalization.Get("modebossfight"));
        }
    }

    void StopSpawnObjects() {
        // CancelInvoke with no arguments cancels every pending Invoke on this component, including
        // spawn loops and any queued SpawnAmmo, so callers schedule the result screens only after
        // calling it.
        CancelInvoke();
    }


    /// <summary>
    /// Switches the camera to gameplay, activates the player and moves it onto the spawn transform,
    /// then shows the HUD and equips the primary gun; the player must be active before its
    /// transform and particles are used.
    /// </summary>
    void SetPlayer() {
        cameraManagerRef.CameraMode = ECamMode.CAMERA_MODE_GAMEPLAY;
        playerRef.SetActive(true);
        playerRef.transform.position = playerSpawnPoint.position;
        playerRef.transform.rotation = playerSpawnPoint.rotation;
        particlePlayerRef.PlaySpawnParticle();
        screenHandlerRef.ShowGameControlsAndHud();
        SetupWeapon();
    }

    void SetupWeapon() {
        // Stores the primary gun as an int so SwitchWeapon can cycle onward from it.
        currWeapon = (int)GameManager.Instance.PrimaryGunId;
        InventoryHandlerRef.EquipGun((EGuns)currWeapon);
    }

    // UI Button
    public void SwitchWeapon() {
        // Cycles through gun indices 0 to 5: from 5 the index becomes 6, which wraps to 0.
        currWeapon++;
        if (currWeapon >= 6)
        {
            currWeapon = 0;
        }

        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString())) {
            SoundManager.Instance.PlaySfxSound(EGameSfx.SOUND_SFX_SWITCHGUN);
        }
        InventoryHandlerRef.EquipGun((EGuns)currWeapon);
    }

    // Spawn Enemy
    void SpawnGhosts() {
        // Spawns one regular enemy per tick until currSpawnCount reaches totalSpawnCount; with a
        // spawnCount of 10, ticks one to ten spawn enemies and the eleventh tick stops the loop.
        if (currSpawnCount < totalSpawnCount) {
            currSpawnCount = currSpawnCount + 1;
            int index = GetRandomEnemyIndex();
            GameObject obj = Instantiate(enemyBase.enemyPrefab[index], GetRandomEnemySpawnPosition(), Quaternion.identity) as GameObject;

            obj.transform.LookAt(playerRef.transform.position);
            PlaySpawnSound(obj);
        } else {
            // The loop cancels itself on the first tick after the quota is met, so in boss levels
            // the boss appears one interval (4 seconds) after the last regular enemy.
            CancelInvoke("SpawnGhosts");

            // A boss level therefore has totalSpawnCount + 1 enemies, which is why the boss-fight
            // win checks use totalKillCount > totalSpawnCount rather than equality.
            if (levelBase.isBossMode) {
                if (enemyBase.bossPrefab == null) {
                    Debug.Log("Boss Prefab is NULL");
                } else {
                    int index = GetRandomBossIndex();
                    GameObject obj = Instantiate(enemyBase.bossPrefab[index], GetRandomBossSpawnPosition(), Quaternion.identity) as GameObject;

                    obj.transform.LookAt(playerRef.transform.position);
                    PlaySpawnSound(obj);
                    EnemyHealth enemyHealth = obj.GetComponent<EnemyHealth>();
                    enemyHealth.SetBossHealth();
                }
            }
        }
    }

    /// <summary>
    /// Survival spawning has no count limit; the first tick after the HUD timer stops cancels the
    /// loop and calls GameWin, which then sees the stopped timer and takes the survival win path.
    /// </summary>
    void SpawnGhostsRepeat() {
        if (hudControllerRef.isTimerRunning) {
            int index = GetRandomEnemyIndex();
            GameObject obj = Instantiate(enemyBase.enemyPrefab[index], GetRandomEnemySpawnPosition(), Quaternion.identity) as GameObject;
            obj.transform.LookAt(playerRef.transform.position);
            PlaySpawnSound(obj);
        } else {
            CancelInvoke("SpawnGhostsRepeat");
            GameWin();
        }
    }

    /// <summary>
    /// Plays a spawn cry for roughly half of spawns, and only when sound effects are enabled,
    /// choosing the clip set from the tag on the spawned object's root.
    /// </summary>
    void PlaySpawnSound(GameObject _obj) {
        // Random.Range with int bounds excludes the upper bound, so 5 of the 10 possible values (0
        // to 4) pass.
        bool play = Random.Range(0, 10) < 5;

        if (play && PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString())) {
            if(_obj.transform.root.tag.Equals("EnemyZom")) {
                // Adds a random offset to the first zombie sound id, covering every enum value
                // from ZOM1 to ZOM9 inclusive because of the +1 on the exclusive upper bound.
                EGameSfx sfxId = EGameSfx.SOUND_SFX_MONSTER_ZOM1 + Random.Range(0, (EGameSfx.SOUND_SFX_MONSTER_ZOM9 - EGameSfx.SOUND_SFX_MONSTER_ZOM1) + 1);
                SoundManager.Instance.PlaySfxOneShot(sfxId);
            } else if (_obj.transform.root.tag.Equals("EnemySlime")) {
                EGameSfx sfxId = EGameSfx.SOUND_SFX_SLIME1 + Random.Range(0, (EGameSfx.SOUND_SFX_SLIME2 - EGameSfx.SOUND_SFX_SLIME1) + 1);
                SoundManager.Instance.PlaySfxOneShot(sfxId);
            } else if (_obj.transform.root.tag.Equals("EnemyBat")) {
                EGameSfx sfxId = EGameSfx.SOUND_SFX_SLIME1 + Random.Range(0, 3);
                SoundManager.Instance.PlaySfxOneShot(sfxId);
            } else if (_obj.transform.root.tag.Equals("EnemySpider")) {
                EGameSfx sfxId = EGameSfx.SOUND_SFX_SLIME1 + Random.Range(0, 3);
                SoundManager.Instance.PlaySfxOneShot(sfxId);
            }
        }
    }

    // Spawn Bonus
    void SpawnBonus() {
        // Places one ammo and one health pickup at random points; only the ammo instance is kept
        // in AmmoBonusRef.
        AmmoBonusRef = Instantiate(AmmoPrefab, GetRandomAmmoSpawnPosition(), Quaternion.identity) as GameObject;

        Instantiate(HealthPrefab, GetRandomHealthSpawnPosition(), Quaternion.identity);
    }

    /// <summary>
    /// Lets other scripts queue another ammo pickup after a delay in seconds; a pending call is
    /// dropped by StopSpawnObjects.
    /// </summary>
    public void InvokeSpawnAmmo(float _time) {
        Invoke("SpawnAmmo", _time);
    }

    void SpawnAmmo() {
        AmmoBonusRef = Instantiate(AmmoPrefab, GetRandomAmmoSpawnPosition(), Quaternion.identity) as GameObject;
    }

    // Update
    void Update() {
        // Polls the pause touch zone every frame, and only while the touch controller is active
        // and enabled, so pause input is ignored whenever the controls are hidden.
        if (touchControllerRef.isActiveAndEnabled && touchControllerRef.GetZone((int)EControlType.ZONE_PAUSE).JustUniPressed()) {
            PauseClicked();
        }
    }

    /// <summary>
    /// Rerolls until the index differs from the previous one; with enemySpawnLength 3 and a
    /// previous pick of 1, a roll of 1 is retried and a roll of 2 is accepted.
    /// </summary>
    int GetRandomEnemyIndex() {
        int rIndex = Random.Range(0, enemySpawnLength);
        while (prevEnemySpawnIndex == rIndex) {
            rIndex = Random.Range(0, enemySpawnLength);
        }

        prevEnemySpawnIndex = rIndex;
        return rIndex;
    }

    int GetRandomBossIndex() {
        int rIndex = Random.Range(0, enemyBase.bossPrefab.Length);
        while (prevBossSpawnIndex == rIndex) {
            rIndex = Random.Range(0, enemyBase.bossPrefab.Length);
        }

        prevBossSpawnIndex = rIndex;
        return rIndex;
    }

    /// <summary>
    /// Limits which enemy prefabs can spawn by stored player level: levels 1 to 2, 3 to 6 and 7 to
    /// 10 each use an enum value as the exclusive index bound, so only prefabs below that index are
    /// picked.
    /// </summary>
    int EnemySpawnCount() {
        int playerLevel = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_PLAYER_LEVEL.ToString());

        int spawnLength = 0;
        if(playerLevel > 0 && playerLevel <= 2) {
            spawnLength = (int)EEnemyLevel.ENEMY_LEVEL_ZOM2;
        } else if(playerLevel > 2 && playerLevel <= 6) {
            spawnLength = (int)EEnemyLevel.ENEMY_LEVEL_BAT5;
        } else if(playerLevel > 6 && playerLevel <= 10) {
            spawnLength = (int)EEnemyLevel.ENEMY_LEVEL_DIRTMONSTER7;
        } else {
            // Player level 0, a negative value or any level above 10 allows every prefab in the
            // list.
            spawnLength = enemyBase.enemyPrefab.Length;
        }

        return spawnLength;
    }

    /// <summary>
    /// Uses the same reroll rule as the index pickers, so two consecutive enemies never spawn at
    /// the same point; the ammo, health and boss position pickers below work the same way with
    /// their own previous-index fields.
    /// </summary>
    Vector3 GetRandomEnemySpawnPosition() {
        int rIndex = Random.Range(0, enemyPoints.Length);
        while (prevEnemySpawnPositionIndex == rIndex) {
            rIndex = Random.Range(0, enemyPoints.Length);
        }

        Vector3 rValue = enemyPoints[rIndex].transform.position;
        prevEnemySpawnPositionIndex = rIndex;

        return rValue;
    }

    Vector3 GetRandomBossSpawnPosition() {
        int rIndex = Random.Range(0, bossPoints.Length);
        while (prevBossSpawnPositionIndex == rIndex) {
            rIndex = Random.Range(0, bossPoints.Length);
        }

        Vector3 rValue = bossPoints[rIndex].transform.position;
        prevBossSpawnPositionIndex = rIndex;

        return rValue;
    }


    Vector3 GetRandomAmmoSpawnPosition() {
        int rIndex = Random.Range(0, ammoPoints.Length);
        while (prevAmmoSpawnIndex == rIndex) {
            rIndex = Random.Range(0, ammoPoints.Length);
        }

        Vector3 rValue = ammoPoints[rIndex].transform.position;
        prevAmmoSpawnIndex = rIndex;

        return rValue;
    }

    Vector3 GetRandomHealthSpawnPosition() {
        int rIndex = Random.Range(0, healthPoints.Length);
        while (prevHealthSpawnIndex == rIndex) {
            rIndex = Random.Range(0, healthPoints.Length);
        }

        Vector3 rValue = healthPoints[rIndex].transform.position;
        prevHealthSpawnIndex = rIndex;

        return rValue;
    }

    /// <summary>
    /// Checks the win condition without side effects, matching GameWin's tests; survival mode
    /// always returns false here because its win depends on the timer.
    /// </summary>
    public bool IsGameWin() {
        if(levelBase.levelMode == ELevelMode.LEVEL_MODE_NORMAL) {
            if(totalKillCount == totalSpawnCount) {
                return true;
            }
        } else if(levelBase.levelMode == ELevelMode.LEVEL_MODE_BOSSFIGHT) {
            // Strictly greater, because boss levels add one boss on top of totalSpawnCount regular
            // enemies.
            if (totalKillCount > totalSpawnCount) {
                return true;
            }
        }
        return false;
    }

    void DreamIncrement() {
        int dreamCount = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_CURRENT_DREAM.ToString());
        dreamCount = dreamCount + 1;
        PlayerPrefsPlus.Instance.SetInt(EKeys.KEY_CURRENT_DREAM.ToString(), dreamCount);
    }

    /// <summary>
    /// Shows each reward in the result texts and adds it to the stored totals; coins and candy are
    /// stored as ints and experience as a float.
    /// </summary>
    void UpdateRewardsAfterWin() {
        textGoldCoins.text = levelBase.rewardCoins.ToString();
        int totalGoldCoins = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_TOTAL_GOLDCOIN.ToString());
        totalGoldCoins = totalGoldCoins + levelBase.rewardCoins;
        PlayerPrefsPlus.Instance.SetInt(EKeys.KEY_TOTAL_GOLDCOIN.ToString(), totalGoldCoins);

        textCandy.text = levelBase.rewardCandy.ToString();
        int totalRewardCandys = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_TOTAL_CANDY.ToString());
        totalRewardCandys = totalRewardCandys + levelBase.rewardCandy;
        PlayerPrefsPlus.Instance.SetInt(EKeys.KEY_TOTAL_CANDY.ToString(), totalRewardCandys);

        textXp.text = levelBase.rewardXP.ToString();
        float totalXp = PlayerPrefsPlus.Instance.GetFloat(EKeys.KEY_PLAYER_EXPERIENCE_CURRENT.ToString());
        totalXp = totalXp + levelBase.rewardXP;
        PlayerPrefsPlus.Instance.SetFloat(EKeys.KEY_PLAYER_EXPERIENCE_CURRENT.ToString(), totalXp);
    }


    /// <summary>
    /// Called once from GameOverWin, after the level flags are cleared, to apply rewards and
    /// advance the stored dream counter.
    /// </summary>
    void UpdateStuff() {
        UpdateRewardsAfterWin();
        DreamIncrement();
    }



    /// <summary>
    /// Checks the mode's win condition and calls GameOverWin only if it holds; calling it when the
    /// condition fails does nothing.
    /// </summary>
    public void GameWin() {
        if (levelBase.levelMode == ELevelMode.LEVEL_MODE_NORMAL) {
            // Normal mode needs an exact match, so a kill count that goes past totalSpawnCount
            // never triggers a win.
            if (totalKillCount == totalSpawnCount) {
                GameOverWin();
            }
        } else if (levelBase.levelMode == ELevelMode.LEVEL_MODE_SURVIVAL) {
            // Survival ends only after the timer stops: spawning is cancelled first, then every
            // remaining enemy with one of the four enemy tags is set to the die state.
            if (!hudControllerRef.isTimerRunning) {
                StopSpawnObjects();

                // FindGameObjectsWithTag returns only active objects, and each one found must have
                // an EnemyController or GetComponent returns null and the assignment throws.
                GameObject[] zoms = GameObject.FindGameObjectsWithTag("EnemyZom");
                for (int i = 0; i < zoms.Length; i++) {
                    zoms[i].GetComponent<EnemyController>().EnemyState = EEnemyState.ENEMY_STATE_DIE;
                }

                GameObject[] spiders = GameObject.FindGameObjectsWithTag("EnemySpider");
                for (int i = 0; i < spiders.Length; i++) {
                    spiders[i].GetComponent<EnemyController>().EnemyState = EEnemyState.ENEMY_STATE_DIE;
                }

                GameObject[] bats = GameObject.FindGameObjectsWithTag("EnemyBat");
                for (int i = 0; i < bats.Length; i++) {
                    bats[i].GetComponent<EnemyController>().EnemyState = EEnemyState.ENEMY_STATE_DIE;
                }

                GameObject[] slimes = GameObject.FindGameObjectsWithTag("EnemySlime");
                for (int i = 0; i < slimes.Length; i++) {
                    slimes[i].GetComponent<EnemyController>().EnemyState = EEnemyState.ENEMY_STATE_DIE;
                }

                // Called after StopSpawnObjects, so the ShowWinScreen Invoke queued inside
                // GameOverWin is not cancelled.
                GameOverWin();
            }
        } else if (levelBase.levelMode == ELevelMode.LEVEL_MODE_BOSSFIGHT) {
            // Same strict comparison as IsGameWin, counting the boss as the extra kill.
            if (totalKillCount > totalSpawnCount) {
                GameOverWin();
            }
        }
    }

    /// <summary>
    /// Reports the completed dream with player level, mode and world to both analytics services,
    /// then updates streak, achievements, leaderboard and stored counters. It clears the level
    /// flags, applies rewards, blocks player input and shows the win screen after 4 seconds.
    /// </summary>
    public void GameOverWin() {
        //UNITY ANALYTICS
        Dictionary<string, object> dict = new Dictionary<string, object>();

        //FLURRY ANALYTICS
        Dictionary<string, string> flurryDict = new Dictionary<string, string>();

        //UNITY ANALYTICS
        dict.Add("Player Level", PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_PLAYER_LEVEL.ToString()));
        // The Unity analytics dictionary keeps player level as an int, while the Flurry dictionary
        // takes strings only, so the same three keys are built twice.
        dict.Add("Level Mode", levelBase.levelMode.ToString());
        dict.Add("World Played", levelBase.sceneId.ToString());

        //FLURRY ANALYTICS
        flurryDict.Add("Player Level", PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_PLAYER_LEVEL.ToString()).ToString());
        flurryDict.Add("Level Mode", levelBase.levelMode.ToString());
        flurryDict.Add("World Played", levelBase.sceneId.ToString());


        //UNITY ANALYTICS
        UnityAnalyticsController.controller.sendEvent("Dream Completed", dict);

        //FLURRY ANALYTICS
        FlurryAnalyticsController.controller.sendEvent("Dream Completed", flurryDict);


        if (EverplayController.controller != null && EverplayController.controller.isValidPlatform()
            && EverplayController.controller.isRecording()) {
            // The Unity analytics dictionary doubles as the recording's metadata before the
            // recording is stopped.
            EverplayController.controller.setMetadata(dict);
            EverplayController.controller.stopRecording();
        }

        // The streak is incremented before the achievement check so the third consecutive win
        // passes 3.
        GameManager.Instance.winStreakCount = GameManager.Instance.winStreakCount + 1;
        CheckForAchievement(GameManager.Instance.winStreakCount);

        // Submits the stored lifetime kill total, not this level's totalKillCount.
        int totalKills = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_TOTAL_KILLS.ToString());
        GameCenterManager.Instance.AddScoreToLeaderboard(totalKills);

        if (bCompletedLevelwithoutTakingDamage) {
            GameManager.Instance.AchievementsManagerRef.AddProgressToAchievement(EAchievementId.ACHIEVEMENT_WITHOUTLOSING_HEALTH, 1f);
        }

        int dreamsCompleted = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_TOTAL_DREAMSCOMPLETED.ToString());
        PlayerPrefsPlus.Instance.SetInt(EKeys.KEY_TOTAL_DREAMSCOMPLETED.ToString(), dreamsCompleted + 1);

        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_MUSIC.ToString())) {
            SoundManager.Instance.StopBackgroundMusic();
        }

        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString())) {
            SoundManager.Instance.PlaySfxOneShot(EGameSfx.SOUND_SFX_GAMEWIN);
        }
        // Both flags are cleared on a win; GameOverLose clears only isPlaying.
        levelBase.isActive = false;
        levelBase.isPlaying = false;

        UpdateStuff();

        cameraManagerRef.CameraMode = ECamMode.CAMERA_MODE_LOOKAROUND;
        // Sends the character controller's input event with false, so the player cannot move or
        // shoot during the 4 seconds before the result screen.
        EventHandler.ExecuteEvent(playerRef, "OnAllowGameplayInput", false);
        screenHandlerRef.ShowNoHud();
        // ShowWinScreen runs after the 4 second delay, leaving the look-around camera on screen in
        // the meantime.
        Invoke("ShowWinScreen", 4f);
    }

    /// <summary>
    /// Mirrors GameOverWin for a loss: the recording is stopped without metadata, the win streak
    /// resets to 0, the failed counter is incremented and no rewards are given.
    /// </summary>
    public void GameOverLose() {
        if (EverplayController.controller != null && EverplayController.controller.isValidPlatform()
            && EverplayController.controller.isRecording()) {
            EverplayController.controller.stopRecording();
        }

        GameManager.Instance.winStreakCount = 0;

        //UNITY ANALYTICS
        Dictionary<string, object> dict = new Dictionary<string, object>();

        //FLURRY ANALYTICS
        Dictionary<string, string> flurryDict = new Dictionary<string, string>();

        //UNITY ANALYTICS
        dict.Add("Player Level", PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_PLAYER_LEVEL.ToString()));
        dict.Add("Level Mode", levelBase.levelMode.ToString());
        dict.Add("World Played", levelBase.sceneId.ToString());


        //FLURRY ANALYTICS
        flurryDict.Add("Player Level", PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_PLAYER_LEVEL.ToString()).ToString());
        flurryDict.Add("Level Mode", levelBase.levelMode.ToString());
        flurryDict.Add("World Played", levelBase.sceneId.ToString());


        //UNITY ANALYTICS
        UnityAnalyticsController.controller.sendEvent("Dream Failed", dict);

        //FLURRY ANALYTICS
        FlurryAnalyticsController.controller.sendEvent("Dream Failed", flurryDict);

        int dreamsFailed = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_TOTAL_DREAMSFAILED.ToString());
        PlayerPrefsPlus.Instance.SetInt(EKeys.KEY_TOTAL_DREAMSFAILED.ToString(), dreamsFailed + 1);

        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_MUSIC.ToString())) {
            SoundManager.Instance.StopBackgroundMusic();
        }

        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString())) {
            SoundManager.Instance.PlaySfxOneShot(EGameSfx.SOUND_SFX_GAMELOSE);
        }
        // Spawning is stopped here, whereas GameOverWin leaves that to its caller, so a
        // still-running spawn loop would keep going after a win reached from normal or boss mode.
        StopSpawnObjects();
        levelBase.isPlaying = false;

        cameraManagerRef.CameraMode = ECamMode.CAMERA_MODE_LOOKAROUND;
        EventHandler.ExecuteEvent(playerRef, "OnAllowGameplayInput", false);
        screenHandlerRef.ShowNoHud();
        // Queued after StopSpawnObjects, so the CancelInvoke inside it does not remove this call.
        Invoke("ShowLoseScreen", 4f);
    }

    void ShowWinScreen() {
        // Mutes every AudioSource under the player, including inactive children as well as active
        // ones only if GetComponentsInChildren finds them, so gameplay sounds stop once the result
        // canvas appears.
        AudioSource[] audios = playerRef.GetComponentsInChildren<AudioSource>();
        for (int i = 0; i < audios.Length; i++) {
            audios[i].mute = true;
        }

        screenHandlerRef.Show(EResult.CANVAS_WIN);
    }

    void ShowLoseScreen() {
        AudioSource[] audios = playerRef.GetComponentsInChildren<AudioSource>();
        for (int i = 0; i < audios.Length; i++) {
            audios[i].mute = true;
        }

        screenHandlerRef.Show(EResult.CANVAS_LOSE);
    }

    void CheckForAchievement(int _count) {
        // Uses exact matches, so achievement progress is added only on the win that makes the
        // streak 3, 5 or 10; a streak of 4 or 11 adds nothing.
        if(_count == 3) {
            GameManager.Instance.AchievementsManagerRef.AddProgressToAchievement(EAchievementId.ACHIEVEMENT_WIN3_INAROW, 1f);
        } else if(_count == 5) {
            GameManager.Instance.AchievementsManagerRef.AddProgressToAchievement(EAchievementId.ACHIEVEMENT_WIN5_INAROW, 1f);
        } else if (_count == 10) {
            GameManager.Instance.AchievementsManagerRef.AddProgressToAchievement(EAchievementId.ACHIEVEMENT_WIN10_INAROW, 1f);
        }

        // Checked after every win, so completing the last other achievement also grants the
        // all-achievements one on the same win.
        if (GameManager.Instance.AchievementsManagerRef.GetAllAchievementsCompleted()) {
            GameManager.Instance.AchievementsManagerRef.AddProgressToAchievement(EAchievementId.ACHIEVEMENT_COMPLETEDALL, 1f);
        }
    }

    public void PauseClicked() {
        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString())) {
            SoundManager.Instance.PlaySfxSound(EGameSfx.SOUND_SFX_CLICK);
        }

        if (EverplayController.controller != null && EverplayController.controller.isValidPlatform()
            && EverplayController.controller.isRecording()) {
            EverplayController.controller.pauseRecording();
        }

        // Disables the movement stick and the fire and grenade zones so touches behind the pause
        // screen do not drive the player; PauseResumeClicked enables the same three controls.
        touchControllerRef.GetStick((int)EControlType.STICK_LEFT).Disable();
        touchControllerRef.GetZone((int)EControlType.ZONE_FIRE).Disable();
        touchControllerRef.GetZone((int)EControlType.ZONE_GRENADE).Disable();
        screenHandlerRef.ShowPause();
    }

    public void PauseResumeClicked() {
        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString())) {
            SoundManager.Instance.PlaySfxSound(EGameSfx.SOUND_SFX_CLICK);
        }

        if (EverplayController.controller != null && EverplayController.controller.isValidPlatform()
            && EverplayController.controller.isPaused()) {
            EverplayController.controller.resumeRecording();
        }

        // The pause screen is closed before the controls are enabled again, so input returns only
        // once the overlay is gone.
        screenHandlerRef.ExitPause();

        touchControllerRef.GetStick((int)EControlType.STICK_LEFT).Enable();
        touchControllerRef.GetZone((int)EControlType.ZONE_FIRE).Enable();
        touchControllerRef.GetZone((int)EControlType.ZONE_GRENADE).Enable();
    }

    // UI Button
    public void PauseMenuClicked() {
        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString())) {
            SoundManager.Instance.PlaySfxSound(EGameSfx.SOUND_SFX_CLICK);
        }

        // Stops the recording only when it is paused, the state left by PauseClicked, before
        // leaving for the menu scene.
        if (EverplayController.controller != null && EverplayController.controller.isValidPlatform()
            && EverplayController.controller.isPaused()) {
            EverplayController.controller.stopRecording();
        }
        // GameManager.ResumeGame is called before the fade starts loading the menu scene.
        GameManager.Instance.ResumeGame();
        Fader.Instance.FadeAndLoad(EScenes.SCENE_MENU, true);
    }

    // UI Button
    public void MusicToggle() {
        // GameManager flips the stored setting first, so SetState then shows the new state.
        GameManager.Instance.HandleMusic();
        switchMusicRef.SetState(ESprite.SOUND_MUSIC);
    }

    // UI Button
    public void SfxToggle() {
        GameManager.Instance.HandleSfx();
        switchSfxRef.SetState(ESprite.SOUND_SFX);
    }

    /// <summary>
    /// Cancels pending Invoke calls and coroutines so no spawn or result-screen callback runs after
    /// this object is destroyed, and clears isPlaying on the level object so it is not left marked
    /// as playing after the scene is unloaded.
    /// </summary>
    void OnDestroy() {
        CancelInvoke();
        StopAllCoroutines();

        if (levelBase.isPlaying) {
            levelBase.isPlaying = false;
        }
    }
}
