/*
 * Shows one daily reward tile with the title "Day N". It enables one container image for the
 * tile's state (locked, collected or open) from the character's RewardsManager, and day 7 uses big
 * containers and a doubled icon. Clicking an open tile collects it, plays the victory sound,
 * launches coins from the click point and redraws the tile.
 */
using UnityEngine;
using UnityEngine.UI;

public class SingleRewardView : MonoBehaviour
{
    private RewardsManager rewardsManager;

    /// <summary>
    /// The reward id as text, set by RewardsView before Start. It is the key for every
    /// RewardsManager lookup.
    /// </summary>
    public string rewardString = "0";

    public Text RewardTitle;

    public Image RewardImage;
    public Text RewardValue;

    public Image RewardContianerLocked;

    public Image RewardContianerCollected;
    public Image RewardContianerOpen;

    public Image RewardContianerLockedBig;

    public Image RewardContianerCollectedBig;
    public Image RewardContianerOpenBig;

    private void Start()
    {
        RewardTitle.text = "Day " + rewardString;
        GetComponent<Button>().onClick.AddListener(RewardClick);
        // The manager is fetched in Start, so clicks only work after Start has run.
        rewardsManager = ThisObvador.Instance.LoggedInUser.UserData.Character.RewardsManager;
        UpdateState();
    }

    private void RewardClick()
    {
        // The state is checked here so that sound and coins happen only for an open reward;
        // CollectReward checks it again itself.
        if (rewardsManager.GetRewardState(rewardString) == RewardState.open)
        {
            rewardsManager.CollectReward(rewardString);
            AudioManager.PlayEffect(HardcodedStrings.VictorySound);
            // Turns the UI click into a world point and launches coins there with the given
            // counts.
            TouchManager.UIClickToWorldPoint((vector3) => { CoinLauncher.LaunchCoins(30, 40, vector3); }, null);
            UpdateState();
        }
    }

    private void UpdateState()
    {
        setContainerState(rewardsManager.GetRewardState(rewardString));
    }

    private void setContainerState(RewardState rewardState)
    {
        // For each state, days other than 7 use a small container and day 7 uses a big one. For
        // example, day 7 in the open state enables only RewardContianerOpenBig.
        RewardContianerLocked.enabled = rewardState == RewardState.locked && rewardString != 7.ToString();
        RewardContianerCollected.enabled = rewardState == RewardState.collected && rewardString != 7.ToString();
        RewardContianerOpen.enabled = rewardState == RewardState.open && rewardString != 7.ToString();
        bool showBigLocked = rewardState == RewardState.locked && rewardString == 7.ToString();
        bool showBigCollected = rewardState == RewardState.collected && rewardString == 7.ToString();
        bool showBigOpen = rewardState == RewardState.open && rewardString == 7.ToString();

        bool showBigAny = showBigLocked || showBigCollected || showBigOpen;
        // Day 7 hides its amount text and shows the enlarged icon instead.
        RewardValue.enabled = !showBigAny;
        EnlargeImage(showBigAny);

        RewardContianerLockedBig.enabled = showBigLocked;
        RewardContianerCollectedBig.enabled = showBigCollected;
        RewardContianerOpenBig.enabled = showBigOpen;
    }

    /// <summary>
    /// Only ever scales up and never restores the scale, so once enlarged the icon stays at double
    /// size.
    /// </summary>
    private void EnlargeImage(bool isBig)
    {
        if (isBig)
        {
            RewardImage.rectTransform.localScale = Vector2.one * 2;
        }
    }
}
