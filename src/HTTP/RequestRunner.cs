using UnityEngine;

namespace HTTP
{
	/// <summary>
	/// Hidden, kept-alive object whose coroutines hand responses back on the main thread.
	/// </summary>
	internal class RequestRunner : MonoBehaviour
	{
		private static RequestRunner instance;

		public static RequestRunner Instance
		{
			get
			{
				if (instance == null)
				{
					var runnerObject = new GameObject("HTTP Request Runner");
					DontDestroyOnLoad(runnerObject);
					instance = runnerObject.AddComponent<RequestRunner>();
				}
				return instance;
			}
		}
	}
}
