/*
 * Loads a scene asynchronously and keeps itself alive across the switch. Once a director exists
 * and loading is done, it finishes through the loading panel or the main-menu director's Init and
 * destroys itself.
 */
using UnityEngine;

public class LevelLoadingScript : MonoBehaviour {
	public AsyncOperation loadLevelOperation;
	
	public MainMenuLoadingPanelScript mainMenuLoadingPanel;
	
	public GameObject UIRoot;
	public GameObject loadingIndicator;
	
	public void SetEndOfGameplayStats (DirectorScript director, int returningFromGameplayValue) {
		FlurryAndroid.endTimedEvent("PlayGame");
		PlayerPrefs.SetInt("ReturningFromGameplay", returningFromGameplayValue);
	}
	
	public void LoadLevel(int levelNumber) {
		// An active object means a load is under way, so repeat calls are ignored; the object must
		// start inactive.
		if (gameObject.activeSelf) return;
		
		DontDestroyOnLoad(gameObject);
		gameObject.SetActive(true);
		
		loadLevelOperation = Application.LoadLevelAsync(levelNumber);
		loadingIndicator.gameObject.SetActive(true);
	}
	// Update is called once per frame
	void Update () {
		if (MainMenuDirectorScript.instance != null || DirectorScript.instance != null) {
			// With no load operation, the load counts as finished as soon as a director exists.
			if (loadLevelOperation == null || loadLevelOperation.progress >= 1) {
				if (mainMenuLoadingPanel != null) {
					mainMenuLoadingPanel.LoadingComplete();
				} else if (MainMenuDirectorScript.instance != null) {
					MainMenuDirectorScript.instance.Init ();
				}
				Object.Destroy(gameObject);
			}
		}
	}
}
