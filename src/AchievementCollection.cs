/*
 * Data container pairing a version number with achievement models keyed by string.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementCollection : GameDataObject {
    public double version;
    public Dictionary<string,AchievementModel> items;
}
