// Stand-in for UnityEngine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform and RectTransform. The frame loop, scene loading and the messages live in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }

	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		// A destroyed object equals null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name; }

		public static Object Instantiate(Object original) { return Host.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Host.Clone(original, position, rotation); }
		public static void Destroy(Object obj) { Host.Destroy(obj, 0f); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.persistent = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool persistent;
		internal bool isPrefab;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			Transform t = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			Attach(t);
			Host.Register(this);
			foreach (Type type in types)
				if (type != typeof(RectTransform) && type != typeof(Transform)) AddComponent(type);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			List<Behaviour> before = Host.Live(this);
			active = value;
			Host.ActivationChanged(this, before);
		}

		internal void Attach(Component c)
		{
			c.owner = this;
			components.Add(c);
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Host.Added(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(c => !((Component)(object)c).destroyed); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			foreach (GameObject go in transform.Tree())
				if (includeInactive || go.activeInHierarchy) found.AddRange(go.components.OfType<T>());
			return found.ToArray();
		}

		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		/// <summary>
		/// A tag that is not defined just matches nothing here, so this gives an empty array and
		/// FindGameObjectWithTag gives null. Unity instead throws for a tag missing from its tag
		/// manager.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Host.Objects.Where(go => go.tag == tag && go.activeInHierarchy).ToArray();
		}
		/// <summary>
		/// This compares the whole name only. Unity's Find treats a name containing '/' as a path
		/// down the hierarchy, but here such a name matches only an object whose own name holds the
		/// slash.
		/// </summary>
		public static GameObject Find(string name) { return Host.Objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy); }
	}

	public class Component : Object
	{
		internal GameObject owner;
		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }
	}

	public class Behaviour : Component
	{
		[NonSerialized] internal bool awoken, started;
		internal bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				bool was = isActiveAndEnabled;
				isEnabled = value;
				Host.EnabledChanged(this, was);
			}
		}
		public bool isActiveAndEnabled { get { return isEnabled && !destroyed && owner != null && owner.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time) { Host.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Host.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Host.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { Host.CancelInvoke(this, methodName); }
		public bool IsInvoking(string methodName) { return Host.IsInvoking(this, methodName); }
		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
		public void StopCoroutine(IEnumerator routine) { Host.StopCoroutine(this, routine); }
		public void StopAllCoroutines() { Host.StopCoroutine(this, null); }
	}

	public class Transform : Component
	{
		[NonSerialized] internal Transform parentTransform;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		/// <summary>
		/// In Unity, rotation is the world rotation built up through the parent chain. Here it is a
		/// plain value of this transform that a parent's rotation never changes, and localScale
		/// likewise reaches neither the children nor position.
		/// </summary>
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			// World position is only the sum of the parents' local positions. Unity also applies
			// each parent's rotation and scale, so the two agree only while those stay at identity
			// and one.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}
		public Transform parent { get { return parentTransform; } set { SetParent(value); } }
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

		public void SetParent(Transform newParent) { SetParent(newParent, true); }
		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			Vector3 world = position;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this);
			if (worldPositionStays) position = world;
		}

		// Finds a direct child by name, or a path of names separated by '/'.
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part && !c.destroyed);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string path) { return Find(path); }

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 direction = worldPosition - position;
			if (direction.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(direction, Vector3.up);
		}

		internal IEnumerable<GameObject> Tree()
		{
			yield return gameObject;
			foreach (Transform child in children.ToArray())
				foreach (GameObject go in child.Tree()) yield return go;
		}
	}

	public class RectTransform : Transform
	{
		/// <summary>
		/// Unlike Unity, where anchoredPosition is measured from the anchors and pivot, this reads
		/// and writes localPosition directly, and setting it resets z to 0.
		/// </summary>
		public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = value; } }
	}
}
