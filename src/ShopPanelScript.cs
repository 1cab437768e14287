/*
 * Builds the in-app shop. On Awake it hooks Google Play billing events and requests inventory for
 * every row that has a Google product ID. On Start it scales the panel to the screen and lays out
 * the perk panels with their prices. Inventory replies and successful purchases are routed to the
 * rows whose Google product ID matches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class ShopPanelScript : MonoBehaviour {
	
	public UIPanel scrollPanel;
	public SpringPanel scrollPanelSp;
	public SettingsPanelColumScript[] settingsPanelColumnScripts;
	public ShopPanelRowScript[] shopPanelRowScripts;
	public PurchasePerkPanelScript[] perkPanelScripts;
	public float perkPanelHorizontalSpacing;
	public ContactingAppStorePanelScript contactingAppStorePanelScript;
	public MainMenuDirectorScript director;
	public UIPanel backgroundPanel;
	public GameObject bar;
	public bool productListRecieved;

	private void Awake()
	{
		// Handlers are attached before the inventory query is sent so its reply has somewhere to
		// go; OnDestroy removes the same four.
		GoogleIABManager.queryInventorySucceededEvent += HandleGoogleIABManagerqueryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += ProductListRequestFailed;
		GoogleIABManager.purchaseSucceededEvent += PurchaseSuccessfulHandler;
		GoogleIABManager.purchaseFailedEvent += contactingAppStorePanelScript.PurchaseFailedHandler;

		productListRecieved = false;
		string[] productIds = GetProductIds();
		GoogleIAB.init("GOOGLE_PLAY_PUBLIC_KEY_PLACEHOLDER");
		ArrayList googleProductIds = new ArrayList();

		foreach( ShopPanelRowScript script in shopPanelRowScripts) {
			// Rows with an empty Google product ID are left out of the query.
			if( script.googleProductId.CompareTo(string.Empty) != 0) {
				googleProductIds.Add( script.googleProductId);
			}
		}

		string[] productIdsArray = new string[googleProductIds.Count];
		int i=0;
		foreach( string id in googleProductIds) {
			productIdsArray[i++] = id;
		}
		GoogleIAB.queryInventory(productIdsArray);

		GoogleIAB.enableLogging(true);
		GoogleIAB.setAutoVerifySignatures(true);
	}

	// The billing events are static: a shop left behind by a scene load must stop answering them.
	void OnDestroy()
	{
		GoogleIABManager.queryInventorySucceededEvent -= HandleGoogleIABManagerqueryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= ProductListRequestFailed;
		GoogleIABManager.purchaseSucceededEvent -= PurchaseSuccessfulHandler;
		GoogleIABManager.purchaseFailedEvent -= contactingAppStorePanelScript.PurchaseFailedHandler;
	}
	
	
	// Use this for initialization
	void Start () {
		Vector2 screenSize = director.GetEffectiveNGUIScreenSize();


		Vector2 backgroundScale = transform.FindChild("ShopBackground").localScale;
		// Scales the whole panel so the background's scaled height equals half the effective
		// screen height; an 800-unit screen and a 200-unit background give a factor of 2.
		float scaleY = (screenSize.y/2)/backgroundScale.y;
		transform.localScale *= scaleY;


		float screenAspect = screenSize.x/screenSize.y;
		float backgroundAspect = backgroundScale.x/backgroundScale.y;

		// Stretches the bar by how much wider the screen is than the background; a screen aspect
		// of 1.5 over a background aspect of 1.0 scales it by 1.5.
		float resizeRatio = screenAspect/backgroundAspect;
		bar.transform.localScale *= resizeRatio;
		EnableScrollPanel();

		GoalTrackerScript gtScript = GoalTrackerScript.GetInstance();

		for(int i=0;i<perkPanelScripts.Length;i++) {

			PurchasePerkPanelScript perk = perkPanelScripts[i];
			perk.cost = PerkSystemManagerScript.perkPrices[(int)perk.perkType];
			string picepoint = perk.cost.ToString();
			// A single comma goes three digits from the right, so 12500 becomes 12,500.
			if( picepoint.Length > 3) {
				picepoint = picepoint.Insert(picepoint.Length-3,",");
			}
			perk.priceString = picepoint;
			perk.unlockLevelNumberLabel.text = PerkSystemManagerScript.perkLevels[(int)perk.perkType].ToString();
			Vector3 pos = perk.transform.localPosition;
			// Places perks left to right by unlock order: order 1 sits at x = 0 and order 2 one
			// spacing to the right.
			pos.x = perkPanelHorizontalSpacing*PerkSystemManagerScript.GetPerkUnlockOrderNumber(perk.perkType) -perkPanelHorizontalSpacing;
			perk.transform.localPosition = pos;
		}
	}


	public string[] GetProductIds() {
		// Counts first and fills second, so the returned array holds exactly the rows with a
		// non-empty StoreKit ID, in row order.
		int count = 0;
		foreach( ShopPanelRowScript script in shopPanelRowScripts) {
			if(script.storeKitProductId != string.Empty) {
				count++;
			}
		}
		string [] prodIds = new string[count];
		int j=0;
		foreach( ShopPanelRowScript script in shopPanelRowScripts) {
			if(script.storeKitProductId != string.Empty) {
				prodIds[j++] = script.storeKitProductId;
			}
		}

		return prodIds;
	}

	void PurchaseSuccessfulHandler( GooglePurchase purchase) {
		foreach( ShopPanelRowScript script in shopPanelRowScripts) {
			// Every row with a matching Google product ID receives the purchase, so rows sharing
			// an ID are all notified.
			if( purchase.productId.CompareTo(script.googleProductId) == 0) {
				script.PurchaseSuccessfulHandler(purchase);
			
			}
		}
	}

	void PurchaseFailedHandler( string reason ) {
		LSNativeCall.ShowAlertMessage( "Purchase Failed", reason, "Continue" ); 
	}

	void PurchaseCanceledHandler( string reason ) {

	}

	void HandleGoogleIABManagerqueryInventorySucceededEvent (List<GooglePurchase> purchases, List<GoogleSkuInfo> skuInfos)
	{
		Debug.Log("Recieved store product list");
		productListRecieved = true;
		// Pairs purchases and SKU infos by position, so skuInfos must hold at least as many
		// entries as purchases. Only rows matching a purchase in the reply are initialized and
		// shown here.
		for( int i=0;i<purchases.Count;i++) {
			GooglePurchase purchase = purchases[i];
			GoogleSkuInfo skuInfo = skuInfos[i];
			foreach( ShopPanelRowScript script in shopPanelRowScripts) {
				if( script.googleProductId == purchase.productId) {
					script.InitWithGooglePurchaseAndSkuInfo(purchase,skuInfo);
					script.BeingShown();
				}
			}
		}
	}

	public void ProductListRequestFailed( string reason) {

	}

	public void EnableScrollPanel() {
		// Called from Start; tells every row it is being shown, whether or not product data has
		// arrived.
		foreach( ShopPanelRowScript script in shopPanelRowScripts) {
			script.BeingShown();
		}
	}

}
