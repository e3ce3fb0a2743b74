/*
 * A UI Text type whose RequireComponent attribute makes Unity add an Outline component to the same
 * object.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Outline))]
public class StrokeText : Text
{
}
