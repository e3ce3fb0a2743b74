/*
 * Subclass of ObvadorAnimationController that adds no members.
 */
using UnityEngine;

public class ObvadorStoneAnimation : ObvadorAnimationController
{
}
