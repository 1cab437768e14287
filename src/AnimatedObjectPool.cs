using System;
using UnityEngine;

// class used for objects pools that are animated.  This moves objects that are removed
// so that they are away from the camera, and thus don't appear to remain in the world..
public class AnimatedObjectPool : GameObjectPool {
	
	public AnimatedObjectPool(GameObject prefabIn, Int32 numObjs) : base(prefabIn, numObjs)
    {
    }

    /// <summary>
    /// Instead of only deactivating the object, it is moved far from the camera so it does not stay
    /// visible while it is still animated.
    /// </summary>
    public override void ReturnObject(GameObject obj)
    {
		activeObjects.Remove(obj);
		obj.transform.position = new Vector3(1000,1000,1000);
		
		// Doubles the inactive array when it is full, e.g. a full array of 8 grows to 16 before
		// the new object is stored.
		if (numInactiveObjs + 1 > inactiveObjects.Length)
        {
			//Array must be resized!
			GameObject[] oldInactiveObjects = inactiveObjects;
			inactiveObjects = new GameObject[oldInactiveObjects.Length * 2];
            //Copy data over
            System.Array.Copy(oldInactiveObjects, inactiveObjects, oldInactiveObjects.Length);
        }

        inactiveObjects[numInactiveObjs++] = obj;
    }
}
