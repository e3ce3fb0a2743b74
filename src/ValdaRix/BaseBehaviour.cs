/*
 * Abstract MonoBehaviour base that looks up its Transform once and then caches it. It also offers
 * empty virtual Awake, Start and OnDestroy methods for subclasses to override.
 */
using UnityEngine;

namespace ValdaRix
{
	public abstract class BaseBehaviour : MonoBehaviour
	{
		#region Variables
		private Transform cachedTransform;
		public Transform CachedTransform
		{
			get { return cachedTransform ?? (cachedTransform = transform); }
		}
		#endregion

		#region Unity Methods
		protected virtual void Awake()
		{
		}

		protected virtual void Start()
		{
		}

		protected virtual void OnDestroy()
		{
		}
		#endregion
	}
}
