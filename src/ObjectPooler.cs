/*
 * Recycles GameObjects by prefab name. A request returns an inactive pooled instance when one
 * exists and otherwise creates a new one; PoolObject deactivates an instance and parks it under a
 * per-name container child. Prefabs are cached by name, and are loaded from Resources when only a
 * name is given, either at once or through a coroutine. "(Clone)" is removed from names so that
 * instances and prefabs share keys. Both dictionaries are created in
 * InitAfterRegisteringAsSingleInstance, which has to run before any other member.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

using ValdaRix.Extensions;
using ValdaRix.Singletons;

public class ObjectPooler : CodeGeneratedSingleton {
	private Dictionary<string, GameObject> prefabsByName;
	private Dictionary<string, List<GameObject>> pooledObjectsDic;

	public static ObjectPooler Instance { get
		{
			return UnitySingleton.GetSynchronousCodeGeneratedInstance<ObjectPooler> ();
		}
	}

	protected override void InitAfterRegisteringAsSingleInstance()
	{
		base.InitAfterRegisteringAsSingleInstance ();
		this.prefabsByName = new Dictionary<string, GameObject> ();
		this.pooledObjectsDic = new Dictionary<string, List<GameObject>> ();
	}

	protected Transform thisTransform;
	/// <summary>
	/// Looked up once on first access and cached after that.
	/// </summary>
	public Transform ThisTransform { get { return this.thisTransform ?? (this.thisTransform = this.GetComponent<Transform>()); } }

	/// <summary>
	/// Caches a prefab under its stripped name the first time that name is seen, using the given
	/// prefab or else Resources.Load; later calls keep the first entry.
	/// </summary>
	private void ValidatePrefabByName(string prefabName, GameObject prefab = null)
	{
		prefabName = StripClone (prefabName);
		if (!this.prefabsByName.ContainsKey (prefabName)) 
		{
			if (!prefab) 
			{
				prefab = Resources.Load<GameObject> (prefabName);
				if (!prefab) 
				{
					Debug.LogError ("Faild to load prefab for pooled object: " + prefabName);
				}
			}

			this.prefabsByName.Add(prefabName, prefab);
		}
	}

	/// <summary>
	/// Coroutine form: waits frame by frame for the Resources request, then checks the key again
	/// because another request for the same name may have stored it in the meantime. onDone runs on
	/// every path.
	/// </summary>
	private IEnumerator ValidatePrefabByNameAsync(string prefabName, System.Action onDone, GameObject prefab = null)
	{
		prefabName = StripClone (prefabName);
		if (!this.prefabsByName.ContainsKey (prefabName))
		{
			if (!prefab) 
			{
				ResourceRequest load = Resources.LoadAsync<GameObject> (prefabName);
				while (!load.isDone)
				{
					yield return 0;	
				}
				prefab = load.asset as GameObject;
				if (!prefab) 
				{
					Debug.LogError ("Faild to load prefab for pooled object: " + prefabName);
				}
			}

			if (!this.prefabsByName.ContainsKey (prefabName)) 
			{
				this.prefabsByName.Add (prefabName, prefab);
			}
		}
		onDone ();
	}

	/// <summary>
	/// Creates an empty list on first use, so callers always get a list.
	/// </summary>
	private List<GameObject> GetPooledObjects(string objectName)
	{
		if (!this.pooledObjectsDic.ContainsKey (objectName))
		{
			this.pooledObjectsDic.Add (objectName, new List<GameObject>());
		}
		return this.pooledObjectsDic [objectName];
	}

	private string StripClone(string objectName)
	{
		// For example, "Bullet(Clone)" becomes "Bullet".
		return objectName.Replace ("(Clone)", string.Empty);
	}

	public void PoolObject(GameObject gobject, string containerName = null)
	{
		PoolObject (gobject.name, gobject, containerName);
	}

	public void PoolObject(string objectName, GameObject gobject, string containerName = null)
	{
		objectName = StripClone (objectName);

		// A null or inactive object is not moved, but it is still listed below.
		if (gobject && gobject.activeSelf)
		{			
			if (string.IsNullOrEmpty (containerName)) 
			{
				containerName = objectName;
			}
			// For example, an object named "Bullet" with no containerName goes under
			// "Bullet_Container", which is created on first use.
			containerName += "_Container";

			Transform container = this.ThisTransform.FindChild (containerName);
			if (!container) 
			{
				container = this.ThisTransform.CreateChild (containerName).transform;
			}

			// Passing false keeps the local transform values, so the object's world placement
			// follows the container.
			gobject.transform.SetParent (container, false);
			gobject.SetActive (false);
		}		
		
		// An object that is already in its list, as every instance made here is, is not added again.
		var pooled = this.GetPooledObjects (objectName);
		if (!pooled.Contains (gobject)) pooled.Add (gobject);
	}

	public GameObject InstantiateOrGetPooledObject(string prefabName, Vector3 position = default(Vector3), Quaternion rotation = default(Quaternion))
	{
		this.ValidatePrefabByName (prefabName);
		// Reuses the object overload with the cached entry.
		return InstantiateOrGetPooledObject (this.prefabsByName [StripClone (prefabName)], position, rotation);
	}

	public GameObject InstantiateOrGetPooledObject(GameObject prefab, Vector3 position = default(Vector3), Quaternion rotation = default(Quaternion))
	{
		if (!prefab) 
		{
			Debug.LogError ("Couldn't find prefab for pooled object");
			return null;
		}

		ValidatePrefabByName (prefab.name, prefab);

		List<GameObject> pooled = this.GetPooledObjects(prefab.name);

		// Takes the first listed object that still exists and is inactive; destroyed entries stay
		// in the list but are skipped.
		GameObject pooledObject = pooled.FirstOrDefault(pooledItem => pooledItem && !pooledItem.activeSelf);

		if (!pooledObject) 
		{
			pooledObject = (GameObject)Instantiate(prefab, position, rotation);
			if (!pooledObject) 
			{
				Debug.LogError ("Failed to instantiate prefab for pooled object: " + prefab);
				return null;
			}
			// A new instance is listed at once, so a later PoolObject call finds it already there.
			pooled.Add (pooledObject);
		}
		else
		{
			// Detaches a reused object from its container before placing it at the requested world
			// position and rotation.
			pooledObject.transform.SetParent (null);
			pooledObject.transform.position = position;
			pooledObject.transform.rotation = rotation;
		}	

		// Instantiate appends "(Clone)"; resetting the name keeps PoolObject(GameObject) mapped to
		// the same pool key.
		pooledObject.name = StripClone(prefab.name);

		pooledObject.SetActive (true);

		return pooledObject;
	}

	public void InstantiateOrGetPooledObjectAsync(string prefabName, System.Action<GameObject> onGotObject, Vector3 position = default(Vector3), Quaternion rotation = default(Quaternion))
	{
		// onGotObject may be null; when loading fails it receives null.
		this.StartCoroutine (this.ValidatePrefabByNameAsync (prefabName, () => 
			{
				GameObject pooledObject = InstantiateOrGetPooledObject (this.prefabsByName [StripClone (prefabName)], position, rotation);
				if (onGotObject != null)
				{
					onGotObject (pooledObject);
				}
			}));
	}

	public bool IsObjectPooled(GameObject gobject)
	{
		// Returns true for a null or destroyed object. Being listed does not mean inactive,
		// because instances stay listed while in use.
		return !gobject || GetPooledObjects (StripClone(gobject.name)).Contains (gobject);
	}
}
