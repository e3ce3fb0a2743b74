/*
 * Plain data record for one achievement; the used and toClaim flags are filled in by
 * AchievementsManager.
 */
using UnityEngine;

public class AchievementModel
{
    public string id;
    public string dependedOn;
    public string title;
    public string description;
    public bool used;
    public bool toClaim;
    public string type;
    public string property;
    
}
