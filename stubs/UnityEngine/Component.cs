// Stand-in for the Unity engine: Component and Behaviour (enabled, lifecycle flags).
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		/// <summary>Set by the engine when the component is attached.</summary>
		internal GameObject owner;
		/// <summary>Awake sent (or, for engine components, activated once).</summary>
		internal bool awoken;

		public GameObject gameObject { get { return owner; } internal set { owner = value; } }
		public Transform transform { get { return owner.transform; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return owner.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			owner.SendMessage(methodName, value, options);
		}
	}

	public class Behaviour : Component
	{
		[SerializeField] private bool m_Enabled = true;
		/// <summary>OnEnable sent and OnDisable not yet.</summary>
		internal bool enableSent;
		/// <summary>Start still to be sent.</summary>
		internal bool startPending = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				World.EnabledChanged(this);
			}
		}

		public bool isActiveAndEnabled { get { return m_Enabled && owner != null && owner.activeInHierarchy; } }

		/// <summary>Engine-side reaction of a built-in component to being disabled (no script message).</summary>
		internal virtual void EngineDisable() { }
	}
}
