/*
 * Keeps the pause button pinned to the bottom-right of the UI and opens the pause panel on click
 * when the game is running. The button is hidden while the runner is stopped or the tutorial is
 * active.
 */
using UnityEngine;

public class PauseButtonScript : MonoBehaviour {
    
    public UIPanel parent;
    public float rightOffset;
    public float bottomOffset;
    public UISprite sprite;
    public DirectorScript director;
    public GoalStatusLevelLabelScript goalStatusLevelLabelScript;
    // Use this for initialization
    void Start()
    {
        float screenHeight = director.uiRoot.activeHeight;
        // Width is derived from the UI root's height and the screen aspect. E.g. height 640 on a
        // 1136x640 screen gives 1136, so x = 568 - rightOffset and y = -320 + bottomOffset.
        float screenWidth = (float) Screen.width / (float) Screen.height * screenHeight;
        parent.transform.localPosition = new Vector3(screenWidth / 2 - rightOffset, -screenHeight / 2 + bottomOffset, -200);
    }

    public void MoveIntoPosition(bool inPosition)
    {
    }//end MoveIntoPosition

    void OnClick()
    {
        if (director.runnerSpeed > 0 && !director.tutorialScript.InTutorialMode() && !director.pausePanelScript.gameObject.activeSelf)
        {
            director.pausePanelScript.MoveIntoPosition(true);
        }
        goalStatusLevelLabelScript.UpdateText();
    }//end OnClick


    void Update()
    {
        if (director.runnerSpeed <= 0 || director.tutorialScript.InTutorialMode())
        {
            sprite.alpha = 0;
        }
        else
        {
            sprite.alpha = 1;
        }
    }
}
