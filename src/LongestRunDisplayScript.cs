/*
 * Cycles a pair of labels through overall player stats. Each stat fades in, holds, and fades out,
 * and then the next stat takes its place.
 */
using UnityEngine;

public class LongestRunDisplayScript : MonoBehaviour {

	private enum TransitionState {
		FADING_IN,
		STAYING,
		FADING_OUT
	}

	public UILabel titleLabel;
	public UILabel numericDisplay;
	public float fadeTime;
	public float stayTime;

	/// <summary>
	/// Counts down in seconds; whenever it drops below zero, the next state reloads it with that
	/// state's duration.
	/// </summary>
	private float stateTime=0;
	private TransitionState transitionState = TransitionState.FADING_IN;

	private GoalTrackerScript.OverallPlayerStatID state = GoalTrackerScript.OverallPlayerStatID.EMERALDS_COLLECTED;

	// Use this for initialization
	void Start () {

	}

	public void Update() {
		stateTime -= Time.deltaTime;

		//transition renderer alpha
		float alpha =0;

		switch( transitionState) {
		case TransitionState.FADING_IN:
		{
			// stateTime falls from fadeTime to zero, so alpha rises from 0 to 1; with fadeTime 0.5
			// and 0.25 left, alpha is 0.5. Because stateTime starts at 0, the first frame is
			// already below zero, so the first stat opens at full alpha.
			alpha = 1-stateTime/fadeTime;
			if( stateTime < 0) {
				// Adding one relies on the enum order FADING_IN, STAYING, FADING_OUT.
				transitionState = transitionState+1;
				alpha = 1;
				stateTime = stayTime;
			}
		} break;
		case TransitionState.STAYING:
		{
			alpha = 1;
			if( stateTime < 0) {
				transitionState = transitionState+1;
				stateTime = fadeTime;
			}
		} break;
		case TransitionState.FADING_OUT:
		{
			alpha = (stateTime)/fadeTime;
			if( stateTime < 0) {
				transitionState = TransitionState.FADING_IN;
				alpha = 0;
				stateTime = fadeTime;
				// Cycles stat IDs by enum value; once it reaches EMERALDS_COLLECTED it jumps to
				// LONGEST_RUN, otherwise it steps to the next ID.
				if( state >= GoalTrackerScript.OverallPlayerStatID.EMERALDS_COLLECTED) {
					state = GoalTrackerScript.OverallPlayerStatID.LONGEST_RUN;
				} else {
					state = state+1;
				}
			}
		} break;
		}
		titleLabel.alpha = alpha;
		numericDisplay.alpha = alpha;

		//update text
		GoalTrackerScript.OverallPlayerStat stat =GoalTrackerScript.GetInstance().GetOverallPlayerStatValue(state);
		if( stat.name != null) {
			titleLabel.text = stat.name;
			if( state == GoalTrackerScript.OverallPlayerStatID.TOTAL_DISTANCE || state == GoalTrackerScript.OverallPlayerStatID.LONGEST_RUN ) {
				numericDisplay.text = Mathf.FloorToInt(stat.val)+"m";
			} else {
				numericDisplay.text = Mathf.FloorToInt(stat.val)+"";
			}
		}
	}
}
