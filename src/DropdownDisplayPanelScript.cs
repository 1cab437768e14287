/*
 * Places the panel at the top-right corner of UI space on start, using the active height of
 * whichever director is in the scene.
 */
using UnityEngine;
public class DropdownDisplayPanelScript : MonoBehaviour {
	public float spacingHeight;
	public float itemHeight;
	public float rightOffset;
	
	public UIPanel[] items;
	public SpringPosition sp;
	
	Vector3 topRightCorner;
	public float displayTime;
	float displayTimeRemaining;
	
	void Start () {
		float activeHeight;
		if (GameObject.Find("Director") != null) {
			activeHeight = GameObject.Find("Director").GetComponent<DirectorScript>().uiRoot.activeHeight;
		} else {
			activeHeight = GameObject.Find("MainMenuDirector").GetComponent<MainMenuDirectorScript>().UIRoot2D.activeHeight;
		}
		// A 1920x1080 screen with active height 640 gives a width of about 1137.8, so x is 568.9
		// minus rightOffset and y is 320.
		float screenWidth = (((float)Screen.width) / Screen.height) * activeHeight;
		topRightCorner = new Vector3((screenWidth / 2f) - rightOffset, activeHeight / 2f, -200f);
		transform.localPosition = topRightCorner;
	}
	
	public void MoveIntoPosition(int numPanelsToShow, bool hiding = false)
	{
	}
}
