/*
 * Loads three game data collections (stones, achievements and store items), each from a JSON
 * string in PlayerPrefs or, when that string is empty, from
 * ThisObvador.Instance.GetGameCollectionsJson, whose result is then saved back to PlayerPrefs.
 * Each load's callback stores its collection and calls CheckAllLoaded, which invokes
 * WhenDoneLoading once all three fields are non-null. Callers can check readiness or queue work
 * through isDataLoaded.
 */
using Newtonsoft.Json;
using UnityEngine;

public class ObvadorData
{
    public AchievementCollection Achievements;
    public StonesCollection Stones;
    public ObvadorVirtualStoreItemCollection StoreItemCollection;

    /// <summary>
    /// Holds actions queued by isDataLoaded until all three collections are set.
    /// </summary>
    public System.Action WhenDoneLoading = () => { };

    public ObvadorData()
    {
        try
        {
            if (Stones == null)
            {
                LoadJson<StonesCollection>(Consts.StonesJsonName, (StonesCollection collection) => { Stones = collection; CheckAllLoaded(); });
            }

            if (Achievements == null)
            {    
                LoadJson<AchievementCollection>(Consts.AchievementJsonName, (AchievementCollection collection) => { Achievements = collection; CheckAllLoaded(); });
            }
            if (StoreItemCollection == null)
            {
                LoadJson<ObvadorVirtualStoreItemCollection>(Consts.PurchasesJsonName, (ObvadorVirtualStoreItemCollection collection) => { StoreItemCollection = collection; CheckAllLoaded(); });
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.Message);
        }

    }

    void CheckAllLoaded()
    {
        if (isDataLoaded())
        {
            Debug.Log("ObvadorData: Done loading data");
            if (WhenDoneLoading != null)
            {
                WhenDoneLoading();
            }
            // Cleared after invoking, so queued actions run at most once; later isDataLoaded calls
            // run their action directly.
            WhenDoneLoading = null;
        }

    }

    void LoadJson<T>(string name, System.Action<T> callback)
    {
        string data = PlayerPrefs.GetString(name);

        if (!string.IsNullOrEmpty(data))
        {
            // Newlines and tabs are stripped from the stored text before deserializing.
            T collection = JsonConvert.DeserializeObject<T>(data.Replace("\n", string.Empty).Replace("\t", string.Empty));
            Debug.Log(string.Format("ObvadorData: CreateJson<{0}>(string data) was Successful", typeof(T)));

            callback(collection);
        }
        else
        {
            Debug.Log(string.Format("ObvadorData: PlayerPrefs.GetString({0}) is null", name));
            // The fetched collection is serialized into PlayerPrefs under the same key, so a later
            // construction reads it locally instead of fetching again.
            ThisObvador.Instance.GetGameCollectionsJson<T>(name, (T js) =>
            {

                PlayerPrefs.SetString(name, JsonConvert.SerializeObject(js));
                Debug.Log(string.Format("PlayerPrefs.SetString({0}, js)", name));
                callback(js);
            });


        }
    }


    /// <summary>
    /// Returns whether all three collections are set; a given action runs immediately when loaded,
    /// otherwise it is queued on WhenDoneLoading.
    /// </summary>
    public bool isDataLoaded(System.Action action = null)
    {
        bool isLoaded = Achievements != null && Stones != null && StoreItemCollection != null;

        if (action != null)
        {
            if (isLoaded)
            {
                action();
            }
            else
            {
                WhenDoneLoading += action;
            }
        }
        return isLoaded;
    }
}
