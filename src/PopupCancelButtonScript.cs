/*
 * Forwards a click on this button to the popup panel's cancel handler.
 */
using UnityEngine;

public class PopupCancelButtonScript : MonoBehaviour {
	public PopupPanelScript popupPanelScript;
	
	void OnClick() {
		popupPanelScript.cancelClicked();
	}
}
