/*
 * Shows a SpecialModel as a shop row. When Item is set, it loads the sprite named by the model's
 * Id and writes the name with the level in brackets. It then hides the first child of
 * statsDescriptionBox, which it holds as propertyTemplate.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpecialListItemView : BaseListItemView
{    
    private SpecialModel data;

    [SerializeField] protected Text nameLabel;
    [SerializeField] protected Text descriptionLabel;
    [SerializeField] protected Text amountLabel;
    [SerializeField] protected RectTransform amountPanel;
    [SerializeField] protected Text currentLevelLabel;
    [SerializeField] protected Image itemImage;
    [SerializeField] protected Image soldImage;
    [SerializeField] protected Image purchasedImage;
    [SerializeField] protected Image equippedImage;
    [SerializeField] protected Text visualBuyButtonLabel;
    [SerializeField] protected Button upgradeButton;
    [SerializeField] protected Text upgradeButtonLabel;
    [SerializeField] protected Button overlayButton;
    [SerializeField] protected RectTransform statsDescriptionBox;
    
    
    /// <summary>
    /// Update User Interface.
    /// </summary>
    protected override void OnItemChanged()
    {
        // When Item is not a SpecialModel, data becomes null and the labels and sprite stay as
        // they were.
        data = Item as SpecialModel;

        if (data != null)
        {
            var sprite = Resources.Load<Sprite>(Consts.ITEM_AVATARS_PATH + data.Id);

            if (sprite != null)
            {
                itemImage.sprite = sprite;
            }
            
            // A model named Shield at level 2 reads "Shield (2)".
            nameLabel.text = string.Format("{0} ({1})", data.Name, data.Level);

            UpdateStatsDescriptions();
        }
    }

    private void UpdateStatsDescriptions()
    {
        // statsDescriptionBox must have at least one child, or GetChild(0) throws.
        var propertyTemplate = statsDescriptionBox.transform.GetChild(0).gameObject;
        propertyTemplate.SetActive(false);
    }


    /// <summary>
    /// Parents the clone under statsDescriptionBox and resets its local scale to one, since
    /// SetParent keeps world scale by default.
    /// </summary>
    private void CreateUIText(string text, GameObject gObj)
    {
        var tempText = Instantiate(gObj);
        tempText.transform.SetParent(this.statsDescriptionBox);
        tempText.transform.localScale = Vector3.one;
        tempText.name = text;
        tempText.GetComponent<Text>().text = text;
    }

    
}
