// Stand-in for the Unity engine: MonoBehaviour (coroutines, print).
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutines.Start(this, routine); }

		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }

		public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, routine); }

		public void StopAllCoroutines() { Coroutines.Stop(this, null); }

		public static void print(object message) { Debug.Log(message); }
	}
}
