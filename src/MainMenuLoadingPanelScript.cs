/*
 * Shows a loading panel with a tip for the current level and starts loading scene 2 half a second
 * later. When loading completes, the first run continues straight to the player's intro animation,
 * and later runs wait for the continue button.
 */
using UnityEngine;
using System;

public class MainMenuLoadingPanelScript : MainMenuPanelScript
{
	AsyncOperation loadLevelOperation;
	public UILabel tipEntry;
	public string[] tips;
	public LevelLoadingScript levelLoadingScript;
	public UIRoot uiRoot;
	public UIPanel loaderBackground;
	public LoadingContinueButtonScript continueButton;
	
	public override void ShowSelf( bool show, Action<bool> showFinishedCallback )
	{
		// The panel and its UI root outlive the scene change so they can cover the load until
		// ContinueClicked destroys the root.
		DontDestroyOnLoad( gameObject );
		DontDestroyOnLoad( uiRoot );
		// Past the last level there is no level tip, so a fixed message is shown instead.
		if( GoalTrackerScript.GetCurrentLevel() >= GoalTrackerScript.NUM_LEVELS )
		{
			tipEntry.text = "Don't forget to rate our game on the AppStore and like Bluefinch Studio on Facebook! Thank you!";
		}
		else
		{
			tipEntry.text = GoalTrackerScript.GetInstance().GetRandomTipForLevel( GoalTrackerScript.GetCurrentLevel() );
		}
		showFinishedCB += showFinishedCallback;
		gameObject.SetActive( show );
		showFinishedCB = null;
		Invoke( "startLoad", 0.5f );
		base.ShowSelf( show, showFinishedCallback );
		fadeTimeRemaining = 0.0f;
	}
	
	private void startLoad()
	{
		loaderBackground.gameObject.SetActive( true );
		levelLoadingScript.LoadLevel( 2 );
	}
	
	public void LoadingComplete()
	{
		// A missing key reads as 0, so only the first completed load ever counts as the first
		// time.
		bool firstTime = PlayerPrefs.GetInt( "NotFirstTimeRunning", 0 ) <= 0;
		PlayerPrefs.SetInt( "NotFirstTimeRunning", 1 ); //so slick, you don't even have to save your prefs before quitting
		if( firstTime )
		{
			ContinueClicked();
		}
		else
		{
			continueButton.ShowSelf( true );
			loaderBackground.gameObject.SetActive( false );
		}
	}
	
	public void ContinueClicked()
	{
		Destroy( uiRoot.gameObject );
		DirectorScript.instance.playerScript.StartIntroAnimation();
	}
}
