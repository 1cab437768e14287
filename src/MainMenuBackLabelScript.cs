using UnityEngine;

public class MainMenuBackLabelScript : MainMenuButtonScript {
	public Camera nguiCamera;
	public UIRoot nguiRoot2d;
	// Use this for initialization
	void Start () {
		
		//place label so it's top is on the top left edge of the screen
		Vector3 topLeftScreenCenter = nguiCamera.ViewportToWorldPoint(new Vector3(0,1f,0.5f ));
		Vector3 backLabelPos = transform.position;
		backLabelPos.x = topLeftScreenCenter.x ;
		transform.position = backLabelPos;
	}
}
