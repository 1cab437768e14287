/*
 * Reports achievement progress and leaderboard scores through Unity's Social API, and opens the
 * achievements view or a leaderboard. GetInstance creates one manager on demand and keeps it
 * across scene loads. Achievements are a fixed table of id, category and threshold; a category
 * check reports each entry that the given value has reached and flags it in PlayerPrefs, so it is
 * reported at most once per save. Every report's result goes to one handler that only logs it.
 */
using UnityEngine;

// Reports achievements and scores to the platform's game center, and shows it.
public class GameCenterManagerScript : MonoBehaviour {

	public enum AchievementIDCatagory
	{
		none,
		emeralds,
		kill,
		run,
		rounds,
		slots,
		perks,
		weapons,
		level,
		goals
	}

	struct Achievement
	{
		public string id;
		public AchievementIDCatagory catagory;
		public float threshold;

		public Achievement(string idIn, AchievementIDCatagory catagoryIn, float thresholdIn)
		{
			id = idIn;
			catagory = catagoryIn;
			threshold = thresholdIn;
		}
	}

	/// <summary>
	/// A value counts once it is at least the threshold: an emeralds value of 5000 reports both
	/// emeralds_500 and emeralds_5000 if neither was flagged yet.
	/// </summary>
	static Achievement[] achievements = {
		new Achievement("emeralds_500", AchievementIDCatagory.emeralds, 500),
		new Achievement("emeralds_5000", AchievementIDCatagory.emeralds, 5000),
		new Achievement("kill_100", AchievementIDCatagory.kill, 100),
		new Achievement("kill_1000", AchievementIDCatagory.kill, 1000),
		new Achievement("run_10000", AchievementIDCatagory.run, 10000),
		new Achievement("run_100000", AchievementIDCatagory.run, 100000),
		new Achievement("rounds_10", AchievementIDCatagory.rounds, 10),
		new Achievement("rounds_100", AchievementIDCatagory.rounds, 100),
		new Achievement("slots_2", AchievementIDCatagory.slots, 2),
		new Achievement("slots_3", AchievementIDCatagory.slots, 3),
		new Achievement("perks_3", AchievementIDCatagory.perks, 3),
		new Achievement("perks_7", AchievementIDCatagory.perks, 7),
		new Achievement("weapons_4", AchievementIDCatagory.weapons, 4),
		new Achievement("weapons_8", AchievementIDCatagory.weapons, 8),
		new Achievement("level_5", AchievementIDCatagory.level, 5),
		new Achievement("level_10", AchievementIDCatagory.level, 10),
		new Achievement("level_20", AchievementIDCatagory.level, 20),
		new Achievement("goals_15", AchievementIDCatagory.goals, 15),
		new Achievement("goals_60", AchievementIDCatagory.goals, 60)
	};

	public static string longestRunLeaderboardID = "longest_run";
	public static string totalDistanceLeaderboardID = "total_distance";
	public static string mummiesKilledLeaderboardID = "mummies_killed";
	public static string mummiesSlainLeaderboardID = "mummies_slain";

	static GameCenterManagerScript instance;

	/// <summary>
	/// Without DontDestroyOnLoad the manager would vanish on the next scene load, and the following
	/// call would build another one.
	/// </summary>
	public static GameCenterManagerScript GetInstance()
	{
		if (instance == null)
		{
			GameObject go = new GameObject("GameCenterManager");
			instance = go.AddComponent<GameCenterManagerScript>();
			DontDestroyOnLoad(go);
		}
		return instance;
	}

	/// <summary>
	/// Reports, once, each achievement of the category whose threshold the value has reached.
	/// </summary>
	public void CheckIfAchievementsInCategoryAreMet(AchievementIDCatagory catagory, float value)
	{
		foreach (Achievement achievement in achievements)
		{
			// A stored 0, or no stored key, means the achievement has not been reported yet.
			string reportedKey = "AchievementReported_" + achievement.id;
			if (achievement.catagory == catagory && value >= achievement.threshold && PlayerPrefs.GetInt(reportedKey, 0) == 0)
			{
				// The flag is written before ReportProgress, so later calls skip this achievement
				// whether or not the report succeeds.
				PlayerPrefs.SetInt(reportedKey, 1);
				// Progress 100.0 reports the achievement as fully complete.
				Social.ReportProgress(achievement.id, 100.0, ReportHandler);
			}
		}
	}

	public void ShowGameCenter(bool showAchievements)
	{
		if (showAchievements)
		{
			Social.ShowAchievementsUI();
		}
		else
		{
			// The false branch opens only the longest-run leaderboard.
			LSNativeCall.ShoawLeaderboard(longestRunLeaderboardID);
		}
	}

	/// <summary>
	/// Each number goes to its own leaderboard, in an order that differs from the parameter order.
	/// </summary>
	public void postScoreToLeaderboard(int totalDistance, int mummiesKilled, int longestRun, int mummiesSlain)
	{
		Social.ReportScore(totalDistance, totalDistanceLeaderboardID, ReportHandler);
		Social.ReportScore(mummiesKilled, mummiesKilledLeaderboardID, ReportHandler);
		Social.ReportScore(longestRun, longestRunLeaderboardID, ReportHandler);
		Social.ReportScore(mummiesSlain, mummiesSlainLeaderboardID, ReportHandler);
	}

	/// <summary>
	/// Every report shares this callback, which logs the result and retries nothing.
	/// </summary>
	void ReportHandler(bool success)
	{
		Debug.Log("Game center report " + (success ? "succeeded" : "failed"));
	}
}
