using UnityEngine;

public class StarRatingGui : MonoBehaviour {
    public StartRatingButton[] StarImages;
    /// <summary>
    /// Static: shared by all instances, and Start never resets it.
    /// </summary>
    public static int starRating = 0;

    public void Start()
    {
        foreach (StartRatingButton star in StarImages)
        {
            star.SetCheked(false);
        }
    }

    public void StarClick(StartRatingButton star)
    {
        starRating = star.index;

        foreach (StartRatingButton star2 in StarImages)
        {
            // Lit by index, not array position.
            star2.SetCheked(star2.index <= star.index);
        }
    }
}
