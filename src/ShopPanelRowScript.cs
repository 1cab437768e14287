/*
 * Base class for a shop row: it holds the row's labels, sprites, price, cost and product ids, and
 * draws the row as locked or unlocked. Clicking a row that is not an owned weapon upgrade shows
 * the contacting-store panel. Once that panel's show finishes, the row consumes the Google product
 * and then starts the purchase. PurchaseSuccessfulHandler refreshes every row in the shop, and
 * Update forwards to the overridable ExtraUpdate.
 */
using UnityEngine;

public abstract class ShopPanelRowScript : SettingsPanelColumScript 
{
	public ContactingAppStorePanelScript contactingAppStorePanelScript;
	
	public UILabel titleLabel;
	public UILabel descriptionLabel;
	public UILabel priceLabel;
	public UISprite productSprite;
	public UISprite background;
	public UIPanel pricePanel;
	public WeaponParentScript.Weapons weaponUpgrade;
	
	public string priceString;
	public string titleString;
	public string descriptionString;
	
	public string storeKitProductId;
	public string googleProductId;
	
	public MainMenuDirectorScript director;
	public ShopPanelScript shopPanelScript;
	
	public int cost;

	protected string unPurchasedSpriteName = "submenu_shop_item_bg_locked";
	protected string purchasedSpriteName = "submenu_shop_item_bg_unlocked";
	protected float textAlpha = 0.5f;
 	
	/// <summary>
	/// Only the store price is taken from the SKU info; the purchase argument is not used.
	/// </summary>
	public void InitWithGooglePurchaseAndSkuInfo(GooglePurchase purchase, GoogleSkuInfo skuInfo)
	{
		priceString = skuInfo.price;
	}
	
	public override void BeingShown()
	{
		base.BeingShown();
		
		// Rows without a weapon keep whatever look a subclass sets; weapon rows show unlocked when
		// PlayerPrefs holds a positive value under the weapon's name.
		if(weaponUpgrade != WeaponParentScript.Weapons.None)
		{
			bool isAvailable = (PlayerPrefs.GetInt(weaponUpgrade.ToString(), 0) > 0);
			
			if(isAvailable)
			{
				ShowPurchasedLabel(false);
			}
			else
			{
				ShowPurchasedLabel(true);
			}
		}
		
		titleLabel.text = titleString;
		descriptionLabel.text = descriptionString;
		priceLabel.text = priceString;
	}
	
	public virtual void OnClick()
	{
		if(PlayerPrefs.GetInt(weaponUpgrade.ToString(), 0) > 0 && weaponUpgrade != WeaponParentScript.Weapons.None)
		{
		}
		else
		{
			// The purchase starts once the contacting-the-store panel has faded in.
			contactingAppStorePanelScript.gameObject.SetActive(true);
			contactingAppStorePanelScript.ShowSelf(true, ShownCallback);
		}
	}

	public void ShownCallback(bool butNotUsed)
	{
		Debug.Log("Purchasing product with googleIAB");
		GoogleIAB.consumeProduct(googleProductId);
		GoogleIABManager.ClearConsumePurchaseEvents();
		// Both the failed and the succeeded consume events lead to purchaseProduct for the same
		// product id.
		GoogleIABManager.consumePurchaseFailedEvent += consumeFinishedHandler;
		GoogleIABManager.consumePurchaseSucceededEvent += consumeSuccededHandler;
	}
	
	public virtual void consumeFinishedHandler (string error) 
	{
		GoogleIAB.purchaseProduct(googleProductId);
	}
	
	public virtual void consumeSuccededHandler (GooglePurchase purchase)
	{
		GoogleIAB.purchaseProduct(googleProductId);
	}
	
	public virtual void PurchaseSuccessfulHandler(GooglePurchase purchase)
	{
		foreach(ShopPanelRowScript script in shopPanelScript.shopPanelRowScripts)
		{
			script.BeingShown();
		}
	}
	
	/// <summary>
	/// true gives the locked look (textAlpha 0.5, locked background, price panel shown); false
	/// gives full alpha and the unlocked background and hides the price panel; a null pricePanel is
	/// skipped.
	/// </summary>
	public virtual void ShowPurchasedLabel(bool show)
	{
		if(show)
		{
			textAlpha = 0.5f;
			background.spriteName = unPurchasedSpriteName;
			if(pricePanel != null) pricePanel.gameObject.SetActive(true);
		}
		else
		{
			textAlpha = 1.0f; 
			background.spriteName = purchasedSpriteName;
			if(pricePanel != null) pricePanel.gameObject.SetActive(false);
		}
	}
	
	public virtual void ExtraUpdate() {}
	
	public void Update()
	{
		ExtraUpdate();
	}
}
