/*
 * Fills this object with one reward tile per entry of RewardsData.Rewards, in enumeration order.
 * It inserts an empty spacer tile just before the seventh entry. Each tile receives its id text,
 * an icon loaded from Resources under RewardIcons and its amount; SingleRewardView then handles
 * the tile's state and clicks.
 */
using System.Collections.Generic;
using UnityEngine;

public class RewardsView : MonoBehaviour
{
    private const string IMAGE_PATH = "RewardIcons/";

    public GameObject RewardPrefab;
    public GameObject EmptyRewardPrefab;
    // Use this for initialization
    private void Start()
    {
        // The counter starts at 1 so the spacer check fires on the seventh reward. With seven
        // rewards, for example, the layout is tiles 1–6, the spacer, then tile 7.
        int i = 1;

        foreach (KeyValuePair<string, RewardData> reward in RewardsData.Rewards)
        {
            if (i == 7)
            {
                createEmptyObject();
            }
            createReward(reward);
            ++i;
        }
    }

    private void createReward(KeyValuePair<string, RewardData> data)
    {
        GameObject singleRewardView = Instantiate(RewardPrefab);

        SingleRewardView singleRewardViewScript = singleRewardView.GetComponent<SingleRewardView>();
        // The id has to be set here, right after Instantiate, because SingleRewardView reads it in
        // its own Start.
        singleRewardViewScript.rewardString = data.Value.id.ToString();
        // Resources.Load returns null when no file matches the icon name, which leaves the image
        // without a sprite.
        singleRewardViewScript.RewardImage.sprite = Resources.Load<Sprite>(IMAGE_PATH + data.Value.icon);
        singleRewardViewScript.RewardValue.text = data.Value.rewardAmount.ToString();
        // Passing false keeps the prefab's local position, rotation and scale under the new parent
        // instead of its world placement.
        singleRewardView.transform.SetParent(gameObject.transform, false);
    }

    private void createEmptyObject()
    {
        GameObject singleRewardView = Instantiate(EmptyRewardPrefab);
        singleRewardView.transform.SetParent(gameObject.transform, false);
    }

}
