/*
 * Debug button handlers. Each handler buys one virtual item (slow clock, super hit or gold
 * multiplier) through GameManager's store, and OnClick does nothing.
 */
using UnityEngine;
using ValdaRix.Singletons;
using UnityEngine;

public class DBGScript : MonoBehaviour
{
	public void OnClick()
	{

	}

    public void OnClickSlowTime()
    {
        GameManager.Instance.Store.PurchaseItem(VirtualItemId.SlowClock);
    }

    public void OnClickSuperHit()
    {
        GameManager.Instance.Store.PurchaseItem(VirtualItemId.SuperHit);
    }

    public void OnClickGoldMultiplier()
    {
        GameManager.Instance.Store.PurchaseItem(VirtualItemId.GoldMultiplier);
    }
}
