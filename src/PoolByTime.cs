/*
 * Sends its GameObject back to the ObjectPooler LifeTime seconds after each enable. With
 * AutoPoolAndSelfDestruct set, it instead pools the object once in Awake and removes this
 * component.
 */
using ValdaRix.Extensions;
using UnityEngine;

public class PoolByTime : MonoBehaviour
{
	#region Variables
	public bool AutoPoolAndSelfDestruct;
	public float LifeTime = 1;
	#endregion

	#region Unity Methods
	protected void Awake()
	{
		if (AutoPoolAndSelfDestruct)
		{
			ObjectPooler.Instance.PoolObject(gameObject);
			Destroy(this);
		}
	}

	protected void OnEnable()
	{
		// A LifeTime of zero or less makes WaitAndDo pool the object at once, inside OnEnable.
		if (!AutoPoolAndSelfDestruct)
			this.WaitAndDo(LifeTime, (() =>
			{
				ObjectPooler.Instance.PoolObject(gameObject);
			}));
	}
	#endregion
}
