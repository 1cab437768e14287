/*
 * Fades the eye material's _MainTexAmt by distance to the player: 0 within 10 units, 1 beyond 15
 * units, and linear in between.
 */
using UnityEngine;

public class MummyGlowingEyeScript : MonoBehaviour {

	DirectorScript director;

	public void Start () 
	{
		director = GameObject.Find("Director").GetComponent<DirectorScript>();
	}

	float maxFadeDistance = 15.0f;
	float minFadeDistance = 10.0f;

	private void Update()
	{
		float distance = Vector3.Distance( director.playerScript.transform.position, this.transform.position );
		
		float amt;
		if( distance > maxFadeDistance )
		{
			amt = 1.0f;
		}
		else if( distance < minFadeDistance )
		{
			amt = 0.0f;
		}
		else
		{
			// For example, a distance of 12.5 gives (12.5 - 10) / 5 = 0.5.
			amt = ( distance - minFadeDistance ) / ( maxFadeDistance - minFadeDistance );
		}
		
		renderer.material.SetFloat( "_MainTexAmt", amt );
	}
}
