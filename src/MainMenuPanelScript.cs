/*
 * Base for menu panels that fade. ShowSelf starts a fade and keeps one callback. Update sets one
 * alpha on every child widget, the background material and a tinted object. Once alpha stops
 * changing, it calls the callback with the direction and hides the panel after a fade-out.
 * Subclasses add per-frame work in ExtendedUpdate.
 */
using UnityEngine;
using System.Collections;
using System;

public class MainMenuPanelScript : MonoBehaviour {
	protected Action<bool> showFinishedCB;
	public GameObject background;
	public GameObject transparentAdjustableColorGameObject;
	
	protected ArrayList widgets;
	public float fadeTime;
	protected float fadeTimeRemaining;
	protected bool fadingIn;
	/// <summary>
	/// Starting outside 0..1 makes the first Update always apply an alpha.
	/// </summary>
	float previousAlpha = 1.2f;
	public static ArrayList GetAllChildWidgets(Transform currentTransform) {
		ArrayList retVal = new ArrayList();
		foreach (Transform child in currentTransform)
		{
			UIWidget cur = child.gameObject.GetComponent<UIWidget>();
			if (cur != null) {
				retVal.Add(cur);
			}
			ArrayList childObjList = GetAllChildWidgets(child);
			foreach (UIWidget childObj in childObjList) {
				retVal.Add(childObj);
			}
		}
		return retVal;
	}
	public virtual void ShowSelf(bool show, Action<bool> showFinishedCallback) {
		// A new request is dropped while a fade's callback is still pending.
		if (showFinishedCB != null) {
			return;
		}
		showFinishedCB += showFinishedCallback;
		fadeTimeRemaining = fadeTime;
		fadingIn = show;
		gameObject.SetActive(true);
		if (show) {
			// Widgets are gathered only once, so widgets added later are not faded.
			if (widgets == null) {
				widgets = GetAllChildWidgets(transform);
			}
			foreach (UIWidget widget in widgets) {
				widget.alpha = 0f;
			}
		}
	}
	protected virtual void ExtendedUpdate(bool fading) {
	}
	// Update is called once per frame
	void Update () {
		// Time steps by 1/targetFrameRate per frame, not by real elapsed time: at 30 fps a 0.5 s
		// fade takes 15 frames.
		fadeTimeRemaining -= 1f / Application.targetFrameRate;
		float currentAlpha = 0f;
		if (fadeTimeRemaining > 0) {
			// With fadeTime 0.5 and 0.2 left, alpha is 0.6 when fading in and 0.4 when fading out.
			currentAlpha = 1f - (fadeTimeRemaining / fadeTime);
			if (!fadingIn) {
				currentAlpha = 1f - currentAlpha;
			}
		} else if (fadingIn) {
			currentAlpha = 1f;
		} else {
			currentAlpha = 0f;
		}
		// The frame that reaches the final alpha still counts as fading, so the callback fires on
		// the following frame.
		bool fading = previousAlpha != currentAlpha || fadeTimeRemaining > 0;
		if (fading) {
			if (background != null && background.renderer.material.HasProperty("_MainTexAmt")) {
				background.renderer.material.SetFloat("_MainTexAmt", currentAlpha);
			}
			if (transparentAdjustableColorGameObject != null) {
				Color origColor = transparentAdjustableColorGameObject.renderer.material.GetColor("_MainTexColor");
				transparentAdjustableColorGameObject.renderer.material.SetColor("_MainTexColor", new Color(origColor.r, origColor.g, origColor.b, currentAlpha));
			}
			if (widgets != null) {
				foreach (UIWidget widget in widgets) {
					widget.alpha = currentAlpha;
				}	
			}
			previousAlpha = currentAlpha;
		} else {
			if (showFinishedCB != null) {
				showFinishedCB(fadingIn);
			}
			showFinishedCB = null;
			if (!fadingIn) {
				gameObject.SetActive(false);
			}
		}
		ExtendedUpdate(fading);
	}
}
