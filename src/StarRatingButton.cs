using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One star of the rating row: index is its rating, and checking it swaps its Image's sprite.
/// </summary>
public class StarRatingButton : MonoBehaviour
{
    public int index;
    public Sprite CheckedSprite;
    public Sprite UncheckedSprite;

    public void SetChecked(bool isChecked)
    {
        GetComponent<Image>().sprite = isChecked ? CheckedSprite : UncheckedSprite;
    }
}
