/*
 * Persistent singleton over Unity PlayerPrefs that stores every value as a string. Each string is
 * binary-serialized and then base64-encoded. The typed getters parse the stored string back, and
 * the setters convert their values with ToString. On startup, default values are written for every
 * EKeys key unless the first-launch flag reads true.
 */
using UnityEngine;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class PlayerPrefsPlus : MonoBehaviour 
{
	private static PlayerPrefsPlus _instance;
	/// <summary>
	/// The binder limits deserialization to the string type, which is all Save is ever given by the
	/// public setters.
	/// </summary>
	BinaryFormatter bf = new BinaryFormatter { Binder = new StringOnlyBinder() };

	private sealed class StringOnlyBinder : SerializationBinder
	{
		public override System.Type BindToType(string assemblyName, string typeName)
		{
			if(typeName == typeof(string).FullName)
				return typeof(string);
			// Any other type name in stored data aborts the read with SerializationException.
			throw new SerializationException("Unexpected type " + typeName);
		}
	}

	void Awake()
	{
		if (Instance == null) {

			// Keeps this object across scene loads; duplicates created by later scenes are
			// destroyed below.
			DontDestroyOnLoad (gameObject);
			Instance = this;

			//check if any configuration of playerprefs is not yet made;
			if(!GetBool(EKeys.KEY_FIRST_LAUNCH_DONE.ToString()))
			{
				// GetBool returns false for a missing key, so a fresh install writes defaults.
				// SetupDatabase stores the flag as "false", so this runs again on each launch
				// until another caller sets it true.
				SetupDatabase();
			}
		}
		else if(Instance != this)
		{
			Destroy(gameObject);
		}


	}
	
	public static PlayerPrefsPlus Instance
	{
		get {return _instance;}
		private set {_instance = value;}
	}
	
	private void Save(string prefKey, object serializableObject) {
		MemoryStream memStream = new MemoryStream();
		bf.Serialize(memStream, serializableObject);
		string base64 = System.Convert.ToBase64String(memStream.ToArray());
		// For SetInt(key, 5) the string "5" is serialized, base64-encoded and stored under key.
		PlayerPrefs.SetString(prefKey, base64);
	}
	
	private string Load(string prefKey)
	{
		string base64 = PlayerPrefs.GetString(prefKey);
		// PlayerPrefs.GetString returns an empty string for a missing key, which is treated as no
		// value here.
		if (base64 == string.Empty)
		{
			return null;
		}
		MemoryStream memStream = new MemoryStream(System.Convert.FromBase64String(base64));
		return (bf.Deserialize(memStream).ToString());
		
	}
	
	public void SetString(string prefKey, string value)
	{
		Save(prefKey, value);
	}
	
	public string GetString(string prefKey)
	{
		string value = Load(prefKey);
		// Both a missing key and a stored empty string come back as an empty string, never null.
		if(string.IsNullOrEmpty(value))
			return string.Empty;
		return value;
		
	}
	
	public void SetInt(string prefKey, int value)
	{
		SetString(prefKey, value.ToString());
	}
	
	public int GetInt(string prefKey)
	{
		string value = Load(prefKey);
		if(string.IsNullOrEmpty(value))
		{
			return 0;
		}
		// Any stored text that is not an integer, such as the "1.0.0" version default, makes
		// int.Parse throw FormatException.
		return int.Parse(value);
		
	}
	
	public void SetFloat(string prefKey, float value)
	{
		SetString(prefKey, value.ToString());
	}
	
	public float GetFloat(string prefKey)
	{
		string value = Load(prefKey);
		if(string.IsNullOrEmpty(value))
			return 0;
		return float.Parse(value);
	}
	
	public void SetBool (string prefKey, bool value)
	{
		// bool.ToString writes "True" or "False", and bool.Parse ignores case, so both these and
		// the lowercase "true"/"false" defaults read back.
		SetString(prefKey, value.ToString());
	}
	
	public bool GetBool(string prefKey) 
	{
		string value = Load(prefKey);
		if(string.IsNullOrEmpty(value))
			return false;
		return bool.Parse(value);
	}

	/// <summary>
	/// Writes the same defaults as SetupDatabase, including the first-launch flag set to "false".
	/// It relies on EKeys running contiguously from 0 up to KEY_COUNT.
	/// </summary>
	public void ResetAll()
	{
		//set each key to default type
		for (int i = 0; i < (int)EKeys.KEY_COUNT; i++) 
		{
			//channel flags
			if(i == (int)EKeys.KEY_SHOW_GOOGLEPLAY || i == (int)EKeys.KEY_SHOW_AMAZON)
			{
				SetString(((EKeys)i).ToString(), "1");
			}
			//volume
			else if(i == (int)EKeys.KEY_VOLUME)
			{
				SetString(((EKeys)i).ToString(), "100");
			}
			//bool ones
			else if(i == (int)EKeys.KEY_MY_STORY || i == (int)EKeys.KEY_ACHIEVEMENT_GET_CUCUMBER
			        || i == (int)EKeys.KEY_ACHIEVEMENT_GET_MINERS || i == (int)EKeys.KEY_REWARDED_VIDEO_ENABLED)
			{
				SetString(((EKeys)i).ToString(), "true");
			}
			else if(i == (int)EKeys.KEY_FIRST_LAUNCH_DONE)
			{
				SetString(((EKeys)i).ToString(), "false");
			}
			//showad
			else if(i == (int)EKeys.KEY_SHOW_AD)
			{
				SetString(((EKeys)i).ToString(), "true");
			}
			else if(i == (int)EKeys.KEY_VERSION_NUMBER)
			{
				SetString(((EKeys)i).ToString(), "1.0.0");
			}
			else
			{
				// Every other key gets "0", which GetInt and GetFloat read as zero.
				SetString(((EKeys)i).ToString(), "0");
			}
		}

	}
	
	public void SetupDatabase()
	{
		for (int i = 0; i < (int)EKeys.KEY_COUNT; i++) 
		{
			//channel flags
			if(i == (int)EKeys.KEY_SHOW_GOOGLEPLAY || i == (int)EKeys.KEY_SHOW_AMAZON )
			{
				SetString(((EKeys)i).ToString(), "1");
			}
			//volume
			else if(i == (int)EKeys.KEY_VOLUME)
			{
				SetString(((EKeys)i).ToString(), "100");
			}
			//bool ones
			else if(i == (int)EKeys.KEY_MY_STORY || i == (int)EKeys.KEY_ACHIEVEMENT_GET_CUCUMBER
			        || i == (int)EKeys.KEY_ACHIEVEMENT_GET_MINERS || i == (int)EKeys.KEY_REWARDED_VIDEO_ENABLED)
			{
				SetString(((EKeys)i).ToString(), "true");
			}
			else if(i == (int)EKeys.KEY_FIRST_LAUNCH_DONE)
			{
				SetString(((EKeys)i).ToString(), "false");
			}
			//show ad
			else if(i == (int)EKeys.KEY_SHOW_AD)
			{
				SetString(((EKeys)i).ToString(), "true");
			}
			else if(i == (int)EKeys.KEY_VERSION_NUMBER)
			{
				SetString(((EKeys)i).ToString(), "1.0.0");
			}
			else
			{
				SetString(((EKeys)i).ToString(), "0");
			}
		}
	}

	public void DisplayAll () {
		for (int i = 0; i < (int)EKeys.KEY_COUNT; i++) {
			// Logs each key with its decoded string value, or an empty string when unset.
			Debug.Log(((EKeys) i).ToString() + " " + GetString(((EKeys) i).ToString()));
		}
	}
}
