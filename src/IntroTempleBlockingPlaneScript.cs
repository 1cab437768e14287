/*
 * Sets a shared material's colours every frame. The fog colour is the scene's RenderSettings fog
 * colour with its alpha replaced by fogAmt. The main tint is col with its alpha scaled by
 * fadeTime. StartFade only stores the spawn controller reference.
 */
using UnityEngine;

public class IntroTempleBlockingPlaneScript : MonoBehaviour {
	public Color col;
	public float fadeRate;
	public float fogAmt;
	
	public float fadeTime;
	bool fading;
	
	public Material fadeMat;
	
	public LevelTerrainSpawnControllerScript levelTerrainSpawnControllerScript;

	void Start () {
		fadeMat.SetColor( "_MainTexColor", col );
		SetFogColor();
	}
	
	public void StartFade( LevelTerrainSpawnControllerScript levelTerrainSpawnControllerScriptIn )
	{
		levelTerrainSpawnControllerScript = levelTerrainSpawnControllerScriptIn;
	}
	
	private void SetFogColor()
	{
		Color fogColor = RenderSettings.fogColor;
		fogColor.a = fogAmt;
		fadeMat.SetColor( "_FogColor", fogColor );
	}
	
	void Update () {

		SetFogColor();
		
		// fadeTime multiplies col's alpha; for example col.a 1 and fadeTime 0.25 give a tint alpha
		// of 0.25, and 0 gives alpha 0.
		fadeMat.SetColor( "_MainTexColor", new Color( col.r, col.g, col.b, col.a * fadeTime ) );
		
	}
}
