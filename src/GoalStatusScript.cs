/*
 * Drives one goal card. Init loads goal slot levelGoalNumber of the current level into the title,
 * description, slider and sprites, or blanks the card when there is no such goal. The caller then
 * polls UpdateProgressBar, FlipGoalAndCheckIfCompleted or PlayAnimationAndCheckIfCompleted once
 * per frame, and each returns true when its step is done. In the main menu, clicking an
 * uncompleted card buys it for 700 emeralds.
 */
using UnityEngine;
using System;

public class GoalStatusScript : MonoBehaviour {
	public UILabel title;
	public UILabel description;
	/// <summary>
	/// delayTime stays near this value while no not-completed card's delay runs (a completed card
	/// sets it back), so values above 5000 mean no delay is active.
	/// </summary>
	const float arbitraryLargeNumber = 10000f;
	float delayTime = arbitraryLargeNumber;
	public int levelGoalNumber;
	public UISprite unlockPriceIcon;
	public UISprite completedSprite;
	GoalTrackerScript goalTrackerScript;
	bool animationStarted;
	GoalTrackerScript.GoalTarget goalInfo;

	public UISlider progressSlider;
	public UILabel progressLabel;
	public float NotCompletedDelay;

	public float progressIncreaseSpeed;
	bool flipAnimComplete;
	public GoalsPanelButtonScript goalsPanelButtonScript;
	public GameOverGoalPanelScript gameOverGoalPanelScript;
	public MainMenuGameOverPanelScript mainMenuGameOverPanelScript;
	
	/// <summary>
	/// Returns true at once for a blank card or a goal with no bar to update. The slider can pass
	/// the target within a frame, and the next call snaps it back: at speed 0.1 and 0.016 s per
	/// frame, 0.499 aiming at 0.5 reaches 0.5006, then the next call sets 0.5 and returns true.
	/// </summary>
	public bool UpdateProgressBar() {
		bool retVal = true;
		if (description.text.CompareTo(string.Empty) != 0 && goalInfo.ShouldUpdateProgressBar()) {
			// Progress past the target fills the bar and stops there.
			float desired = Mathf.Clamp01(((float)goalInfo.currentProgress / (float)goalInfo.target));
			if (progressSlider.sliderValue < desired) {
				progressSlider.sliderValue += progressIncreaseSpeed * Time.deltaTime;
				UpdateProgressLabel(progressSlider.sliderValue);
				retVal = false;
			} else {
				progressSlider.sliderValue = desired;
				UpdateProgressLabel(progressSlider.sliderValue);
				retVal = true;
			}
		}
		return retVal;
	}

	public void Init () {
		Init (false);
	}
	public void Init (bool showCurrentProgress) {
		goalTrackerScript = GoalTrackerScript.GetInstance ();
		// The short-circuit keeps an out-of-range level from indexing levelGoals.
		if (GoalTrackerScript.GetCurrentLevel() >= goalTrackerScript.levelGoals.Length || 
			levelGoalNumber >= goalTrackerScript.levelGoals[GoalTrackerScript.GetCurrentLevel()].Keys.Count) {
			title.text = string.Empty;
			description.text = string.Empty;
			progressLabel.text = string.Empty;
			completedSprite.gameObject.SetActive(false);
			if (unlockPriceIcon != null) {
				unlockPriceIcon.gameObject.SetActive(false);
			}
		} else {
			GoalTrackerScript.Goal goalReference = goalTrackerScript.GetGoal(GoalTrackerScript.GetCurrentLevel(), levelGoalNumber);
			goalInfo = goalTrackerScript.GetGoalInfo(GoalTrackerScript.GetCurrentLevel(), goalReference);
			title.text = goalInfo.title;
			description.text = goalInfo.description;
			// With current progress the card shows the present state; otherwise it starts from
			// last round's progress and completion, so UpdateProgressBar can animate the gain.
			if (showCurrentProgress) {
				progressSlider.sliderValue = ((float)goalInfo.currentProgress / (float)goalInfo.target);
				SetCompletedAndPriceSprites(goalInfo.achieved);
			} else {
				progressSlider.sliderValue = ((float)goalInfo.lastRoundProgress / (float)goalInfo.target);
				SetCompletedAndPriceSprites(goalInfo.previouslyAchieved);
			}
			UpdateProgressLabel(progressSlider.sliderValue, showCurrentProgress);
		}
	}
	
	void UpdateProgressLabel(float sliderValue, bool showCurrentProgress = false) {
		// Remaining count rounded up, e.g. slider 0.25 with target 10 shows 8 TO GO; the float
		// error above a whole count (30.000002) is taken off first, so 20 of 50 shows 30 TO GO.
		progressLabel.text = (Mathf.CeilToInt((1f - sliderValue) * goalInfo.target - 0.001f)).ToString() + " TO GO";
		// The label clears on a full bar, and also when the goal has no bar to update unless
		// current progress was asked for.
		if (sliderValue > .9999f || (!goalInfo.ShouldUpdateProgressBar() && !showCurrentProgress)) {
			progressLabel.text = string.Empty;
		}
	}

	public void SetCompletedAndPriceSpritesBasedOnCurrentStatus () {
		SetCompletedAndPriceSprites(goalInfo.achieved);
	}
	void SetCompletedAndPriceSprites(bool complete) {
		if (complete) {
			completedSprite.gameObject.SetActive(true);
			if (unlockPriceIcon != null) {
				unlockPriceIcon.gameObject.SetActive(false);
			}
			progressLabel.text = string.Empty;
		} else {
			completedSprite.gameObject.SetActive(false);
			// The price icon is optional and appears only when the goal has a description.
			if (unlockPriceIcon != null && goalInfo.description != null) {
				unlockPriceIcon.gameObject.SetActive(true);
			}
		}
	}
	public void OnClick () {
		// Clicks are ignored outside the main menu and while the game-over panel is mid-update.
		if (MainMenuDirectorScript.instance == null) {
			return;
		}
		if (mainMenuGameOverPanelScript != null && mainMenuGameOverPanelScript.state != MainMenuGameOverPanelScript.UpdateState.NONE) {
			return;
		}
		if (GoalTrackerScript.GetCurrentLevel() < goalTrackerScript.levelGoals.Length) {
			if (!goalTrackerScript.GoalIsCompleted(GoalTrackerScript.GetCurrentLevel(), levelGoalNumber)) {
				// RemoveEmeralds decides whether the player can pay; on false nothing changes and
				// a popup is shown.
				if (MainMenuDirectorScript.instance.emeraldPanelScript.RemoveEmeralds(700)) {
					goalTrackerScript.SetGoalAsAchieved(GoalTrackerScript.GetCurrentLevel(), goalTrackerScript.GetGoal (GoalTrackerScript.GetCurrentLevel(), levelGoalNumber));
					goalTrackerScript.WriteLevelGoals();
					// Init reloads the card, then the slider is emptied and the sprites are set
					// from the current status, so the card shows as completed.
					Init ();
					progressSlider.sliderValue = 0f;
					SetCompletedAndPriceSpritesBasedOnCurrentStatus();
					MainMenuDirectorScript.instance.UpdateEmeraldScripts();
					// When the game-over goal panel's Init returns true, a card with a goals-panel
					// button shows the level award popup and presses that button. Other cards set
					// the game-over panel to show its transition popup.
					if (gameOverGoalPanelScript.Init ()) {
						if (goalsPanelButtonScript != null) {
							MainMenuDirectorScript.instance.mainMenuGameOverPanelScript.ShowLevelCompletedAwardPopupAndGiveAward();
							goalsPanelButtonScript.OnClick();
						} else {
							MainMenuDirectorScript.instance.mainMenuGameOverPanelScript.state = MainMenuGameOverPanelScript.UpdateState.SHOWING_TRANSITION_POPUP;
						}
					}
					MainMenuDirectorScript.PlaySoundEffect(MainMenuDirectorScript.instance.goalCompletedClip);
				} else {
					MainMenuDirectorScript.instance.popupPanelScript.ShowPopup("INSUFFICENT EMERALDS", "Insufficent Emeralds to unlock achievement", "OK");
				}
			}
		}		
	}
	
	void PlayGoalCompletedClip () {
		MainMenuDirectorScript.PlaySoundEffect(MainMenuDirectorScript.instance.goalCompletedClip);
		progressLabel.text = string.Empty;
		progressSlider.sliderValue = 0f;
	}
	/// <summary>
	/// Polled each frame. The first call starts the flip once no animation is playing. Later calls
	/// return true only if SetFlipAnimComplete ran since the previous call, because every call
	/// clears the flag.
	/// </summary>
	public bool FlipGoalAndCheckIfCompleted() {
		bool retVal = false;
		if (!animationStarted && !animation.isPlaying) {
			animation.Play("GoalDisplayFlipAnim");
			animationStarted = true;
		} else if (flipAnimComplete) {
			retVal = true;
			animationStarted = false;
		}
		flipAnimComplete = false;
		return retVal;
	}
	public void SetFlipAnimComplete () {
		flipAnimComplete = true;
	}
	/// <summary>
	/// Polled each frame. The first call plays the completed animation and sound for a goal
	/// achieved this round, or arms NotCompletedDelay otherwise.
	/// </summary>
	public bool PlayAnimationAndCheckIfCompleted() {
		bool retVal = false;
		delayTime -= Time.deltaTime;
		if (!animationStarted) {
			if (goalInfo.achieved && !goalInfo.previouslyAchieved) {
				animation.Play("GoalDisplayCompletedAnim");
				MainMenuDirectorScript.PlaySoundEffect(MainMenuDirectorScript.instance.goalAppearClip);
				delayTime = arbitraryLargeNumber;
			} else {
				delayTime = NotCompletedDelay;
			}
			SetCompletedAndPriceSprites (goalInfo.achieved);
			animationStarted = true;
		} else if ((!animation.isPlaying && delayTime > arbitraryLargeNumber - 5000f) || delayTime <= 0) {
			retVal = true;
			animationStarted = false;
		}
		return retVal;
	}
}
