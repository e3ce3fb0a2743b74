/*
 * Subclass of ObvadorAnimationController that adds no members.
 */
using UnityEngine;
using Spine;
using ValdaRix.Models;

public class ObvadorMasterAnimation : ObvadorAnimationController
{

}
