/*
 * Stand-in for Unity's UI (UnityEngine.UI: Text, Image, Button, InputField, CanvasGroup), its
 * events (UnityEngine.Events) and Unity Analytics, which only prints the events it is given.
 */
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
	/// <summary>
	/// UnityEvent calls a snapshot of its listeners in the order they were added, and Copy rebinds
	/// each listener through Engine.Retarget with the original-to-clone map. Button only holds
	/// onClick, and nothing in these types raises it.
	/// </summary>
	public delegate void UnityAction();

	public class UnityEvent
	{
		private List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveAllListeners() { listeners.Clear(); }

		public void Invoke()
		{
			foreach (var listener in listeners.ToList()) listener();
		}

		internal UnityEvent Copy(Dictionary<Object, Object> map)
		{
			var copy = (UnityEvent)MemberwiseClone();
			copy.listeners = listeners.Select(l => (UnityAction)Engine.Retarget(l, map)).ToList();
			return copy;
		}
	}
}

namespace UnityEngine
{
	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool blocksRaycasts = true;
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Button : Behaviour
	{
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class InputField : Behaviour
	{
		public string text = string.Empty;
	}

}

namespace UnityEngine.Analytics
{
	using System;

	public static class Analytics
	{
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			Debug.Log("Analytics: " + customEventName + " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)));
		}
	}
}
