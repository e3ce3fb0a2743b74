/*
 * Shows a lightning effect on two fill images and a flash panel. In each strike the images fill
 * from 0 to 1 over 0.1 seconds while the panel's alpha rises to one half, and then everything is
 * reset to empty. DoLightning runs three strikes per round, repeats for the given number of
 * rounds, and then invokes the optional callback. All timing uses scaled frame time, so the effect
 * stalls while the game is paused.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using ValdaRix.Extensions;

public class PlayerLightningEffect : MonoBehaviour
{
    public Image LightningImage1;
    public Image LightningImage2;
    public Image FlashPanel;

    public void Start()
    {
        // Starts with both images empty and the flash panel transparent.
        ResetImages();
    }

    void ResetImages()
    {
        LightningImage1.fillAmount = 0;
        LightningImage2.fillAmount = 0;
        FlashPanel.SetA(0);
    }

    public void DoLightning(int times, System.Action afterAnimation)
    {
        StartCoroutine(LightningAnimation(.1f, 3, times, afterAnimation));
    }

    IEnumerator LightningAnimation(float strikeSeconds, float numberOfStrikes, int numberOfTimes = 1, System.Action afterAnimation = null)
    {
        for (int n = 0; n < numberOfTimes; n++)
        {
            for (int i = 0; i < numberOfStrikes; i++)
            {
                float elp = 0;
                while (elp < strikeSeconds)
                {
                    elp += Time.deltaTime;
                    // On the last frame of a strike p can pass 1; for example, 0.11 seconds
                    // elapsed gives 1.1. Image.fillAmount clamps this to 1, while the panel alpha
                    // may briefly exceed one half.
                    float p = elp / strikeSeconds;
                    LightningImage1.fillAmount = p;
                    LightningImage2.fillAmount = p;
                    FlashPanel.SetA(p / 2);
                    yield return null;
                }
                // Clears everything between strikes, so each strike fills again from empty.
                ResetImages();
            }
            if (n < numberOfTimes - 2)
                yield return new WaitForSeconds(1.0f);
        }

        if (afterAnimation != null)
            afterAnimation();
    }

}
