/*
 * Tracks whether this punch button is held through pointer down and up events, and shows or hides
 * it through SetCanHit.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PunchButton : MonoBehaviour, IPointerUpHandler ,IPointerDownHandler
{
    public static bool HitEnabler = true;
    public bool IsRight;
    public bool Clicked;

    public void SetCanHit(bool canHit)
    {
        gameObject.SetActive(canHit);
        // HitEnabler is static and shared by every PunchButton, so the latest SetCanHit call on
        // any instance sets it.
        HitEnabler = canHit;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Clicked = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Clicked = false;
    }
    public static void EnableNewHit()
    {
        
    }

}
