/*
 * Popup that takes all of its behaviour from BasePopup.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InsufficientFundsPopUp : BasePopup
{
	
}
