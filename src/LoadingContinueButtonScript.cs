/*
 * Shows or hides this button's parent object and forwards clicks to the loading panel's continue
 * handler.
 */
using UnityEngine;

public class LoadingContinueButtonScript : MonoBehaviour {
	public MainMenuLoadingPanelScript mainMenuLoadingPanelScript;

	public void ShowSelf(bool show) {
		transform.parent.gameObject.SetActive(show);
	}

	void OnClick() {
		mainMenuLoadingPanelScript.ContinueClicked();
	}
}
