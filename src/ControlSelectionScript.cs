using UnityEngine;

public class ControlSelectionScript : MonoBehaviour
{
	public UISprite image;
	/// <summary>
	/// Stored values are 1 to 3; 0 means no choice yet.
	/// </summary>
	public enum CONTROL_SCHEME { TOUCH_CONTROL = 1, TILT_CONTROL, STICK_CONTROL, NONE = 0 }
	public ControlSelectionScript.CONTROL_SCHEME playerPrefName;
	public static string[] controlImageNames = { "submenu_settings_controls_btn_touch", "submenu_settings_controls_btn_tilt", "submenu_settings_controls_btn_stick" };
	public static string controlPlayerPrefKeyString = "ControlScheme";

	// Use this for initialization
	void Start ()
	{
		// With no choice saved yet the selector shows touch, the scheme the menu stores first.
		playerPrefName = (ControlSelectionScript.CONTROL_SCHEME) PlayerPrefs.GetInt( controlPlayerPrefKeyString, (int) ControlSelectionScript.CONTROL_SCHEME.TOUCH_CONTROL );
		// The stored value minus one indexes controlImageNames.
		int playerPrefIndex = ((int) playerPrefName) - 1;
		image.spriteName = controlImageNames[ playerPrefIndex ];
	}
	
	public void OnClick()
	{
		// Cycles touch, tilt, stick, then back to touch.
		playerPrefName = playerPrefName + 1;
		if( playerPrefName > ControlSelectionScript.CONTROL_SCHEME.STICK_CONTROL )
		{
			playerPrefName = ControlSelectionScript.CONTROL_SCHEME.TOUCH_CONTROL;
		}
		PlayerPrefs.SetInt( controlPlayerPrefKeyString, (int) playerPrefName );
		int playerPrefIndex = ((int) playerPrefName) - 1;
		image.spriteName = controlImageNames[ playerPrefIndex ];
		MainMenuDirectorScript.PlayButtonPressSound();
	}
}
