/*
 * Shows a one-time popup introducing goals on the first update. It then sets a PlayerPrefs flag so
 * that later updates skip it.
 */
using UnityEngine;

public class GoalsPanelScript : MonoBehaviour {
	// Update is called once per frame
	void Update () {
        if(PlayerPrefs.GetInt("GoalsPreviouslyShown", 0) == 0) {
            MainMenuDirectorScript.instance.popupPanelScript.ShowPopup("GOALS PANEL", "You achieved your first goals! Completing goals will unlock new treasure, so always check them before heading out!", "CONTINUE", string.Empty, null, false, null, string.Empty);
            PlayerPrefs.SetInt("GoalsPreviouslyShown", 1);
        }
	}
}
