/*
 * Plays the shared menu button sound on click, then opens a Facebook page through
 * Application.OpenURL.
 */
using UnityEngine;

public class FacebookButtonScript : MonoBehaviour 
{
	void OnClick()
	{
		MainMenuDirectorScript.PlayButtonPressSound();
		
		Application.OpenURL("https://www.facebook.com/examplestudiogames");
	}
}
