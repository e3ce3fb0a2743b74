/*
 * Plays the GUI click sound whenever a pointer is released over this UI element.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GuiClickSound : MonoBehaviour, IPointerUpHandler {
	

	// Use this for initialization
	void Start () {
		
	}
	
	public void OnPointerUp(PointerEventData eventData)
	{
		AudioManager.PlayEffect(HardcodedStrings.GuiClickSound);
	}
}
