// Stand-in for the Unity engine: GameObject (components, activation, Find, SendMessage).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform transformComponent;
		private bool active = true;

		/// <summary>A prefab template (Resources asset): in no scene, gets no messages, never found.</summary>
		internal bool isTemplate;
		internal bool keepOnLoad;

		/// <summary>
		/// Here layer and tag are plain fields that take any value, while Unity logs an error for a
		/// layer outside 0 to 31 and throws for a tag that is not defined.
		/// </summary>
		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			isTemplate = World.BuildingTemplate;
			transformComponent = new Transform();
			transformComponent.gameObject = this;
			this.components.Add(transformComponent);
			World.AddRoot(this);
			foreach (var type in components) AddComponent(type);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return transformComponent; } }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy { get { return !isTemplate && !destroyed && ActiveInTree; } }

		/// <summary>Active self and every parent active (templates included).</summary>
		internal bool ActiveInTree
		{
			get
			{
				for (var t = transformComponent; t != null; t = t.parentTransform)
					if (!t.gameObject.active) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			World.ActiveChanged(this, was);
		}

		/// <summary>Sets the flag only (prefab copies): no messages.</summary>
		internal void SetActiveSilently(bool value) { active = value; }

		// ---- components ----

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (t != null && GetComponent(t) == null) AddComponent(t);
			var c = AddComponentSilently(type);
			World.ComponentAdded(c);
			return c;
		}

		/// <summary>Creates and attaches the component without any message.</summary>
		internal Component AddComponentSilently(Type type)
		{
			if (type == typeof(RectTransform) || type == typeof(Transform))
			{
				if (type == typeof(RectTransform) && !(transformComponent is RectTransform)) transformComponent.ReplaceWith(new RectTransform());
				return transformComponent;
			}
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (var c in components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			CollectComponents(list, false, true);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			CollectComponents(list, true, includeInactive);
			return list.Count > 0 ? list[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			CollectComponents(list, true, includeInactive);
			return list.ToArray();
		}

		private void CollectComponents<T>(List<T> list, bool children, bool includeInactive)
		{
			if (!includeInactive && !ActiveInTree) return;
			foreach (var c in components)
				if (c is T) list.Add((T)(object)c);
			if (!children) return;
			foreach (var child in transformComponent.children)
				child.gameObject.CollectComponents(list, true, includeInactive);
		}

		// ---- finding ----

		/// <summary>The active object of that name ("a/b" is a path from a root), or null.</summary>
		public static GameObject Find(string name) { return World.FindActive(name); }

		// ---- messages ----

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!activeInHierarchy) return;
			bool received = false;
			foreach (var c in components.ToArray())
			{
				var mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				var m = Messages.Find(mb.GetType(), methodName, 1) ?? Messages.Find(mb.GetType(), methodName, 0);
				if (m == null) continue;
				received = true;
				Messages.Call(mb, m, m.GetParameters().Length == 1 ? new[] { value } : null);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}
}
