using UnityEngine;

/// <summary>
/// Shows distance run, current level name, distance left in that level and the best run, and feeds
/// distance into goals and stats.
/// </summary>
public class DistancePanelScript : MonoBehaviour {

	//References to other objects in the scene.
	public DirectorScript director;

	//Stuff for the running results panel.
	private float distanceTraveled;
	public float distanceTraveledPerSecond;
	public float bootsPerkMultiplier;
	public UILabel label;
    public UILabel currentLevelLabel;
    public UILabel distanceToNextLevelLabel;
	public float startingDistance;
	public TweenAlpha bestTween;
	public UILabel bestDistance;
    private static bool achievementSfxPlayed = false;

	private float updateAchievementsTimer = 0.0f;
	void Start() {

		// The run can begin past zero, so level lookups start from startingDistance, not from
		// zero.
		distanceTraveled = startingDistance;

		bootsPerkMultiplier = 1.0f;
		// Running boots double the distance gained per second; with the perk off the multiplier
		// stays 1.
		if (PlayerPrefs.GetInt("PerkEnabled_"+PerkSystemManagerScript.PerkType.RUNNING_BOOTS.ToString(), 0) > 0) {
			bootsPerkMultiplier = 2.0f;
		}

		float orthoVal = director.uiRoot.activeHeight;
		// Converts the UI root's fixed height into a width at the screen's aspect, e.g. 768 high
		// at 16:9 gives about 1365 wide.
		float widthVal = ((float)Screen.width / Screen.height) * orthoVal;
		Vector3 pos = new Vector3(-widthVal / 2, orthoVal / 2, 0.0f);
		// Pins the panel to the top-left corner of the UI space.
		transform.localPosition = pos;
	}

	float lastUpdatedDistance = 0.0f;
	void Update() {

		float distanceThisFrame = 0.0f;
		if (director.runnerSpeed > 0 &&
				!director.tutorialScript.InTutorialMode())
		{
            // while paused, the runner speed is 0.  In these instances, we don't want a distance, because it E.G., shouldn't account
            // for time spent in in-game or In-Results.
			distanceThisFrame = distanceTraveledPerSecond * Time.deltaTime;
		}

		// The boots multiplier is applied here when distance is accumulated.
		distanceTraveled += distanceThisFrame * bootsPerkMultiplier;

		label.text = string.Empty + Mathf.FloorToInt(distanceTraveled) + "m";

        int curLevel = getCurrentLevel();
        currentLevelLabel.text = "Current Level: " + director.GetLevelDataForLevelNum(curLevel).levelName;
        // Sign is flipped so the label shows metres still to go, e.g. level starting at 500 and
        // 300 long, at 620 this shows 180.
        distanceToNextLevelLabel.text = "Distance To Next Level: " + 
            -(int)(distanceTraveled - getLevelStartDistance(curLevel) - 
                director.GetLevelDataForLevelNum(curLevel).levelDistance);

		updateAchievementsTimer -= Time.deltaTime;
		if (updateAchievementsTimer <= 0.0f) {
			// Holds the timer off until UpdateAchievementGoals resets it to zero, so only one
			// update is queued at a time.
			updateAchievementsTimer = float.MaxValue; //avoid race condition with setting the timer.
			Invoke("UpdateAchievementGoals", 0f);
		}

		float bestDistVal = Mathf.FloorToInt(GoalTrackerScript.GetInstance().GetOverallPlayerStatValue(
				GoalTrackerScript.OverallPlayerStatID.LONGEST_RUN).bestRoundVal);
		bestDistance.text = Mathf.FloorToInt(bestDistVal)+"m";

		// A best of zero means no earlier run was recorded, so there is nothing to beat yet.
		if (distanceTraveled >= bestDistVal &&  //beat the best in-game
				bestDistVal > 0.0f) //never got checked from a previous run.
		{
			// The flag is static, so the sound plays once per play session rather than once per
			// run.
			if (director.sfxEnabled && !achievementSfxPlayed) {
				achievementSfxPlayed = true;

				//play the sfx...
				director.effectsAudioSource.PlayOneShot(director.sfxGoalAchievement);
			} //else player has not enabled sfx..

			bestTween.enabled = true;

		} //else we havn't beat our best in game yet, or we havn't played a game yet, so you can't have a best to beat.
	}

    /*
     * Called via a periodically running timer, to keep track of taking damage and other stats
     * related to damageless str8 line runs.
     */
    private void UpdateAchievementGoals() {
        // distanceTraveled already includes the boots multiplier, so it is counted as it is.
        float distToCount = distanceTraveled;

        // Only the distance gained since the last update is sent, so accumulation goals are not
        // counted twice.
        GoalTrackerScript.GetInstance().UpdateFloatAccumulationTypeGoal(
                distToCount - lastUpdatedDistance,
                GoalTrackerScript.Goal.DISTANCE,
                director);

        if (!GoalTrackerScript.GetInstance().takenDamageThisRound) {
            GoalTrackerScript.GetInstance().UpdateFloatAccumulationTypeGoal(
                    distToCount - lastUpdatedDistance,
                    GoalTrackerScript.Goal.DISTANCE_RAN_WITHOUT_DAMAGE,
                    director);
        }

        if (director.weaponParentScript.GetCurrentWeapon() == WeaponParentScript.Weapons.None) {

            GoalTrackerScript.GetInstance().UpdateFloatAccumulationTypeGoal(
                    distToCount - lastUpdatedDistance,
                    GoalTrackerScript.Goal.DISTANCE_RUN_UNARMED,
                    director);
        }

		// Longest run receives the total so far, while total distance receives only the gain since
		// the last update.
		GoalTrackerScript.GetInstance().UpdateOverallPlayerStatValue(
				GoalTrackerScript.OverallPlayerStatID.LONGEST_RUN,
				distToCount);

		GoalTrackerScript.GetInstance().UpdateOverallPlayerStatValue(
				GoalTrackerScript.OverallPlayerStatID.TOTAL_DISTANCE,
				distToCount - lastUpdatedDistance);

        updateAchievementsTimer = 0;
        
        lastUpdatedDistance = distToCount;
    }

	public float RatioOfPhysicalSpeed() {
		// Ratio of the runner's original world speed to the displayed metres per second, including
		// boots.
		return director.origRunnerSpeed / (distanceTraveledPerSecond * bootsPerkMultiplier);
	}

    public float getLevelStartDistance(int levelNum) {
        float ret = 0;

        // Sum of the lengths of every level before levelNum; level 0 starts at 0.
        for (int i = 0; i < levelNum; ++i) {
            ret += director.GetLevelDataForLevelNum(i).levelDistance;
        }

        return ret;
    }

    public int getCurrentLevel() {
        float curLevelDistThreshold = 0;
        int curlevelNum = 0;

        // Walks the level lengths until the running total passes the distance; the last level
        // visited is the current one. A level of zero length keeps this looping for as long as the
        // distance stays ahead.
        while (distanceTraveled >= curLevelDistThreshold) {
            DirectorScript.LevelData curLevel = director.GetLevelDataForLevelNum(curlevelNum);
            curLevelDistThreshold += curLevel.levelDistance;
            ++curlevelNum;
        }

        return curlevelNum - 1;
    }

    public float getCurrentDistance() {
        return distanceTraveled;
    }

}
