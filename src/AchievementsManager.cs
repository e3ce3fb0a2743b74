/*
 * Decides which achievements to show and marks each one as used or claimable. The manager reads
 * the shared achievement dictionary from the global game data and checks use against the list of
 * used ids passed to its constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AchievementsManager
{
    private Dictionary<string, AchievementModel> achievements;
    public List<string> usedAchievements;

    public AchievementsManager(List<string> usedAchievements)
    {
        this.usedAchievements = usedAchievements;
        achievements = ThisObvador.Instance.Data.Achievements.items;
    }

    /// <summary>
    /// Only the two listed ids return true; any other id throws, and GetAchievementsToShow calls
    /// this for every achievement it shows.
    /// </summary>
    public bool isCanBeClaimed(string id)
    {
        var result = false;
        
        switch (id)
        {
            case "ach1001":
                result=true;
                break;
            case "ach1002":
                result=true;
                break;
            default:
                throw new System.Exception("Achievement not defined");
        }
        
        return result;
    }

    public bool isAchievementUsed(string id)
    {
        return usedAchievements.Contains(id);
    }

    public Dictionary<string, AchievementModel> GetAchievementsToShow()
    {
        // Keeps achievements with no prerequisite or a used one; the new dictionary holds the same
        // model objects, so the flags set below also change the shared data.
        var dic = achievements
            .Where(w=> w.Value.dependedOn==null || isAchievementUsed(w.Value.dependedOn)).
            ToDictionary(w => w.Key, x => x.Value);

        foreach(var ach in dic)
        {
            ach.Value.used = isAchievementUsed(ach.Value.id);
            ach.Value.toClaim = isCanBeClaimed(ach.Value.id);
        }

        
        return dic;
    }
}
