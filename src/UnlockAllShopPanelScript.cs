/*
 * Shop row that unlocks every weapon for emeralds. It counts as purchased once any weapon value
 * other than Pistol is set in PlayerPrefs. A purchase sets the flag for every value of the enum,
 * Pistol and None included. Instead of textAlpha it keeps its own alpha, which ExtraUpdate pushes
 * to all child widgets each frame while enableUpdate is set.
 */
using UnityEngine;
using System.Collections;
using System;

public class UnlockAllShopPanelScript : ShopPanelRowScript 
{
	public float notAvailableAlpha;
	
	private ArrayList widgets;
	private float alpha;
	
	void Awake()
	{
		//must set both BG sprites opposite way cos it gets changed back in; once, as BeingShown runs on every show
		string backup = unPurchasedSpriteName;
		unPurchasedSpriteName = purchasedSpriteName;
		purchasedSpriteName = backup;
	}
	
	public override void BeingShown()
	{
		base.BeingShown();
		
		widgets = MainMenuPanelScript.GetAllChildWidgets(transform);
		alpha = 1.0f;
		// An unbought row passes true, which, with the sprite names swapped in Awake, shows the
		// sprite named as unlocked.
		ShowPurchasedLabel(!IsPurchased());
	}
	
	public override void OnClick()
	{
		if(!IsPurchased())
		{
			if(director.emeraldPanelScript.RemoveEmeralds(cost))
			{
				PurchaseSuccessfulHandler(null);
			}
		}
	}
	
	public bool IsPurchased()
	{
		foreach(WeaponParentScript.Weapons weapon in Enum.GetValues(typeof(WeaponParentScript.Weapons)))
		{
			if(weapon != WeaponParentScript.Weapons.Pistol)
			{
				if(PlayerPrefs.GetInt(weapon.ToString(), 0) > 0)
				{
					return true;
				}
			}
		}
		
		return false;
	}
	
	public override void PurchaseSuccessfulHandler(GooglePurchase purchase)
	{
		Debug.Log("unlock all shop button success");
		
		MainMenuDirectorScript.PlaySoundEffect(director.itemPurchasedWithEmeraldsSfx);
		
		foreach(WeaponParentScript.Weapons weapon in Enum.GetValues(typeof(WeaponParentScript.Weapons)))
		{
			PlayerPrefs.SetInt(weapon.ToString(), 1);
		}
		
		base.PurchaseSuccessfulHandler(purchase); 
	}
	
	public override void ShowPurchasedLabel(bool show)
	{
		if(show)
		{
			alpha = 1.0f;
			
			background.spriteName = unPurchasedSpriteName;
			if(pricePanel != null) pricePanel.gameObject.SetActive(true);
		}
		else
		{
			// Owned rows fade their widgets to notAvailableAlpha; unowned rows stay at full alpha.
			alpha = notAvailableAlpha;
			background.spriteName = purchasedSpriteName;
			if(pricePanel != null) pricePanel.gameObject.SetActive(false);
		}
	}
	
	public override void ExtraUpdate()
	{
		if(enableUpdate && widgets != null)
		{
			foreach(UIWidget widget in widgets)
			{
				widget.alpha = alpha;
			}
		}
	}
}
