// Stand-in for the Unity engine: UnityEvents and UnityActions (UnityEngine.Events).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	/// <summary>
	/// The listeners. Those added while a scene or prefab builder runs stand for the listeners a scene file holds
	/// ("persistent"): Instantiate copies them, pointing them (or the objects a lambda captured) at the copies
	/// when they are in the copied tree.
	/// Listeners added at run time are not copied, as in Unity.
	/// </summary>
	[Serializable]
	public abstract class UnityEventBase
	{
		private readonly List<KeyValuePair<Delegate, bool>> listeners = new List<KeyValuePair<Delegate, bool>>();

		protected void Add(Delegate call) { listeners.Add(new KeyValuePair<Delegate, bool>(call, World.Building)); }

		protected void Remove(Delegate call)
		{
			int i = listeners.FindLastIndex(l => l.Key.Equals(call));
			if (i >= 0) listeners.RemoveAt(i);
		}

		public void RemoveAllListeners() { listeners.RemoveAll(l => !l.Value); }

		/// <summary>The listeners as they are when Invoke starts; an exception goes to the caller, as in Unity.</summary>
		protected Delegate[] Calls()
		{
			var calls = new Delegate[listeners.Count];
			for (int i = 0; i < calls.Length; i++) calls[i] = listeners[i].Key;
			return calls;
		}

		internal UnityEventBase CopyFor(Dictionary<object, object> map)
		{
			var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
			foreach (var l in listeners)
			{
				if (!l.Value) continue;
				var target = l.Key.Target;
				object mapped;
				if (target != null && map.TryGetValue(target, out mapped)) target = mapped;
				else if (target != null && target.GetType().IsDefined(typeof(CompilerGeneratedAttribute), false))
				{
					// a lambda with an argument (a persistent call with a parameter): its captured objects point at the copies
					var closure = RuntimeHelpers.GetUninitializedObject(target.GetType());
					foreach (var field in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					{
						var value = field.GetValue(target);
						field.SetValue(closure, value != null && map.TryGetValue(value, out mapped) ? mapped : value);
					}
					target = closure;
				}
				var call = target == l.Key.Target ? l.Key : Delegate.CreateDelegate(l.Key.GetType(), target, l.Key.Method);
				copy.listeners.Add(new KeyValuePair<Delegate, bool>(call, true));
			}
			return copy;
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { Add(call); }
		public void RemoveListener(UnityAction call) { Remove(call); }

		public void Invoke()
		{
			foreach (UnityAction call in Calls()) call();
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { Add(call); }
		public void RemoveListener(UnityAction<T0> call) { Remove(call); }

		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> call in Calls()) call(arg0);
		}
	}
}
