// Stand-in for the Unity player's engine side: the scene registry by build index, scene loading,
// the frame loop (Start, Update, Invoke, coroutines, tweens, end-of-frame Destroy), the messages
// sent to scripts, and Instantiate's cloning. A host program (example/) registers a builder for each
// scene, loads scene 0 and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal float resumeAt;
		internal object waitFor;
		internal bool done;
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Host
	{
		/// <summary>
		/// Every frame here lasts exactly this long, so Time.deltaTime is fixed, whereas in the
		/// Unity player the frame time varies with the device and the load.
		/// </summary>
		public const float FrameTime = 1f / 30f;

		class Invocation { public MonoBehaviour owner; public string method; public float due; public float rate; }

		static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(Object target, float due)> destroyQueue = new List<(Object, float)>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static readonly List<(float due, Action action)> timers = new List<(float, Action)>();
		static readonly System.Collections.Concurrent.ConcurrentQueue<Action> posted = new System.Collections.Concurrent.ConcurrentQueue<Action>();
		static int building;
		static int pendingLoad = -1;
		static AsyncOperation pendingOperation;

		/// <summary>Exceptions thrown by scripts; logged and swallowed, as the Unity player does.</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();

		public static IEnumerable<GameObject> Objects { get { return objects.Where(go => !go.destroyed).ToList(); } }

		public static void RegisterScene(int buildIndex, Action builder) { scenes[buildIndex] = builder; }

		/// <summary>Destroys every object and forgets timers, services' answers, tweens and time: a fresh player.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToList()) DestroyNow(go);
			objects.Clear(); invokes.Clear(); coroutines.Clear(); destroyQueue.Clear(); Exceptions.Clear(); timers.Clear(); posted.Clear();
			DG.Tweening.DOTween.KillAll();
			pendingLoad = -1; pendingOperation = null;
			Time.Reset();
			Input.Reset();
			Social.Reset();
			Application.loadedLevel = -1;
		}

		/// <summary>Runs the given number of frames of 1/30 s each.</summary>
		public static void RunFrames(int count) { for (int i = 0; i < count; i++) Step(); }

		public static void RunSeconds(float seconds) { RunFrames((int)Math.Ceiling(seconds / FrameTime - 0.001f)); }

		public static void Step()
		{
			Time.Advance(FrameTime);
			Input.BeginFrame();
			List<Behaviour> live = AllLive();
			foreach (Behaviour b in live)
				if (!b.started && b.isActiveAndEnabled) { b.started = true; Send(b, "Start"); }
			foreach (Behaviour b in live)
				if (b.started && b.isActiveAndEnabled) Send(b, "Update");
			foreach (var timer in timers.Where(t => t.due <= Time.realtimeSinceStartup).ToList())
			{
				timers.Remove(timer);
				timer.action();
			}
			while (posted.TryDequeue(out Action action)) action();
			RunInvokes();
			RunCoroutines();
			DG.Tweening.DOTween.Update(Time.deltaTime);
			EndOfFrame();
		}

		static void EndOfFrame()
		{
			foreach (var entry in destroyQueue.Where(e => e.due <= Time.time).ToList())
			{
				destroyQueue.Remove(entry);
				DestroyNow(entry.target);
			}
			if (pendingLoad >= 0)
			{
				int index = pendingLoad;
				AsyncOperation operation = pendingOperation;
				pendingLoad = -1; pendingOperation = null;
				LoadNow(index);
				if (operation != null) operation.isDone = true;
			}
		}

		/// <summary>A service's answer, from any thread, runs in the next frame.</summary>
		public static void Post(Action action) { posted.Enqueue(action); }

		/// <summary>A device's timer: the action runs in the first frame at or after that time of the
		/// player's clock (Time.realtimeSinceStartup).</summary>
		public static void AtRealtime(float due, Action action) { timers.Add((due, action)); }

		internal static void RequestLoad(int index, AsyncOperation operation)
		{
			pendingLoad = index;
			pendingOperation = operation;
		}

		/// <summary>Loads a scene at once: the non-persistent objects go, the scene is built, then
		/// Awake and OnEnable run on all of it and OnLevelWasLoaded is sent.</summary>
		public static void LoadNow(int index)
		{
			if (!scenes.TryGetValue(index, out Action builder))
			{
				Debug.LogError("Scene '" + index + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in objects.Where(o => !o.persistent && o.transform.parent == null).ToList()) DestroyNow(go);
			int first = objects.Count;
			building++;
			try { builder(); }
			finally { building--; }
			Application.loadedLevel = index;
			foreach (GameObject go in objects.Skip(first).ToList())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToList()) Activate(c as Behaviour);
			foreach (Behaviour b in AllLive()) Send(b, "OnLevelWasLoaded", index);
		}

		internal static void Register(GameObject go) { objects.Add(go); }

		/// <summary>Takes an object tree out of the scene: it is never awake nor found, only cloned.</summary>
		public static T MakePrefab<T>(T root) where T : Object
		{
			GameObject go = root as GameObject ?? (root as Component).gameObject;
			foreach (GameObject part in go.transform.Tree()) { part.isPrefab = true; objects.Remove(part); }
			return root;
		}

		static List<Behaviour> AllLive()
		{
			List<Behaviour> list = new List<Behaviour>();
			foreach (GameObject go in objects.ToList())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components.ToList())
						if (c is Behaviour b && b.isActiveAndEnabled) list.Add(b);
			return list;
		}

		internal static List<Behaviour> Live(GameObject go)
		{
			return go.transform.Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Behaviour>().Where(b => b.isActiveAndEnabled).ToList();
		}

		static void Activate(Behaviour b)
		{
			if (b == null || b.destroyed) return;
			if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
			if (b.isActiveAndEnabled) Send(b, "OnEnable");
		}

		internal static void Added(Component c)
		{
			if (building == 0 && !c.gameObject.isPrefab && c.gameObject.activeInHierarchy) Activate(c as Behaviour);
		}

		internal static void ActivationChanged(GameObject go, List<Behaviour> before)
		{
			if (building > 0 || go.isPrefab) return;
			foreach (GameObject part in go.transform.Tree().ToList())
			{
				if (!part.activeInHierarchy) continue;
				foreach (Component c in part.components.ToList())
					if (c is Behaviour b && !before.Contains(b)) Activate(b);
			}
			foreach (Behaviour b in before.Where(b => !b.isActiveAndEnabled))
			{
				coroutines.RemoveAll(r => r.owner == b);
				Send(b, "OnDisable");
			}
		}

		internal static void EnabledChanged(Behaviour b, bool wasLive)
		{
			// Disabling only the behaviour also stops its coroutines here, whereas Unity keeps a
			// disabled MonoBehaviour's coroutines running and stops them only when its GameObject
			// is deactivated or destroyed.
			if (building > 0 || b.gameObject.isPrefab || wasLive == b.isActiveAndEnabled) return;
			if (b.isActiveAndEnabled) Activate(b);
			else { coroutines.RemoveAll(r => r.owner == b); Send(b, "OnDisable"); }
		}

		/// <summary>Calls a script's method by name, of any visibility, as Unity's messages do.</summary>
		public static void Send(Component c, string method, params object[] args)
		{
			MethodInfo info = Find(c.GetType(), method, args.Length);
			if (info == null) return;
			try { info.Invoke(c, info.GetParameters().Length == 0 ? null : args); }
			catch (TargetInvocationException e) { Report(e.InnerException); }
		}

		public static void Report(Exception e)
		{
			Exceptions.Add(e);
			Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		static MethodInfo Find(Type type, string name, int argCount)
		{
			var key = (type, name, argCount);
			if (!methods.TryGetValue(key, out MethodInfo info))
			{
				for (Type t = type; t != null && info == null; t = t.BaseType)
					info = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && (m.GetParameters().Length == argCount || m.GetParameters().Length == 0));
				methods[key] = info;
			}
			return info;
		}

		// ---- Destroy ----

		internal static void Destroy(Object target, float delay)
		{
			if (target == null) return;
			destroyQueue.Add((target, Time.time + delay));
		}

		static void DestroyNow(Object target)
		{
			if (target == null) return;
			if (target is GameObject go)
			{
				List<GameObject> tree = go.transform.Tree().ToList();
				List<Behaviour> live = Live(go);
				foreach (Behaviour b in live) Send(b, "OnDisable");
				foreach (GameObject part in tree)
					foreach (Component c in part.components.ToList())
						if (c is Behaviour b && b.awoken) Send(b, "OnDestroy");
				foreach (GameObject part in tree)
				{
					foreach (Component c in part.components) Forget(c);
					part.destroyed = true;
					objects.Remove(part);
				}
				if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
			}
			else if (target is Component c)
			{
				// Nothing here refuses a Transform, which would be taken off its GameObject,
				// whereas Unity does not destroy a Transform component and logs an error instead.
				if (c is Behaviour b && b.isActiveAndEnabled) Send(b, "OnDisable");
				if (c is Behaviour a && a.awoken) Send(a, "OnDestroy");
				Forget(c);
				c.gameObject.components.Remove(c);
			}
			else target.destroyed = true;
		}

		static void Forget(Component c)
		{
			c.destroyed = true;
			invokes.RemoveAll(i => i.owner == c);
			coroutines.RemoveAll(r => r.owner == c);
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float rate)
		{
			invokes.Add(new Invocation { owner = owner, method = method, due = Time.time + delay, rate = rate });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return invokes.Any(i => i.owner == owner && i.method == method);
		}

		static void RunInvokes()
		{
			foreach (Invocation call in invokes.OrderBy(i => i.due).ToList())
			{
				if (!invokes.Contains(call) || call.due > Time.time + 1e-5f || call.owner.destroyed) continue;
				if (call.rate > 0f) call.due += call.rate; else invokes.Remove(call);
				Send(call.owner, call.method);
			}
		}

		// ---- Coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			// No check is made that the owner's GameObject is active; Unity does not start a
			// coroutine on an inactive object and logs an error instead.
			Coroutine co = new Coroutine { owner = owner, root = routine };
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutine(MonoBehaviour owner, object routine)
		{
			foreach (Coroutine co in coroutines.Where(r => r.owner == owner && (routine == null || r.root == routine)).ToList())
			{
				co.done = true;
				coroutines.Remove(co);
			}
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToList())
			{
				if (co.done || !coroutines.Contains(co)) continue;
				if (co.resumeAt > Time.time + 1e-5f) continue;
				if (co.waitFor is Coroutine inner && !inner.done) continue;
				if (co.waitFor is AsyncOperation op && !op.isDone) continue;
				Advance(co);
			}
		}

		static void Advance(Coroutine co)
		{
			co.waitFor = null;
			while (co.stack.Count > 0)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Report(e); more = false; co.stack.Clear(); break; }
				if (!more) { co.stack.Pop(); continue; }
				object value = top.Current;
				if (value is IEnumerator nested) { co.stack.Push(nested); continue; }
				if (value is WaitForSeconds wait) co.resumeAt = Time.time + wait.seconds;
				else co.waitFor = value;
				return;
			}
			co.done = true;
			coroutines.Remove(co);
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null) throw new ArgumentException("The Object you want to instantiate is null.");
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			building++;
			GameObject copy;
			try
			{
				copy = CloneTree(source, null, map);
				foreach (KeyValuePair<Object, Object> pair in map)
					if (pair.Key is Component from)
					{
						CopyFields(from, (Component)pair.Value, map);
						if (from is Behaviour b) ((Behaviour)pair.Value).isEnabled = b.isEnabled;
					}
			}
			finally { building--; }
			copy.name = source.name + "(Clone)";
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			if (building == 0 && copy.activeInHierarchy)
				foreach (GameObject part in copy.transform.Tree().ToList())
					if (part.activeInHierarchy)
						foreach (Component c in part.components.ToList()) Activate(c as Behaviour);
			return original is GameObject ? copy : map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.active = source.active;
			map[source] = copy;
			map[source.transform] = copy.transform;
			if (parent != null) copy.transform.SetParent(parent, false);
			foreach (Component c in source.components.Skip(1))
			{
				Component clone = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(clone);
				map[c] = clone;
			}
			foreach (Transform child in source.transform.children.ToList()) CloneTree(child.gameObject, copy.transform, map);
			return copy;
		}

		static readonly Assembly StubAssembly = typeof(Host).Assembly;

		// Serialized fields are copied: public or [SerializeField] ones of scripts, and the state of
		// the engine's own components. References inside the cloned tree point at the copies.
		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly || f.IsLiteral) continue;
					if (t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)) continue;
					if (!(f.IsPublic || f.IsDefined(typeof(SerializeField)) || t.Assembly == StubAssembly)) continue;
					f.SetValue(to, CloneValue(f.GetValue(from), map));
				}
			}
		}

		static object CloneValue(object value, Dictionary<Object, Object> map)
		{
			// Delegates, such as listeners added to a UnityEvent at run time, are carried into the
			// clone still pointing at the original targets, whereas Unity's Instantiate copies no
			// delegates and no runtime listeners.
			if (value == null || value is string || value is Delegate || value.GetType().IsValueType) return value;
			if (value is Object unity) return map.TryGetValue(unity, out Object mapped) ? mapped : unity;
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CloneValue(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(CloneValue(item, map));
				return copy;
			}
			if (value.GetType().IsDefined(typeof(SerializableAttribute), false))
			{
				object copy = Activator.CreateInstance(value.GetType(), true);
				CopyFields(value, copy, map);
				return copy;
			}
			// A reference of a type that is neither serializable nor a list, such as a Dictionary,
			// is shared between the original and the clone here, whereas Unity's Instantiate
			// leaves such a field as the new object's own initializer set it.
			return value;
		}
	}
}
