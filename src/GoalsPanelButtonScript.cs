/*
 * On click, refreshes the goals view: it updates the level label and the next-level sprite, then
 * re-initializes every goal status popup in array order.
 */
using UnityEngine;

public class GoalsPanelButtonScript : MonoBehaviour {

	public GoalStatusScript[] goalStatusPopupScripts;
	public GoalStatusLevelLabelScript goalStatusLevelLabelScript;
	public GoalLevelUnlockNextSpriteScript goalLevelUnlockNextSpriteScript;

	public void OnClick() {
		goalStatusLevelLabelScript.UpdateText();
		goalLevelUnlockNextSpriteScript.Update();
		
		for( int id=0;id!=goalStatusPopupScripts.Length;id++) {
			goalStatusPopupScripts[id].Init();
		}
	}
}
