/*
 * Describes how far a terrain piece extends, using two marker objects, minPoint and maxPoint.
 * GetDimensions takes the bounds from the markers if both exist. Otherwise it uses width and depth
 * if either is non-zero, and failing that, every renderer under the transform. If a marker was
 * missing, it then creates both as children at opposite bounds corners, so the offset and size
 * getters work afterwards. It also replaces the stored pool with its argument, which can be null.
 */
using UnityEngine;

public class TerrainPrefabScript : MonoBehaviour {
	
	public GameObject maxPoint;
	public GameObject minPoint;
	
	public float width;
	public float depth;
	
	public bool ObtainsWidthAndDepthAutomatically;
	
	public GameObject templeEntranceMarker;
	
	Bounds GetRecursiveRenderBounds( Transform  transform )
	{
		// The box starts at zero size at this transform's position, so the result always contains
		// that point even when no renderer is there.
		Bounds bounds = new Bounds( transform.position, Vector3.zero );
		
	    if( transform.renderer != null )
		{
	        bounds.Encapsulate(transform.renderer.bounds);
	    }
	    foreach( Transform child in transform )
		{
	        bounds.Encapsulate( GetRecursiveRenderBounds(child) );
	    }
	    return bounds;
    }
	
	public GameObjectPool poolToReturnTo;
	
	public IntroTempleBlockingPlaneScript introTempleBlockingPlaneScript;
	
	public float GetRightXOffsetFromCenter()
	{
		return( maxPoint.transform.position.x - transform.position.x );
	}
	
	public float GetLeftXOffsetFromCenter()
	{
		return( transform.position.x - minPoint.transform.position.x );
	}
	
	public float GetMinPointRelativeDepth()
	{
		return( minPoint.transform.position.z - transform.position.z );
	}

	public float GetWidth()
	{
		// This is signed, so it is negative if maxPoint lies to the left of minPoint, while
		// GetDepth takes the absolute value.
		return ( maxPoint.transform.position.x - minPoint.transform.position.x );
	}

	public float GetDepth()
	{
		return ( Mathf.Abs( maxPoint.transform.position.z - minPoint.transform.position.z ) );
	}

	public Bounds GetDimensions( GameObjectPool poolToReturnToIn = null )
	{
		poolToReturnTo = poolToReturnToIn;
		
		Bounds bounds;
		if( maxPoint != null && minPoint != null )
		{
			Bounds pointBounds = new Bounds( transform.position, Vector3.zero );		
		 	pointBounds.Encapsulate( maxPoint.transform.position );
			pointBounds.Encapsulate( minPoint.transform.position );
			bounds = pointBounds;
		}
		else if( width != 0.0f || depth != 0.0f )
		{
			// When the bounds come from width and depth, the height is fixed at 1.
			bounds = new Bounds( transform.position, new Vector3( width, 1, depth ) );
		}
		else
		{
			bounds = GetRecursiveRenderBounds( transform );
		}
		
		if( minPoint == null || maxPoint == null )
		{
			// Both markers are replaced even if only one was missing.
			minPoint = new GameObject();
			maxPoint = new GameObject();
			
			minPoint.transform.parent = transform;
			maxPoint.transform.parent = transform;
			
			// minPoint gets the minimum x and y but the maximum z; maxPoint gets the maximum x and
			// y but the minimum z. For example, bounds of x -5..5 and z 0..20 put minPoint at (-5,
			// _, 20) and maxPoint at (5, _, 0), so GetWidth returns 10 and GetDepth returns 20.
			minPoint.transform.position = new Vector3( bounds.min.x, bounds.min.y, bounds.max.z );
			maxPoint.transform.position = new Vector3( bounds.max.x, bounds.max.y, bounds.min.z );
		}
		
		return( bounds );
	}
}
