/*
 * Runs the game-over results sequence as a state machine that advances each frame in
 * ExtendedUpdate. ShowSelf fades the panel in and queues DisplayGameOverItems, which loads this
 * round's stats and starts the machine. The states animate the stat counters, the emerald total,
 * each goal's progress bar and completion, the level award popup and goal flips, and finally the
 * continue button. Most steps advance by adding one to the enum value, so the numeric order of
 * UpdateState is the order of the sequence.
 */
using UnityEngine;

public class MainMenuGameOverPanelScript : MainMenuPanelScript {

	public GameOverDisplayPanelScript[] displayScripts;
	public UILabel emeraldsCollectedNumLabel;
	public UILabel mummiesKilledNumLabel;
	public UILabel distanceNumLabel;
	public UILabel totalLabel;
	private int emeraldsCollected;
	private int mummiesKilled;
	private int distanceRan;
	private int totalEmeralds;

	public GameOverGoalPanelScript goalPanelScript;
	public MainMenuDirectorScript director;

	public UpdateState state = UpdateState.NONE;
	public float[] stateDurations = new float[]{ 100,100,100,100,0.75f,0.75f,0.75f,0.0f,0.0f};

	public bool showingAdd1;

	private float stateTimer;
	/// <summary>
	/// The values are explicit because code turns them into indices: 0 to 3 index displayScripts,
	/// and each goal state maps to goal index 0, 1 or 2 by its offset from the first state of its
	/// group.
	/// </summary>
	public enum UpdateState {
		INCREMENTING_DISTANCE_RAN=0,
		INCREMENTING_EMERALDS=1,
		INCREMENTING_MUMMIES_KILLED=2,
		SHOWING_FINAL_VALUE=3,
		INCREMENTING_FINAL_VALUE=4,
		UPDATING_GOAL_PROGRESS_BAR0=5,
		UPDATING_GOAL0=6,
		UPDATING_GOAL_PROGRESS_BAR1=7,
		UPDATING_GOAL1=8,
		UPDATING_GOAL_PROGRESS_BAR2=9,
		UPDATING_GOAL2=10,
		CONTINUE_AVALIABLE=11,
		SHOWING_TRANSITION_POPUP=12,
		FLIPPING_GOAL0=13,
		FLIPPING_GOAL1=14,
		FLIPPING_GOAL2=15,
		SHOW_CONTINUE_BUTTON=16,
		NONE=17

	}
	public override void ShowSelf (bool show, System.Action<bool> showFinishedCallback) {
		// While a callback from an earlier show or hide is still registered, further calls are
		// ignored.
		if( showFinishedCB != null ) {
			return;
		} 

		showFinishedCB += showFinishedCallback;
		fadeTimeRemaining = fadeTime;
		fadingIn = show;
		gameObject.SetActive(true);

		if( show ) {
			//find all UIWidgets and set their color alphas to zero manually
			if( widgets == null)
				widgets =  GetAllChildWidgets(transform);

			foreach( UIWidget widget in widgets) {
				widget.alpha = 0.0f;
			}
			
			// This is added after the caller's callback, so the counting sequence starts only when
			// the fade-in callbacks fire.
			showFinishedCB += DisplayGameOverItems;

			cacheAdds();
			
			director.musicAudioSource.clip = director.gameOverMenuLoop;
			director.musicAudioSource.Play();
		} else {
			showFinishedCB += showChartBoostInterstitial;
		}
	}

	void cacheAdds() {
		// The int overload of Random.Range excludes its upper bound, so it returns 0 or 1 and the
		// flag is true about half the time.
		showingAdd1 = UnityEngine.Random.Range(0,2)>=1;
	}

	public void showChartBoostInterstitial(bool unused) {
	}

	public void DisplayGameOverItems(bool unused) {

		GoalTrackerScript.OverallPlayerStat stat = GoalTrackerScript.GetInstance().GetOverallPlayerStatValue(GoalTrackerScript.OverallPlayerStatID.EMERALDS_COLLECTED);

		emeraldsCollected = Mathf.CeilToInt(stat.thisRoundVal);
		// A new best is flagged when this round ties or beats the best and the best is above zero.
		// displayScripts index 1 is emeralds, 2 is mummies and 0 is distance, matching the counter
		// states.
		displayScripts[1].SetIsNewBestFlag(stat.thisRoundVal >= stat.bestRoundVal && stat.bestRoundVal > 0);

		stat = GoalTrackerScript.GetInstance().GetOverallPlayerStatValue(GoalTrackerScript.OverallPlayerStatID.MUMMIES_SLAIN);
		mummiesKilled = Mathf.CeilToInt(stat.thisRoundVal);
		displayScripts[2].SetIsNewBestFlag(stat.thisRoundVal >= stat.bestRoundVal && stat.bestRoundVal > 0);

		stat = GoalTrackerScript.GetInstance().GetOverallPlayerStatValue(GoalTrackerScript.OverallPlayerStatID.LONGEST_RUN);
		distanceRan = Mathf.CeilToInt(stat.thisRoundVal);
		displayScripts[0].SetIsNewBestFlag(stat.thisRoundVal >= stat.bestRoundVal && stat.bestRoundVal > 0);

		// Example: 1000 m and 7 mummies give ceil(200 + 35) = 235, which integer division halves
		// to 117. Collected emeralds are added only when the total is paid out.
		totalEmeralds = Mathf.CeilToInt(distanceRan*0.2f + mummiesKilled*5f);		

		totalEmeralds/=2;
		
		distanceNumLabel.text = ""+distanceRan;
		emeraldsCollectedNumLabel.text = ""+emeraldsCollected;
		mummiesKilledNumLabel.text = ""+mummiesKilled;
		totalLabel.text = ""+0;
		state = UpdateState.INCREMENTING_DISTANCE_RAN;
		
		stateTimer = 0;
	}
	
	bool preformLabelIncrementAndCheckStateTransition(float stateTimer, float incrementRate, UILabel label, int finalValue) {
		// Shows stateTimer times the rate, truncated; at rate 500 and 0.1 s it shows 50. Once that
		// reaches finalValue, it shows finalValue exactly and returns true, so a final value of 0
		// finishes on the first call.
		int incrementAmount = (int)(stateTimer*(incrementRate));
		if( incrementAmount >= finalValue){
			label.text = ""+finalValue;
			return true;
		}
		
		label.text = ""+incrementAmount;
		
		return false;
	}
	
	void UpdateGoalAndTransitionState(ref UpdateState state) {
		int goalIndex = ((int)state) - ((int)UpdateState.UPDATING_GOAL0);
		// Goal and progress-bar states alternate, so the offset from UPDATING_GOAL0 is 0, 2 or 4;
		// subtracting half of it gives goal index 0, 1 or 2.
		goalIndex -= goalIndex/2;
		if( goalPanelScript.goalLabels[goalIndex].PlayAnimationAndCheckIfCompleted()) {
			state = (UpdateState)((int)state + 1);
		}
	}
	
	void UpdateGoalProgressBarAndTransitionState(ref UpdateState state) {
		int goalIndex = ((int)state) - ((int)UpdateState.UPDATING_GOAL_PROGRESS_BAR0);
		// Uses the same mapping from UPDATING_GOAL_PROGRESS_BAR0: offsets 0, 2 and 4 become
		// indices 0, 1 and 2.
		goalIndex -= goalIndex/2;
		if( goalPanelScript.goalLabels[goalIndex].UpdateProgressBar()) {
			state = (UpdateState)((int)state + 1);
		}
	}
	
	void FlipGoalAndChangeState(ref UpdateState state) {
		int goalIndex = ((int)state) - ((int)UpdateState.FLIPPING_GOAL0);
		if( goalPanelScript.goalLabels[goalIndex].FlipGoalAndCheckIfCompleted()) {
			state = (UpdateState)((int)(state) + 1);
		}
	}
	
	public void ShowLevelCompletedAwardPopupAndGiveAward() {
		int currentLevel = GoalTrackerScript.GetCurrentLevel();
		
		// Awards the level just below the current one. The popup appears only when the award has a
		// description; the key panels refresh and the sound plays either way.
		GoalTrackerScript.LevelAwardDescriptionStruct awardDescription = GoalTrackerScript.GetInstance().GiveAwardForLevel(currentLevel-1);
		MainMenuDirectorScript.instance.UpdateKeyPanels();
		
		if( awardDescription.description != null ) {
			MainMenuDirectorScript.instance.levelUnlockedPopupPanelScript.ShowPopup(awardDescription.title, awardDescription.description, "CONTINUE", string.Empty, null, false,awardDescription.atlas,awardDescription.spriteName);
		}

		MainMenuDirectorScript.PlaySoundEffect(MainMenuDirectorScript.instance.achievementUnlockedClip);
	}
	
	// Update is called once per frame
	protected override void ExtendedUpdate (bool fading) {

		stateTimer += Time.deltaTime;
		
		switch( this.state) {
		case UpdateState.INCREMENTING_DISTANCE_RAN:
		case UpdateState.INCREMENTING_EMERALDS:
		case UpdateState.INCREMENTING_MUMMIES_KILLED:
		case UpdateState.SHOWING_FINAL_VALUE: 
			{
				if( displayScripts[(int)this.state].PreformDisplayAndCheckIfDone()) {
					this.state = (UpdateState)((int)this.state + 1);
					// A negative timer creates a 0.75 s pause, which the final-total state waits
					// out through its stateTimer >= 0 check.
					stateTimer = -0.75f;
				}
			} break;
		case UpdateState.INCREMENTING_FINAL_VALUE: 
			{
				if( stateTimer >= 0.0f && preformLabelIncrementAndCheckStateTransition(stateTimer, 500, totalLabel, totalEmeralds)) {
					
					EmeraldPanelScript.OptValues opt = new EmeraldPanelScript.OptValues();
					Vector3 totalLabelOffset = new Vector3(0,-0.3f,0);
					// Both emerald particle streams start from the same viewport point, 0.3 world
					// units below the total label.
					opt.startPosLeft = director.nguiCamera.WorldToViewportPoint(totalLabel.transform.position+totalLabelOffset);
					opt.startPosRight = director.nguiCamera.WorldToViewportPoint(totalLabel.transform.position+totalLabelOffset);
					
					
					// Pays out the counted total plus the emeralds collected during the round,
					// both to the animated panel and to the stored count.
					director.emeraldGameOverPanelScript.AddEmeralds( totalEmeralds+emeraldsCollected,opt);
					EmeraldPanelScript.UpdateStoredEmeraldCount(totalEmeralds+emeraldsCollected);
					
					this.state = (UpdateState)((int)this.state + 1);
					MainMenuDirectorScript.PlaySoundEffect(MainMenuDirectorScript.instance.GameOverCountersCompleteParticlesClip);
				}

			} break;
		case UpdateState.UPDATING_GOAL_PROGRESS_BAR0:
		case UpdateState.UPDATING_GOAL_PROGRESS_BAR1:
		case UpdateState.UPDATING_GOAL_PROGRESS_BAR2:
		{
			UpdateGoalProgressBarAndTransitionState(ref state);
		} break;
		case UpdateState.UPDATING_GOAL0:
		case UpdateState.UPDATING_GOAL1:
		case UpdateState.UPDATING_GOAL2:
		{
			UpdateGoalAndTransitionState(ref state);
			
		} break;
		case UpdateState.CONTINUE_AVALIABLE: {
			// If Init returns false, the award popup and goal flips are skipped and the continue
			// button is shown next; otherwise the sequence moves on to SHOWING_TRANSITION_POPUP.
			if( !goalPanelScript.Init() ) {
				this.state = UpdateState.SHOW_CONTINUE_BUTTON;
			} else {
				this.state++;
			}

			// The state leaves CONTINUE_AVALIABLE in this same frame, so scores are posted once
			// per sequence: total distance, this round's mummies, longest run and the
			// mummies-slain stat.
			GameCenterManagerScript.GetInstance().postScoreToLeaderboard(Mathf.FloorToInt(GoalTrackerScript.GetInstance().GetOverallPlayerStatValue(GoalTrackerScript.OverallPlayerStatID.TOTAL_DISTANCE).val), mummiesKilled,Mathf.FloorToInt(GoalTrackerScript.GetInstance().GetOverallPlayerStatValue(GoalTrackerScript.OverallPlayerStatID.LONGEST_RUN).val),Mathf.FloorToInt(GoalTrackerScript.GetInstance().GetOverallPlayerStatValue(GoalTrackerScript.OverallPlayerStatID.MUMMIES_SLAIN).val));
		} break;
		
		case UpdateState.SHOWING_TRANSITION_POPUP: {
			ShowLevelCompletedAwardPopupAndGiveAward();
			goalPanelScript.goalStatusLevelLabelScript.UpdateText();
			state +=1;
		} break;
		case UpdateState.FLIPPING_GOAL0:
		case UpdateState.FLIPPING_GOAL1:
		case UpdateState.FLIPPING_GOAL2: {
			FlipGoalAndChangeState(ref state);
			
		} break;
		case UpdateState.SHOW_CONTINUE_BUTTON: {
			goalPanelScript.nextButton.gameObject.SetActive(true);
			goalPanelScript.nextButton.animation.Play();
			GoalTrackerScript.GetInstance().WriteLevelGoals();
			// Moves to NONE, which no case handles, so the machine idles until
			// DisplayGameOverItems restarts it.
			this.state++;
			
		} break;

		}
	}
}
