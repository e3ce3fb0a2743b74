/*
 * Looks stones up by integer id and refills the returned stored instance's remaining strength. An
 * unknown id falls back to stone 1, and GetNextStone asks for the id plus one.
 */
using System.Collections.Generic;
using UnityEngine;

public class StonesCollection : GameDataObject
{
    public StoneModel GetStoneById(int id)
    {
        StoneModel sm;
        if (items.ContainsKey(id))
        {
            sm = items[id];
            sm.CurrentStrenght = sm.Strength;
        }
        else
        {
            sm = GetFirstStone();
        }
        return sm;
    }

    public StoneModel GetFirstStone()
    {
        return GetStoneById(1);
    }

    public StoneModel GetNextStone(int currentStoneId)
    {
        return GetStoneById(currentStoneId + 1);
    }

	public double version;
	public Dictionary<int, StoneModel> items;
}
