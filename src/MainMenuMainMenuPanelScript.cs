/*
 * Main menu panel. When shown, it switches the director's music to the main-menu loop, runs the
 * base show/hide and creates an AdMob bottom banner; when hidden, it destroys the banner. While it
 * updates, Escape opens a close-game confirmation whose handler quits.
 */
using UnityEngine;
using System;

public class MainMenuMainMenuPanelScript : MainMenuPanelScript 
{
	public override void ShowSelf(bool show, Action<bool> showFinishedCallback)
	{
		if(show)
		{
			// Checking the clip first keeps the loop from restarting when it is already the
			// current track.
			if(MainMenuDirectorScript.instance.musicAudioSource.clip != MainMenuDirectorScript.instance.mainMenuLoop)
			{
				MainMenuDirectorScript.instance.musicAudioSource.clip = MainMenuDirectorScript.instance.mainMenuLoop;
				MainMenuDirectorScript.instance.musicAudioSource.Play();
			}
		}
		
		base.ShowSelf(show, showFinishedCallback);

		if(show)
		{
			AdMobAndroid.createBanner("YOUR_ADMOB_BANNER_ID", AdMobAndroidAd.phone320x50, AdMobAdPlacement.BottomCenter);
		}
		else
		{
			AdMobAndroid.destroyBanner();
		}
	}
		
	protected override void ExtendedUpdate(bool fading)
	{
		if (Input.GetKeyDown(KeyCode.Escape)) 
		{
			MainMenuDirectorScript.instance.popupPanelScript.ShowPopup("CLOSE GAME", "Do you want to close the game?", "YES", "NO", quitGameHandler);
		}
	}
	
	void quitGameHandler(bool unused)
	{
		Application.Quit();
	}
}
