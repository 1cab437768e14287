/*
 * Debug button that marks the TUTORIAL_READ goal as achieved through the goal tracker singleton,
 * then plays the button sound.
 */
using UnityEngine;

public class ResetTutorialScript : MonoBehaviour 
{
	void OnClick()
	{
		Debug.Log("Setting tutorial as complete");
		
		GoalTrackerScript.GetInstance().SetGoalAsAchieved(0, GoalTrackerScript.Goal.TUTORIAL_READ);
		
		MainMenuDirectorScript.PlayButtonPressSound();
	}
}
