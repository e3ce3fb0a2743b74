/*
 * On start, loads the list item prefab and unlocks the logged-in character's items. It then fills
 * two store lists from the virtual store catalog: props (gloves, headgear, suits) and power-ups
 * (Special items).
 */
using UnityEngine;
using System.Linq;

public class StoreContentManager : MonoBehaviour
{
    public ListContainerInit PropsItemList;
    public ListContainerInit PowerUpsItemList;
    private GameObject listItemViewPrefab;

    // Use this for initialization
    public void Start()
    {
        listItemViewPrefab = Resources.Load<GameObject>(Consts.STORE_LIST_ITEM_VIEW_PREFAB_NAME);

        ThisObvador.Instance.LoggedInUser.UserData.Character.UnlockItems();
        initPropsItemList();
        initPowerUpsItemList();
    }

    private void initPropsItemList()
    {
        // The second OrderBy sets the main order by type, and because OrderBy is stable, price
        // order is kept within each type. Gloves sort under the Special key rather than their own.
        PropsItemList.InitContainer(ObvadorVirtualStore.Items.Values.Where(x => x.Type == ItemType.Gloves || x.Type == ItemType.Headgear || x.Type == ItemType.Suit).OrderBy(x => x.Price).OrderBy(x =>
        {
            if (x.Type == ItemType.Gloves)
            {
                return ItemType.Special;
            }
            return x.Type;
        }).ToArray(), listItemViewPrefab, true);
    }

    private void initPowerUpsItemList()
    {
        PowerUpsItemList.InitContainer(ObvadorVirtualStore.Items.Values.Where(x => x.Type == ItemType.Special).ToArray(), listItemViewPrefab, true);
    }
}
