using UnityEngine;

public class KillsPanelScript : MonoBehaviour {

	public UILabel label;
	public UISprite bestPulseSprite;
	/// <summary>
	/// Shows the kill count and checks whether it has reached the best round.
	/// </summary>
	public void UpdateText(int numMummiesKilled) {
		label.text = numMummiesKilled + string.Empty;
		UpdateBestIndicator();
	}

	private void UpdateBestIndicator()
	{
		GoalTrackerScript.OverallPlayerStat stat =
			GoalTrackerScript.GetInstance().GetOverallPlayerStatValue(GoalTrackerScript.OverallPlayerStatID.MUMMIES_SLAIN);

		//have best and this round values increased past bests saved
		float bestVal = stat.bestRoundVal;
		float thisVal = stat.thisRoundVal;
		// The best must be above zero so the indicator does not light up before any run has been
		// recorded. It is only ever switched on here, never off.
		if (thisVal >= bestVal &&
			bestVal > 0.0f) {
			// best has already been made, so show the sprite..
			bestPulseSprite.gameObject.SetActive(true);
		}
	}

}
