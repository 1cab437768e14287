/*
 * At start, lays the director's spawn sources out in a row from this object's position. The first
 * half runs leftward and the rest rightward, with gaps taken from a normal curve so points bunch
 * near the centre, and each point gets a random z offset.
 */
using UnityEngine;

public class spawnPointPositioningScript : MonoBehaviour
{
	public Transform endPoint1;
	public Transform endPoint2;
	public float gfw;
	public float randomZOffsetRange;
	public float linearScaling;
	
	// Use this for initialization
	void Start ()
	{
		Vector3 positionStep = Vector3.right * linearScaling;
		Vector3 startPos = transform.position;
		Transform[] transforms = new Transform[( DirectorScript.instance.objectSpawnSources.Length )];
		int idx = 0;
		foreach( ObjectSpawnScript spawnSource in DirectorScript.instance.objectSpawnSources )
		{
			transforms[idx++] = spawnSource.transform;
		}
		// Each gap is this peak minus the curve's value, so gaps are near zero at the centre and
		// grow toward the ends.
		float max = normal_pdf( 0, 0, gfw );
		float cumulative = 0.0f;
		for( int i = 0; i < transforms.Length; i++ )
		{
			Transform trans = transforms[i];
			// Example: with 6 sources and gfw 1, indices 0 to 3 sample at 0, 1/3, 2/3 and 1, then
			// indices 4 and 5 sample at 1/3 and 2/3.
			float val = normal_pdf( (i / (transforms.Length / 2.0f))*gfw, 0, gfw );
			if( i > transforms.Length / 2 )
			{
				val = normal_pdf( ((i - (transforms.Length / 2)) / (transforms.Length / 2.0f))*gfw, 0, gfw );
			}
			cumulative += max - val;

			if( i > transforms.Length / 2 )
			{
				trans.position = startPos + ( ( positionStep / 2.0f ) * cumulative );
			}
			else
			{
				trans.position = startPos + ( ( positionStep / 2.0f ) * -cumulative );
			}
			if( i == transforms.Length / 2 )
			{
				// The reset lets the right half measure its offsets from the start position again.
				cumulative = 0;
			}
			trans.transform.position += new Vector3( 0, 0, Random.Range( -randomZOffsetRange, randomZOffsetRange ) );
		}
	}
	
	/// <summary>
	/// Normal density with mean m and standard deviation s.
	/// </summary>
	static float normal_pdf( float x, float m, float s)
	{
		const float inv_sqrt_2pi = 0.3989423f;
		float a = (x - m) / s;
		
		return inv_sqrt_2pi / s * Mathf.Exp( -0.5f * a * a );
	}
}
