/*
 * Fades every widget of the panel between zero and 0.8 alpha over appearTime seconds, in the
 * direction ShowSelf sets. Fading out to zero deactivates the object, and reaching 0.8 invokes the
 * accumulated fade-in callbacks once and then clears them.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ContactingAppStorePanelScript : MonoBehaviour {
	public UIPanel panel;
	public float alpha;
	public float appearTime;
	public float appearingTime;
	public float sign;
	public System.Action<bool> fullyFadedInCallback;

	void Start() {
	}
	
	public void PurchaseFailedHandler(string strIn)
    {
		Debug.Log("Purchase failed: " + strIn);
		LSNativeCall.ShowAlertMessage("Purchase Failed", strIn, "Continue");
        ShowSelf(false, null);
    }

	public void ShowSelf(bool show, System.Action<bool> fullyFadedInCallbackIn) {
		if(show) {
			sign = 1;
			appearingTime = 0;
			fullyFadedInCallback += fullyFadedInCallbackIn;
		} else {
			sign = -1;
			appearingTime = appearTime;
		}
	}

	void Update() {
		appearingTime += Time.deltaTime * sign;

		// SmoothStep clamps the ratio, so alpha stays between 0 and 0.8. With appearTime 0.5 and
		// 0.25 seconds elapsed, the ratio is 0.5 and alpha is 0.4.
		float currentAlpha = Mathf.SmoothStep (0, 0.8f, appearingTime / appearTime);
		foreach(UIWidget widget in panel.widgets) {
			widget.alpha = currentAlpha;
		}

		if(currentAlpha <= 0) {
			gameObject.SetActive(false);
		}

		if(currentAlpha >= 0.8) {
			if(fullyFadedInCallback != null)
				fullyFadedInCallback(true);
			fullyFadedInCallback = null;
		} 
	}
}
