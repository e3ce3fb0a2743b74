/*
 * Stores a clicked star's index as the rating and checks that star plus every star with an equal
 * or lower index.
 */
using UnityEngine;

public class StarRatingGui : MonoBehaviour {
    public StarRatingButton[] StarImages;
    /// <summary>
    /// Static, so every instance shares one rating; it stays 0 until a star is clicked.
    /// </summary>
    public static int starRating = 0;

    public void Start()
    {
        foreach (StarRatingButton star in StarImages)
        {
            star.SetChecked(false);
        }
    }

    public void StarClick(StarRatingButton star)
    {
        starRating = star.index;

        foreach (StarRatingButton star2 in StarImages)
        {
            star2.SetChecked(star2.index <= star.index);
        }
    }
}
