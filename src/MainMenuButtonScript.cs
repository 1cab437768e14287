/*
 * Base menu button: a click fades out menuToHide, and once the hide completes the HideFinished
 * callback fades in menuToShow. Back buttons play a different sound and also respond to Escape.
 */
using UnityEngine;

public class MainMenuButtonScript : MonoBehaviour {

	public MainMenuPanelScript menuToHide;
	public MainMenuPanelScript menuToShow;
	public bool isBackButton = false;

	public virtual void OnClick() {
		menuToHide.ShowSelf(false,HideFinished);
		if( !isBackButton) {
			MainMenuDirectorScript.PlayButtonPressSound();
		} else {
			MainMenuDirectorScript.PlaySoundEffect(MainMenuDirectorScript.instance.buttonBackClip);
		}
	}
	
	public virtual void HideFinished( bool menuIsShown ) {
		menuToShow.ShowSelf(true,null);
	}
	
	// Update is called once per frame
	void Update () {
		if( isBackButton && Input.GetKeyDown(KeyCode.Escape)) {
			OnClick();
		}
	}
}
