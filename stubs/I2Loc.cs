// Stand-in for I2.Loc (I2 Localization): ScriptLocalization.Get answers from the game's terms file
// (Resources "I2Languages": one object of terms per language) in the current language, English
// where a language lacks the term; SetLanguage sets the current language.
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		static Dictionary<string, Dictionary<string, string>> languages;

		public static string CurrentLanguage = "English";

		static Dictionary<string, Dictionary<string, string>> Languages
		{
			get
			{
				if (languages == null)
				{
					TextAsset asset = Resources.Load<TextAsset>("I2Languages");
					languages = asset == null ? new Dictionary<string, Dictionary<string, string>>()
						: JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(asset.text);
				}
				return languages;
			}
		}

		public static bool HasLanguage(string language) { return Languages.ContainsKey(language); }

		public static string GetTermTranslation(string term)
		{
			if (term == null) return null;
			if (Languages.TryGetValue(CurrentLanguage, out var terms) && terms.TryGetValue(term, out string text)) return text;
			if (Languages.TryGetValue("English", out var english) && english.TryGetValue(term, out text)) return text;
			return term;
		}
	}

	public static class ScriptLocalization
	{
		public static string Get(string term) { return Get(term, true); }
		public static string Get(string term, bool FixForRTL) { return LocalizationManager.GetTermTranslation(term); }
	}

	public class SetLanguage : MonoBehaviour
	{
		public string _Language;

		public void ApplyLanguage()
		{
			if (LocalizationManager.HasLanguage(_Language))
			{
				LocalizationManager.CurrentLanguage = _Language;
				Debug.Log("[I2.Loc] language " + _Language);
			}
		}
	}
}
