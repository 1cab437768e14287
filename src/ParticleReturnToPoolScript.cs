/*
 * Sends a pooled particle effect back to its pool once the effect has finished. Reset stores the
 * pool, starts a coroutine that polls every half second, then stops the system and replays it if
 * quality allows. IsAlive(true) also checks child systems, and the coroutine ends after the single
 * return.
 */
using UnityEngine;
using System.Collections;

public class ParticleReturnToPoolScript : MonoBehaviour {
	
	public GameObjectPool gameObjectPool;

	public void Reset( GameObjectPool gameObjectPoolIn)
	{
		gameObjectPool = gameObjectPoolIn;
		StartCoroutine( "CheckIfAlive" );
		// The system is stopped before the replay so that a reused effect starts again from the
		// beginning.
		particleSystem.Stop();
		
		GameObjectPool.PlayParticleSystemIfQualityHighEnough( particleSystem );
	}
	
	IEnumerator CheckIfAlive()
	{
        while (true)
		{
        	yield return new WaitForSeconds(.5f);
			if( !particleSystem.IsAlive(true) )
			{
				gameObjectPool.ReturnObject( gameObject );
				break;
			}
		}
	}
}
