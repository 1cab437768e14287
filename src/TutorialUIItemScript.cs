/*
 * Fades a tutorial widget in and out. ShowSelf starts a fade by setting a countdown and a state,
 * and Update runs the countdown each frame, turns it into an alpha for the widget, and deactivates
 * the object when a fade-out ends.
 */
using UnityEngine;

public class TutorialUIItemScript : MonoBehaviour {

	public UIWidget	widget;
    public UILabel label;
	
	private float	alpha;
	
	public float	FadeInTime;
	public float	FadeOutTime;
	private float	fadeTime;
	
	private enum TutorialUIItemState
	{
		FADING_IN,
		STAY,
		FADING_OUT,
		NONE
	};
    private TutorialUIItemState state;
	
	/// <summary>
	/// Returns true only when the item is already hidden. That call also resets the state to NONE,
	/// which a later ShowSelf(true) needs after a finished fade-out.
	/// </summary>
	public bool ShowSelf (bool show)
	{
		if (show && !gameObject.activeSelf)
		{
			if (state != TutorialUIItemState.FADING_OUT)
			{
				gameObject.SetActive (true);
				alpha = 0f;
				fadeTime = FadeInTime;
				state = TutorialUIItemState.FADING_IN;
			}
		} 
		else if (!show && gameObject.activeSelf)
		{
			if (state != TutorialUIItemState.FADING_OUT)
			{
				fadeTime = FadeOutTime;
				state = TutorialUIItemState.FADING_OUT;
			}
		} 
		else if (!show && !gameObject.activeSelf)
		{
			state = TutorialUIItemState.NONE;
			return true;
		}
		return false;
	}

    public void SetText(string text)
    {
        label.text = text;		
    }

	// Update is called once per frame
	void Update () 
	{
		fadeTime -= Time.deltaTime;
		
		switch (state)
		{
			case TutorialUIItemState.FADING_IN:		
				if (fadeTime>0f)
				{
					// With FadeInTime 2 and 0.5 seconds left, alpha is 1 - 0.25 = 0.75.
					alpha = 1f-(fadeTime/FadeInTime);
				} 
				else 
				{
					// Moves to STAY because it is the next value in the enum.
					state = (TutorialUIItemState)((int)state+1);
				}
				break;
			case TutorialUIItemState.STAY:
				alpha = 1f;
				break;
			case TutorialUIItemState.FADING_OUT:
				if (fadeTime>0f)
				{
					alpha = fadeTime/FadeOutTime;
				} 
				else 
				{
					gameObject.SetActive (false);
				}
				break;
			default:
				break;
		}
		
		widget.alpha = alpha;
	}

}
