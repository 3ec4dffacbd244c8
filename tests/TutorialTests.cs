/*
 * Runs the tutorial from a first start. AtTutorialEnemy skips the video, taps through the splash
 * and makes each prompted touch in order until the tutorial enemy appears: the left stick after
 * the left prompt, then the right-side touches. From there one test takes the win path, where
 * killing the enemy pays gold and clears SHOW_TUTORIAL. The other takes the loss path, where the
 * player's death leaves both unchanged and a tap restarts the tutorial.
 */
using UnityEngine;
using Xunit;

/// <summary>The tutorial.</summary>
public class TutorialTests
{
	/// <summary>A first start through the splash to the tutorial, and on to its spawned enemy.</summary>
	static Game AtTutorialEnemy()
	{
		Game game = new Game().Do("wait 1");
		Game.Prefs.SetBool(EKeys.KEY_SHOW_VIDEO.ToString(), false);
		game.Do("wait 4", "click TapToContinue", "wait 3.1");
		Assert.Equal(7, game.Scene);
		// Touching zone 0 brings up the left prompt, and using stick 0 dismisses it.
		game.Do("wait 6.6", "touch zone 0", "wait 0.2");
		Assert.NotNull(Game.Find("LeftScreen"));
		game.Do("touch stick 0", "wait 0.2");
		Assert.Null(Game.Find("LeftScreen"));
		game.Do("wait 4", "touch zone 0", "wait 0.2");
		Assert.NotNull(Game.Find("RightScreen"));
		// The remaining touches and waits have to come in this order before the enemy is spawned.
		game.Do("touch zone 1", "wait 4.2", "touch zone 0", "wait 4.2");
		Assert.NotNull(GameObject.FindGameObjectWithTag("EnemyZom"));
		return game;
	}

	[Fact]
	public void StepsInOrderThenTheEnemysDeathCompletesTheTutorialAndATapOpensTheMenu()
	{
		using Game game = AtTutorialEnemy();
		GameObject enemy = GameObject.FindGameObjectWithTag("EnemyZom");
		game.Do("wait 1", "touch zone 0", "hit EnemyZom 30", "wait 0.2");
		// The tutorial enemy starts with 50 + √(100π) ≈ 67.72 health, so about 37.72 remains after
		// a hit of 30, and it keeps walking.
		Assert.Equal(50 + Mathf.Sqrt(100 * Mathf.PI) - 30, enemy.GetComponent<EnemyTutHealth>().Health, 2);
		Assert.Equal(EEnemyState.ENEMY_STATE_WALK, enemy.GetComponent<EnemyTutController>().EnemyState);
		Assert.NotEqual(new Vector3(-10, 0, 15), enemy.transform.position);
		// A hit of 50 exceeds the roughly 37.72 left, so the enemy dies and its collider is
		// disabled.
		game.Do("hit EnemyZom 50");
		Assert.Equal(EEnemyState.ENEMY_STATE_DIE, enemy.GetComponent<EnemyTutController>().EnemyState);
		Assert.False(enemy.GetComponent<Collider>().enabled);
		// The win pays 100 gold and clears the tutorial flag; a tap then opens the menu with the
		// menu music.
		Assert.Equal(100, Game.Prefs.GetInt(EKeys.KEY_TOTAL_GOLDCOIN.ToString()));
		Assert.False(Game.Prefs.GetBool(EKeys.KEY_SHOW_TUTORIAL.ToString()));
		game.Do("tap", "wait 1");
		Assert.Equal(8, game.Scene);
		Assert.Equal("sound_music_menu", Game.Find("MusicSource").GetComponent<AudioSource>().clip.name);
		Assert.Contains("[UnityAnalytics] CustomEvent Tutorial Mode Completed", game.Log);
	}

	[Fact]
	public void ThePlayersDeathFailsTheTutorialAndATapRestartsItThroughLoading()
	{
		using Game game = AtTutorialEnemy();
		GameObject enemy = GameObject.FindGameObjectWithTag("EnemyZom");
		game.Do("trigger EnemyZom enter");
		Assert.Equal(EEnemyState.ENEMY_STATE_ATTACK, enemy.GetComponent<EnemyTutController>().EnemyState);
		game.Do("trigger EnemyZom exit");
		Vector3 stoppedAt = enemy.transform.position;
		game.Do("wait 0.5", "trigger EnemyZom enter");
		Assert.NotEqual(stoppedAt, enemy.transform.position);
		// Eight attack-done events are enough to kill the tutorial player, and no gold is paid.
		for (int i = 0; i < 8; i++) game.Do("call EnemyTutEventObserver.OnAttackDone");
		Assert.True(Game.Find("Player").GetComponent<PlayerTutHealth>().isDead);
		Assert.Equal(0, Game.Prefs.GetInt(EKeys.KEY_TOTAL_GOLDCOIN.ToString()));
		// A tap after the death goes through scene 6 back to scene 7, with SHOW_TUTORIAL still
		// set.
		game.Do("tap", "wait 0.6");
		Assert.Equal(6, game.Scene);
		game.Do("wait 2.1");
		Assert.Equal(7, game.Scene);
		Assert.True(Game.Prefs.GetBool(EKeys.KEY_SHOW_TUTORIAL.ToString()));
	}
}
