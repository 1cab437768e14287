// Stand-in for the Flurry analytics plugin on Android: each event is printed to Host.log.
using UnityEngine;

public static class FlurryAndroid
{
	public static void logEvent(string eventName, bool isTimed)
	{
		Host.log.WriteLine("FlurryAndroid.logEvent(" + eventName + (isTimed ? ", timed)" : ")"));
	}

	public static void endTimedEvent(string eventName)
	{
		Host.log.WriteLine("FlurryAndroid.endTimedEvent(" + eventName + ")");
	}
}
