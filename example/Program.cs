using System;
using UnityEngine;

/// <summary>
/// The start: loads scene 0 of the build list, then reads one command a line until quit or the
/// end of input. Saved data goes to playerprefs.json, or to $PLAYERPREFS_FILE.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Scenes.Start(Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.json");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			if (!Player.Execute(line)) break;
		}
	}
}
