/*
 * Exercises the main menu and its settings screens: the totals shown at start, the Music and Sfx
 * switches, the language panel, the reset confirmation, and how the first language is chosen from
 * the machine's culture. Each test starts from Game.AtMenu or a bare Game and checks saved prefs,
 * UI objects and the game log.
 */
using System.Globalization;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Menu, settings, language.</summary>
public class MenuTests
{
	[Fact]
	public void MenuShowsTotalsAndASecondClickWhileLoadingDoesNothing()
	{
		using Game game = Game.AtMenu();
		Assert.Equal("0", Game.Find("TotalGoldCoins").GetComponent<Text>().text);
		// At the menu exactly one Animator has bFade set.
		Assert.Single(Host.Objects, go => go.GetComponent<Animator>() != null && go.GetComponent<Animator>().GetBool("bFade"));
		// Three buttons are clicked in a row, yet the game ends in scene 11, where PiggyBank
		// leads; the later clicks during the first load change nothing.
		game.Do("click PiggyBank", "click Ray", "click Settings", "wait 1");
		Assert.Equal(11, game.Scene);
	}

	[Fact]
	public void SettingsSwitchesFlipTheSavedSettingTheImageAndTheMusic()
	{
		using Game game = Game.AtMenu();
		AudioSource music = Game.Find("MusicSource").GetComponent<AudioSource>();
		Assert.True(music.isPlaying);
		// Each switch writes false to its pref, the music stops and the Music button's sprite
		// changes; a second Music click starts the music again.
		game.Do("click Settings", "click Music", "click Sfx");
		Assert.False(Game.Prefs.GetBool(EKeys.KEY_MUSIC.ToString()));
		Assert.False(Game.Prefs.GetBool(EKeys.KEY_SFX.ToString()));
		Assert.False(music.isPlaying);
		Assert.Equal("music_off", Game.Find("Music").GetComponent<Image>().sprite.name);
		game.Do("click Music");
		Assert.True(music.isPlaying);
		// Opening Languages closes the settings canvas.
		game.Do("click Languages");
		Assert.Null(Game.Find("CanvasSettings"));
		// Review and Share each leave a log line: an OpenURL with a market scheme, and the share
		// text.
		game.Do("click LanguagesClose", "click Help", "click HelpClose", "click Credits", "click CreditsClose", "click Review", "click Share", "click SettingsClose");
		Assert.Contains("OpenURL market://", game.Log);
		Assert.Contains("[NativePlugins] share \"Fight the monsters of your dreams with me!\"", game.Log);
		Assert.Null(Game.Find("CanvasSettings"));
	}

	[Fact]
	public void ResetAsksFirstThenNoKeepsAllAndYesResetsSavedDataGunsLevelsAndAchievements()
	{
		using Game game = Game.AtMenu();
		GameManager.Instance.PrimaryGunId = EGuns.GUN_SNIPER;
		GameManager.Instance.LevelManagerRef.GetLevelInfoByIndex(0).isActive = true;
		GameManager.Instance.AchievementsManagerRef.AddProgressToAchievement(EAchievementId.ACHIEVEMENT_FIRSTKILL, 1);
		Game.Prefs.SetInt(EKeys.KEY_TOTAL_GOLDCOIN.ToString(), 900);
		GameManager.Instance.winStreakCount = 2;
		game.Do("click Settings", "click Reset", "click ResetNo");
		Assert.Equal(900, Game.Prefs.GetInt(EKeys.KEY_TOTAL_GOLDCOIN.ToString()));
		game.Do("click Reset", "click ResetYes");
		Assert.Equal(0, Game.Prefs.GetInt(EKeys.KEY_TOTAL_GOLDCOIN.ToString()));
		Assert.True(Game.Prefs.GetBool(EKeys.KEY_SHOW_TUTORIAL.ToString()));
		Assert.True(Game.Prefs.GetBool(EKeys.KEY_FIRST_LAUNCH_DONE.ToString()));
		Assert.Equal(EGuns.GUN_PISTOL, GameManager.Instance.PrimaryGunId);
		Assert.False(GameManager.Instance.LevelManagerRef.GetLevelInfoByIndex(0).isActive);
		Assert.False(GameManager.Instance.AchievementsManagerRef.GetAllAchievementList()[0].AchievementCompleted);
		Assert.Equal(0, GameManager.Instance.winStreakCount);
		Assert.Null(Game.Find("CanvasResetMessage"));
	}

	[Fact]
	public void LanguageComesFromTheMachineAndTheLanguageButtonsSwitchIt()
	{
		CultureInfo before = CultureInfo.CurrentUICulture;
		// CurrentUICulture is shared by the whole process, so the old value is saved and restored
		// in finally; otherwise later tests would start in French.
		CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
		try
		{
			using Game game = Game.AtMenu();
			Assert.Equal("French", LocalizationManager.CurrentLanguage);
			// Choosing Spanish changes the share text, which the log then shows in Spanish.
			game.Do("click Settings", "click Languages", "click Spanish", "click LanguagesClose", "click Share");
			Assert.Contains("¡Lucha conmigo contra los monstruos de tus sueños!", game.Log);
		}
		finally { CultureInfo.CurrentUICulture = before; }
	}

	[Theory]
	[InlineData("Japanese", "Japanese")]
	[InlineData("German", "English")]
	public void AnyLanguageWithoutTranslationFallsBackToEnglish(string system, string expected)
	{
		using Game game = new Game();
		// A system language with translations is kept as it is, and German falls back to English.
		Assert.Equal(expected, Game.Find("LanguageLoader").GetComponent<DefaultLanguageLoader>().GetValidLanguage(system));
	}
}
