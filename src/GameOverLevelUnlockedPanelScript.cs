/*
 * Labels the panel with the current level and, on start, grants the award for the level one below
 * it.
 */
using UnityEngine;

public class GameOverLevelUnlockedPanelScript : MonoBehaviour {
	
	public UILabel levelLabel;

	// Use this for initialization
	void Start () {
		levelLabel.text = "Level "+GoalTrackerScript.GetCurrentLevel();
		GoalTrackerScript.GetInstance().GiveAwardForLevel( GoalTrackerScript.GetCurrentLevel()-1);
		
	}
}
