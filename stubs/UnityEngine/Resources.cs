// Stand-in for the Unity engine: Resources, answered from the prefab builders and assets the host registers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		private static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>(StringComparer.OrdinalIgnoreCase);
		private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

		internal static void Clear()
		{
			foreach (var a in assets.Values)
			{
				var go = a as GameObject;
				if (go != null) World.MarkDestroyed(go);
			}
			prefabBuilders.Clear();
			assets.Clear();
		}

		internal static void RegisterPrefab(string path, Func<GameObject> build) { prefabBuilders[path] = build; }

		internal static void RegisterAsset(string path, Object asset) { assets[path] = asset; }

		/// <summary>The asset at that path (a prefab template is built on first use), or null.</summary>
		private static Object Get(string path)
		{
			Object asset;
			if (assets.TryGetValue(path, out asset)) return asset;
			Func<GameObject> build;
			if (!prefabBuilders.TryGetValue(path, out build)) return null;
			var template = World.BuildTemplate(build);
			template.name = path.Substring(path.LastIndexOf('/') + 1);
			assets[path] = template;
			return template;
		}

		/// <summary>The asset as T (a component of a prefab for a component type), or null.</summary>
		private static Object As(Object asset, Type type)
		{
			if (asset == null) return null;
			if (type.IsInstanceOfType(asset)) return asset;
			var go = asset as GameObject;
			return go != null && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
		}

		public static Object Load(string path) { return Get(path); }

		public static T Load<T>(string path) where T : Object { return (T)As(Get(path), typeof(T)); }

		/// <summary>Every matching asset registered in that folder or below.</summary>
		public static T[] LoadAll<T>(string path) where T : Object
		{
			var prefix = path.TrimEnd('/') + "/";
			var keys = new List<string>(assets.Keys);
			foreach (var k in prefabBuilders.Keys) if (!assets.ContainsKey(k)) keys.Add(k);
			var list = new List<T>();
			foreach (var k in keys)
			{
				if (path.Length > 0 && !k.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)) continue;
				var asset = As(Get(k), typeof(T));
				if (asset != null) list.Add((T)asset);
			}
			return list.ToArray();
		}

		/// <summary>Loads at once; the request reports done on the next frame's coroutine step.</summary>
		public static ResourceRequest LoadAsync<T>(string path) where T : Object
		{
			return new ResourceRequest { asset = Load<T>(path), done = true };
		}
	}

	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}
}
