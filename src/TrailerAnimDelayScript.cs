/*
 * Plays the object's default animation once after delayTime seconds, or after a random delay from
 * 0 to randomRange in random mode. If shouldPlayIdleAfter is set, it then replays the Mummy01Idle
 * clip whenever nothing is playing.
 */
using UnityEngine;

public class TrailerAnimDelayScript : MonoBehaviour 
{
	public float delayTime;
	public bool randomMode;
	public float randomRange;
	
	private bool played;
	public bool shouldPlayIdleAfter;

	// Use this for initialization
	void Start () 
	{
		if(randomMode)
		{
			delayTime = Random.Range(0.0f, randomRange);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		delayTime -= Time.deltaTime;
		
		if(delayTime < 0 && !played)
		{
			animation.Play();
			played = true;
		}
		
		if(!animation.isPlaying && played && shouldPlayIdleAfter)
		{
			animation.Play("Mummy01Idle");
		}
	}
}
