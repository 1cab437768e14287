using UnityEngine;

public class KillMummyScript : MonoBehaviour 
{
	DirectorScript director;
	public float animationGameOverTime;

	// Use this for initialization
	void Start () 
	{
		director = GameObject.Find("Director").GetComponent<DirectorScript>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Shows the game-over panel only once the kill clip passes animationGameOverTime. The
		// activeSelf check keeps ShowSelf from repeating every frame.
		if( animation[ animation.clip.name ].time >= animationGameOverTime )
		{
			if( !director.gameOverPanelScript.gameObject.activeSelf )
			{
				director.gameOverPanelScript.ShowSelf( true );
			}
		}
	}
}
