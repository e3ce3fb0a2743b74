// The host: names each store row after its item id (e.g. "gloves1"), so a typed command can reach one
// row's buttons by path, e.g. "tap Store/Outfits/List/gloves1/BuyButton".
using UnityEngine;

namespace Host
{
	public class StoreRowName : MonoBehaviour
	{
		private void Start()
		{
			this.name = this.GetComponent<BaseListItemView>().Item.Id.ToString();
		}
	}
}
