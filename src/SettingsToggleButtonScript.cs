/*
 * A toggle button backed by an integer PlayerPrefs key, which counts as on when it is above zero.
 * Start shows the stored state in the optional sprite and label. A click flips the state, stores 1
 * or 0, and applies the new sound settings through whichever director exists.
 */
using UnityEngine;

public class SettingsToggleButtonScript : MonoBehaviour {
	public UISprite sprite;
	public string enabledSpriteName;
	public string enabledText;

	public string disabledSpriteName;
	public string disabledText;

	public string playerPrefName;
	public UILabel text;

	void Start() {
		bool enabled = PlayerPrefs.GetInt(playerPrefName, 0) > 0;
		if(sprite != null) sprite.spriteName = enabled ? enabledSpriteName : disabledSpriteName;
		if(text != null) text.text = enabled ? enabledText : disabledText;
	}

	public void OnClick() {
		bool enabled = PlayerPrefs.GetInt(playerPrefName, 0) > 0;
		enabled = !enabled;

		if(sprite != null) {
			sprite.spriteName = enabled ? enabledSpriteName : disabledSpriteName;
		}
		
		if(text != null) {
			text.text = enabled ? enabledText : disabledText;
		}
		
		PlayerPrefs.SetInt(playerPrefName, enabled ? 1 : 0);

		if(MainMenuDirectorScript.instance != null) {
			MainMenuDirectorScript.instance.SetEffectsAudioSourceVolume();
		} else {
			DirectorScript.instance.UpdateSoundSettings();
		}

		MainMenuDirectorScript.PlayButtonPressSound();
	}
}
