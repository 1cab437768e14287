using UnityEngine;

/// <summary>
/// An obstacle that can push the runner aside like a wall, stun the runner, or end the run.
/// </summary>
public class ObstacleScript : MonoBehaviour {
	
    public Vector3 plusMinusRotationAmt;
	private DirectorScript director;

    public  float AppearanceProbability;

    private GameObjectPool poolToReturnTo;


    public  float minDepth;
    public  float maxDepth;

    public bool isWall;
    public bool isStun;
    public bool isFatal;
    public bool CanBeStun;

    [HideInInspector]
    public bool isPartOfLevelPrefab = false;  //Obstacles that are spawned in level generation are always enabled for entire run.

	private float collisionRestitutionVectorScaling = 0.9f; //how much do wall obstacles push the player on a collision.

	public float removeDistance = 10; //10 world units behind the camera we return ourselves to the original pool, keeping memory down..

	/* Start () is called when the game object is initialized
	 * Declared to find the director.
	 */
	void Start () {
		director = GameObject.Find("Director").GetComponent<DirectorScript>();
	}

    public void Reset(GameObjectPool poolToReturnToIn)
    {
        poolToReturnTo = poolToReturnToIn;
    }

	void OnTriggerStay(Collider other) {
		HandleWallCollision(other);
	}

	// Utility function that finds the AABB penetration depending on whether this object is on the right
	// or left of the Player and is a wall
	static private float calculateAABBPenetrationAmt(Collider thisCol, Collider other) {

		Vector3 dir = other.bounds.center - thisCol.bounds.center;

		float side = Mathf.Sign(dir.x);

		float retVal = 0;
		if (side > 0) {
			//positive direction, other bounds actually lies to the left of this bounds, so we have to use
			//the "max" of this bounds..
			retVal = other.bounds.min.x - thisCol.bounds.max.x;
		} else  {
			//on the left side, we use the min of this bounds.
			retVal = other.bounds.max.x - thisCol.bounds.min.x;
		}

		return retVal;
	}

	void HandleWallCollision(Collider other) {
		// Only the object named "Player" counts; the comparison is by name and case-sensitive.
		if (other.name.CompareTo("Player") == 0) {
			if (isWall) {
				float signedPenetration = calculateAABBPenetrationAmt(collider,other);

				// Scaled to 0.9 of the overlap, so the push is spread across the following frames
				// while the trigger overlap lasts.
				director.playerScript.collisionStrafeAmt += collisionRestitutionVectorScaling * signedPenetration;
			}
		}
	}

	void OnTriggerEnter(Collider other) {
		HandleWallCollision(other);

		if (other.name.CompareTo("Player") == 0) {
			bool stunInsteadOfKill = false;
			if (isFatal) {
				//do collision checks to see if obstacle gets hit by the player and not get stunned..
				if (!CanBeStun ||
						Mathf.Abs(transform.position.x) < director.playerScript.transform.parent.collider.bounds.size.x) {
                    director.EndGame(0, null);
                    director.hudDamageScript.ShowHitObjectDamage(HudDamageScript.DamageType.GENERIC_DAMAGE);
				} else {
					stunInsteadOfKill = true;
				}
			}

            if (isStun || stunInsteadOfKill) {
                director.playerScript.ApplyHitLean(false);
                float sign = Mathf.Sign(transform.position.x);
                // Pushes the runner by the obstacle's full width, in the same direction as the
                // obstacle's side of the center.
                director.playerScript.collisionStrafeAmt += collider.bounds.size.x * sign;

				GoalTrackerScript.GetInstance().UpdateAccumulationTypeGoal(1,
						GoalTrackerScript.Goal.NUM_TIMES_STUNNED_BY_OBSTACLES, director);
            }
		}
	}
	
	/* Update is called once per frame
	 * Moves the obstacle along with the run, and returns it to its pool
	 * once it has passed behind the camera.
	 */
	void Update () {
        // Obstacles that belong to a level prefab move with that prefab and are never sent back to
        // a pool here.
        if (!isPartOfLevelPrefab)
        {
            ObjectSpawnScript.UpdateObjectPosition(this.gameObject, director.runnerSpeed, director.strafeAmt,
                    director.minPosX, director.maxPosX);

			//when object is considered "passed", it will not hit the player anymore, so return to pool, and it will be shown again it recycle
			if (transform.position.z < -removeDistance) {
				// Reset must have been called with a pool before this point, otherwise there is no
				// pool to return to.
				poolToReturnTo.ReturnObject(this.gameObject);
			}
        }
		//Otherwise, we don't return, we let the player manually do that since this is a mid-run prefab..
	}
}
