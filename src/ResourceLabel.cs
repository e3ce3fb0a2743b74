/*
 * Shows either the logged-in character's high score or its gold in a child Text, depending on the
 * chosen label type. It subscribes to the shared resources-changed event so the text is redrawn
 * when resources change.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class ResourceLabel : MonoBehaviour
{
    public enum ResourceLabelType
    {
        Score,
        Gold
    }

    public ResourceLabelType MyResourceLabelType;
    private Text MyText;

    public void Awake()
    {
        MyText = GetComponentInChildren<Text>();
        ThisObvador.Instance.ResourcesChangedListener.AddListenerWithSender(this, UpdateLabels, false);
        // Draws at once so the label is correct before any change event fires.
        UpdateLabels();
    }

    public void UpdateLabels()
    {
        if (MyText == null)
        {
            Debug.Log("UpdateLabels: MyText is null");
            return;
        }
        MyText.text = MyResourceLabelType + ": ";
        switch (MyResourceLabelType)
        {
            case ResourceLabelType.Score:
                // The invariant culture keeps the number's text the same on every device locale.
                MyText.text = "High Score: " + ThisObvador.Instance.LoggedInUser.UserData.Character.HighScore.ToString(CultureInfo.InvariantCulture);
                break;
            case ResourceLabelType.Gold:
                MyText.text = ThisObvador.Instance.LoggedInUser.UserData.Character.Resources.Gold.ToString(CultureInfo.InvariantCulture);
                break;
            default:
                // Any label type added to the enum without a case here throws when drawn.
                throw new ArgumentOutOfRangeException();
        }
    }
}
