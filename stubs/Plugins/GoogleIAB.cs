// Stand-in for Google in-app billing (the GoogleIAB plugin and its GoogleIABManager events).
// It answers unpaid: the inventory holds no purchases, a consume fails (nothing is owned) and a
// purchase fails through purchaseFailedEvent. As from the real store, each answer arrives on a
// later frame. Each call is printed to Host.log.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchase
{
	public string productId;
}

public class GoogleSkuInfo
{
	public string productId;
	public string price;
}

public static class GoogleIAB
{
	public static void init(string publicKey)
	{
		Host.log.WriteLine("GoogleIAB.init");
	}

	public static void enableLogging(bool shouldEnable)
	{
		Host.log.WriteLine("GoogleIAB.enableLogging(" + shouldEnable + ")");
	}

	public static void setAutoVerifySignatures(bool shouldVerify)
	{
		Host.log.WriteLine("GoogleIAB.setAutoVerifySignatures(" + shouldVerify + ")");
	}

	public static void queryInventory(string[] skus)
	{
		Host.log.WriteLine("GoogleIAB.queryInventory(" + string.Join(", ", skus) + ")");
		GoogleIABManager.Answer(GoogleIABManager.queryInventorySucceeded);
	}

	public static void consumeProduct(string sku)
	{
		Host.log.WriteLine("GoogleIAB.consumeProduct(" + sku + ")");
		GoogleIABManager.Answer(delegate { GoogleIABManager.consumePurchaseFailed("Item not owned: " + sku); });
	}

	public static void purchaseProduct(string sku)
	{
		Host.log.WriteLine("GoogleIAB.purchaseProduct(" + sku + ")");
		GoogleIABManager.Answer(delegate { GoogleIABManager.purchaseFailed("No payment was made for " + sku); });
	}
}

// Receives the store's answers (on a kept object of its own) and raises them as events.
public class GoogleIABManager : MonoBehaviour
{
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	public static void ClearConsumePurchaseEvents()
	{
		consumePurchaseSucceededEvent = null;
		consumePurchaseFailedEvent = null;
	}

	static GoogleIABManager instance;
	List<Action> answers = new List<Action>();

	internal static void Answer(Action answer)
	{
		if (instance == null)
		{
			GameObject go = new GameObject("GoogleIABManager");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<GoogleIABManager>();
		}
		instance.answers.Add(answer);
	}

	void Update()
	{
		List<Action> due = answers;
		answers = new List<Action>();
		foreach (Action answer in due) answer();
	}

	internal static void queryInventorySucceeded()
	{
		Host.log.WriteLine("GoogleIABManager: queryInventorySucceeded, no purchases");
		if (queryInventorySucceededEvent != null)
			queryInventorySucceededEvent(new List<GooglePurchase>(), new List<GoogleSkuInfo>());
	}

	internal static void consumePurchaseFailed(string error)
	{
		Host.log.WriteLine("GoogleIABManager: consumePurchaseFailed: " + error);
		if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error);
	}

	internal static void purchaseFailed(string error)
	{
		Host.log.WriteLine("GoogleIABManager: purchaseFailed: " + error);
		if (purchaseFailedEvent != null) purchaseFailedEvent(error);
	}
}
