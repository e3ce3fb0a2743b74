/*
 * Reads and edits store items kept in the game data's store collection, keyed by item id string,
 * and applies purchases to the logged-in user's character. A purchase takes the price from gold
 * and logs the event to Facebook. It then either records an outfit item as bought or adds one to
 * the count of a special, and notifies the specials and resources listeners. The class also builds
 * Soomla currency pack definitions from store items.
 */
using System;
using System.Collections.Generic;

public class ObvadorVirtualStore
{
	public ObvadorVirtualStoreItem GetItem(VirtualItemId id)
	{
		// The id enum's name is the dictionary key; an id missing from the collection throws
		// KeyNotFoundException.
		return Items[id.ToString()];
	}

	public ObvadorVirtualStoreItem GetItem(string id)
	{
		return Items[id];
	}

	/// <summary>
	/// The caller must have checked the balance, because gold is reduced regardless (50 gold minus
	/// a price of 80 leaves -30). An id that ConsumeItem does not handle throws only after gold was
	/// deducted and the event was logged.
	/// </summary>
	public ObvadorVirtualStoreItem PurchaseItem(VirtualItemId id)
	{
		// A missing id throws here, before any state changes.
		var storeItem = Items[id.ToString()];

		// Reduce user's gold
		ThisObvador.Instance.LoggedInUser.UserData.Character.Resources.Gold -= storeItem.Price;

		FacebookHelper.LogEventToFacebook(storeItem, storeItem.Price);

		// Aggregates the item by type and id
		ConsumeItem(id);

		return storeItem;
	}

	/// <summary>
	/// Adds the amount as given and notifies no listener, unlike a purchase.
	/// </summary>
	public void RedeemGold(int amount)
	{
		// Increment user's gold reserve
		ThisObvador.Instance.LoggedInUser.UserData.Character.Resources.Gold += amount;
	}

	public void SetItemVisible(VirtualItemId id, bool isVisible)
	{
		// Changes the shared item object inside the collection, so every reader of Items sees the
		// new flag.
		Items[id.ToString()].IsVisible = isVisible;
	}

	/// <summary>
	/// Gloves 0-8, hats 0-8 and suits 0-6 are appended to BoughtStoreItems. The four special ids
	/// each add one to their counter. Any other id throws ArgumentOutOfRangeException before the
	/// listeners run.
	/// </summary>
	private void ConsumeItem(VirtualItemId id)
	{
		CharacterModel c = ThisObvador.Instance.LoggedInUser.UserData.Character;

		switch (id)
		{
			/*
			 * StoreItems Case!!
			 */
			case VirtualItemId.gloves0:
			case VirtualItemId.gloves1:
			case VirtualItemId.gloves2:
			case VirtualItemId.gloves3:
			case VirtualItemId.gloves4:
			case VirtualItemId.gloves5:
			case VirtualItemId.gloves6:
			case VirtualItemId.gloves7:
			case VirtualItemId.gloves8:

			case VirtualItemId.hat0:
			case VirtualItemId.hat1:
			case VirtualItemId.hat2:
			case VirtualItemId.hat3:
			case VirtualItemId.hat4:
			case VirtualItemId.hat5:
			case VirtualItemId.hat6:
			case VirtualItemId.hat7:
			case VirtualItemId.hat8:

			case VirtualItemId.suit0:
			case VirtualItemId.suit1:
			case VirtualItemId.suit2:
			case VirtualItemId.suit3:
			case VirtualItemId.suit4:
			case VirtualItemId.suit5:
			case VirtualItemId.suit6:
				/*ADD the item to the user BoughtItems*/
				ThisObvador.Instance.LoggedInUser.UserData.Character.BoughtStoreItems.Add(id);
				break;
			/*
			 * special items case!!
			 */
			case VirtualItemId.SlowClock:
				c.Resources.Specials.SlowTheClock++;
				break;
			case VirtualItemId.SuperHit:
				c.Resources.Specials.SuperHit++;
				break;
			case VirtualItemId.SkipStones:
				c.Resources.Specials.SkipStones++;
				break;
			case VirtualItemId.GoldMultiplier:
				c.Resources.Specials.GoldMultiplier++;
				break;
			default:
				throw new ArgumentOutOfRangeException("ID not defined [VirtualItemId]");
		}
		// The resources listeners pick up the gold change made in PurchaseItem. Both listeners
		// also fire for outfit items.
		ThisObvador.Instance.SpecialsChangedListener.NotifyListeners();
		ThisObvador.Instance.ResourcesChangedListener.NotifyListeners();
	}

	/// <summary>
	/// Nothing is cached; each access reads the current collection through
	/// ThisObvador.Instance.Data.
	/// </summary>
	public static Dictionary<string, ObvadorVirtualStoreItem> Items
	{
		get
		{
			return ThisObvador.Instance.Data.StoreItemCollection.Items;
		}
	}

	/// <summary>
	/// The sku must be a key in Items. The pack takes the item's amount (1 unless set) as its
	/// currency count and the item's Price as its market price. An unknown sku throws.
	/// </summary>
	public static Soomla.Store.VirtualCurrencyPack GetVirtualCurrencyPack(string sku, string currencyId)
	{
		if (Items.ContainsKey(sku))
		{
			var storeItem = Items[sku];
			return new Soomla.Store.VirtualCurrencyPack(
				storeItem.Name,					// name
				storeItem.Description,			// description
				sku,						// item id
				storeItem.amount,				// number of currencies in the pack
				currencyId,					// the currency associated with this pack
				new Soomla.Store.PurchaseWithMarket(sku, storeItem.Price)	// and its price
			);
		}
		else
		{
			throw new Exception(string.Format("Soomla sku `{0}` is not defined in ObvadorVirtualStore, maybe missing in storeItems.json..?", sku));
		}
	}
}
