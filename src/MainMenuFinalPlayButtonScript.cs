/*
 * A play button that hides the menu and shows the loading panel once hiding finishes, writing the
 * selected perks right away. At start it places itself offset units left of the viewport's right
 * edge.
 */
using UnityEngine;

public class MainMenuFinalPlayButtonScript : MonoBehaviour {
	public MainMenuPanelScript menuToHide;
	public MainMenuLoadingPanelScript mainMenuLoadingPanelScript;
	public PerkSystemManagerScript perkSystemManagerScript;
	public Camera nguiCamera;
	public UIRoot nguiRoot2d;
	public float offset;

	void Start() {
		Vector3 screenPos = nguiCamera.ViewportToWorldPoint(new Vector3(1, 1, .5f));
		Vector3 playPos = this.transform.position;

		playPos.x = screenPos.x - offset;

		this.transform.position = playPos;
	}

	void OnClick() {
		OnClick(false);
		MainMenuDirectorScript.PlayButtonPressSound();
	}

	public void OnClick(bool skipHide) {
		if(!skipHide) {
			menuToHide.ShowSelf(false, HideFinished);
		} else {
			// With skipHide, the loading panel is shown at once, before the selected perks are
			// written below.
			HideFinished(true);
		}
		perkSystemManagerScript.WritePlayerPrefsForSelectedPerks();
	}

	public void HideFinished(bool menuHidden) {
		mainMenuLoadingPanelScript.ShowSelf(true, null);
	}
}
