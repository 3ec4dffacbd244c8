/*
 * Checks the typed Game.Prefs layer over PlayerPrefs. Values read back with their type, the stored
 * string is not the plain text, keys that were never written give 0, false or an empty string, and
 * a value stored as a different type throws instead of being converted.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

/// <summary>PlayerPrefsPlus's typed storage and its error paths.</summary>
public class PrefsTests
{
	[Fact]
	public void TypedValuesComeBackAsTheyWereSetAndAreNotStoredAsPlainText()
	{
		using Game game = new Game();
		Game.Prefs.SetInt("anInt", -42);
		Game.Prefs.SetFloat("aFloat", 12.5f);
		Game.Prefs.SetBool("aBool", true);
		Assert.Equal(-42, Game.Prefs.GetInt("anInt"));
		Assert.Equal(12.5f, Game.Prefs.GetFloat("aFloat"));
		Assert.True(Game.Prefs.GetBool("aBool"));
		// The raw PlayerPrefs string for the int key is not "-42", so the value is stored in
		// encoded form.
		Assert.NotEqual("-42", PlayerPrefs.GetString("anInt"));
		Assert.Equal(0, Game.Prefs.GetInt("missing"));
		Assert.False(Game.Prefs.GetBool("missing"));
		Assert.Equal(string.Empty, Game.Prefs.GetString("missing"));
	}

	[Fact]
	public void ValuesOfTheWrongShapeOrTypeAreRefused()
	{
		using Game game = new Game();
		// After start these keys already hold values of another type, so reading them as bool or
		// int throws FormatException.
		Assert.Throws<FormatException>(() => Game.Prefs.GetBool(EKeys.KEY_TOTAL_KILLS.ToString()));
		Assert.Throws<FormatException>(() => Game.Prefs.GetInt(EKeys.KEY_VERSION_NUMBER.ToString()));
		MemoryStream stored = new MemoryStream();
#pragma warning disable SYSLIB0011
		new BinaryFormatter().Serialize(stored, 7);
#pragma warning restore SYSLIB0011
		PlayerPrefs.SetString("notAString", Convert.ToBase64String(stored.ToArray()));
		// A Base64 BinaryFormatter payload holding a boxed int, written straight to PlayerPrefs,
		// is refused by GetString with SerializationException rather than returned as text.
		Assert.Throws<SerializationException>(() => Game.Prefs.GetString("notAString"));
	}
}
