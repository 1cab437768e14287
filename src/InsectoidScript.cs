/*
 * Moves a creature around a loop of waypoints on each physics step and pauses at each one.
 * FixedUpdate steers toward targetPositions[currentTarget]. Once it is inside targetRadius it
 * stops its animation and sound and waits out pauseAtPointTime. It then plays a sound if the SFX
 * preference is on and moves to the next waypoint. After the last waypoint it jumps to a random
 * start position and starts again at index 0.
 */
using UnityEngine;

public class InsectoidScript : MonoBehaviour 
{
	public GameObject[] targetPositions;
	public GameObject[] startPositions;
	public float targetRadius;
	public float moveSpeed;
	public float pauseAtPointTime;
	public Animation anim;
	public AudioSource audioSource;
	
	private int currentTarget;
	private float pausedTime;
	public Vector3 oldNormalizedDelta = new Vector3(1.0f, 0.0f, 0.0f);
	
	void Start()
	{
		anim[anim.clip.name].speed = 5.0f;
	}

	void FixedUpdate()
	{
		
		
		if(pausedTime <= 0.0f && !anim.isPlaying)
		{
			anim.Play();
		}
		
		Vector3 currentPos = transform.position;
		Vector3 targetPos = targetPositions[currentTarget].transform.position;
		
		Vector3 delta3D = targetPos - currentPos;
		
		//arrived at point, pause there for a second
		if(delta3D.magnitude < targetRadius)
		{
			pausedTime += Time.deltaTime;
			
			if(pausedTime > pauseAtPointTime)
			{
				if(PlayerPrefs.GetInt("SFX", 0) > 0)
				{
					audioSource.Play();
				}
				
				pausedTime = 0.0f;
				currentTarget++;
				
				if(currentTarget > (targetPositions.Length - 1))
				{
					currentTarget = 0;
					transform.position = startPositions[Random.Range(0, startPositions.Length)].transform.position;
				}
			}
			else
			{				
				if(anim.isPlaying)
				{
					anim.Stop();
				}
				
				audioSource.Stop();
			}
		}
		//not paused, move toward current target
		else 
		{
			// Blends 80% of last step's direction with 20% of the new one so turns are smoothed;
			// old (1,0,0) heading toward (0,1,0) gives (0.8,0.2,0), and its length scales the
			// distance moved this step.
			Vector3 normalDelta = (oldNormalizedDelta * 0.8f + (delta3D.normalized * 0.2f));
			
			transform.position += normalDelta * moveSpeed;
			
			// Atan2 takes x before y here, so the angle is measured from the y axis; Lerp with 0.2
			// eases the rotation toward it over several steps.
			float angle = Mathf.Atan2(delta3D.x , delta3D.y) * 180/Mathf.PI;
			transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(new Vector3(angle - 90, 90, 270)), 0.2f);
			oldNormalizedDelta = normalDelta;
			
		}
	}
	
}
