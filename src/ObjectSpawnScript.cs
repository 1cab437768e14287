/*
 * On Reset, a spawner makes one roll to place at most one mummy, urn, key, chest, trip obstacle or
 * plant from the director's object pools at its own position. Each category's chance comes from
 * the level data for the current level and is gated by tutorial state and perks. The chances are
 * stacked into one cumulative range that a single random number is tested against. Spawning is
 * skipped when an obstacle-tagged object is too close. The static UpdateObjectPosition moves any
 * object along -z and wraps its x into a given range.
 */
using UnityEngine;

public class ObjectSpawnScript : MonoBehaviour {
	// Use this for initialization
	void Start () {
        Vector3 position = transform.position;
        // Flattens the spawner onto y = 0, which the spawn offsets below are measured from.
        position.y = 0;
        transform.position = position;
	}

    private float DistanceToClosestObstacle()
    {
        // Stays float.MaxValue when nothing is tagged obstacle, so an empty scene never blocks
        // spawning.
        float result = float.MaxValue;

        GameObject[] theObstacles = GameObject.FindGameObjectsWithTag("obstacle");

        foreach (GameObject obstacle in theObstacles)
        {
            float dist = Vector3.Distance(obstacle.transform.position, this.transform.position);
            if (dist < result)
            {
                result = dist;
            }
        }

        return result;
        
    }

    public static void UpdateObjectPosition(GameObject objIn, float runnerSpeed, float strafeAmt, float minXPos, float maxXPos)
    {
        Vector3 position = objIn.transform.position;
        position.z -= runnerSpeed * Time.deltaTime;
        position.x += strafeAmt;

        // Wraps by the range width; e.g. min -5 and max 5 turn x -6 into 4.
        if (position.x < minXPos)
        {
            position.x += maxXPos - minXPos;
        }

        if (position.x > maxXPos)
        {
            position.x += minXPos - maxXPos;
        }

        objIn.transform.position = position;
    }

	void SpawnMummy (DirectorScript.LevelData currentLevelData)
	{
        int numMummmyies = 0;
        foreach (GameObjectPool gop in DirectorScript.instance.mummyPools)
        {
            numMummmyies += gop.activeObjects.Count;
        }

        // Active objects in all mummy pools are counted against the director's cap before any
        // roll.
        if (numMummmyies >= DirectorScript.instance.maxNumberOfMummies)
        {
            return;
        }
        // Weighted pick: the loop stops at the first index whose running sum passes randNum; e.g.
        // weights 1,2 and randNum 1.5 give index 1. A roll of 0 goes on to the first weighted
        // index, and one past the weight total stops at the last index.
        float randNum = Random.Range(0, currentLevelData.mummyProbabilitiesSum);
        int i = -1;
        for (float accum = 0; (randNum > accum || accum == 0) && i < currentLevelData.mummyProbabilites.Length - 1; ++i, accum += currentLevelData.mummyProbabilites[i]) ; //exit at the first idx that the random num is greater than
        GameObjectPool pool = DirectorScript.instance.mummyPools[i];
        GameObject theMummy = pool.GetObject();
        theMummy.transform.position = transform.position + new Vector3(0f, 1.1f, 0f);
        // The mummy is passed the pool it came from.
        theMummy.GetComponent<MummyScript>().Reset(pool);
		
	} //end SpawnMummy

    public void SpawnUrn()
    {
        GameObject theTarget = DirectorScript.instance.urnPool.GetObject();
        theTarget.transform.position = transform.position;
    }

    void SpawnKey()
    {
        GameObject theTarget = DirectorScript.instance.keyPool.GetObject();
        theTarget.transform.position = transform.position + new Vector3(0f, 0.1f, 0f);
    }

    public void SpawnTreasureChest()
    {
        GameObject theTarget = DirectorScript.instance.treasureChestPool.GetObject();
        theTarget.transform.position = transform.position + new Vector3(0f, 0.0f, -0.1f);
    }

    void SpawnTripObstacle()
    {   
        GameObjectPool pool = null;
        float randNum = Random.Range(0f, DirectorScript.instance.individualDebrisProbabilitesSum);
        float accum = 0;
        for (int i = 0; i < DirectorScript.instance.individualDebrisProbabilites.Length; ++i)
        {
            accum += DirectorScript.instance.individualDebrisProbabilites[i];
            // The first index whose running sum reaches randNum wins; e.g. weights 0.5 and 0.5
            // with randNum 0.7 pick index 1.
            if (randNum <= accum)
            {
                pool = DirectorScript.instance.debrisPools[i];
                break;
            }
        }
        GameObject theObstacle = pool.GetObject();
        theObstacle.transform.position = this.transform.position;
        theObstacle.GetComponent<ObstacleScript>().Reset(pool);

    }//end SpawnTripObstacle
    void SpawnPlant()
    {
        // Integer Random.Range excludes its maximum, so each plant pool index is equally likely.
        GameObjectPool plantPool = DirectorScript.instance.plantPools[Random.Range(0, DirectorScript.instance.plantPools.Length)];
        PlantScript theScript = plantPool.GetObject().GetComponent<PlantScript>();
        theScript.Reset(plantPool);
        theScript.transform.position = transform.position;


    }//end SpawnPlant

    public void Reset()
    {
        DirectorScript.LevelData curData = DirectorScript.instance.GetLevelDataForLevelNum(DirectorScript.instance.levelTerrainSpawnControllerScript.currentLevel);
        // Only allow spawn of another object if this spawner is far enough away from another object
        if (this.renderer == null || DistanceToClosestObstacle() > this.renderer.bounds.extents.magnitude)
        {      
			float randOut = Random.Range(0.0f, 0.999f); //1 is exclusive, so just put the max cussedly in [0,1)
            float accum = 0;
            float multiplierFactor = 1;
            if (PerkSystemManagerScript.IsPerkEnabled(PerkSystemManagerScript.PerkType.BERSERK))
            {
                multiplierFactor = 2f;
            }
            // Each branch adds its share to accum only when the conditions before it let the
            // addition run. Categories barred by the tutorial therefore add nothing, and later
            // bands shift down. E.g. mummyProbability 0.1 and weight 0.01 at level 5 give 0.15,
            // doubled to 0.3 with BERSERK, so any randOut below 0.3 spawns a mummy.
            if (!DirectorScript.instance.tutorialScript.InTutorialMode() && randOut < (accum += (curData.mummyProbability + (curData.mummylevelProbabilityWeight * DirectorScript.instance.levelTerrainSpawnControllerScript.currentLevel)) * multiplierFactor))
			{
                this.SpawnMummy(curData);
			}
            else if ((!DirectorScript.instance.tutorialScript.InTutorialMode() || 
                DirectorScript.instance.tutorialScript.GetState() == TutorialScript.TutorialState.OBTAIN_KEY || 
                DirectorScript.instance.tutorialScript.GetState() == TutorialScript.TutorialState.OBTAIN_EMERALDS)
                  && randOut < (accum += curData.urnProbability))
			{
                this.SpawnUrn();
			}
            else  if (randOut < (accum += curData.keyProabality) && !DirectorScript.instance.tutorialScript.InTutorialMode())
			{
                this.SpawnKey();
			}
            else if (((!DirectorScript.instance.tutorialScript.InTutorialMode() && 
                      WeaponParentScript.GetNumWeaponsAvaliable(false) > 1) ||
                   DirectorScript.instance.tutorialScript.GetState() == TutorialScript.TutorialState.OBTAIN_WEAPON)
                   && randOut < (accum += curData.treasureChestProbability * multiplierFactor))
			{
                this.SpawnTreasureChest();
			}
            else if (!DirectorScript.instance.tutorialScript.InTutorialMode() && randOut < (accum += curData.tripObstacleProbability))
			{
                this.SpawnTripObstacle();
			}
            else if (!DirectorScript.instance.tutorialScript.InTutorialMode() && randOut < (accum += curData.plantProbability))
			{
                this.SpawnPlant();
			}
        }
	}
}
