using System;
using ValdaRix;
using ValdaRix.Extensions;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// A tab button; being inactive means this tab is the one currently shown.
/// </summary>
public class TabHeader : BaseBehaviour
{
    public GameObject tabBody;  
    private Button button;
    private Text myText;
    public Action<TabHeader> Clicked;

    private Color defaultColor;
    private Color selectedColor;


    /// <summary>
    /// Initialization of the tab - adds listeners
    /// </summary>
    protected override void Awake()
    {
        
        button = GetComponent<Button>();
        this.AddListener(EventTriggerType.PointerClick, onClick);
        myText = GetComponentInChildren<Text>();

        // Colors are given in 0-255 and divided down to the 0-1 range Color expects.
        selectedColor = new Color(255.0f / 255.0f, 160.0f / 255.0f, 85.0f / 255.0f);
        defaultColor = new Color(11.0f / 255.0f, 62.0f / 255.0f, 89.0f / 255.0f);
    }


    /// <summary>
    /// Opens this instance.
    /// </summary>
    public void onClick(BaseEventData data)
    {
        SetState(false);
        // Clicked must have subscribers or this throws; TabContainer adds them at Start.
        Clicked(this);
    }


    /// <summary>
    /// Sets the state (interactable, active, font color)
    /// </summary>
    /// <param name="isActive">If set to <c>true</c> is active.</param>
    public void SetState(bool isActive)
    {
        // Note the inverted meaning: isActive true makes the button clickable and hides its body.
        button.interactable = isActive;
        tabBody.SetActive(!isActive);
        this.SetFontColor(isActive);
    }


    /// <summary>
    /// Sets the color of the font
    /// </summary>
    /// <param name="isActive">If set to <c>true</c> is active.</param>
    private void SetFontColor(bool isActive)
    {
        myText.color = isActive ? defaultColor : selectedColor;
    }
}
