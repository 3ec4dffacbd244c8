using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using EventHandler = Opsive.ThirdPersonController.EventHandler;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's hands and eyes: one typed command a line (see the README).
/// </summary>
public static class Player
{
	/// <summary>Runs one command; returns false on quit.</summary>
	public static bool Execute(string line)
	{
		// Runs of spaces count as one separator.
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Blank lines and lines starting with # are skipped, and reading continues.
		if (words.Length == 0 || words[0].StartsWith("#")) return true;
		try
		{
			switch (words[0])
			{
				case "wait": Host.RunSeconds(Number(words[1])); break;
				// The optional count is 1-based and picks among same-named live buttons.
				case "click": Click(words[1], words.Length > 2 ? int.Parse(words[2]) : 1); break;
				case "call": Call(words[1], words.Skip(2).ToArray()); break;
				case "tap": Input.Press(); break;
				case "touch": Touch(words[1], int.Parse(words[2])); break;
				case "hit": Hit(words[1], Number(words[2])); break;
				// Any word other than "enter" sends OnTriggerExit.
				case "trigger": Trigger(words[1], words[2] == "enter"); break;
				case "pause": foreach (MonoBehaviour b in Live<MonoBehaviour>()) Host.Send(b, "OnApplicationPause", bool.Parse(words[1])); break;
				case "screen": Screen(); break;
				case "prefs": PlayerPrefsPlus.Instance.DisplayAll(); break;
				case "quit": return false;
				default: Console.WriteLine("unknown command: " + words[0]); break;
			}
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
		{
			Console.WriteLine("usage: see the README (" + line.Trim() + ")");
		}
		return true;
	}

	static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

	static T[] Live<T>() where T : Component
	{
		// The enabled check applies only to Behaviours, so components such as colliders pass while
		// merely disabled.
		return Host.Objects.Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<T>())
			.Where(c => !(c is Behaviour b) || b.isActiveAndEnabled).ToArray();
	}

	static void Click(string name, int nth)
	{
		// A count of 0 or less skips nothing and picks the first match.
		Button button = Live<Button>().Where(b => b.name == name).Skip(nth - 1).FirstOrDefault();
		if (button == null) Console.WriteLine("no active button " + name);
		else if (!button.Press()) Console.WriteLine(name + " is not interactable");
	}

	static void Call(string target, string[] args)
	{
		string[] parts = target.Split('.');
		// Matches the short type name; a target without a dot fails on parts[1] and prints the
		// usage line.
		MonoBehaviour component = Live<MonoBehaviour>().FirstOrDefault(c => c.GetType().Name == parts[0]);
		if (component == null) { Console.WriteLine("no active " + parts[0]); return; }
		MethodInfo method = null;
		// DeclaredOnly needs the walk up BaseType, and a method declared on the derived type wins
		// over the base's.
		for (Type t = component.GetType(); t != null && method == null; t = t.BaseType)
			method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
				// Public methods as a button's wiring reaches them; others only without arguments, as an animation event.
				.FirstOrDefault(m => m.Name == parts[1] && m.GetParameters().Length == args.Length && (m.IsPublic || args.Length == 0));
		if (method == null) { Console.WriteLine(parts[0] + " has no " + parts[1] + " taking " + args.Length + " arguments"); return; }
		object[] values = method.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
		object result;
		// Invoke wraps the method's exception; only the inner one is reported, and nothing is
		// printed.
		try { result = method.Invoke(component, values); }
		catch (TargetInvocationException e) { Host.Report(e.InnerException); return; }
		if (method.ReturnType != typeof(void))
			Console.WriteLine(target + " = " + (result is System.Collections.IEnumerable list && !(result is string) ? string.Join(", ", list.Cast<object>()) : result));
	}

	static object Convert(string word, Type type)
	{
		// "null" gives null for any parameter type.
		if (word == "null") return null;
		if (type.IsEnum) return Enum.Parse(type, word);
		if (type == typeof(GameObject)) return GameObject.Find(word);
		// The word is a seconds offset from now: "-60" means one minute ago.
		if (type == typeof(DateTime)) return DateTime.Now.AddSeconds(Number(word));
		return System.Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
	}

	static void Touch(string kind, int id)
	{
		TouchController controls = Live<TouchController>().FirstOrDefault();
		if (controls == null) { Console.WriteLine("no active touch controls"); return; }
		if (kind == "stick") controls.GetStick(id).Press(); else controls.GetZone(id).Press();
		Input.Press();
	}

	static void Hit(string tag, float amount)
	{
		// Only what can be hit: a dead enemy's colliders are off.
		GameObject target = GameObject.FindGameObjectsWithTag(tag).FirstOrDefault(go => go.GetComponents<Collider>().All(c => c.enabled));
		if (target == null) { Console.WriteLine("nothing active tagged " + tag); return; }
		EventHandler.ExecuteEvent<float, Vector3, Vector3>(target, "Damage", amount, target.transform.position, Vector3.zero);
	}

	static void Trigger(string tag, bool enter)
	{
		Collider player = Live<Collider>().FirstOrDefault(c => c.tag == "Player");
		if (player == null) { Console.WriteLine("no active collider tagged Player"); return; }
		// Every MonoBehaviour on each tagged object and its active children gets the message, with
		// the player's collider as argument.
		foreach (GameObject target in GameObject.FindGameObjectsWithTag(tag))
			foreach (MonoBehaviour b in target.GetComponentsInChildren<MonoBehaviour>())
				Host.Send(b, enter ? "OnTriggerEnter" : "OnTriggerExit", player);
	}

	static void Screen()
	{
		Console.WriteLine("scene " + Application.loadedLevel);
		foreach (Component c in Live<Component>())
		{
			if (c is Text text) Console.WriteLine("  text " + c.name + ": " + text.text);
			else if (c is Image image) Console.WriteLine("  image " + c.name + ": " + (image.sprite == null ? "none" : image.sprite.name));
			else if (c is Slider slider) Console.WriteLine("  slider " + c.name + ": " + slider.value.ToString("0.#", CultureInfo.InvariantCulture));
		}
	}
}
