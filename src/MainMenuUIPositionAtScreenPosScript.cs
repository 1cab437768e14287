/*
 * Each frame, puts this object at a fixed viewport position using the NGUI camera of the main menu
 * director, or the game director if there is no main menu director, and then adds a local offset.
 */
using UnityEngine;

public class MainMenuUIPositionAtScreenPosScript : MonoBehaviour {
	public Vector3 targetScreenPos;
	public Vector3 localPosOffset;

	// Update is called once per frame
	void Update () {
		Camera cameraToUse;
		if(MainMenuDirectorScript.instance != null) {
			cameraToUse = MainMenuDirectorScript.instance.nguiCamera;
		} else {
			cameraToUse = DirectorScript.instance.nguiCamera;
		}

		Vector3 worldPos = cameraToUse.ViewportToWorldPoint(targetScreenPos);
		
		transform.position = worldPos;
		transform.localPosition += localPosOffset;
	}
}
