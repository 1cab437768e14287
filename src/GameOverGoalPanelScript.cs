/*
 * Links each goal row to this panel at start. Init then refreshes the level text and decides
 * whether the next button closes the game-over panel.
 */
using UnityEngine;

public class GameOverGoalPanelScript : MonoBehaviour
{
	public GoalStatusScript[] goalLabels;
	public GameOverStatsNextLabelScript nextButton;
	public GoalStatusLevelLabelScript goalStatusLevelLabelScript;
	
	void Start()
	{
		foreach (GoalStatusScript goal in goalLabels) 
		{
			goal.gameOverGoalPanelScript = this;
			goal.Init();
		}
		goalStatusLevelLabelScript.UpdateText();
	}
	
	public bool Init()
	{
		goalStatusLevelLabelScript.UpdateText();
		
		GoalTrackerScript tracker = GoalTrackerScript.GetInstance();
		
		// When the level counts as completed, the next button leaves the panel open.
		if( tracker.CheckAndUpdateLevelCompleted() )
		{
			nextButton.closeGameOverPanel = false;
			return true;
		}
		else
		{
			nextButton.closeGameOverPanel = true;
			return false;
		}
	}
}
