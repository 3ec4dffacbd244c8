/*
 * Follows a fresh start: first-launch seeding of the prefs, the intro video and its flag, the
 * splash that waits for the store, and the loading screen between scenes. Time passes only through
 * wait steps, so each wait here sets how long a stage may take before the next scene is expected.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>First start, intro video, splash, loading screen.</summary>
public class StartTests
{
	[Fact]
	public void FirstStartSeedsSavedDataOnceThenShowsTheIntroVideo()
	{
		using Game game = new Game().Do("wait 1");
		// One second after a new Game the first-launch defaults are saved: music, sfx and tutorial
		// on, level and dream 1, and the pistol as primary gun.
		Assert.True(Game.Prefs.GetBool(EKeys.KEY_FIRST_LAUNCH_DONE.ToString()));
		Assert.True(Game.Prefs.GetBool(EKeys.KEY_MUSIC.ToString()));
		Assert.True(Game.Prefs.GetBool(EKeys.KEY_SFX.ToString()));
		Assert.True(Game.Prefs.GetBool(EKeys.KEY_SHOW_TUTORIAL.ToString()));
		Assert.Equal(1, Game.Prefs.GetInt(EKeys.KEY_PLAYER_LEVEL.ToString()));
		Assert.Equal(1, Game.Prefs.GetInt(EKeys.KEY_CURRENT_DREAM.ToString()));
		Assert.Equal(EGuns.GUN_PISTOL, GameManager.Instance.PrimaryGunId);
		// By 3.1 seconds after start the game is in scene 4.
		game.Do("wait 2.1");
		Assert.Equal(4, game.Scene);
	}

	[Fact]
	public void SecondStartKeepsProgressAndGoesToTheSplash()
	{
		using Game game = new Game().Do("wait 1");
		Game.Prefs.SetInt(EKeys.KEY_TOTAL_GOLDCOIN.ToString(), 500);
		Game.Prefs.SetBool(EKeys.KEY_SHOW_VIDEO.ToString(), false);
		// Restart keeps the prefs, so the 500 gold survives the first-launch seeding. With
		// SHOW_VIDEO off the start goes to scene 5 instead of 4.
		game.Restart();
		game.Do("wait 3.1");
		Assert.Equal(500, Game.Prefs.GetInt(EKeys.KEY_TOTAL_GOLDCOIN.ToString()));
		Assert.Equal(5, game.Scene);
	}

	[Fact]
	public void IntroVideoPlaysTheMovieClearsItsFlagAndOpensTheSplash()
	{
		using Game game = new Game().Do("wait 3.1");
		Assert.Equal(4, game.Scene);
		game.Do("wait 1");
		// The video flag is still true while the movie plays and is cleared once the game has
		// moved on to scene 5 about 2 seconds later.
		Assert.Contains("PlayFullScreenMovie intro.mp4", game.Log);
		Assert.True(Game.Prefs.GetBool(EKeys.KEY_SHOW_VIDEO.ToString()));
		game.Do("wait 2");
		Assert.False(Game.Prefs.GetBool(EKeys.KEY_SHOW_VIDEO.ToString()));
		Assert.Equal(5, game.Scene);
	}

	[Fact]
	public void SplashShowsTapToContinueOnceTheStoreAnswersThenOpensTheTutorialThroughLoading()
	{
		using Game game = new Game().Do("wait 1");
		Game.Prefs.SetBool(EKeys.KEY_SHOW_VIDEO.ToString(), false);
		game.Do("wait 2.1");
		// Until the store answers, somewhere between 3.1 and 4.2 seconds, the splash reads
		// Loading... and has no TapToContinue.
		Assert.Equal("Loading...", Game.Find("TextMessage").GetComponent<Text>().text);
		Assert.Null(Game.Find("TapToContinue"));
		game.Do("wait 1.1");
		Assert.Equal("Tap to continue", Game.Find("TextMessage").GetComponent<Text>().text);
		// The tap logs to both analytics services and passes through scene 6 with sceneToLoad set
		// to 7.
		game.Do("click TapToContinue", "wait 0.6");
		Assert.Contains("[UnityAnalytics] CustomEvent Tap to Continue Clicked", game.Log);
		Assert.Contains("[Flurry] LogEvent Tap to Continue Clicked", game.Log);
		Assert.Equal(6, game.Scene);
		Assert.Equal(7, LoadingManager.sceneToLoad);
	}

	[Fact]
	public void LoadingScreenShowsAHintThenLoadsTheTargetWithItsLevelSet()
	{
		using Game game = Game.AtMenu();
		// The fade goes through scene 6, which shows one of three localized hints and a loading
		// character, then loads scene 8 and records it as CurrentLevelId.
		game.Do("call Fader.FadeAndLoad 8 True", "wait 0.6");
		Assert.Equal(6, game.Scene);
		string hint = Game.Find("TextDescription").GetComponent<Text>().text;
		Assert.Contains(hint, new[] { I2.Loc.ScriptLocalization.Get("hint1"), I2.Loc.ScriptLocalization.Get("hint2"), I2.Loc.ScriptLocalization.Get("hint3") });
		Assert.StartsWith("loading_character_", Game.Find("ImageCharacter").GetComponent<Image>().sprite.name);
		game.Do("wait 2.1");
		Assert.Equal(8, game.Scene);
		Assert.Equal(8, GameManager.Instance.CurrentLevelId);
	}
}
