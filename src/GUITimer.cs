using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Empty component that holds no timer logic.
/// </summary>
public class GUITimer : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
}
