/*
 * On click, plays the button sound, logs the click and asks the game center manager singleton to
 * show its view, passing showAchievements.
 */
using UnityEngine;

public class GameCenterButtonScript : MonoBehaviour 
{
	public bool showAchievements;
	
	public void OnClick()
	{
		MainMenuDirectorScript.PlayButtonPressSound();
		Debug.Log("Game center button clicked");
		GameCenterManagerScript.GetInstance().ShowGameCenter(showAchievements);
	}	
}
