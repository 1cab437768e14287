using UnityEngine;

/// <summary>
/// Slides the ammo count onto the screen while there is ammo and off it when there is none.
/// </summary>
public class AmmoPanelScript : MonoBehaviour {
	public UILabel label;
	private DirectorScript director;

	//Ammo panel.
	public float screenVertOffset; //how high off the screen is the editor, eg 1024.
	public Vector3 onScreenPosition; //center of screen - the offset.
	public Vector3 offScreenPosition; //center of screen + the offset

	public SpringPosition sp;

	//tweens the panel onto the screen and fills it with the correct value, 
	//or tweens the panel off the screen if the ammo value is 0.
	public void UpdateLabel(int amtAmmo) {
			//ammo is fucked up..
		if (amtAmmo < 1 ||
				amtAmmo > 1000) {
			sp.target = offScreenPosition;
		} else {
			sp.target = onScreenPosition;

			label.text = string.Empty + amtAmmo;
		}
		// SpringPosition has to be re-enabled each time to move toward the new target.
		sp.enabled = true; //turn on the animation.

	}

	void Start() {
		director = GameObject.Find("Director").GetComponent<DirectorScript>();
		float orthoVal = director.uiRoot.activeHeight;

		// Both positions are measured from the top edge of the UI root, one inside by the offset
		// and one outside.
		onScreenPosition = new Vector3(0.0f, orthoVal/2 - screenVertOffset, 0.0f);
		offScreenPosition = new Vector3(0.0f, orthoVal/2 + screenVertOffset, 0.0f);

		// The panel starts hidden until the first ammo update.
		sp.target = offScreenPosition;
		sp.enabled = true; //turn on the animation.
	}

}
