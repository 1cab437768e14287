/*
 * Handles a click message by doing nothing at all.
 */
using UnityEngine;

public class ResetGoogleAchievementsScript : MonoBehaviour {

	void OnClick()
	{
	}
}
