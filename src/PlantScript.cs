/*
 * A pooled scenery object that scrolls with the runner through the shared spawn-position helper.
 * Once it is behind z = 0, it returns itself to the pool given in Reset. Reset has to run before
 * that point, or no pool is set.
 */
using UnityEngine;

public class PlantScript : MonoBehaviour {
	DirectorScript director;
	
	GameObjectPool poolToReturnTo;

	// Use this for initialization
	void Start () 
	{
		director = GameObject.Find("Director").GetComponent<DirectorScript>();
	}
	
	public void Reset( GameObjectPool poolToReturnToIn )
	{
		poolToReturnTo = poolToReturnToIn;
	}
	
	void Update () 
	{
		ObjectSpawnScript.UpdateObjectPosition( gameObject, director.runnerSpeed, director.strafeAmt, director.minPosX, director.maxPosX );
		if( transform.position.z < 0.0f )
		{
			poolToReturnTo.ReturnObject( gameObject );
		}
	}
}
