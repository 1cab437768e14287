/*
 * Shop row for a perk bought with emeralds; ownership is a positive PlayerPrefs value stored under
 * the perk type's name. BeingShown picks the locked or unlocked look from that flag and refills
 * the labels. Clicking an unowned perk spends cost emeralds and unlocks it. If the balance is
 * short, it shows a popup whose callback opens the shop's emeralds section.
 */
using UnityEngine;

public class PurchasePerkPanelScript : ShopPanelRowScript 
{
	public PerkSystemManagerScript.PerkType perkType;
	public UILabel unlockLevelNumberLabel;
	
	public override void BeingShown()
	{
		bool isAvailable = (PlayerPrefs.GetInt(perkType.ToString(), 0) > 0);
		// Unowned passes true, which in ShowPurchasedLabel means the locked background, half text
		// alpha and a visible price.
		ShowPurchasedLabel(!isAvailable);

		titleLabel.text = titleString;
		descriptionLabel.text = descriptionString;
		priceLabel.text = priceString;
		priceLabel.MarkAsChanged();
	}
	
	public override void OnClick()
	{
		if(PlayerPrefs.GetInt(perkType.ToString(), 0) <= 0)
		{
			if(director.emeraldPanelScript.RemoveEmeralds(cost))
			{
				PurchaseSuccessfulHandler(null);
			}
			else
			{
				director.popupPanelScript.ShowPopup("NOT ENOUGH EMERALDS", "WOULD YOU LIKE TO GET SOME FREE EMERALDS?", "YES", "NO", shopPanelScript.bar.transform.Find("EmeraldsButton").GetComponent<MainMenuShopSectionToggleButtonScript>().OpenAssociatedPanel);
			}
		}
	}
	
	public override void PurchaseSuccessfulHandler(GooglePurchase purchase)
	{
		PerkSystemManagerScript.UnlockPerk(perkType);
		
		if(PlayerPrefs.GetInt("SFX", 0) > 0)
		{
			MainMenuDirectorScript.PlaySoundEffect(director.itemPurchasedWithEmeraldsSfx);
		}
		ShowPurchasedLabel(false);
		base.PurchaseSuccessfulHandler(purchase); 
	}
}
