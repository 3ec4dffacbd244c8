// Stand-in for Opsive.ThirdPersonController.EventHandler: events per object and event name,
// registered and unregistered with two or three typed arguments, executed with one to three.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Opsive.ThirdPersonController
{
	public static class EventHandler
	{
		static readonly Dictionary<(object, string), List<Delegate>> events = new Dictionary<(object, string), List<Delegate>>();

		static void Register(object obj, string name, Delegate handler)
		{
			if (!events.TryGetValue((obj, name), out List<Delegate> list)) events[(obj, name)] = list = new List<Delegate>();
			list.Add(handler);
		}

		static void Unregister(object obj, string name, Delegate handler)
		{
			if (events.TryGetValue((obj, name), out List<Delegate> list)) list.Remove(handler);
		}

		static IEnumerable<T> Handlers<T>(object obj, string name) where T : Delegate
		{
			return events.TryGetValue((obj, name), out List<Delegate> list) ? list.OfType<T>().ToList() : Enumerable.Empty<T>();
		}

		public static void RegisterEvent<T1, T2>(object obj, string name, Action<T1, T2> handler) { Register(obj, name, handler); }
		public static void RegisterEvent<T1, T2, T3>(object obj, string name, Action<T1, T2, T3> handler) { Register(obj, name, handler); }
		public static void UnregisterEvent<T1, T2>(object obj, string name, Action<T1, T2> handler) { Unregister(obj, name, handler); }
		public static void UnregisterEvent<T1, T2, T3>(object obj, string name, Action<T1, T2, T3> handler) { Unregister(obj, name, handler); }

		/// <summary>
		/// No overload here registers a handler with one argument, so this form finds no handlers
		/// and does nothing, while the library's EventHandler also registers one-argument handlers.
		/// </summary>
		public static void ExecuteEvent<T1>(object obj, string name, T1 a) { foreach (var h in Handlers<Action<T1>>(obj, name)) h(a); }
		public static void ExecuteEvent<T1, T2>(object obj, string name, T1 a, T2 b) { foreach (var h in Handlers<Action<T1, T2>>(obj, name)) h(a, b); }
		public static void ExecuteEvent<T1, T2, T3>(object obj, string name, T1 a, T2 b, T3 c) { foreach (var h in Handlers<Action<T1, T2, T3>>(obj, name)) h(a, b, c); }
	}
}
