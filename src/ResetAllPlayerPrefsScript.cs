/*
 * Debug button that deletes every PlayerPrefs key, then quits the application.
 */
using UnityEngine;

public class ResetAllPlayerPrefsScript : MonoBehaviour 
{
	void OnClick()
	{
		Debug.Log("Deleting all Player Prefs");
		PlayerPrefs.DeleteAll();
		
		Application.Quit();
		
		MainMenuDirectorScript.PlayButtonPressSound();
	}
}
