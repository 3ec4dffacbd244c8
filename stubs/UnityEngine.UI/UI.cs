// Stand-in for UnityEngine.UI: Graphic (color), Text, Image, Slider and Button with its onClick
// event. Nothing is drawn; the host reads the state.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	[Serializable]
	public class UnityEvent
	{
		public List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Slider : UIBehaviour
	{
		public float minValue;
		public float maxValue = 1f;
		[SerializeField] float m_Value;

		public float value
		{
			get { return m_Value; }
			set { m_Value = Mathf.Clamp(value, minValue, maxValue); }
		}
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		/// <summary>A finger's press: only an active, interactable button reacts.</summary>
		public bool Press()
		{
			if (!IsActive() || !interactable) return false;
			onClick.Invoke();
			return true;
		}
	}
}
