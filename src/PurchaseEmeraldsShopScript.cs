/*
 * Shop row for an emerald pack. BeingShown forces the full-alpha, price-hidden look. On success it
 * adds numEmeralds to the stored count and to the on-screen panel, plays the purchase sound, then
 * lets the base refresh every row.
 */
using UnityEngine;

public class PurchaseEmeraldsShopScript : ShopPanelRowScript 
{
	public int numEmeralds;
	
	public override void BeingShown()
	{
		base.BeingShown();
		ShowPurchasedLabel(false);
	}
	
	public override void PurchaseSuccessfulHandler(GooglePurchase purchase)
	{
		EmeraldPanelScript.UpdateStoredEmeraldCount(numEmeralds);
		director.emeraldPanelScript.AddEmeralds(numEmeralds);
		MainMenuDirectorScript.PlaySoundEffect(director.itemPurchasedSfx);
		base.PurchaseSuccessfulHandler(purchase); 
		
		System.Collections.Generic.Dictionary<string, string> event_data = new  System.Collections.Generic.Dictionary<string, string>();
	    event_data.Add("NumEmeralds", numEmeralds.ToString());
	}
}
