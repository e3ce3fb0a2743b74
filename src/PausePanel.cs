/*
 * Freezes time while enabled by setting Time.timeScale to 0. A click on its child button restores
 * the saved scale and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;
public class PausePanel : PauseButton
{
    float SavedTimescale;
    public void Awake()
    {
        this.GetComponentInChildren<Button>().onClick.AddListener(OnClick);
    }

    public void OnEnable()
    {
        SavedTimescale = Time.timeScale;
        Time.timeScale = 0f;
    }

    public override void OnClick()
    {
        Time.timeScale = SavedTimescale;
        gameObject.SetActive(false);
    }
}
