/*
 * Writes the goals heading for the current level in a compact, spaced-out or game-over form. Once
 * the level reaches NUM_LEVELS, it shows the no-goals label in place of the goal list.
 */
using UnityEngine;

public class GoalStatusLevelLabelScript : MonoBehaviour {
	public UILabel label;
	public bool isMainMenu;
	public bool isGameOverPanel;
	public UILabel noGoalsCurrentlyAvailableLabel;
	public GameObject GoalsDisplayParent;
	public void UpdateText () {
		if (isMainMenu) {
			label.text = "LEVEL " + GoalTrackerScript.GetCurrentLevel() + " GOALS";
		} else {
			label.text = "L   E   V   E   L     " + GoalTrackerScript.GetCurrentLevel() + "     G   O   A   L   S";
		}
		// This overrides the text set above and drops the GOALS suffix.
		if (isGameOverPanel) {
			label.text =  "L   E   V   E   L     " + GoalTrackerScript.GetCurrentLevel();
		}

		if (GoalTrackerScript.GetCurrentLevel() >= GoalTrackerScript.NUM_LEVELS) {
			noGoalsCurrentlyAvailableLabel.gameObject.SetActive(true);
			GoalsDisplayParent.SetActive(false);
		}
	}
}
