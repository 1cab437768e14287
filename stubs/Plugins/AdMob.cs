// Stand-in for the AdMob plugins (interstitials, and the Android banner). No ad is shown: each
// call is printed to Host.log.
using UnityEngine;

public enum AdMobAndroidAd { phone320x50 }

public enum AdMobAdPlacement { BottomCenter }

public static class AdMob
{
	public static void requestInterstital(string adUnitId, string testDeviceId)
	{
		Host.log.WriteLine("AdMob.requestInterstital(" + adUnitId + ", " + testDeviceId + ")");
	}

	public static void displayInterstital()
	{
		Host.log.WriteLine("AdMob.displayInterstital");
	}
}

public static class AdMobAndroid
{
	public static void createBanner(string adUnitId, AdMobAndroidAd type, AdMobAdPlacement placement)
	{
		Host.log.WriteLine("AdMobAndroid.createBanner(" + adUnitId + ", " + type + ", " + placement + ")");
	}

	public static void destroyBanner()
	{
		Host.log.WriteLine("AdMobAndroid.destroyBanner");
	}
}
