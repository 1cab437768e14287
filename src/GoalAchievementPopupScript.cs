/*
 * Shows an achievement title and description in a pop-up, and queues any that arrive while one is
 * already on screen. Show fills the labels and starts a countdown; Update turns that countdown
 * into widget alpha and hides the pop-up when it runs out. PopQueuedShow, scheduled with Invoke,
 * takes the oldest queued pair once the pop-up is hidden and retries every second while it is
 * still shown.
 */
using UnityEngine;
using System.Collections;

public class GoalAchievementPopupScript : MonoBehaviour {
	public float staticShowTime;
	public float fadeOutTime;
	float shownTime;
    /// <summary>
    /// Titles and descriptions are kept in two parallel lists that are always added to and removed
    /// from together, so index 0 of each forms one pair.
    /// </summary>
    public System.Collections.ArrayList queuedAchievementTitles = new System.Collections.ArrayList();
    public System.Collections.ArrayList queuedAchivementDescriptions = new System.Collections.ArrayList();

    public UILabel achievementTitleLabel;
    public UILabel achievementDescriptionLabel;
    protected System.Collections.ArrayList widgets;
    public DirectorScript director;

    void ZoomInAnimFinished()
    {
    }
	void Start () {
        widgets = MainMenuPanelScript.GetAllChildWidgets(transform);
	}

    void PopQueuedShow()
    {
        if (gameObject.activeSelf)
        {
            this.Invoke("PopQueuedShow", 1);
            return;
        }
        if (queuedAchievementTitles.Count <= 0)
        {
            return;
        }
        string achievementTitle = (string)queuedAchievementTitles[0];
        string achievementDescription = (string)queuedAchivementDescriptions[0];
        queuedAchievementTitles.RemoveAt(0);
        queuedAchivementDescriptions.RemoveAt(0);
        Show(achievementTitle, achievementDescription);
    }

	public void Show(string achievementTitle, string achievementDescription)
    {
        // While already showing, the call is queued for when this popup has gone.
        if (gameObject.activeSelf)
        {
            queuedAchievementTitles.Add(achievementTitle);
            queuedAchivementDescriptions.Add(achievementDescription);
            // The delay covers this object's animation clip plus the fade-out, with a fifth of a
            // second to spare.
            this.Invoke("PopQueuedShow", animation.clip.length + fadeOutTime + 0.2f);
            return;
        }
        gameObject.SetActive(true);
        shownTime = staticShowTime + fadeOutTime;
        achievementTitleLabel.text = achievementTitle;
        achievementDescriptionLabel.text = achievementDescription;
        if (director.sfxEnabled)
        {
            director.effectsAudioSource.PlayOneShot(director.goalPopupAppearClip);
        }
	}//end Show

    void PlayGoalCompletedClip()
    {
        if (director.sfxEnabled)
        {
            director.effectsAudioSource.PlayOneShot(director.goalCompletedClip);
        }

    }//end PlayGoalCompletedClip
     // Update is called once per frame
    void Update()
    {
        shownTime -= Time.deltaTime;
        // Alpha stays above 1 during the static part and falls to 0 over the last fadeOutTime.
        // E.g. staticShowTime 2 and fadeOutTime 1 start shownTime at 3, reaching alpha 1 after 2
        // seconds and 0 after 3.
        float alpha = shownTime / fadeOutTime;
        foreach (UIWidget widgt in widgets)
        {
            widgt.alpha = alpha;
        }
        if (alpha < 0)
        {

            gameObject.SetActive(false);
        }
    }
}
