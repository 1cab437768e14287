/*
 * An equip-panel perk button. At start it loads the perk's sprite and fits it into its background.
 * It shows the perk only if the perk's PlayerPrefs purchase count is above zero. A click forwards
 * the perk to the manager, but only if it has been purchased.
 */
using UnityEngine;

public class PerkSourceScript : MonoBehaviour {
	public PerkSystemManagerScript perkSystemManagerScript;
	public PerkSystemManagerScript.PerkType slotPerkType;
	public UISprite perkSprite;
	public UISprite background;
	string backgroundActiveName = "submenu_equip_perk_btn";
	string backgroundInactiveName = "submenu_equip_perk_btn_empty";
	
	// Use this for initialization
	void Start () {
		int index = (int)slotPerkType;
		int numPerkTypes = System.Enum.GetValues(typeof(PerkSystemManagerScript.PerkType)).Length;

		// An out-of-range enum value is clamped to the last perk type, which keeps the index below
		// the enum's value count.
		if(index >= numPerkTypes) { //if they scale back perks in an update, this protects them from crashing
			index = numPerkTypes - 1;
		}

		perkSprite.spriteName = PerkSystemManagerScript.perkTypeImageNames[index];
		PerkSlotScript.fitSpriteInBackground(background, perkSprite);
		ShowPerk(true);
	}

	public void ShowPerk(bool show) {
		bool purchased = (PlayerPrefs.GetInt(slotPerkType.ToString(), 0) > 0);

		if(show && purchased) {
			perkSprite.gameObject.SetActive(true);
			background.spriteName = backgroundActiveName;
		} else {
			perkSprite.gameObject.SetActive(false);
			background.spriteName = backgroundInactiveName;
		}
	}

	public void OnClick() {
		if(PlayerPrefs.GetInt(slotPerkType.ToString(), 0) > 0) {
			perkSystemManagerScript.PerkSourceClicked(slotPerkType);
		}
	}
}
