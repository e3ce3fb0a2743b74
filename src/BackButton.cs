using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Back buttons return to the previous scene in the history.
/// </summary>
public class BackButton : MonoBehaviour {

	/// <summary>
		/// Gets called when back panel button is clicked
    /// </summary>
		public virtual void OnClick()
	{
		ScreenHistoryManager.Back();
	}
}
