/*
 * Holds the label and sprite of a holstered-weapon panel and has no behavior.
 */
using UnityEngine;

public class HolsteredWeaponPanelScript : MonoBehaviour {
	public UILabel label;
	public UISprite sprite;
}
