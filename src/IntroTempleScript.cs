/*
 * Each frame this moves the object toward negative z at the director's runner speed, and destroys
 * it once it passes z = -20.
 */
using UnityEngine;

public class IntroTempleScript : MonoBehaviour 
{
	public DirectorScript director;

	private void Update () 
	{
		transform.position += new Vector3( 0.0f, 0.0f, -director.runnerSpeed * Time.deltaTime );
		if( transform.position.z < -20.0f )
		{
			Destroy( gameObject );
		}
	}
}
