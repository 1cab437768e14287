/*
 * While enabled, listens for AdColony rewarded-video results and, on success, adds one key per
 * rewarded unit through the menu director's key panel.
 */
using UnityEngine;

public class AdColonyEventListener : MonoBehaviour
{
	public MainMenuDirectorScript director;

	void OnEnable ()
	{
		AdColony.OnV4VCResult += OnV4VCResultHandler;
	}

	void OnDisable ()
	{
		AdColony.OnV4VCResult -= OnV4VCResultHandler;
	}

	private void OnV4VCResultHandler (bool success, string name, int amt)
	{
		if(success)
		{
			for(int i=0;i<amt;i++)
			{
				//add keys
				director.keyPanelScript.AddKey();
			}
			
		}
	}
}
