/*
 * Moves a tutorial hand through up, action and down clips at the left, right or center position.
 * ChangeState takes requests and activates the object. Each frame, Update waits until no clip is
 * playing, then plays the clip for the current state and steps to the next state or to NONE. Once
 * NONE is idle, it hides the object.
 */
using UnityEngine;

public class TutorialMeshAnimationScript : MonoBehaviour {
	public float animSpeed;
	public Vector3 leftHandTutorialHandPos;
	public Vector3 rightTutorialHandPos;
	public Vector3 fireTutorialHandPos;
	
	public TutorialMeshState state;
	/// <summary>
	/// Each side's three states are consecutive in up, action, down order, because ChangeState and
	/// Update move between them by adding or subtracting one.
	/// </summary>
	public enum TutorialMeshState {
		LEFT_MOVINGUP,
		LEFT_ACTION,
		LEFT_MOVINGDOWN,
		
		RIGHT_MOVINGUP,
		RIGHT_ACTION,
		RIGHT_MOVINGDOWN,
		
		CENTER_MOVINGUP,
		CENTER_ACTION,
		CENTER_MOVINGDOWN,
		NONE
	};
	
	public void ChangeState(TutorialMeshState newState) {
		if (newState == TutorialMeshState.LEFT_MOVINGDOWN
			|| newState == TutorialMeshState.RIGHT_MOVINGDOWN
			|| newState == TutorialMeshState.CENTER_MOVINGDOWN) {
			// A down request is taken from any state but NONE, even mid-clip, and Update plays it
			// once the current clip ends.
			if (state != TutorialMeshState.NONE) {
				state = newState;
			}
		} else {
			// Other requests are ignored while a down is pending or when the state already
			// matches.
			if (state != newState && 
				state != TutorialMeshState.LEFT_MOVINGDOWN
				&& state != TutorialMeshState.RIGHT_MOVINGDOWN
				&& state != TutorialMeshState.CENTER_MOVINGDOWN) {
				// Requesting LEFT_ACTION sets LEFT_MOVINGUP, so the up clip plays first and Update
				// then advances to LEFT_ACTION.
				state = newState - 1;
			}
		}
		gameObject.SetActive(true);
	}
	public void Update () {
		switch (state) {
		case TutorialMeshState.LEFT_MOVINGUP:
			if (!animation.isPlaying) {
				transform.localPosition = leftHandTutorialHandPos;
				transform.localScale = new Vector3(1f,1f,1f);
				animation.Play("Tutorial_SideUP");
				animation["Tutorial_SideUP"].speed = animSpeed;
				state = state + 1;
			}
			break;
		case TutorialMeshState.LEFT_ACTION:
			// The action clip restarts each time it ends, looping until a down request arrives.
			if (!animation.isPlaying) {
				transform.localPosition = leftHandTutorialHandPos;
				transform.localScale = new Vector3(1f,1f,1f);
				animation.Play("Tutorial_SideAction");
				animation["Tutorial_SideAction"].speed = animSpeed;
			}
			break;
		case TutorialMeshState.LEFT_MOVINGDOWN:
			if (!animation.isPlaying) {
				transform.localPosition = leftHandTutorialHandPos;
				transform.localScale = new Vector3(1f,1f,1f);
				animation.Play("Tutorial_SideDown");
				animation["Tutorial_SideDown"].speed = animSpeed;
				// After the down clip starts, NONE lets the default case hide the object when the
				// clip ends.
				state = TutorialMeshState.NONE;
			}
			break;
		case TutorialMeshState.RIGHT_MOVINGUP:
			if (!animation.isPlaying) {
				transform.localPosition = rightTutorialHandPos;
				// A negative x scale mirrors the hand for the right side.
				transform.localScale = new Vector3(-1f,1f,1f);
				animation.Play("Tutorial_SideUP");
				animation["Tutorial_SideUP"].speed = animSpeed;
				state = state + 1;
			}
			break;
		case TutorialMeshState.RIGHT_ACTION:
			if (!animation.isPlaying) {
				transform.localPosition = rightTutorialHandPos;
				transform.localScale = new Vector3(-1f,1f,1f);
				animation.Play("Tutorial_SideAction");
				animation["Tutorial_SideAction"].speed = animSpeed;
			}
			break;
		case TutorialMeshState.RIGHT_MOVINGDOWN:
			if (!animation.isPlaying) {
				transform.localPosition = rightTutorialHandPos;
				transform.localScale = new Vector3(-1f,1f,1f);
				animation.Play("Tutorial_SideDown");
				animation["Tutorial_SideDown"].speed = animSpeed;
				state = TutorialMeshState.NONE;
			}
			break;
		case TutorialMeshState.CENTER_MOVINGUP:
			if (!animation.isPlaying) {
				transform.localPosition = fireTutorialHandPos;
				transform.localScale = new Vector3(1f,1f,1f);
				animation.Play("Tutorial_CenterUp");
				animation["Tutorial_CenterUp"].speed = animSpeed;
				state = state + 1;
			}
			break;
		case TutorialMeshState.CENTER_ACTION:
			if (!animation.isPlaying) {
				transform.localPosition = fireTutorialHandPos;
				transform.localScale = new Vector3(1f,1f,1f);
				animation.Play("Tutorial_CenterAction");
				animation["Tutorial_CenterAction"].speed = animSpeed;
			}
			break;
		case TutorialMeshState.CENTER_MOVINGDOWN:
			if (!animation.isPlaying) {
				transform.localPosition = fireTutorialHandPos;
				transform.localScale = new Vector3(1f,1f,1f);
				animation.Play("Tutorial_CenterDown");
				animation["Tutorial_CenterDown"].speed = animSpeed;
				state = TutorialMeshState.NONE;
			}
			break;
		default:
			if (!animation.isPlaying) {
				gameObject.SetActive(false);
			}
			break;
		}
	}
}
