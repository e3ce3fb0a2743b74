/*
 * Serializable models: a cross-promotion entry with a title, image URLs and two store links, and a
 * generic container pairing the logged-in user with those entries keyed by string.
 */
using System;
using System.Collections.Generic;

namespace ValdaRix.Models
{
    [Serializable]
    public class CrossPromotionGameModel
    {
        public string Title;
        public string ImageUrl;
        public string[] ImageUrls;
        public string PlayStoreUrl;
        public string AppStoreUrl;
    }

    [Serializable]
    public class GameDataModel<Pu, Pud>
        where Pu : ObvadorUser<Pud>
        where Pud : ObvadorUserData
    {
        public Pu LoggedInUser;
        public Dictionary<string, CrossPromotionGameModel> CrossPromotion;
    }
}
