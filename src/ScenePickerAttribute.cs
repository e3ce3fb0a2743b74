using UnityEngine;

/// <summary>
/// Shows a string field in the inspector as a pick list of the build's scene names.
/// </summary>
public class ScenePickerAttribute : PropertyAttribute
{
}
