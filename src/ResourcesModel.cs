/*
 * Tracks gold and owned specials and computes shortfalls against a price.
 */
using UnityEngine;

public class ResourcesModel
{
    public float Gold;
    public Specials Specials;

    public double GetMissingResource(double price)
    {
        // Clamped at zero: a price of 150 with 100 gold gives 50, and with 200 gold gives 0.
        double missingResource = price - Gold;
        if (missingResource < 0)
            missingResource = 0;

        return missingResource;
    }

    public bool IsGotEnoughResource(double price)
    {        
        return GetMissingResource(price) <= 0;
    }
}
