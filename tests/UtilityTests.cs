/*
 * Tests drive a Game host through scripted waits, calls and clicks, then check utility components
 * and menu decorations. Each test owns its Game in a using block, so it is disposed at the end.
 * The tests cover message ordering, timed removal, object pool spawning, and decoration animator
 * state.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The utility components and the decorations.</summary>
public class UtilityTests
{
	[Fact]
	public void MessagePoolKeepsMessagesOldestFirst()
	{
		using Game game = new Game().Do("call MessagePool.AddToMessagePool first", "call MessagePool.AddToMessagePool second", "call MessagePool.AddToMessagePool third", "call MessagePool.RemoveMessageFromPool");
		// Removing once after three adds drops "first", so removal takes the oldest message.
		Assert.Equal(new[] { "second", "third" }, Game.Find("Managers").GetComponent<MessagePool>().GetAllMessages());
	}

	[Fact]
	public void ScreenMessagePoolRemovesEachMessageAfterItsShowTimeAlsoAfterAClear()
	{
		using Game game = LevelTests.InLevel(level => level.spawnCount = 3);
		ScreenMessagePool pool = Game.Find("GameController").GetComponent<ScreenMessagePool>();
		pool.ShowMessage("a", 1);
		pool.ShowMessage("b", 5);
		// With show times 1 and 5, both messages are still pooled at 2.9 seconds, only "b" at 3.1,
		// and none at 5.2.
		game.Do("wait 2.9");
		Assert.Equal(2, pool.MessagePoolCount());
		game.Do("wait 0.2");
		Assert.Equal(new[] { "b" }, pool.GetAllMessages());
		game.Do("wait 2.1");
		Assert.Equal(0, pool.MessagePoolCount());
		pool.ShowMessage("c", 1);
		// "d" must still be removed on its own timer after a clear.
		game.Do("wait 1.5", "call ScreenMessagePool.ClearPool", "wait 2");
		pool.ShowMessage("d", 1);
		game.Do("wait 3.2");
		Assert.Equal(0, pool.MessagePoolCount());
	}

	[Fact]
	public void ObjectPoolSpawnsOnlyRecycledObjects()
	{
		using Game game = new Game();
		ObjectPoolManager pool = ObjectPoolManager.Instance;
		GameObject first = new GameObject("First"), second = new GameObject("Second");
		pool.AddObject(first);
		pool.AddObject(second);
		// Added objects cannot be spawned until recycled, and a spawned object cannot be spawned
		// again.
		Assert.Null(pool.SpawnObject());
		pool.RecycleObject(second);
		Assert.False(second.activeSelf);
		Assert.Same(second, pool.SpawnObject());
		Assert.False(pool.SpawnObject(second));
		Assert.False(pool.SpawnObject(new GameObject("Stranger")));
	}

	[Fact]
	public void DecorationsGlowFadeSnoreAndIdle()
	{
		using Game game = Game.AtMenu();
		Assert.InRange(Game.Find("Ray").GetComponent<Animator>().GetInteger("randGlow"), 0, 9);
		Assert.True(Game.Find("Ray").GetComponent<GlowController>().IsInvoking("RandGlow"));
		Assert.NotNull(Game.Find("Snore"));
		game.Do("wait 2.1");
		Assert.Null(Game.Find("Snore"));
		Assert.Single(Host.Objects, go => go.GetComponent<Animator>() != null && go.GetComponent<Animator>().GetBool("bFade"));
	}

	[Fact]
	public void TapTextFadesInAndOutAndTheRaysIdleStateNeverRepeats()
	{
		using Game game = new Game().Do("wait 1");
		Game.Prefs.SetBool(EKeys.KEY_SHOW_VIDEO.ToString(), false);
		game.Do("wait 3.5");
		Text tap = Game.Find("TextTap").GetComponent<Text>();
		float before = tap.color.a;
		game.Do("wait 0.5");
		// The alpha differs half a second apart, so the tap text is fading.
		Assert.NotEqual(before, tap.color.a);
		game.Do("click TapToContinue", "wait 3.1");
		Animator ray = Game.Find("Ray").GetComponent<Animator>();
		int last = ray.GetInteger("randIndex");
		for (int i = 0; i < 5; i++)
		{
			// Each IdleOver must pick a randIndex different from the one before.
			game.Do("call RayTutController.IdleOver");
			Assert.NotEqual(last, ray.GetInteger("randIndex"));
			last = ray.GetInteger("randIndex");
		}
	}
}
