/*
 * Base for settings columns, using enableUpdate to track whether the column is currently shown.
 */
using UnityEngine;

public abstract class SettingsPanelColumScript : MonoBehaviour {
    protected bool enableUpdate;

    public virtual void BeingShown() {
        enableUpdate = true;
    }

    public virtual void BeingHidden() {
        enableUpdate = false;
    }

}
