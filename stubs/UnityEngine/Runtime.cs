// Stand-in for UnityEngine's runtime services: Time, Input, Screen, Application, Resources,
// ScriptableObject, JsonUtility, PlayerPrefs (kept in a file), Debug (to the console), Handheld and
// Social (sign-in, and a leaderboard that logs what it is sent).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }

		internal static void Advance(float frame)
		{
			frameCount++;
			deltaTime = frame * timeScale;
			time += deltaTime;
			realtimeSinceStartup += frame;
		}

		internal static void Reset() { timeScale = 1f; deltaTime = 0f; time = 0f; realtimeSinceStartup = 0f; frameCount = 0; }
	}

	public static class Input
	{
		static bool pressNext, pressed;

		/// <summary>The host presses the mouse button: it is down during the next frame only.</summary>
		public static void Press() { pressNext = true; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && pressed; }

		internal static void BeginFrame() { pressed = pressNext; pressNext = false; }
		internal static void Reset() { pressNext = pressed = false; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public enum RuntimePlatform { IPhonePlayer, Android, LinuxPlayer }

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
		Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
		Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; } = -1;
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		/// <summary>The machine's UI language (from LANG), by its English name.</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				CultureInfo culture = CultureInfo.CurrentUICulture;
				while (!culture.IsNeutralCulture && culture.Parent != CultureInfo.InvariantCulture && culture != CultureInfo.InvariantCulture)
					culture = culture.Parent;
				return Enum.TryParse(culture.EnglishName, out SystemLanguage language) ? language : SystemLanguage.Unknown;
			}
		}

		/// <summary>Loads the scene at the end of this frame.</summary>
		public static void LoadLevel(int index) { Host.RequestLoad(index, null); }

		public static AsyncOperation LoadLevelAsync(int index)
		{
			AsyncOperation operation = new AsyncOperation();
			Host.RequestLoad(index, operation);
			return operation;
		}

		public static void OpenURL(string url) { Debug.Log("[Application] OpenURL " + url); }
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

		/// <summary>The folder whose .json files Load returns as TextAssets.</summary>
		public static string folder = "Resources";

		/// <summary>The host registers a prefab or asset under a Resources path.</summary>
		public static void Register(string path, Object asset)
		{
			if (asset is GameObject go) Host.MakePrefab(go);
			registered[path] = asset;
		}

		public static Object Load(string path)
		{
			if (registered.TryGetValue(path, out Object asset)) return asset;
			string file = Path.Combine(folder, path + ".json");
			if (File.Exists(file)) return new TextAsset { name = path, text = File.ReadAllText(file) };
			return null;
		}

		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			T instance = Activator.CreateInstance<T>();
			instance.name = typeof(T).Name;
			return instance;
		}
	}

	/// <summary>Reads and writes public fields; enums as numbers or names; a sprite as the name of its
	/// placeholder.</summary>
	public static class JsonUtility
	{
		class PlaceholderConverter<T> : JsonConverter<T> where T : Object
		{
			public override T Read(ref Utf8JsonReader reader, Type type, JsonSerializerOptions o) { return (T)Activator.CreateInstance(type, reader.GetString()); }
			public override void Write(Utf8JsonWriter writer, T value, JsonSerializerOptions o) { writer.WriteStringValue(value.name); }
		}

		static readonly JsonSerializerOptions options = new JsonSerializerOptions
		{
			IncludeFields = true,
			Converters = { new JsonStringEnumConverter(), new PlaceholderConverter<Sprite>() },
			ReadCommentHandling = JsonCommentHandling.Skip,
			AllowTrailingCommas = true
		};

		public static void FromJsonOverwrite(string json, object target)
		{
			object read = JsonSerializer.Deserialize(json, target.GetType(), options);
			foreach (var field in target.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public))
				if (field.DeclaringType != typeof(Object)) field.SetValue(target, field.GetValue(read));
		}
	}

	/// <summary>Strings kept in a JSON file, written on every change, so a second start keeps them.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string file = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.json";

		/// <summary>Points the prefs at another file (the tests keep theirs apart).</summary>
		public static void UseFile(string path) { file = path; values = null; }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
				return values;
			}
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value;
			Save();
		}

		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
		public static void Save() { File.WriteAllText(file, JsonSerializer.Serialize(Values)); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public enum FullScreenMovieControlMode { CancelOnInput }

	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			Debug.Log("[Handheld] PlayFullScreenMovie " + path + " (" + controlMode + ")");
			return true;
		}
	}

	/// <summary>The platform's sign-in and leaderboard (a sign-in service is not rebuilt): it logs the
	/// scores it is sent and, as the platform does, refuses them until the player has signed in.</summary>
	public static class Social
	{
		public static LocalUser localUser { get; private set; } = new LocalUser();

		internal static void Reset() { localUser = new LocalUser(); }

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Debug.Log("[Social] ReportScore " + score + " to " + board + (localUser.authenticated ? "" : ": refused, not signed in"));
			if (callback != null) callback(localUser.authenticated);
		}
	}

	/// <summary>The player on the platform: a sign-in answers, in the next frame, that the player is signed in.</summary>
	public class LocalUser
	{
		public bool authenticated { get; private set; }

		public void Authenticate(Action<bool> callback)
		{
			Host.Post(() =>
			{
				authenticated = true;
				Debug.Log("[Social] signed in");
				if (callback != null) callback(true);
			});
		}
	}
}
