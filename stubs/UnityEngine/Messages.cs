// Stand-in for the Unity engine: script messages (Awake, Update, ...) found by reflection and called with exceptions logged.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		private const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		private static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

		/// <summary>The most-derived declaration of a method of that name with argCount parameters, private ones included.</summary>
		internal static MethodInfo Find(Type type, string name, int argCount)
		{
			var key = (type, name, argCount);
			MethodInfo found;
			if (cache.TryGetValue(key, out found)) return found;
			for (var t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var m in t.GetMethods(Declared))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == argCount) { found = m; break; }
			cache[key] = found;
			return found;
		}

		/// <summary>Calls the method; an exception is logged and the caller goes on, as in Unity.</summary>
		internal static object Call(MonoBehaviour target, MethodInfo method, object[] args)
		{
			try
			{
				return method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Exception inner = e;
				while (inner is TargetInvocationException && inner.InnerException != null) inner = inner.InnerException;
				Debug.LogException(inner);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			return null;
		}

		/// <summary>Sends a message if the behaviour has it. An IEnumerator result (e.g. IEnumerator Start) runs as a coroutine.</summary>
		internal static void Send(MonoBehaviour target, string name, params object[] args)
		{
			var m = Find(target.GetType(), name, args.Length);
			if (m == null) return;
			var result = Call(target, m, args.Length == 0 ? null : args);
			var routine = result as IEnumerator;
			if (routine != null) target.StartCoroutine(routine);
		}

		internal static bool Has(MonoBehaviour target, string name)
		{
			return Find(target.GetType(), name, 0) != null;
		}
	}
}
