/*
 * A radio-style checkbox for choosing a control scheme. On start it shows the lit background if
 * the saved scheme value equals its own playerPrefName. A click saves its value, lights itself,
 * calls Deactivate on each peer in otherControls and plays the menu button sound. Peers change
 * only through Deactivate, so otherControls has to list every other box in the group for just one
 * to stay lit.
 */
using UnityEngine;

public class ControlCheckboxScript : MonoBehaviour 
{
	public ControlCheckboxScript [] otherControls;
	public enum CONTROL_SCHEME
	{
		TOUCH_CONTROL = 1,
		TILT_CONTROL = 2,
		STICK_CONTROL = 3,
		NONE = 0
	}
	
	string activeBackgroundName = "submenu_shop_item_bg_unlocked";
	string inactiveBackgroundName = "submenu_shop_item_bg_locked";

    public static string controlPlayerPrefKeyString = "ControlScheme";

	public UISprite background;
		
	public CONTROL_SCHEME playerPrefName;

	// Use this for initialization
	void Start () 
	{
	      bool active = false;
		  // When no scheme has been saved, GetInt returns 0, which matches only a box whose
		  // playerPrefName is NONE.
		  if(  PlayerPrefs.GetInt( ControlCheckboxScript.controlPlayerPrefKeyString, 0 ) == ( int )playerPrefName )
      	{
			active = true;
		}
			
			background.spriteName = ( active == true ? activeBackgroundName : inactiveBackgroundName );
	}
	
	public void Deactivate()
	{
		background.spriteName = inactiveBackgroundName;	
	}
	
	public void OnClick()
	{
		PlayerPrefs.SetInt(ControlCheckboxScript.controlPlayerPrefKeyString, ( int )playerPrefName );
		background.spriteName = activeBackgroundName;
		
		foreach( ControlCheckboxScript control in otherControls )
		{
			control.Deactivate();
		}
		
		MainMenuDirectorScript.PlayButtonPressSound();
	}
}
