// Stand-in for the Tapjoy plugin (offer wall and virtual currency). The point balance is 0 until
// a test earns points with EarnTapPoints; the app hears of earned points when it next asks for
// the balance. ShowOffers opens and closes the offer wall at once. Each call is printed to Host.log.
using System;
using UnityEngine;

public enum TapjoyViewType { offersWebView }

public static class TapjoyPlugin
{
	public static event Action<int> tapPointsEarned;
	public static event Action<int> getTapPointsSucceeded;
	public static event Action<int> spendTapPointsSucceeded;
	public static event Action<TapjoyViewType> viewOpened;
	public static event Action<TapjoyViewType> viewClosed;

	static int balance;
	static int lastReported;

	// Test-only: an offer completed on the server earns the user points.
	public static void EarnTapPoints(int points)
	{
		Host.log.WriteLine("TapjoyPlugin: " + points + " points earned");
		balance += points;
	}

	public static void ShowOffers()
	{
		Host.log.WriteLine("TapjoyPlugin.ShowOffers");
		if (viewOpened != null) viewOpened(TapjoyViewType.offersWebView);
		if (viewClosed != null) viewClosed(TapjoyViewType.offersWebView);
	}

	public static void GetTapPoints()
	{
		Host.log.WriteLine("TapjoyPlugin.GetTapPoints: " + balance);
		int total = balance;
		int earned = total - lastReported;
		lastReported = total;
		if (getTapPointsSucceeded != null) getTapPointsSucceeded(total);
		if (earned > 0 && tapPointsEarned != null) tapPointsEarned(earned);
	}

	public static void SpendTapPoints(int points)
	{
		if (points > balance)
		{
			Host.log.WriteLine("TapjoyPlugin.SpendTapPoints(" + points + ") failed: balance " + balance);
			return;
		}
		balance -= points;
		lastReported = balance;
		Host.log.WriteLine("TapjoyPlugin.SpendTapPoints(" + points + "): balance " + balance);
		if (spendTapPointsSucceeded != null) spendTapPointsSucceeded(balance);
	}
}
