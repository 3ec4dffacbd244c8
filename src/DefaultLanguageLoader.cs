/*
 * Chooses the game language at startup. Awake reads the device's system language name, narrows it
 * to one of the supported names or English, and hands it to the SetLanguage component on the same
 * GameObject, which applies it.
 */
using UnityEngine;
using I2.Loc;

public class DefaultLanguageLoader : MonoBehaviour {

	private SetLanguage languageSetter;
	private string systemLanguage;

	#region Standard Unity functions

	void Awake(){
		
		languageSetter = GetComponent<SetLanguage> ();

		systemLanguage = getSystemLanguage ();

		setLanguage (GetValidLanguage(systemLanguage));

	}
	#endregion

	public void setLanguage(string _Language){

		languageSetter._Language = _Language;
		languageSetter.ApplyLanguage();

	}

	#region Standard language methods

	public string getSystemLanguage(){
		return Application.systemLanguage.ToString();
	}


	/// <summary>
	/// Matches are exact and case-sensitive, so "French" passes through unchanged while "German" or
	/// "french" becomes "English".
	/// </summary>
	public string GetValidLanguage(string _sysLang){

		if (_sysLang.Equals ("Arabic")) {
			return _sysLang;
		}
		else if (_sysLang.Equals ("Chinese")) {
			return _sysLang;
		}else if (_sysLang.Equals ("French")) {
			return _sysLang;
		}else if (_sysLang.Equals ("Japanese")) {
			return _sysLang;
		}
		else if (_sysLang.Equals ("Korean")) {
			return _sysLang;
		}
		else if (_sysLang.Equals ("Portuguese")) {
			return _sysLang;
		}
		else if (_sysLang.Equals ("Russian")) {
			return _sysLang;
		}
		else if (_sysLang.Equals ("Spanish")) {
			return _sysLang;
		}
		else{
			return "English";//if it is not valid, return the default language
		}


	}

	#endregion

}
