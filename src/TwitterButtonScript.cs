/*
 * On click, plays the button sound and opens the profile web page. OpenURLSchemePage opens an
 * app-scheme address, then opens the fallback address if no more than one second of level time
 * passed across that call.
 */
using UnityEngine;

public class TwitterButtonScript : MonoBehaviour {
	public bool isMainMenuTwitterButton;
	static string twitterURLSchemeString = "twitter://user?screen_name=examplestudio";
	static string twitterURLString = "http://twitter.com/examplestudio";
	void OnClick () {
			MainMenuDirectorScript.instance.effectsAudioSource.PlayOneShot(MainMenuDirectorScript.instance.buttonPressClip);
			Application.OpenURL(twitterURLString);
	}
	
	// Open a URL and fallback, to another Page incase of an error
  static void OpenURLSchemePage (string desiredAddress, string fallbackString)
  {
    float time = Time.timeSinceLevelLoad;
    Application.OpenURL(desiredAddress);
    if (Time.timeSinceLevelLoad - time <= 1.0f) {
      Application.OpenURL(fallbackString);
    }
  }
}
