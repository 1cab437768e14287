// Stand-in for the AdColony plugin (rewarded video, "V4VC"). No ad is shown: a rewarded view's
// result is raised only by a test's call to RaiseV4VCResult.
using UnityEngine;

public static class AdColony
{
	public delegate void V4VCResultDelegate(bool success, string name, int amount);

	public static event V4VCResultDelegate OnV4VCResult;

	// Test-only: a rewarded view ended with this result.
	public static void RaiseV4VCResult(bool success, string name, int amount)
	{
		Host.log.WriteLine("AdColony.OnV4VCResult(" + success + ", " + name + ", " + amount + ")");
		if (OnV4VCResult != null) OnV4VCResult(success, name, amount);
	}
}
