using System.Collections.Generic;
using UnityEngine;

namespace ValdaRix.Singletons
{
	/// <summary>
	/// One live instance per singleton type. An instance registers at Awake (scene singletons,
	/// prefab copies, AddComponent), or when first looked up; registering runs
	/// InitAfterRegisteringAsSingleInstance once. A newer instance of a type that already has a
	/// live one destroys its GameObject.
	/// </summary>
	public abstract class UnitySingleton : MonoBehaviour
	{
		private static readonly List<UnitySingleton> registered = new List<UnitySingleton>();

		private bool isRegistered;

		/// <summary>
		/// With true, the GameObject is kept across scene loads.
		/// </summary>
		protected virtual bool DontDestroySingleton { get { return false; } }

		protected virtual void InitAfterRegisteringAsSingleInstance()
		{
		}

		protected virtual void Awake()
		{
			this.Register();
		}

		/// <summary>
		/// The live instance that is a T; else one found in the scene; else a copy of the
		/// Resources prefab named like T (which carries its inspector settings); else a new
		/// GameObject named like T holding a T.
		/// </summary>
		public static T GetSynchronousCodeGeneratedInstance<T>() where T : UnitySingleton
		{
			UnitySingleton instance = FindRegistered<T>();
			if (instance == null)
			{
				instance = FindObjectOfType<T>();
			}
			if (instance == null)
			{
				var name = typeof(T).Name;
				var prefab = Resources.Load<GameObject>(name);
				instance = prefab != null
					? ((GameObject)Instantiate(prefab)).GetComponent<T>()
					: new GameObject(name).AddComponent<T>();
			}

			instance.Register();
			return (T)instance;
		}

		private static UnitySingleton FindRegistered<T>()
		{
			foreach (var singleton in registered)
			{
				if (singleton != null && singleton is T) return singleton;
			}
			return null;
		}

		private void Register()
		{
			if (this.isRegistered) return;

			foreach (var singleton in registered)
			{
				if (singleton != null && singleton != this && singleton.GetType() == this.GetType())
				{
					// Deactivated at once so the copy gets no further messages before it is gone.
					this.gameObject.SetActive(false);
					Destroy(this.gameObject);
					return;
				}
			}

			registered.RemoveAll(singleton => singleton == null);
			registered.Add(this);
			this.isRegistered = true;

			if (this.DontDestroySingleton) DontDestroyOnLoad(this.gameObject);

			this.InitAfterRegisteringAsSingleInstance();
		}
	}
}
