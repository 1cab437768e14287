/*
 * Shop row that trades cost emeralds for numKeys keys. It adds the keys to the key panel one at a
 * time through a self-rescheduling Invoke chain, with keyAddDelay seconds between keys.
 */
using UnityEngine;

public class ShopPanelPurchaseKeysScript : ShopPanelRowScript 
{
	public int numKeys;
	public float keyAddDelay;
	
	private int keysLeftToAdd;
	
	public override void OnClick()
	{
		if(director.emeraldPanelScript.RemoveEmeralds(cost))
		{
			PurchaseSuccessfulHandler(null);
		}
	}
	
	public override void PurchaseSuccessfulHandler(GooglePurchase purchase)
	{
		keysLeftToAdd = numKeys;
		
		Invoke("AddKeys", 0);
		
		base.PurchaseSuccessfulHandler(purchase);
	}
	
	private void AddKeys()
	{
		// Post-decrement: with numKeys 3, calls see 3, 2 and 1 and add keys; the fourth sees 0 and
		// ends the chain.
		if(keysLeftToAdd-- > 0)
		{
			director.keyPanelScript.AddKey();
	
			Invoke("AddKeys", keyAddDelay);
		}
	}
}
