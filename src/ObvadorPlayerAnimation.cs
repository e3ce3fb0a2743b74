/*
 * Subclass of ObvadorAnimationController that adds no members.
 */
using UnityEngine;
using Spine;


public class ObvadorPlayerAnimation : ObvadorAnimationController
{
}
