/*
 * On start, pins the label's x to the screen's left edge; on click, fades out menuToHide without
 * playing a button sound.
 */
using UnityEngine;

public class MainMenuGameOverContinueLabelScript : MainMenuBackLabelScript {

	void Start () {
		Vector3 topLeftScreenCenter = nguiCamera.ViewportToWorldPoint(new Vector3(0,1f,0.5f ));
		Vector3 labelPos = transform.position;
		labelPos.x = topLeftScreenCenter.x;
		transform.position = labelPos;
	}

	public override void OnClick() {
		menuToHide.ShowSelf(false,HideFinished);
	}
}
