/*
 * Holds a player's saved character state and the rules for equipping, owning and unlocking store
 * items. Unlocks flow through AddToUnlocked, which records the id, marks items with a positive
 * lock value as recently unlocked for one day and grants a special item as one unit; UnlockItems,
 * CheckForFriendInviteReward and UnlockItemById all end there. Several methods read and write the
 * logged-in user's character through the ThisObvador singleton rather than through this object.
 * ScoreShareCheck walks a fixed milestone table one step per call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Utilities;
using ValdaRix;
using ValdaRix.Models;
using UnityEngine;

public class CharacterModel
{
    public string Name;
    public double LastScore;
    public double HighScore;
    public ResourcesModel Resources;
    public DaysOfLoginManager DaysOfLoginManager;
    public bool InFightTutorial;
    public bool InStoreTutorial;
    public bool isFacebookUser;

    public AchievementsManager Achievements;

    public List<FriendInviteReward> CollactedRewards = new List<FriendInviteReward>(); 

    public RewardsManager RewardsManager;

    public List<VirtualItemId> BoughtStoreItems;
    public List<VirtualItemId> UnlockedItems;
    /// <summary>
    /// Maps each item id to the time its recent mark expires; expired entries are removed only by
    /// UpdateRecentlyUnlockedItems.
    /// </summary>
    public Dictionary<VirtualItemId, DateTime> RecentlyUnlockedItems= new Dictionary<VirtualItemId , DateTime>();
    /// <summary>
    /// Holds one equipped item per item type.
    /// </summary>
    public Dictionary<ItemType, VirtualItemId> Equipment;

    public SessionInfo SessionInfo = new SessionInfo();      
    public bool isAlreadyRecommendToFriendReceived;
    public string OneSignalUserId;
    
    /// <summary>
    /// Last milestone that triggered a share screen; it starts at 0, which is not in the table.
    /// </summary>
    private int lastHighScoreMilestone;
    
    /// <summary>
    /// Every max score the player gets over a score defined here - player will see share screen (if not seen already)
    /// </summary>
    private static int[] highScoreMilestones = new int[]{5,7,18,28, 40, 65,80,100};

    /// <summary>
    /// Sums the Bonus of each equipped item's store entry and divides by 100, so bonuses 10 and 15
    /// give 0.25; an equipped id missing from the store throws.
    /// </summary>
    public float getTotalBonus()
    {
        float total = 0;
        foreach (VirtualItemId itemId in Equipment.Values)
        {
            
            ObvadorVirtualStoreItem itemToBonus;
            // Store entries are keyed by the enum name of the item id.
            if (!ThisObvador.Instance.Data.StoreItemCollection.Items.TryGetValue(itemId.ToString(),
                out itemToBonus))
            {
                throw new Exception("virtual id doesn't match real id, this is very very bad");
            }
            total += itemToBonus.Bonus;
        }
        return total/100;
    }

    public void CheckForFriendInviteReward()
    {       
        if (ThisObvador.Instance.LoggedInUser.friendInviteRewardList == null)
            ThisObvador.Instance.LoggedInUser.friendInviteRewardList = new List<FriendInviteReward>();

        foreach (var item in ThisObvador.Instance.LoggedInUser.friendInviteRewardList)
        {
            // A reward counts as collected when one from the same friend for the same item is.
            if (!CollactedRewards.Any(collected => collected.fromId == item.fromId && collected.rewardType == item.rewardType))
            {
                // Each new reward counts as one accepted invite, which UnlockItems compares
                // against FacebookInvite lock values.
                ThisObvador.Instance.LoggedInUser.facebookInvitesAccepted++;
                var itemUnlocked = GameManager.Instance.Store.GetItem(item.rewardType);
                
                // Recording the reward before unlocking keeps later passes from granting it again;
                // the sync and the popup run once for each new reward.
                CollactedRewards.Add(item);
                UnlockItemById(itemUnlocked.Id);

                ThisObvador.Instance.SyncData(true);
                var text = item.isInviteReward ? "Welcome!" : "Congratulations!";
                ObvadorUnlockPopUp.Show(text, string.Format("Your friend invite has unlocked {0}!", itemUnlocked.Name), itemUnlocked.Image);     
                
            }
        }
    }

    public bool IsRecentlyUnlocked(VirtualItemId itemId)
    {
        // Checks only whether the key is present, so an expired entry still counts until
        // UnlockItems removes it.
        return RecentlyUnlockedItems.ContainsKey(itemId);
    }

    public bool isItemAlreadyEquipped(ObvadorVirtualStoreItem item)
    {
        return Equipment.ContainsKey(item.Type) && Equipment[item.Type] == item.Id;
    }

    public bool isItemOwned(ObvadorVirtualStoreItem item)
    {
        return BoughtStoreItems.Contains(item.Id);
    }
    public ObvadorVirtualStoreItem GetEquippedItem(ItemType type)
    {
        // Throws KeyNotFoundException when nothing is equipped for that type.
        return GameManager.Instance.Store.GetItem(Equipment[type]);
    }

    public void EquipItem(ObvadorVirtualStoreItem item)
    {
        if (Equipment.ContainsKey(item.Type))
        {
            Equipment[item.Type] = item.Id;
        }
        else
        {
            Equipment.Add(item.Type, item.Id);
        }
    }
    
    public void UnlockItems()
    {
        // Lock types other than FacebookInvite and HighScore are not unlocked here. For example, a
        // HighScore item with LockProperty 40 unlocks once HighScore reaches 40.
        foreach (var item in ObvadorVirtualStore.Items.Values)
        {
            switch (item.LockType)
            {
                case UnlockType.FacebookInvite:
                    if (!UnlockedItems.Contains(item.Id) && item.LockProperty <= ThisObvador.Instance.LoggedInUser.facebookInvitesAccepted)
                    {
                        AddToUnlocked(item);
                    }
                    break;
                case UnlockType.HighScore:
                    if (!UnlockedItems.Contains(item.Id) && item.LockProperty <= ThisObvador.Instance.LoggedInUser.UserData.Character.HighScore)
                    {
                        AddToUnlocked(item);
                    }
                    break;
            }
        }
        // Drops recent marks whose expiry time has passed.
        UpdateRecentlyUnlockedItems();
    }

    private void AddToUnlocked(ObvadorVirtualStoreItem item)
    {

        UnlockedItems.Add(item.Id);
        // Items with a lock value of 0 or less are unlocked without a recent mark. Dictionary.Add
        // throws if the id already has a recent mark.
        if (item.LockProperty > 0)
        {
            RecentlyUnlockedItems.Add(item.Id, DateTime.Now.AddDays(1)); 
        }
        if (item.Type == ItemType.Special)
        {           
            // Special items grant one unit of the special through the logged-in character's
            // resources.
            ThisObvador.Instance.LoggedInUser.UserData.Character.Resources.Specials.AddSpecial(item.Id, 1);
        }
    }

    private void UpdateRecentlyUnlockedItems()
    {
        RecentlyUnlockedItems = RecentlyUnlockedItems.Where(newUntil => DateTime.Now < newUntil.Value)
                             .ToDictionary(newUntil => newUntil.Key, newUntil => newUntil.Value);
    }

    /// <summary>
    /// Returns, without unlocking it, the locked HighScore item with the lowest LockProperty that
    /// the high score reaches and that is not yet in UnlockedItems. With locked items at 5, 18 and
    /// 40 and a high score of 20, the item at 5 is returned, or the one at 18 if 5 is already
    /// unlocked. FacebookInvite and no match give null; other types throw.
    /// </summary>
    public ObvadorVirtualStoreItem UnlockHighScoreItem(UnlockType type)
    {
        switch (type)
        {
            case UnlockType.FacebookInvite:
                break;
            case UnlockType.HighScore:
                var items = ObvadorVirtualStore.Items.Where(kvp => kvp.Value.LockType.Equals(UnlockType.HighScore) && kvp.Value.IsLocked).OrderBy(kvp => kvp.Value.LockProperty).ToList();

                foreach (var kvp in items.Where(key => key.Value.LockProperty <= ThisObvador.Instance.LoggedInUser.UserData.Character.HighScore  && !UnlockedItems.Contains(key.Value.Id)))
                {
                    return kvp.Value;
                }
                break;
            default:
                throw new ArgumentOutOfRangeException("type");
        }
        return null;
    }

    public void UnlockItemById(VirtualItemId id)
    {
        // SingleOrDefault throws if two store items share the id.
        ObvadorVirtualStoreItem item = ObvadorVirtualStore.Items.Values.SingleOrDefault(i => i.Id == id);
        if (item != null)
        {
            // An item already unlocked, e.g. by reaching the invite count, is not added again.
            if (!UnlockedItems.Contains(id)) AddToUnlocked(item);
        }
        else
        {
            Debug.LogError(id + " Was Not Found In Items");
        }
    }

    public bool isUnlockItemById(VirtualItemId id)
    {
        return UnlockedItems.Contains(id);       
    }

    /// <summary>
    /// When share screen is needed - this function is called
    /// </summary>
    /// <returns>should show share screen</returns>
    public bool ScoreShareCheck()
    {        
        var score = GameManager.Instance.Attributes.CurrentHighScore;
        if (score > lastHighScoreMilestone)
        {
            // The next milestone is the entry after the last one reached; from the initial 0,
            // which the table lacks, a not-found result of -1 gives index 0. With a last milestone
            // of 7 and a score of 20, 7 is at position 1 and index 2 holds 18; since 20 > 18, 18
            // is stored and true is returned.
            var index = highScoreMilestones.IndexOf(n => n == lastHighScoreMilestone) + 1;
            // Advances at most one milestone per call and needs a score strictly above it; past
            // the final 100 the index equals the length, so nothing more triggers.
            if (index < highScoreMilestones.Length && score > highScoreMilestones[index])
            {
                lastHighScoreMilestone = highScoreMilestones[index];
                return true;
            }
        }
        return false;
    }
}
