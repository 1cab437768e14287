using System;
using System.Collections.Generic;
using UnityEngine;

// Keeps clones of a prefab for reuse, so the game does not create and destroy objects while it runs.
public class GameObjectPool {

	public List<GameObject> activeObjects;
	public GameObject[] inactiveObjects;
	public int numInactiveObjs;
	GameObject prefab;

	public GameObjectPool(GameObject prefabIn, Int32 numObjs)
	{
		prefab = prefabIn;
		activeObjects = new List<GameObject>();
		inactiveObjects = new GameObject[numObjs];
		for (numInactiveObjs = 0; numInactiveObjs < numObjs; numInactiveObjs++)
		{
			GameObject obj = (GameObject)UnityEngine.Object.Instantiate(prefab);
			obj.SetActive(false);
			inactiveObjects[numInactiveObjs] = obj;
		}
	}

	/// <summary>
	/// Takes the last inactive clone, or a new one when none is left, and activates it.
	/// </summary>
	public GameObject GetObject()
	{
		GameObject obj;
		if (numInactiveObjs > 0)
		{
			obj = inactiveObjects[--numInactiveObjs];
			inactiveObjects[numInactiveObjs] = null;
		}
		else
		{
			obj = (GameObject)UnityEngine.Object.Instantiate(prefab);
		}
		obj.SetActive(true);
		activeObjects.Add(obj);
		return obj;
	}

	public virtual void ReturnObject(GameObject obj)
	{
		activeObjects.Remove(obj);
		obj.SetActive(false);
		if (numInactiveObjs == inactiveObjects.Length)
		{
			Array.Resize(ref inactiveObjects, inactiveObjects.Length * 2 + 1);
		}
		inactiveObjects[numInactiveObjs++] = obj;
	}

	// Particles are left out on the lowest quality levels.
	public static bool QualityLevelHighEnoughToPlayParticles()
	{
		return QualitySettings.GetQualityLevel() >= 2;
	}

	public static void PlayParticleSystemIfQualityHighEnough(ParticleSystem particles)
	{
		if (QualityLevelHighEnoughToPlayParticles())
		{
			particles.Play();
		}
	}
}
