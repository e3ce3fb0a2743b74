using UnityEngine;

/// <summary>
/// Shows a string field in the inspector as a drop-down of the given values.
/// </summary>
public class PopupAttribute : PropertyAttribute
{
    public readonly string[] Values;

    public PopupAttribute(params string[] values)
    {
        this.Values = values;
    }
}
