/*
 * Base class for shop row views. Setting Item stores the data and calls OnItemChanged, which
 * subclasses override to read the data and refresh their widgets. UpdateUI and OnBuyClick are
 * empty here, for subclasses to fill.
 */
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;

public class BaseListItemView : MonoBehaviour
{
    protected const string STRING_TO_REMOVE_FROM_MARKET_TITLE = " (Soomla Template)";
    protected const string BUY_FORMAT = "Buy ({0})";
    protected const string UPGRADE_FORMAT = "Upgrade to {0} ({1})";

    [SerializeField]
    protected Button BuyButton;
    [SerializeField]
    protected Text BuyButtonLabel;

    protected BaseListItemData item;
    private string itemName;

    private readonly string TAG = typeof(BaseListItemView).Name;

    public virtual BaseListItemData Item
    {
        get { return item; }
        set
        {
            item = value;
            OnItemChanged();
        }
    }

    protected virtual void OnItemChanged()
    {

    }

    protected virtual void UpdateUI()
    {

    }

    public virtual void OnBuyClick()
    {

    }
}
