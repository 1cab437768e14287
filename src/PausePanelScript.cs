/*
 * A pause panel that re-initialises its goal displays, shows or hides itself, and freezes or
 * restores game time. isPaused reads the pause state back from Time.timeScale, so any other change
 * to timeScale also changes its answer.
 */
using UnityEngine;

public class PausePanelScript : MainMenuPanelScript
{
    public GoalStatusScript[] goalStatusScripts;

    public void MoveIntoPosition(bool moveIntoPos)
    {
        foreach (GoalStatusScript script in goalStatusScripts)
        {
            script.Init(true);
        }
        if (moveIntoPos)
        {
            ShowSelf(moveIntoPos, null);
            Time.timeScale = 0;
        }
        else
        {
            ShowSelf(moveIntoPos, null);
            Time.timeScale = 1.0f;
        }
    }//end MoveIntoPosition

    public bool isPaused()
    {
        return Time.timeScale <= 0;
    }

}//end PausePanelScript
