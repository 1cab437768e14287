using UnityEngine;

public class MainMenuPlayPanelScript : MainMenuPanelScript {
	public MainMenuFinalPlayButtonScript mainMenuFinalPlayButtonScript;
	bool mainMenuFinalPlayShortcutted;

	public override void ShowSelf (bool show, System.Action<bool> showFinishedCallback)
	{		
		// Before level 1 the first show skips this panel and starts loading straight away. The
		// caller's callback is not invoked on that path.
		if(GoalTrackerScript.GetCurrentLevel() < 1 && !mainMenuFinalPlayShortcutted) {
			// Set first so only the first show per instance takes the shortcut.
			mainMenuFinalPlayShortcutted = true;
			
			//This results in the same code being run as if the next button was clicked without showing the equip panel
			mainMenuFinalPlayButtonScript.OnClick(true);
		} else {
			base.ShowSelf(show, showFinishedCallback);
		}
	}
}
