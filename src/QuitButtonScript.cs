/*
 * On click, hides the pause panel, stores returning-from-gameplay value 2, starts loading scene 1,
 * ends the game and covers the screen with an opaque black plane.
 */
using UnityEngine;

public class QuitButtonScript : MonoBehaviour {
	public DirectorScript director;
	public LevelLoadingScript levelLoadingScript;
	public GameObject blackPlane;
	
	void OnClick() {
		director.pausePanelScript.MoveIntoPosition(false);
		levelLoadingScript.SetEndOfGameplayStats(director, 2);
		levelLoadingScript.LoadLevel(1);
		director.EndGame(0, null);
		PlayerPrefs.SetInt("ReturningFromGameplay", 2);
		blackPlane.SetActive (true);
		blackPlane.renderer.material.SetColor ("_MainCol", new Color (0, 0, 0, 1));
	}
}
