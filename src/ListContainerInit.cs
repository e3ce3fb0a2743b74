using System;
using System.Collections.Generic;
using System.Linq;
using ValdaRix.Extensions;
using UnityEngine;
using UnityEngine.UI;
using Soomla.Store;

/// <summary>
/// Lays out shop rows in a scroll list of one orientation and fills it from data.
/// </summary>
public class ListContainerInit : MonoBehaviour
{

    public enum Orientation
    {
        Vertical,
        Horizontal
    }

    public Orientation ListOrientation;

    private RectTransform goodsContainer;

    /// <summary>
    /// Called on the Awake.
    /// </summary>
    protected void Awake()
    {
        // Needs a HorizontalLayoutGroup and VerticalLayoutGroup on this object and a ScrollRect on
        // the parent, or these lines throw.
        goodsContainer = GetComponent<RectTransform>();
        var horizontalLayoutGroup = GetComponent<HorizontalLayoutGroup>();
        var verticalLayoutGroup = GetComponent<VerticalLayoutGroup>();

        ScrollRect scrollRect = transform.parent.GetComponent<ScrollRect>();

        var isHorizontal = ListOrientation == Orientation.Horizontal;
        scrollRect.horizontal = isHorizontal;
        horizontalLayoutGroup.enabled = isHorizontal;

        var isVertical = ListOrientation == Orientation.Vertical;
        scrollRect.vertical = isVertical;
        verticalLayoutGroup.enabled = isVertical;
    }

    /// <summary>
    /// Called on the Start.
    /// </summary>
    protected void Start()
    {
       

        // After one second the fitter and vertical layout are switched off so the row positions
        // they computed stay fixed; rows added later are not laid out.
        this.WaitAndDo(1.0f, () =>
        {
            GetComponent<ContentSizeFitter>().enabled = false;
            GetComponent<VerticalLayoutGroup>().enabled = false;
        }
        );

    }

    /// <summary>
    /// Inits the container.
    /// </summary>
    /// <param name="items">Items.</param>
    /// <param name="itemTemplatePrefab">Item template prefab.</param>
    /// <param name="isNewList">If set to <c>true</c> is new list.</param>
    public void InitContainer(ICollection<BaseListItemData> items, UnityEngine.Object itemTemplatePrefab, bool isNewList = true)
    {
        // Appended lists keep their given order; only a new list is sorted.
        ICollection<BaseListItemData> itemsToUse = items;

        if (isNewList)
        {
            // Equipped items come first (key 0 before 1); OrderBy is stable, so the rest keep
            // their order. Every item must be a ObvadorVirtualStoreItem or the cast throws.
            itemsToUse = items
                .OrderBy(item => ThisObvador.Instance.LoggedInUser.UserData.Character.isItemAlreadyEquipped((ObvadorVirtualStoreItem)item)?0:1).ToList();
        }

        foreach (var listItem in itemsToUse)
        {
            // The prefab must be a GameObject; anything else gives null and the row is skipped.
            var itemView = Instantiate(itemTemplatePrefab) as GameObject;

            if (itemView != null)
            {
                var rectTransform = itemView.GetComponent<RectTransform>();
                // false keeps the prefab's local layout values instead of its world position.
                rectTransform.SetParent(goodsContainer, false);

                var component = itemView.GetComponent<BaseListItemView>();

                if (component != null)
                {                    
                    component.Item = listItem;
                }
                else
                {
                    Debug.Log("Data is null");
                }
            }
        }
    }

   

    /// <summary>
    /// Inits the mixed container.
    /// </summary>
    /// <param name="items">Items.</param>
    /// <param name="itemTemplatePrefab">Item template prefab.</param>
    public void InitMixedContainer(ICollection<BaseListItemData>[] items, UnityEngine.Object[] itemTemplatePrefab)
    {
        // Only the first list is sorted with equipped items first; later lists are appended after
        // it unsorted.
        InitContainer(items[0], itemTemplatePrefab[0], true);

        for (int index = 1; index < items.Length; index++)
        {
            InitContainer(items[index], itemTemplatePrefab[index], false);
        }
    }

    /// <summary>
    /// Destroys all virtual store item views from goodContainer.
    /// </summary>
    /// <param name="goodsContainer">Goods container.</param>
    private void DestroyVirtualStoreItemViews(Transform goodsContainer)
    {
        // Get rid of dynamic goods:
        for (int i = 0; i < goodsContainer.childCount; i++)
        {
            // Destroy takes effect at frame end, so childCount stays the same through the loop and
            // every child is reached.
            Destroy(goodsContainer.GetChild(i).gameObject);
        }
    }
}
