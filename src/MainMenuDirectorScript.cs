using UnityEngine;

/// <summary>
/// Director of the main menu scene: holds the menu's shared objects and sounds, and sets the menu
/// going once the scene has loaded.
/// </summary>
public class MainMenuDirectorScript : MonoBehaviour {
	public static MainMenuDirectorScript instance;

	public PopupPanelScript popupPanelScript;
	public PopupPanelScript levelUnlockedPopupPanelScript;
	public EmeraldPanelScript emeraldPanelScript;
	public EmeraldPanelScript emeraldGameOverPanelScript;
	public KeyPanelScript keyPanelScript;
	public MainMenuMainMenuPanelScript mainMenuPanelScript;
	public MainMenuGameOverPanelScript mainMenuGameOverPanelScript;
	public MainMenuShowPlayPanelButtonScript mainMenuShowPlayPanelButtonScript;

	public Camera nguiCamera;
	public UIRoot UIRoot2D;

	public AudioSource musicAudioSource;
	public AudioSource effectsAudioSource;

	public AudioClip mainMenuLoop;
	public AudioClip gameOverMenuLoop;
	public AudioClip buttonPressClip;
	public AudioClip buttonBackClip;
	public AudioClip goalAppearClip;
	public AudioClip goalCompletedClip;
	public AudioClip achievementUnlockedClip;
	public AudioClip GameOverCounterParticlesClip;
	public AudioClip GameOverCountersCompleteParticlesClip;
	public AudioClip itemPurchasedSfx;
	public AudioClip itemPurchasedWithEmeraldsSfx;
	public AudioClip equipPerkSfx;
	public AudioClip unequipPerkSfx;

	void Awake() {
		instance = this;
		// The panels' fades count frames against this rate.
		Application.targetFrameRate = 60;
	}

	/// <summary>
	/// Called once the scene has loaded, from the intro or from the game's loading script.
	/// </summary>
	public void Init() {
		// The controls read the scheme as 1 to 3, so touch is stored until the player picks one.
		if (PlayerPrefs.GetInt(ControlCheckboxScript.controlPlayerPrefKeyString, 0) == 0) {
			PlayerPrefs.SetInt(ControlCheckboxScript.controlPlayerPrefKeyString, (int)ControlCheckboxScript.CONTROL_SCHEME.TOUCH_CONTROL);
		}
		UpdateEmeraldScripts();
		UpdateKeyPanels();
		SetEffectsAudioSourceVolume();

		// 1 is a finished run, whose results are tallied; 0 (intro) and 2 (quit from pause) go to
		// the main panel.
		if (PlayerPrefs.GetInt("ReturningFromGameplay", 0) == 1) {
			mainMenuGameOverPanelScript.ShowSelf(true, null);
		} else {
			mainMenuPanelScript.ShowSelf(true, null);
		}
	}

	/// <summary>
	/// Also called from the game scene, where there is no menu director and nothing is played.
	/// </summary>
	public static void PlayButtonPressSound() {
		if (instance != null) {
			PlaySoundEffect(instance.buttonPressClip);
		}
	}

	public static void PlaySoundEffect(AudioClip clip) {
		if (instance != null && PlayerPrefs.GetInt("SFX", 0) > 0) {
			instance.effectsAudioSource.PlayOneShot(clip);
		}
	}

	/// <summary>
	/// The UI root's height and the width at the screen's aspect, in UI units.
	/// </summary>
	public Vector2 GetEffectiveNGUIScreenSize() {
		float height = UIRoot2D.activeHeight;
		float width = ((float)Screen.width / Screen.height) * height;
		return new Vector2(width, height);
	}

	public void SetEffectsAudioSourceVolume() {
		effectsAudioSource.volume = PlayerPrefs.GetInt("SFX", 0) > 0 ? 1f : 0f;
		musicAudioSource.volume = PlayerPrefs.GetInt("MUSIC", 0) > 0 ? 1f : 0f;
	}

	public void UpdateEmeraldScripts() {
		emeraldPanelScript.FetchStoredEmeraldCount();
		emeraldGameOverPanelScript.FetchStoredEmeraldCount();
	}

	public void UpdateKeyPanels() {
		keyPanelScript.UpdateText();
	}
}
