/*
 * Plays a three-phase pop-up on a set of UI widgets. ShowSelf resets the scale and starts a
 * fade-in countdown. Update then raises alpha to startAlpha, holds it for stayTime, and fades out
 * while moving the scale toward endScale before deactivating the object. One alpha value is
 * computed each frame and written to every widget.
 */
using UnityEngine;

public class FadeInOutMessagePanelScript : MonoBehaviour
{
    public UIWidget[] widgets;

    public float fadeInTime;
    public float stayTime;
    public float fadeOutTime;

    public Vector3 origScale;
    public Vector3 endScale;
    public float startAlpha;

    enum State { FadingIn, Staying, FadingOut }
    State currentState;
    /// <summary>
    /// Seconds left in the current phase; it can go negative by up to one frame before the phase
    /// switches.
    /// </summary>
    float currentTimeLeft;

    public void ShowSelf()
    {
        currentState = State.FadingIn;
        currentTimeLeft = fadeInTime;
        gameObject.SetActive(true);
        transform.localScale = origScale;
    }

	// Update is called once per frame
	void Update () {
        currentTimeLeft -= Time.deltaTime;
        float alpha = 0;
        switch (currentState)
        {
            case State.FadingIn:
                // Fade-in runs up to startAlpha, which holding then keeps.
                alpha = startAlpha * (1 - (currentTimeLeft / fadeInTime));
                if (currentTimeLeft < 0)
                {
                    alpha = startAlpha;
                    currentState = State.Staying;
                    currentTimeLeft = stayTime;
                }
                break;
            case State.Staying:
                alpha = startAlpha;
                if (currentTimeLeft < 0)
                {
                    alpha = startAlpha;
                    currentState = State.FadingOut;
                    currentTimeLeft = fadeOutTime;
                }
                break;
            case State.FadingOut:
                // The ratio runs from 1 down to 0. E.g. fadeOutTime 2 with 0.5 left gives 0.25, so
                // the scale is a quarter origScale plus three quarters endScale, and alpha is 0.25
                // * startAlpha.
                alpha = (currentTimeLeft / fadeOutTime);
                transform.localScale = origScale * alpha + endScale * (1 - alpha);
                alpha = startAlpha * alpha;
                if (currentTimeLeft < 0)
                {
                    alpha = 0;
                    gameObject.SetActive(false);
                }
                break;
        }
        foreach(UIWidget widget in widgets){
            widget.alpha = alpha;
        }
	}
}
