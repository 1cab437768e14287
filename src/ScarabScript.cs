using UnityEngine;

public class ScarabScript : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Restarts the default clip whenever it stops, so it keeps looping.
		if(!animation.isPlaying)
		{
			animation.Play();
		}
	}
}
