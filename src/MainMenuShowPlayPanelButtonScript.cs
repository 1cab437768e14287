/*
 * Opens the play panel, fading out menuToHide first only if it is active. Which section appears
 * depends on whether any perks are unlocked.
 */
using UnityEngine;

public class MainMenuShowPlayPanelButtonScript : MainMenuButtonScript {
	public PerkSystemManagerScript perkSystemManager;
	public GoalsPanelButtonScript goalsPanelButtonScript;
	public MainMenuShopSectionToggleButtonScript equipPanelButtonScript;
	
	public override void OnClick ()
	{
		if( menuToHide.gameObject.activeSelf) {
			menuToHide.ShowSelf(false,HideFinished);
		} else {
			// Calling HideFinished directly still opens the play panel when there is nothing to
			// fade out.
			HideFinished(false);
		}
		
		MainMenuDirectorScript.PlayButtonPressSound();
	}

	public override void HideFinished (bool menuIsShown)
	{
		menuToShow.ShowSelf(true,perkSystemManager.fadeInFinished);
		// With no perks unlocked, the goals section opens and the goals button's parent is hidden;
		// otherwise that parent is shown and the equip section is selected.
		if( !perkSystemManager.AreAnyPerksUnlocked()) {
			goalsPanelButtonScript.OnClick();
			goalsPanelButtonScript.GetComponent<MainMenuShopSectionToggleButtonScript>().OnClick(false);
			goalsPanelButtonScript.transform.parent.gameObject.SetActive(false);
		} else {
			goalsPanelButtonScript.transform.parent.gameObject.SetActive(true);
			equipPanelButtonScript.OnClick(false);
		}
	}
}
