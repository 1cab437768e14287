/*
 * A shop row that turns Tapjoy offer points into emeralds. Clicking opens the offer wall. While
 * the wall is open, music is silenced and the SFX preference is held at zero. Closing the offers
 * web view restores that preference and asks Tapjoy for the point balance. The balance handler
 * remembers the amount and spends all of it. The spend-success handler then credits that
 * remembered amount as emeralds and refreshes the emerald displays.
 */
using UnityEngine;

public class FreeEmeraldsTapJoyButtonScript : ShopPanelRowScript {
	int tapPointsForSpending;
	int sfxBeforeTapjoy;

	void Start() {
		TapjoyPlugin.tapPointsEarned += HandleTapjoyPlugintapPointsEarned;
		TapjoyPlugin.spendTapPointsSucceeded += HandleTapjoyPluginspendTapPointsSucceeded;
		TapjoyPlugin.viewOpened += HandleTapjoyPluginviewOpened;
		TapjoyPlugin.viewClosed += HandleTapjoyPluginviewClosed;
		TapjoyPlugin.getTapPointsSucceeded += HandleTapjoyPlugingetTapPointsSucceeded;
	}

	// The Tapjoy events are static: a button left behind by a scene load must stop answering them.
	void OnDestroy() {
		TapjoyPlugin.tapPointsEarned -= HandleTapjoyPlugintapPointsEarned;
		TapjoyPlugin.spendTapPointsSucceeded -= HandleTapjoyPluginspendTapPointsSucceeded;
		TapjoyPlugin.viewOpened -= HandleTapjoyPluginviewOpened;
		TapjoyPlugin.viewClosed -= HandleTapjoyPluginviewClosed;
		TapjoyPlugin.getTapPointsSucceeded -= HandleTapjoyPlugingetTapPointsSucceeded;
	}

	void HandleTapjoyPlugingetTapPointsSucceeded (int obj)
	{
		Debug.Log("TapjoyPointsEarned: " + obj);
		
		// This value is kept because the spend-success handler credits it rather than its own
		// argument, and resets it to zero afterwards.
		tapPointsForSpending = obj;
		TapjoyPlugin.SpendTapPoints(obj);
	}


	void HandleTapjoyPluginviewClosed (TapjoyViewType obj)
	{
		if(obj == TapjoyViewType.offersWebView) {
			PlayerPrefs.SetInt("SFX", sfxBeforeTapjoy);
			MainMenuDirectorScript.instance.SetEffectsAudioSourceVolume();

			TapjoyPlugin.GetTapPoints();
		}
	}

	void HandleTapjoyPluginviewOpened (TapjoyViewType obj)
	{
		MainMenuDirectorScript.instance.musicAudioSource.volume = 0;
		
		// The old value is saved before zeroing so the close handler can put it back, but only
		// when the offers web view closes.
		sfxBeforeTapjoy = PlayerPrefs.GetInt("SFX", 0);
		PlayerPrefs.SetInt("SFX", 0);
	}

	void HandleTapjoyPluginspendTapPointsSucceeded (int obj)
	{
		Debug.Log("TapPointsSpendSucceeded: " + obj);
		EmeraldPanelScript.UpdateStoredEmeraldCount(tapPointsForSpending);
		tapPointsForSpending = 0;

		MainMenuDirectorScript.instance.UpdateEmeraldScripts();
	}

	void HandleTapjoyPlugintapPointsEarned (int obj)
	{
		Debug.Log("TapjoyPointsEarned: " + obj);

		TapjoyPlugin.SpendTapPoints(obj);
	}

	public override void BeingShown() {
		ShowPurchasedLabel(false);
		productSprite.alpha = 1;
	}

	public override void OnClick() {
		TapjoyPlugin.ShowOffers();
	}
}
