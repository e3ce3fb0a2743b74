/*
 * Drives a UI Slider as a looping power bar. A coroutine started in Start advances it each frame
 * while isOn is true and wraps it to the minimum at the maximum. Hit fades the last-hit indicator
 * and stops the bar, Toggle(true) restarts it from the minimum, and IsVisible hides it by moving
 * it away.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PunchSlider : MonoBehaviour
{
    private Slider slider;

    public float nextValue;
    public float LastHitValue;

    public Image LastHitIndicator;
    public Transform Handle;
    public bool isOn = true;
    public float currentChangeSpeed = 1;

    public float HandleFadeTime = 2f;

    private Vector3 lastPosition;
    private Animator anim;

    void Awake()
    {
        slider = GetComponent<Slider>();
    }

    void Start()
    {
        StartCoroutine(UpdateBar());
        anim = LastHitIndicator.GetComponent<Animator>();
    }

    IEnumerator UpdateBar()
    {
        while (true)
        {
            yield return new WaitForEndOfFrame();

            // Waits without advancing until GameManager has both a stone and attributes.
            if (GameManager.Instance.Stone == null || GameManager.Instance.Attributes == null)
            {
                continue;
            }

            // A paused game (timeScale 0) freezes the bar.
            if (isOn && Time.timeScale != 0)
            {
                // Speed grows with OptimalHitCounter. With 5 optimal hits and a 0.016s smoothed
                // frame, the step is (0.5 + 1) × 0.016 × 100 = 2.4.
                float sliderStep = ((GameManager.Instance.Attributes.OptimalHitCounter / 10f) + 1) * Time.smoothDeltaTime * 100;

                slider.value += sliderStep;
                if (slider.value >= slider.maxValue)
                {
                    slider.value = slider.minValue;
                }
            }
        }
    }

    public void Hit()
    {
        // During combo time the indicator keeps its state, but the bar stops either way.
        if(!GameManager.Instance.Attributes.IsInComboTime)
        {
            if(anim != null)
            {
                anim.SetTrigger(HardcodedStrings.AnimatorParams.Fade.ToString());
            }
            else
            {
                Debug.Log("No animator on LastHitIndicator.");
            }
        }
        Toggle(false);
    }

    public void Toggle(bool isOnState)
    {
        // When turning on, reset the bar
        if(slider != null && isOnState)
        {
            slider.value = slider.minValue;
        }
       
        isOn = isOnState;
    }

    public void IsVisible(bool isVisible)
    {
        if(isVisible)
        {
            gameObject.transform.position = lastPosition;
        }
        else
        {
            lastPosition = gameObject.transform.position;
            // The previous position is stored so IsVisible(true) can restore it. Showing without
            // an earlier hide moves the object to Vector3.zero.
            gameObject.transform.position = new Vector3(0f, 5000f, 0f);
        }
    }
}
