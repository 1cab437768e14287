/*
 * On click, plays the button sound, creates a WWW request for a games page and shows a popup if
 * the request reports an error, then opens the Android variant of the page.
 */
using UnityEngine;

public class MainMenuMoreGamesButtonScript : MonoBehaviour 
{
	void OnClick()
	{
		MainMenuDirectorScript.PlayButtonPressSound();
		string url="http://mobile.studio.example/?escapefromdoom";
		WWW www = new WWW(url);
		if (www.error != null)
		{
			MainMenuDirectorScript.instance.popupPanelScript.ShowPopup("Can Not Open Page", www.error, "CONTINUE", string.Empty);
		}
		Application.OpenURL("http://mobile.studio.example/?escapefromdoom&os=android");
	}
}
