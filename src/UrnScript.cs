/*
 * A pooled urn that scrolls with the runner. It returns to the director's urn pool when it is
 * behind z = 0 or touches an obstacle. When the player breaks it, it gives either an emerald
 * amount drawn from numEmeraldsFreemium or a key count drawn from numKeys, adding each key through
 * KeyScript.AddKey. Both paths mark the tutorial's obtain-emeralds state and add one to the
 * urns-broken goal.
 */
using UnityEngine;

public class UrnScript : MonoBehaviour 
{
	DirectorScript director;
	
	public int[] numEmeralds;
	public int[] numEmeraldsFreemium;
	public int[] numKeys;
	
	public float keyProbability;

	public float minLaunchDelay;
	public float maxLaunchDelay;

	public float time;
	
	public float vertOffsetAmt;
	public float basePlateScaleAmt;
	public float vertOffsetPeriod;
	public float basePlateMinScale;
	
	
	public GameObject basePlate;
	
	// Use this for initialization
	void Start () 
	{
		director = GameObject.Find("Director").GetComponent<DirectorScript>();
	}

	// Update is called once per frame
	void Update () 
	{
		ObjectSpawnScript.UpdateObjectPosition( gameObject, director.runnerSpeed, director.strafeAmt, director.minPosX, director.maxPosX );
		if( transform.position.z < 0.0f )
		{
			director.urnPool.ReturnObject( gameObject );
		}
	}
	
	void OnTriggerEnter( Collider other ) 
	{
		if( other.tag.CompareTo( "Player" ) == 0 )
		{
			// Keys are given in two cases: the tutorial state is NONE and the roll is below
			// keyProbability, or tutorial mode is on and the obtain-emeralds state has been met at
			// least twice. Every other case gives emeralds. For example, keyProbability 0.2
			// outside the tutorial gives keys on about one break in five.
			if( !( director.tutorialScript.GetState() == TutorialScript.TutorialState.NONE  && Random.Range( 0.0f, 1.0f ) < keyProbability ) &&
				!( director.tutorialScript.InTutorialMode() && director.tutorialScript.GetNumTimesTutorialStateMet( TutorialScript.TutorialState.OBTAIN_EMERALDS ) >= 2 ) )
			{
				// Integer Random.Range excludes its upper bound, so every entry can be drawn; the
				// array must not be empty.
				int emeralds = numEmeraldsFreemium[Random.Range(0, numEmeraldsFreemium.Length )];
				
				director.emeraldPanelScript.AddEmeralds( emeralds, null );
				
				GoalTrackerScript.GetInstance().UpdateAccumulationTypeGoal( emeralds, GoalTrackerScript.Goal.EMERALDS_COLLECTED, director );
				
				director.tutorialScript.SetTutorialStateMet( TutorialScript.TutorialState.OBTAIN_EMERALDS, 3 );
				GoalTrackerScript.GetInstance().UpdateOverallPlayerStatValue( GoalTrackerScript.OverallPlayerStatID.EMERALDS_COLLECTED, emeralds );
				
				if( director.sfxEnabled )
				{
					director.effectsAudioSource.PlayOneShot( director.urnBreakClip );
				}
			}
			else
			{
				int keys = numKeys[Random.Range(0, numKeys.Length )];
				// A drawn value of 0 or less adds no keys.
				for( ; keys > 0 ; --keys )
				{		
					KeyScript.AddKey();
				}
				
				director.tutorialScript.SetTutorialStateMet( TutorialScript.TutorialState.OBTAIN_EMERALDS, 3 );
				
				if( director.sfxEnabled )
				{
					director.effectsAudioSource.PlayOneShot( director.urnBreakKeyClip );
				}
			}
			
			// One urn is counted per break, whichever reward was given.
			GoalTrackerScript.GetInstance().UpdateAccumulationTypeGoal( 1, GoalTrackerScript.Goal.URNS_BROKEN, director );
		}
		else if( other.tag.CompareTo( "obstacle" ) == 0 )
		{
			director.urnPool.ReturnObject( gameObject );
		}
	}
}
