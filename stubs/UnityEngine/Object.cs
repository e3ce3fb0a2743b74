// Stand-in for the Unity engine: UnityEngine.Object (identity, null-equality once destroyed, Instantiate, Destroy, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		private static int nextInstanceId = 1;
		private int instanceId = nextInstanceId++;
		private string objectName = "";

		/// <summary>Set once the engine has destroyed this object: from then on it compares equal to null.</summary>
		internal bool destroyed;

		public string name
		{
			get { var c = this as Component; return c != null && c.owner != null ? c.owner.objectName : objectName; }
			set { var c = this as Component; if (c != null && c.owner != null) c.owner.objectName = value; else objectName = value; }
		}

		public int GetInstanceID() { return instanceId; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return o != null; }

		public override bool Equals(object other)
		{
			if (other == null) return destroyed;
			var o = other as Object;
			return (object)o != null && this == o;
		}

		public override int GetHashCode() { return instanceId; }

		public override string ToString() { return destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

		// ---- creation ----

		public static Object Instantiate(Object original) { return World.Clone(original, null, null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return World.Clone(original, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)World.Clone(original, null, null); }

		/// <summary>A copy of a plain asset (not a GameObject or component).</summary>
		internal Object CloneAsset()
		{
			var copy = (Object)MemberwiseClone();
			copy.instanceId = nextInstanceId++;
			copy.name = name + "(Clone)";
			return copy;
		}

		// ---- destruction ----

		/// <summary>Destroys at the end of the current frame, or t game seconds later.</summary>
		public static void Destroy(Object obj, float t = 0f) { World.ScheduleDestroy(obj, t); }

		public static void DontDestroyOnLoad(Object target) { World.DontDestroyOnLoad(target); }

		// ---- finding ----

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object FindObjectOfType(Type type)
		{
			foreach (var o in World.FindObjects(type)) return o;
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var list = new List<T>();
			foreach (var o in World.FindObjects(typeof(T))) list.Add((T)o);
			return list.ToArray();
		}

		public static Object[] FindObjectsOfType(Type type) { return new List<Object>(World.FindObjects(type)).ToArray(); }
	}
}
