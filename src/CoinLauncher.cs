using UnityEngine;

/// <summary>
/// Coin burst effect from pooled copies of the Resources prefab "Coin", which returns itself to
/// the pool (PoolByTime). Only a visual: the callers credit the gold.
/// </summary>
public class CoinLauncher
{
    private const string COIN_PREFAB = "Coin";
    private const float SPREAD = 0.5f;

    /// <summary>
    /// Launches min coins, or a random count from min up to (not including) max, at pos or, by
    /// default, at the stone.
    /// </summary>
    public static void LaunchCoins(int min, int? max = null, Vector3? pos = null)
    {
        int count = max.HasValue ? Random.Range(min, max.Value) : min;
        Vector3 origin = pos ?? Consts.DUST_DEFAULT_POSITION;

        for (int i = 0; i < count; i++)
        {
            var offset = new Vector3(Random.Range(-SPREAD, SPREAD), Random.Range(-SPREAD, SPREAD), 0);
            ObjectPooler.Instance.InstantiateOrGetPooledObject(COIN_PREFAB, origin + offset);
        }

        AudioManager.PlayEffect(HardcodedStrings.CoinSound);
    }

    public static void LauncherTest()
    {
        LaunchCoins(30, 40);
    }
}
