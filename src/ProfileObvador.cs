/*
 * Holds a LastActionsObvador as its only field; ThisObvadorUserData stores this object as Profile.
 */
using UnityEngine;
using ValdaRix.Models;


public class ProfileObvador {
    public LastActionsObvador LastActions;
}
