/*
 * Shows a one-time popup about equipping perks on the first update. It then sets a PlayerPrefs
 * flag so that later updates skip it.
 */
using UnityEngine;

public class EquipPanelScript : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(PlayerPrefs.GetInt("EquipPanelPreviouslyShown", 0) == 0) {
			MainMenuDirectorScript.instance.popupPanelScript.ShowPopup("EQUIP PANEL", "You unlocked a perk! Equip perks to provide powerful bonuses. They're indispensable to any treasure hunter!", "CONTINUE", string.Empty, null, false, null, string.Empty);
			PlayerPrefs.SetInt("EquipPanelPreviouslyShown", 1);
        }
	}
}
