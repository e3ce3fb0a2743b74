/*
 * Handles one side of the fight tutorial's two-button press. A pointer down sets the shared static
 * flag for this side, starts a coroutine that clears it after about 0.04 seconds of frame time,
 * and then asks TutorialManager.DoubleTouch to advance if both flags are set.
 */
using ValdaRix.Extensions;
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

public class TutorialHeadAttackButton : MonoBehaviour, IPointerDownHandler
{
    public bool isLeft;
    public TutorialManager TutorialManager;

    public void OnPointerDown(PointerEventData eventData)
    {
        this.SetButtonPressed(true);

        // The flag stays set only for this short window, so the other button must be pressed
        // within it for DoubleTouch to see both sides.
        this.StartCoroutine(this.ReleaseKey(0.04f));

        this.TutorialManager.DoubleTouch();
    }

    private IEnumerator ReleaseKey(float timeOut)
    {
        float elp = 0;

        while (elp < timeOut)
        {
            elp += Time.deltaTime;
            yield return null;
        }

        this.SetButtonPressed(false);
    }

    private void SetButtonPressed(bool b)
    {
        if (isLeft)
        {
            global::TutorialManager.leftPressed = b;
        }
        else
        {
            global::TutorialManager.rightPressed = b;
        }
    }


}
