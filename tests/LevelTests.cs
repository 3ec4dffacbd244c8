/*
 * Drives the game from the menu into the dream map and through missions, checking mission counts,
 * boss rewards, the win and loss paths, pause controls and levelling. Most tests start with
 * InLevel. It writes the saved dream and player level, opens the map, lets the caller change the
 * first mission's LevelBase before StartMission, and waits until the level scene is running.
 * Results are read back in two places: through Saved, which reads integer prefs by their EKeys
 * name, and through GameManager's level, achievement and inventory managers.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The dream map and the levels.</summary>
public class LevelTests
{
	/// <summary>
	/// Looked up again on every use, so after a scene change it returns whatever the level manager
	/// holds at index 0 at that moment; tests compare rewards and flags against it.
	/// </summary>
	static LevelBase Mission { get { return GameManager.Instance.LevelManagerRef.GetLevelInfoByIndex(0); } }

	/// <summary>From the menu through the map's first mission to a started level, the mission
	/// changed first as <paramref name="arrange"/> says; stops when the first enemy is due.</summary>
	internal static Game InLevel(Action<LevelBase> arrange, int dream = 1, int level = 1)
	{
		Game game = Game.AtMenu();
		// The prefs are written after AtMenu but before Ray is clicked, so the map builds its
		// missions from this dream and level, as MissionCountFollowsTheDream relies on.
		Game.Prefs.SetInt(EKeys.KEY_CURRENT_DREAM.ToString(), dream);
		Game.Prefs.SetInt(EKeys.KEY_PLAYER_LEVEL.ToString(), level);
		game.Do("click Ray", "wait 1", "click Button");
		// arrange runs while the mission dialog is open and before StartMission, so the
		// spawnCount, levelMode and other values it sets are the ones the level starts with.
		arrange(Mission);
		// After 3.1 seconds the game must already be in the mission's own scene, which the
		// assertion compares with its sceneId.
		game.Do("click StartMission", "wait 3.1");
		Assert.Equal((int)Mission.sceneId, game.Scene);
		// The extra 7 seconds pass the level's opening; the tests then wait 1 more second before
		// their first hit on an enemy.
		game.Do("wait 7");
		return game;
	}

	/// <summary>
	/// A key that was never written reads as 0 (see PrefsTests), so counters compare equal to 0
	/// before anything has been counted.
	/// </summary>
	static int Saved(EKeys key) { return Game.Prefs.GetInt(key.ToString()); }

	[Fact]
	public void MapShowsTheDreamsMissionWithItsModeAndRewardsThenStartsItThroughLoading()
	{
		using Game game = Game.AtMenu();
		// For dream 1 the map shows exactly one mission Button, and opening the map logs an
		// interstitial ad.
		game.Do("click Ray", "wait 1");
		Assert.Equal(9, game.Scene);
		Assert.Contains("[Heyzap] interstitial shown", game.Log);
		Assert.Equal(1, Host.Objects.Count(go => go.name == "Button"));
		Assert.Equal("Kill all", Game.Find("TextMode").GetComponent<Text>().text);
		game.Do("click Button");
		// The dialog opened by Button shows rewardCoins as text, so the expected string comes from
		// the same LevelBase.
		Assert.Equal(Mission.rewardCoins.ToString(), Game.Find("RewardCoins").GetComponent<Text>().text);
		game.Do("click CloseMission");
		Assert.Null(Game.Find("CanvasStartMission"));
		// The mission is reopened before starting because CloseMission removed its canvas; 0.6
		// seconds after the start the game is in scene 6 and the mission is already flagged
		// isPlaying.
		game.Do("click Button", "click StartMission", "wait 0.6");
		Assert.Equal(6, game.Scene);
		Assert.True(Mission.isPlaying);
	}

	/// <summary>
	/// Dream 1 gives one mission, dream 3 two and dream 4 three. The count is checked both as map
	/// buttons and as distinct scene ids other than SCENE_NONE, so two missions sharing a scene
	/// would be counted once there.
	/// </summary>
	[Theory]
	[InlineData(1, 1)]
	[InlineData(3, 2)]
	[InlineData(4, 3)]
	public void MissionCountFollowsTheDream(int dream, int missions)
	{
		using Game game = Game.AtMenu();
		Game.Prefs.SetInt(EKeys.KEY_CURRENT_DREAM.ToString(), dream);
		game.Do("click Ray", "wait 1");
		Assert.Equal(missions, Host.Objects.Count(go => go.name == "Button"));
		Assert.Equal(missions, GameManager.Instance.LevelManagerRef.GetAllLevelInfo().Select(l => l.sceneId).Distinct().Count(s => s != EScenes.SCENE_NONE));
	}

	[Fact]
	public void EveryFifthDreamBringsABossMissionWithItsRewards()
	{
		using Game game = Game.AtMenu();
		Game.Prefs.SetInt(EKeys.KEY_CURRENT_DREAM.ToString(), 5);
		Game.Prefs.SetInt(EKeys.KEY_PLAYER_LEVEL.ToString(), 4);
		game.Do("click Ray", "wait 1");
		LevelBase boss = GameManager.Instance.LevelManagerRef.GetAllLevelInfo().Single(l => l.isBossMode);
		Assert.Equal(ELevelMode.LEVEL_MODE_BOSSFIGHT, boss.levelMode);
		Assert.InRange(boss.spawnCount, 12, 16);
		// With dream 5 and player level 4, exactly one level info is a boss fight. The expected
		// rewards are written as sums: 1000 + 20·50 = 2000 coins, 1 + 2 = 3 candy and 50 + 20 = 70
		// XP, and spawnCount falls between 12 and 16.
		Assert.Equal(1000 + 20 * 50, boss.rewardCoins);
		Assert.Equal(1 + 2, boss.rewardCandy);
		Assert.Equal(50 + 20, boss.rewardXP);
		Assert.Equal(1, GameManager.Instance.LevelManagerRef.GetAllLevelInfo().Count(l => l.isBossMode));
	}

	[Fact]
	public void KillAllIsWonByTheLastKillWithRewardsDreamStreakAndLeaderboard()
	{
		using Game game = InLevel(level => level.spawnCount = 2);
		Assert.True(Game.Find("Player").activeSelf);
		// Starting the level through InLevel has already counted one game played.
		Assert.Equal(1, Saved(EKeys.KEY_TOTAL_GAMESPLAYED));
		// A hit of 500 kills the first enemy; the first kill raises the kill total and shows the
		// first-monster achievement text.
		game.Do("wait 1", "hit EnemyZom 500");
		Assert.Equal(1, Saved(EKeys.KEY_TOTAL_KILLS));
		Assert.Equal("Defeat your first monster", Game.Find("TextAchieved").GetComponent<Text>().text);
		// Four seconds later the second and last enemy can be hit. Gold starts at 0 on a fresh
		// menu, so after this kill the total must equal rewardCoins plus the fixed amounts 100 and
		// 400.
		game.Do("wait 4", "hit EnemyZom 500");
		Assert.Equal(Mission.rewardCoins + 100 + 400, Saved(EKeys.KEY_TOTAL_GOLDCOIN));
		// The win moves the saved dream from 1 to 2, counts one completed dream and one win in the
		// streak, and KILL25 progress equals the two kills.
		Assert.Equal(2, Saved(EKeys.KEY_CURRENT_DREAM));
		Assert.Equal(1, Saved(EKeys.KEY_TOTAL_DREAMSCOMPLETED));
		Assert.Equal(1, GameManager.Instance.winStreakCount);
		Assert.Equal(2, GameManager.Instance.AchievementsManagerRef.GetAllAchievementList()[(int)EAchievementId.ACHIEVEMENT_KILL25].Progress);
		// The leaderboard signs in and receives the kill total, 2.
		Assert.Contains("Leaderboard sign-in succeeded", game.Log);
		Assert.Contains("Leaderboard score 2 reported", game.Log);
		// CanvasWin comes only after a delay: it is absent right after the last kill and present
		// 4.1 seconds later, when the mission is no longer active.
		Assert.Null(Game.Find("CanvasWin"));
		game.Do("wait 4.1");
		Assert.NotNull(Game.Find("CanvasWin"));
		Assert.False(Mission.isActive);
	}

	[Fact]
	public void AClearedNotificationPoolStillHidesTheShownAchievementAndShowsLaterOnes()
	{
		using Game game = InLevel(level => level.spawnCount = 3);
		// The first kill puts an achievement on screen, and the pool is cleared while it shows.
		// 2.2 seconds later the handler must still have reached HIDE_STATE, and after
		// HideNotifDone a newly completed achievement (KILL25, given 25 progress) must show again.
		game.Do("wait 1", "hit EnemyZom 500", "call NotificationPoolManager.ClearPool", "wait 2.2");
		QuestNotificationHandler quest = Game.Find("QuestNotification").GetComponent<QuestNotificationHandler>();
		Assert.Equal(EAnimator.HIDE_STATE, quest.QuestNotifState);
		game.Do("call QuestNotificationHandler.HideNotifDone");
		GameManager.Instance.AchievementsManagerRef.AddProgressToAchievement(EAchievementId.ACHIEVEMENT_KILL25, 25);
		Assert.Equal(EAnimator.SHOW_STATE, quest.QuestNotifState);
	}

	[Fact]
	public void SurvivalIsWonWhenTheTimerRunsOutAndEveryEnemyDies()
	{
		using Game game = InLevel(level => { level.levelMode = ELevelMode.LEVEL_MODE_SURVIVAL; level.survivalTimer = 6; level.spawnCount = 0; });
		// Survival mode with a 6-second timer reads 00:04 when InLevel returns, so two seconds of
		// the timer passed during the opening wait.
		Assert.Equal("00:04", Game.Find("TextTimer").GetComponent<Text>().text);
		// Three seconds later two enemies named with a Zom prefix exist even though spawnCount is
		// 0.
		game.Do("wait 3");
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("EnemyZom").Length);
		Assert.All(GameObject.FindGameObjectsWithTag("EnemyZom"), e => Assert.StartsWith("Zom", e.name));
		// About 5.5 seconds after InLevel returns, the timer has run out, every enemy is dying and
		// the dream advances to 2, so surviving counts as a win.
		game.Do("wait 2.5");
		Assert.All(GameObject.FindGameObjectsWithTag("EnemyZom"), e => Assert.Equal(EEnemyState.ENEMY_STATE_DIE, e.GetComponent<EnemyController>().EnemyState));
		Assert.Equal(2, Saved(EKeys.KEY_CURRENT_DREAM));
	}

	[Fact]
	public void BossSpawnsAfterTheWaveWithBossHealthAndItsDeathWins()
	{
		using Game game = InLevel(level => { level.levelMode = ELevelMode.LEVEL_MODE_BOSSFIGHT; level.isBossMode = true; level.spawnCount = 1; }, level: 2);
		// The level starts at player level 2 with a single wave enemy; killing it and waiting 4
		// seconds brings in the boss.
		game.Do("wait 1", "hit EnemyZom 500", "wait 4");
		GameObject boss = GameObject.FindGameObjectWithTag("EnemyBoss");
		// The expected boss health is 100 + √(100π)·2·2.25 ≈ 100 + 17.72·4.5 ≈ 179.76, compared to
		// two decimals.
		Assert.Equal(100 + Mathf.Sqrt(100 * Mathf.PI) * 2 * 2.25f, boss.GetComponent<EnemyHealth>().Health, 2);
		// The dream does not advance while the boss is alive.
		Assert.Equal(1, Saved(EKeys.KEY_CURRENT_DREAM));
		// One hit of 100 leaves about 79.76 health, so the boss keeps walking.
		game.Do("hit EnemyBoss 100");
		Assert.Equal(EEnemyState.ENEMY_STATE_WALK, boss.GetComponent<EnemyController>().EnemyState);
		// The first of these two hits already takes the boss past 0. The checks after the pair
		// show it dead without a collider, the dream advanced to 2 and the first-boss-kill
		// achievement completed.
		game.Do("hit EnemyBoss 100", "hit EnemyBoss 100");
		Assert.Equal(EEnemyState.ENEMY_STATE_DIE, boss.GetComponent<EnemyController>().EnemyState);
		Assert.False(boss.GetComponent<Collider>().enabled);
		Assert.Equal(2, Saved(EKeys.KEY_CURRENT_DREAM));
		Assert.True(GameManager.Instance.AchievementsManagerRef.GetAllAchievementList()[(int)EAchievementId.ACHIEVEMENT_FIRST_BOSSKILL].AchievementCompleted);
	}

	[Fact]
	public void EnemyAttacksKillThePlayerAndTheLevelIsLost()
	{
		using Game game = InLevel(level => level.spawnCount = 3);
		// The streak is set to 2 first so the loss can be seen resetting it to 0.
		GameManager.Instance.winStreakCount = 2;
		// Entering the enemy's trigger switches it to attacking; after it leaves, its position
		// changes within 0.5 seconds, so it walks again.
		game.Do("wait 1", "trigger EnemyZom enter");
		GameObject enemy = GameObject.FindGameObjectWithTag("EnemyZom");
		Assert.Equal(EEnemyState.ENEMY_STATE_ATTACK, enemy.GetComponent<EnemyController>().EnemyState);
		game.Do("trigger EnemyZom exit");
		Vector3 stoppedAt = enemy.transform.position;
		game.Do("wait 0.5", "trigger EnemyZom enter");
		Assert.NotEqual(stoppedAt, enemy.transform.position);
		// A single attack-done event damages the player, which clears GameController's no-damage
		// flag.
		game.Do("call EnemyEventObserver.OnAttackDone");
		Assert.False(GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().bCompletedLevelwithoutTakingDamage);
		// Twenty more attacks are enough to kill the player; the loss counts one failed dream and
		// resets the streak.
		for (int i = 0; i < 20; i++) game.Do("call EnemyEventObserver.OnAttackDone");
		Assert.True(Game.Find("Player").GetComponent<PlayerHealth>().isDead);
		Assert.Equal(1, Saved(EKeys.KEY_TOTAL_DREAMSFAILED));
		Assert.Equal(0, GameManager.Instance.winStreakCount);
		// CanvasLose shows 4.1 seconds after the death, and an exit trigger afterwards still puts
		// the enemy back to walking.
		game.Do("wait 4.1");
		Assert.NotNull(Game.Find("CanvasLose"));
		game.Do("trigger EnemyZom exit");
		Assert.Equal(EEnemyState.ENEMY_STATE_WALK, enemy.GetComponent<EnemyController>().EnemyState);
	}

	[Fact]
	public void PauseStopsTimeAndControlsResumeAndSwitchesWork()
	{
		using Game game = InLevel(level => level.spawnCount = 3);
		TouchController touch = Game.Find("TouchControls").GetComponent<TouchController>();
		// Touching zone 2 pauses: time scale drops to 0, the pause canvas opens and the first
		// stick is disabled.
		game.Do("touch zone 2", "wait 0.1");
		Assert.Equal(0f, Time.timeScale);
		Assert.NotNull(Game.Find("CanvasPause"));
		Assert.False(touch.GetStick(0).enabled);
		// The Music switch also works from the pause canvas.
		game.Do("click Music");
		Assert.False(Game.Find("MusicSource").GetComponent<AudioSource>().isPlaying);
		// Resume restores a time scale of 1 and re-enables both the stick and the touch
		// controller.
		game.Do("click Resume");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(touch.GetStick(0).enabled && touch.isActiveAndEnabled);
		// The pistol object is kept before the switch so its activeSelf can be checked afterwards.
		GameObject pistol = Game.Find("GUN_PISTOL");
		game.Do("click SwitchWeapon");
		Assert.True(Game.Find("GUN_SMG").activeSelf);
		Assert.False(pistol.activeSelf);
		// Pause and then PauseMenu leave the level; 3 seconds later the game is in scene 8.
		game.Do("click Pause", "click PauseMenu", "wait 3");
		Assert.Equal(8, game.Scene);
	}

	[Fact]
	public void ExperiencePastTheThresholdRaisesTheLevelAndUnlocksItsGuns()
	{
		using Game game = InLevel(level => level.spawnCount = 3);
		PlayerExperience experience = Game.Find("Player").GetComponent<PlayerExperience>();
		// The setter alone triggers level checks. An experience of 90 leaves level 1, and one
		// kill's experience then crosses the threshold, giving level 2, experience 0 and an
		// unlocked SMG while the rifle stays locked.
		experience.ExperienceCurrent = 90;
		Assert.Equal(1, Saved(EKeys.KEY_PLAYER_LEVEL));
		game.Do("wait 1", "hit EnemyZom 500");
		Assert.Equal(2, Saved(EKeys.KEY_PLAYER_LEVEL));
		Assert.Equal(0, experience.ExperienceCurrent);
		Assert.False(GameManager.Instance.InventoryManagerRef.GetInventoryInfo((int)EGuns.GUN_SMG).Locked);
		Assert.True(GameManager.Instance.InventoryManagerRef.GetInventoryInfo((int)EGuns.GUN_RIFLE).Locked);
		// Setting 500 in one assignment jumps from level 2 to level 4 and unlocks the rifle.
		experience.ExperienceCurrent = 500;
		Assert.Equal(4, Saved(EKeys.KEY_PLAYER_LEVEL));
		Assert.False(GameManager.Instance.InventoryManagerRef.GetInventoryInfo((int)EGuns.GUN_RIFLE).Locked);
	}

	[Fact]
	public void ALevelUpAlsoUnlocksTheGunsOfLevelsPassedBeforeThisStart()
	{
		using Game game = InLevel(level => level.spawnCount = 3, level: 3);
		// Starting at saved level 3 does not unlock the SMG by itself; only the level-up caused by
		// an experience of 300 unlocks it.
		Assert.True(GameManager.Instance.InventoryManagerRef.GetInventoryInfo((int)EGuns.GUN_SMG).Locked);
		Game.Find("Player").GetComponent<PlayerExperience>().ExperienceCurrent = 300;
		Assert.False(GameManager.Instance.InventoryManagerRef.GetInventoryInfo((int)EGuns.GUN_SMG).Locked);
	}
}
