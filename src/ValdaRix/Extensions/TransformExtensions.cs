using System.Collections.Generic;
using UnityEngine;

namespace ValdaRix.Extensions
{
	public static class TransformExtensions
	{
		/// <summary>
		/// The direct children, in hierarchy order.
		/// </summary>
		public static IEnumerable<Transform> GetChildren(this Transform transform)
		{
			for (int i = 0; i < transform.childCount; i++)
			{
				yield return transform.GetChild(i);
			}
		}
	}
}
