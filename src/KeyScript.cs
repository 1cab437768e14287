/*
 * A pooled key pickup. It scrolls with the runner through the shared spawn-position helper, goes
 * back to the director's key pool once it is behind z = 0, and spins and bobs every frame.
 * Touching an object tagged Player calls AddKey. AddKey updates the key panel, plays the HUD
 * pickup animation, logs an analytics event and adds one to the keys-collected goal.
 * AnimateKeyAndBaseplate takes the accumulated time by ref, so the caller's field keeps the clock
 * from one frame to the next.
 */
using UnityEngine;

public class KeyScript : MonoBehaviour 
{
	public float rotationPeriod;
	public float vertOffsetPeriod;
	public float vertOffsetAmt;
	public float basePlateScaleAmt;
	public float basePlateMinScale;
	
	public GameObject key;
	public GameObject basePlate;
	
	public float time;
	
	DirectorScript director;

	// Use this for initialization
	void Start () 
	{
		director = GameObject.Find("Director").GetComponent<DirectorScript>();
	}

	void Update () 
	{
		ObjectSpawnScript.UpdateObjectPosition( gameObject, director.runnerSpeed, director.strafeAmt, director.minPosX, director.maxPosX );
		if( transform.position.z < 0.0f )
		{
			director.keyPool.ReturnObject( gameObject );
		}
		
		AnimateKeyAndBaseplate( ref time, key, basePlate, rotationPeriod, vertOffsetAmt, vertOffsetPeriod, basePlateScaleAmt, basePlateMinScale );
	}
	
	public static void AnimateKeyAndBaseplate( ref float time, GameObject key, GameObject basePlate, float rotationPeriod, float vertOffsetAmt, float vertOffsetPeriod, float basePlateScaleAmt, float basePlateMinScale )
	{
		time += Time.deltaTime;
		// The key makes one full turn per rotationPeriod seconds; for example a period of 2 and a
		// time of 0.5 give 90 degrees.
		key.transform.localRotation = Quaternion.Euler( new Vector3( 0.0f, ( time / rotationPeriod ) * 360.0f, 0.0f ) );
		
		// The sine is shifted up by its own amplitude, so the key's height runs from 0 to 2 *
		// vertOffsetAmt and never drops below the base.
		float vertOffset = Mathf.Sin( ( time / vertOffsetPeriod ) * Mathf.PI * 2.0f ) * vertOffsetAmt + vertOffsetAmt;
		key.transform.localPosition = new Vector3( 0.0f, vertOffset, 0.0f) ;
		// The plate is largest, at basePlateMinScale + basePlateScaleAmt, when the key is at
		// offset 0. It shrinks to basePlateMinScale at offset 2 * vertOffsetAmt. For example, with
		// amt 0.5 and offset 0.5, half the scale amount is added.
		basePlate.transform.localScale = Vector3.one * ( ( 1.0f - vertOffset / ( 2.0f * vertOffsetAmt) ) * basePlateScaleAmt + basePlateMinScale);
	}
	
	public static void AddKey()
	{	
		// AddKey is static and works through DirectorScript.instance, so UrnScript can call it
		// without a KeyScript.
		DirectorScript director = DirectorScript.instance;
		
		director.keyPanelScript.AddKey();
		
		director.hudObtainKey.SetActive( true );
		director.hudObtainKey.animation.Play();
		
		FlurryAndroid.logEvent("PlayerPickedUpKey", false);
		GoalTrackerScript.GetInstance().UpdateAccumulationTypeGoal( 1, GoalTrackerScript.Goal.KEYS_COLLECTED, director );
	}
	
	void OnTriggerEnter( Collider other ) 
	{
		if( other.tag.CompareTo( "Player" ) == 0 )
		{
			AddKey();
		}
	}
}
