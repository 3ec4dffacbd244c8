using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the start command does, with a prefs file of the test's own, and drives it
/// with the typed input. The console is captured so that a test can read the log.
/// </summary>
public sealed class Game : IDisposable
{
	readonly StringWriter log = new StringWriter();
	readonly TextWriter console = Console.Out;
	public readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");

	public Game() { Console.SetOut(log); Restart(); }

	/// <summary>A new start of the program on the same saved data.</summary>
	public void Restart() { Scenes.Start(PrefsFile); }

	public Game Do(params string[] lines)
	{
		foreach (string line in lines) Player.Execute(line);
		return this;
	}

	public string Log { get { return log.ToString(); } }
	public int Scene { get { return Application.loadedLevel; } }
	public static PlayerPrefsPlus Prefs { get { return PlayerPrefsPlus.Instance; } }

	public static GameObject Find(string name) { return GameObject.Find(name); }

	/// <summary>From the first start to the menu, with the tutorial done.</summary>
	public static Game AtMenu()
	{
		Game game = new Game().Do("wait 1");
		Prefs.SetBool(EKeys.KEY_SHOW_VIDEO.ToString(), false);
		Prefs.SetBool(EKeys.KEY_SHOW_TUTORIAL.ToString(), false);
		game.Do("wait 4", "click TapToContinue", "wait 1");
		Assert.Equal(8, game.Scene);
		return game;
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Assert.Empty(Host.Exceptions);
		File.Delete(PrefsFile);
	}
}
