/*
 * Sets the light to full intensity on Play, then shrinks it by a fraction each frame, scaled
 * against a 60 fps baseline.
 */
using UnityEngine;

public class LightScript : MonoBehaviour
{
	public float maxIntensity;
	public float intensityFalloffMultiplier;
	
	public void Play()
	{
		light.intensity = maxIntensity;
	}
	
	void Update()
	{
		light.intensity -= light.intensity * intensityFalloffMultiplier * 60.0f / Application.targetFrameRate;
	}
}
