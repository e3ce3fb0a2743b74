// Stand-in for the Unity engine: the world of live objects, their lifecycle messages, the frame loop, Destroy and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class World
	{
		/// <summary>Scene root objects (not prefab templates), in hierarchy order.</summary>
		private static readonly List<GameObject> roots = new List<GameObject>();
		/// <summary>Every behaviour of the scene, in the order they were added: the frame loop walks this.</summary>
		private static readonly List<Behaviour> behaviours = new List<Behaviour>();
		private static readonly List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();
		/// <summary>Above 0 while a scene builder or a copy runs: activation messages wait.</summary>
		private static int suspended;
		private static int templateDepth;

		internal static bool BuildingTemplate { get { return templateDepth > 0; } }
		/// <summary>True while a scene or prefab builder runs (UnityEvent listeners added then are copied by Instantiate).</summary>
		internal static bool Building { get { return templateDepth > 0 || SceneLoading.building; } }
		internal static bool InEndOfFrame;

		internal static void Clear()
		{
			foreach (var go in roots) MarkDestroyed(go);
			roots.Clear();
			behaviours.Clear();
			pendingDestroy.Clear();
			suspended = templateDepth = 0;
			Coroutines.Clear();
		}

		// ---- hierarchy bookkeeping ----

		internal static void AddRoot(GameObject go) { if (!go.isTemplate) roots.Add(go); }

		internal static void RemoveRoot(GameObject go) { roots.Remove(go); }

		internal static int RootIndex(GameObject go) { return go.isTemplate ? 0 : roots.IndexOf(go); }

		internal static IEnumerable<GameObject> ActiveObjects()
		{
			foreach (var r in roots.ToArray())
				foreach (var go in Tree(r, true)) yield return go;
		}

		/// <summary>Depth first, parents before children.</summary>
		internal static IEnumerable<GameObject> Tree(GameObject go, bool activeOnly)
		{
			if (activeOnly && !go.activeInHierarchy) yield break;
			yield return go;
			foreach (var child in go.transform.children.ToArray())
				foreach (var g in Tree(child.gameObject, activeOnly)) yield return g;
		}

		internal static IEnumerable<Object> FindObjects(Type type)
		{
			foreach (var go in ActiveObjects())
			{
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (var c in go.components.ToArray())
					if (type.IsInstanceOfType(c)) yield return c;
			}
		}

		internal static GameObject FindActive(string name)
		{
			if (name.Contains("/"))
			{
				var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (var r in roots)
				{
					if (r.name != parts[0] || !r.activeInHierarchy) continue;
					var t = r.transform.Find(parts[1]);
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			foreach (var go in ActiveObjects())
				if (go.name == name) return go;
			return null;
		}

		// ---- lifecycle ----

		internal static void ComponentAdded(Component c)
		{
			var go = c.gameObject;
			if (go.isTemplate) return;
			var b = c as Behaviour;
			if (b != null) behaviours.Add(b);
			if (suspended == 0 && go.activeInHierarchy) WakeComponent(c);
		}

		/// <summary>Awake once, then OnEnable when enabled; Start is left for the next frame.</summary>
		private static void WakeComponent(Component c)
		{
			var mb = c as MonoBehaviour;
			if (!c.awoken)
			{
				c.awoken = true;
				if (mb != null) Messages.Send(mb, "Awake");
				if (c.destroyed || !c.gameObject.activeInHierarchy) return;
			}
			var b = c as Behaviour;
			if (b != null && b.enabled && !b.enableSent)
			{
				b.enableSent = true;
				if (mb != null) Messages.Send(mb, "OnEnable");
			}
		}

		/// <summary>Sends Awake/OnEnable to the active part of the tree (waits while a builder runs).</summary>
		internal static void Wake(GameObject go)
		{
			if (suspended > 0 || !go.activeInHierarchy) return;
			foreach (var c in go.components.ToArray())
			{
				if (c.destroyed) continue;
				WakeComponent(c);
				if (!go.activeInHierarchy) return;
			}
			foreach (var child in go.transform.children.ToArray()) Wake(child.gameObject);
		}

		/// <summary>OnDisable to every enabled behaviour of the tree; their coroutines stop.</summary>
		private static void Sleep(GameObject go)
		{
			foreach (var c in go.components.ToArray())
			{
				var b = c as Behaviour;
				if (b != null) Disable(b);
			}
			Coroutines.StopAllOf(go);
			foreach (var child in go.transform.children.ToArray()) Sleep(child.gameObject);
		}

		private static void Disable(Behaviour b)
		{
			if (!b.enableSent) return;
			b.enableSent = false;
			b.EngineDisable();
			var mb = b as MonoBehaviour;
			if (mb != null) Messages.Send(mb, "OnDisable");
		}

		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			bool now = go.activeInHierarchy;
			if (!wasActive && now) Wake(go);
			else if (wasActive && !now) Sleep(go);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b.gameObject == null || b.gameObject.isTemplate) return;
			if (!b.enabled) Disable(b);
			else if (suspended == 0 && b.gameObject.activeInHierarchy) WakeComponent(b);
		}

		/// <summary>After a scene builder: Awake/OnEnable on everything active that has not had them.</summary>
		internal static void WakeAll()
		{
			foreach (var r in roots.ToArray()) Wake(r);
		}

		internal static void Suspend() { suspended++; }
		internal static void Resume() { suspended--; }

		internal static T BuildTemplate<T>(Func<T> build)
		{
			templateDepth++;
			try { return build(); }
			finally { templateDepth--; }
		}

		// ---- the frame ----

		internal static void Frame()
		{
			Time.BeginFrame();
			Input.BeginFrame();

			foreach (var b in behaviours.ToArray())
			{
				var mb = b as MonoBehaviour;
				if (mb == null || !mb.startPending || !mb.enableSent || mb.destroyed) continue;
				mb.startPending = false;
				Messages.Send(mb, "Start");
			}
			// Sent exactly once per frame here, whereas Unity runs FixedUpdate on its fixed
			// timestep, zero or several times in one frame.
			SendToRunning("FixedUpdate");
			SendToRunning("Update");
			Coroutines.Resume();
			foreach (var b in behaviours.ToArray())
			{
				var animator = b as Animator;
				if (animator != null && animator.enableSent && !animator.destroyed) animator.Tick(Time.deltaTime);
			}
			SendToRunning("LateUpdate");
			InEndOfFrame = true;
			Coroutines.ResumeEndOfFrame();
			InEndOfFrame = false;
			ProcessDestroys();
			SceneLoading.ProcessPending();
			behaviours.RemoveAll(b => b.destroyed);
			Time.EndFrame();
		}

		private static void SendToRunning(string message)
		{
			foreach (var b in behaviours.ToArray())
			{
				var mb = b as MonoBehaviour;
				if (mb == null || mb.startPending || !mb.enableSent || mb.destroyed) continue;
				var m = Messages.Find(mb.GetType(), message, 0);
				if (m != null) Messages.Call(mb, m, null);
			}
		}

		/// <summary>A message with arguments to every behaviour of the active objects (OnLevelWasLoaded, OnApplicationPause...).</summary>
		internal static void Broadcast(string message, params object[] args)
		{
			foreach (var b in behaviours.ToArray())
			{
				var mb = b as MonoBehaviour;
				if (mb != null && mb.awoken && !mb.destroyed && mb.gameObject.activeInHierarchy) Messages.Send(mb, message, args);
			}
		}

		// ---- destruction ----

		internal static void ScheduleDestroy(Object obj, float t)
		{
			if ((object)obj == null || obj.destroyed) return;
			pendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time.preciseTime + t));
		}

		private static void ProcessDestroys()
		{
			for (int round = 0; round < 10; round++)
			{
				var due = pendingDestroy.FindAll(p => p.Value <= Time.preciseTime + 1e-6);
				if (due.Count == 0) return;
				pendingDestroy.RemoveAll(p => p.Value <= Time.preciseTime + 1e-6);
				foreach (var p in due) DestroyNow(p.Key);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			var go = obj as GameObject;
			var c = obj as Component;
			if (go != null)
			{
				if (go.activeInHierarchy) Sleep(go);
				foreach (var g in Tree(go, false))
					foreach (var comp in g.components.ToArray())
					{
						var mb = comp as MonoBehaviour;
						if (mb != null && mb.awoken) Messages.Send(mb, "OnDestroy");
					}
				var parent = go.transform.parentTransform;
				if (parent != null) parent.children.Remove(go.transform);
				else roots.Remove(go);
				MarkDestroyed(go);
			}
			else if (c != null)
			{
				if (c is Transform)
				{
					Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
					return;
				}
				var b = c as Behaviour;
				if (b != null) Disable(b);
				var mb = c as MonoBehaviour;
				if (mb != null)
				{
					Coroutines.Stop(mb, null);
					if (mb.awoken) Messages.Send(mb, "OnDestroy");
				}
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			}
			else obj.destroyed = true;
		}

		internal static void MarkDestroyed(GameObject go)
		{
			foreach (var g in Tree(go, false))
			{
				g.destroyed = true;
				foreach (var comp in g.components) comp.destroyed = true;
			}
		}

		internal static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if (go == null) return;
			if (go.transform.parent != null)
			{
				Debug.LogWarning("DontDestroyOnLoad only work for root GameObjects or components on root GameObjects.");
				return;
			}
			go.keepOnLoad = true;
		}

		/// <summary>Scene load: every root not kept by DontDestroyOnLoad goes, with OnDisable/OnDestroy.</summary>
		internal static void DestroyScene()
		{
			foreach (var r in roots.ToArray())
				if (!r.keepOnLoad) DestroyNow(r);
			pendingDestroy.RemoveAll(p => p.Key.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
		}

		// ---- Instantiate ----

		private const BindingFlags Fields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if ((object)original == null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
			var source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (source == null) return original.CloneAsset();

			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy;
			suspended++;
			try
			{
				copy = CopyTree(source, null, map);
				foreach (var pair in new List<KeyValuePair<object, object>>(map))
					if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map, 0);
			}
			finally
			{
				suspended--;
			}
			copy.name = source.name + "(Clone)";
			if (position != null)
			{
				copy.transform.position = position.Value;
				copy.transform.rotation = rotation.Value;
			}
			Wake(copy);
			return original is Component ? (Object)map[original] : copy;
		}

		private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			var go = new GameObject(source.name);
			go.SetActiveSilently(source.activeSelf);
			go.layer = source.layer;
			go.tag = source.tag;
			if (source.transform is RectTransform) go.AddComponentSilently(typeof(RectTransform));
			map[source] = go;
			map[source.transform] = go.transform;
			if (parent != null)
			{
				roots.Remove(go);
				go.transform.parentTransform = parent;
				parent.children.Add(go.transform);
			}
			foreach (var c in source.components)
				if (!(c is Transform))
				{
					var copy = go.AddComponentSilently(c.GetType());
					ComponentAdded(copy);
					map[c] = copy;
				}
			foreach (var child in source.transform.children) CopyTree(child.gameObject, go.transform, map);
			return go;
		}

		/// <summary>Copies the serialized fields (public or [SerializeField]) as Unity's serializer would.</summary>
		internal static void CopyFields(object source, object target, Dictionary<object, object> map, int depth)
		{
			for (var t = source.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(Fields))
				{
					if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					if (!Serialized(f.FieldType)) continue;
					f.SetValue(target, CopyValue(f.GetValue(source), map, depth));
				}
		}

		private static bool Serialized(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
			if (typeof(Object).IsAssignableFrom(t) || typeof(Events.UnityEventBase).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Serialized(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serialized(t.GetGenericArguments()[0]);
			if (t.IsValueType) return t.Namespace == "UnityEngine" || t.IsDefined(typeof(SerializableAttribute), false);
			return t.IsClass && !t.IsAbstract && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false)
				&& !(t.Namespace ?? "").StartsWith("System");
		}

		private static object CopyValue(object value, Dictionary<object, object> map, int depth)
		{
			// A null field stays null in the copy here. Unity's serializer gives a null
			// serializable class, array or list field a new empty value instead.
			if (value == null || value is string || value.GetType().IsValueType) return value;
			object mapped;
			if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
			var array = value as Array;
			if (array != null)
			{
				var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth), i);
				return copy;
			}
			var list = value as IList;
			if (list != null)
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (var item in list) copy.Add(CopyValue(item, map, depth));
				return copy;
			}
			var unityEvent = value as Events.UnityEventBase;
			if (unityEvent != null) return unityEvent.CopyFor(map);
			if (depth > 7) return null;
			var type = value.GetType();
			var instance = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(type, true)
				: RuntimeHelpers.GetUninitializedObject(type);
			CopyFields(value, instance, map, depth + 1);
			return instance;
		}
	}
}
