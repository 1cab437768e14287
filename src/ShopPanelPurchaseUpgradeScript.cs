/*
 * Shop row for a weapon upgrade paid in emeralds. It counts as owned when PlayerPrefs holds a
 * positive value under the weapon's name. Clicking an unowned, non-None weapon spends cost and
 * unlocks it, or shows a popup leading to the emeralds section when the balance is short.
 */
using UnityEngine;
using System.Collections;

public class ShopPanelPurchaseUpgradeScript : ShopPanelRowScript 
{
	public UIPanel weaponStatsPanel;
	
	public override void OnClick()
	{
		if(PlayerPrefs.GetInt(weaponUpgrade.ToString(), 0) <= 0 && weaponUpgrade != WeaponParentScript.Weapons.None)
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
		WeaponParentScript.UnlockWeapon(weaponUpgrade);
		MainMenuDirectorScript.PlaySoundEffect(director.itemPurchasedWithEmeraldsSfx);
		base.PurchaseSuccessfulHandler(purchase); 
	}
	
	public override void BeingShown()
	{
		// Applies textAlpha to the weapon-stats widgets before base.BeingShown runs, so they get
		// the value left by the previous ShowPurchasedLabel call.
		ArrayList widgets = MainMenuPanelScript.GetAllChildWidgets(weaponStatsPanel.transform);
		foreach(UIWidget widget in widgets)
		{
			widget.alpha = textAlpha;
		}
		
		base.BeingShown();
	}
}
