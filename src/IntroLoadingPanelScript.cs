/*
 * Starts loading scene 1 in the background and survives that load. Once the main menu director
 * exists and loading has finished, it initialises the director and destroys itself.
 */
using UnityEngine;

public class IntroLoadingPanelScript : MonoBehaviour
{
    AsyncOperation loadLevelOperation = null;

	// Use this for initialization
	void Start ()
	{
        DontDestroyOnLoad(gameObject);
        loadLevelOperation = Application.LoadLevelAsync(1);
        PlayerPrefs.SetInt("ReturningFromGameplay", 0);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( MainMenuDirectorScript.instance != null )
		{
			if( loadLevelOperation == null || loadLevelOperation.progress >= 1 )
			{
				MainMenuDirectorScript.instance.Init ();
				Destroy( gameObject );
			}
		}
	}
}
