/*
 * Builds fresh starting data for a new player: a character model with zero gold and scores and
 * starter gear, and an empty user profile whose only set member is its last-actions record. Each
 * call creates new objects and lists, so two callers never share one.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.ThisObvador
{
    public static class Default
    {
        public static CharacterModel createEmptyCharacter()
        {
            CharacterModel model = new CharacterModel();
            model.Name = "P";
            model.Resources = new ResourcesModel();
            model.Resources.Specials = new Specials();
            model.BoughtStoreItems = new List<VirtualItemId>();
            // The same three starter items go into the bought list, the unlocked list and the
            // equipment map, one per slot, so a new character owns, has unlocked and wears each of
            // them.
            model.BoughtStoreItems.Add(VirtualItemId.hat0);
            model.BoughtStoreItems.Add(VirtualItemId.suit0);
            model.BoughtStoreItems.Add(VirtualItemId.gloves0);

            model.UnlockedItems = new List<VirtualItemId>();
            model.UnlockedItems.Add(VirtualItemId.hat0);
            model.UnlockedItems.Add(VirtualItemId.suit0);
            model.UnlockedItems.Add(VirtualItemId.gloves0);

            model.Resources.Gold = 0;
            model.LastScore = 0;
            model.HighScore = 0;
            // Both tutorial flags start true, so a new character begins in the fight and store
            // tutorials.
            model.InFightTutorial = true;
            model.InStoreTutorial = true;
            model.Equipment = new Dictionary<ItemType, VirtualItemId>();
            model.Equipment.Add(ItemType.Gloves, VirtualItemId.gloves0);
            model.Equipment.Add(ItemType.Headgear, VirtualItemId.hat0);
            model.Equipment.Add(ItemType.Suit, VirtualItemId.suit0);
            model.RewardsManager = new RewardsManager();
            model.RewardsManager.UnlockedRewards = new List<string>();
            model.DaysOfLoginManager = new DaysOfLoginManager();
            model.Achievements = new AchievementsManager(new List<string>() { "ach001" });

            Debug.Log("DEFAULT: ::: createEmptyCharacter");

            return model;
        }

        public static ProfileObvador createEmptyUserProfile()
        {
            var emptyProfile = new ProfileObvador();
            emptyProfile.LastActions = new LastActionsObvador();
            return emptyProfile;
        }

    }
}
