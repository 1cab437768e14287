/*
 * Finds the gameplay director on start; a click hides the pause panel and ends the game.
 */
using UnityEngine;

public class RestartButtonScript : MonoBehaviour {
	public DirectorScript director;

	void Start () {
		director = GameObject.Find("Director").GetComponent<DirectorScript>();
	}

	void OnClick () {
		director.pausePanelScript.MoveIntoPosition(false);
		director.EndGame(0, null);
	}
}
