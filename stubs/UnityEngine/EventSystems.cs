// Stand-in for the Unity engine: the event system (pointer handlers, EventTrigger) and the taps the host makes.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive() { return isActiveAndEnabled; }

		public bool IsDestroyed() { return this == null; }
	}

	public class BaseEventData
	{
	}

	public class PointerEventData : BaseEventData
	{
		public Vector2 position { get; set; }
	}

	public interface IEventSystemHandler
	{
	}

	public interface IPointerDownHandler : IEventSystemHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler : IEventSystemHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}

	public interface IPointerClickHandler : IEventSystemHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}

	public enum EventTriggerType
	{
		PointerEnter = 0,
		PointerExit = 1,
		PointerDown = 2,
		PointerUp = 3,
		PointerClick = 4,
		Drag = 5,
		Drop = 6,
		Scroll = 7
	}

	/// <summary>
	/// Only pointer down, up and click are handled in this stub, so entries with any other
	/// EventTriggerType never fire; Unity's EventTrigger handles them all.
	/// </summary>
	public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
	{
		[Serializable]
		public class TriggerEvent : UnityEvent<BaseEventData>
		{
		}

		[Serializable]
		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}

		[SerializeField] private List<Entry> m_Delegates;

		public List<Entry> triggers
		{
			get { return m_Delegates ?? (m_Delegates = new List<Entry>()); }
			set { m_Delegates = value; }
		}

		private void Execute(EventTriggerType id, BaseEventData eventData)
		{
			foreach (var entry in triggers.ToArray())
				if (entry.eventID == id && entry.callback != null) entry.callback.Invoke(eventData);
		}

		public virtual void OnPointerDown(PointerEventData eventData) { Execute(EventTriggerType.PointerDown, eventData); }
		public virtual void OnPointerUp(PointerEventData eventData) { Execute(EventTriggerType.PointerUp, eventData); }
		public virtual void OnPointerClick(PointerEventData eventData) { Execute(EventTriggerType.PointerClick, eventData); }
	}

	/// <summary>
	/// The pointer the host drives. As Unity's event system, each event goes to the first object from the target
	/// up its parents that has an active, enabled handler for it; a handler's exception is logged.
	/// </summary>
	internal static class Pointer
	{
		private static GameObject pressed;

		internal static void Clear() { pressed = null; }

		private static PointerEventData Data(GameObject target)
		{
			// The pointer is at the target's world position, which is also written to
			// Input.mousePosition, while Unity gives screen pixels.
			var p = target.transform.position;
			Input.mousePosition = p;
			return new PointerEventData { position = p };
		}

		internal static void Down(GameObject target)
		{
			pressed = target;
			var data = Data(target);
			Execute<IPointerDownHandler>(target, h => h.OnPointerDown(data));
		}

		/// <summary>Pointer up; on the object that was pressed it is also a click.</summary>
		internal static void Up(GameObject target)
		{
			var data = Data(target);
			Execute<IPointerUpHandler>(target, h => h.OnPointerUp(data));
			if (pressed == target) Execute<IPointerClickHandler>(target, h => h.OnPointerClick(data));
			pressed = null;
		}

		private static void Execute<T>(GameObject target, Action<T> call) where T : class, IEventSystemHandler
		{
			for (var t = target.transform; t != null; t = t.parent)
			{
				var handlers = new List<T>();
				foreach (var c in t.gameObject.components)
				{
					var b = c as Behaviour;
					if (c is T && (b == null || b.isActiveAndEnabled)) handlers.Add(c as T);
				}
				if (handlers.Count == 0) continue;
				foreach (var h in handlers)
				{
					try { call(h); }
					catch (Exception e) { Debug.LogException(e); }
				}
				return;
			}
		}
	}
}
