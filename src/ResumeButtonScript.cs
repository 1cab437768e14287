/*
 * On click, reapplies control and sound settings, hides the pause panel, shows the pause button
 * and plays the button sound.
 */
using UnityEngine;

public class ResumeButtonScript : MonoBehaviour {
	public DirectorScript director;
	
	void OnClick() {
		director.playerScript.UpdateControlScheme();
		director.UpdateSoundSettings();
		director.pausePanelScript.MoveIntoPosition(false);
		director.pauseButtonScript.MoveIntoPosition(true);
		MainMenuDirectorScript.PlayButtonPressSound();
	}
}
