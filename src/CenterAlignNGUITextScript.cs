using UnityEngine;

public class CenterAlignNGUITextScript : MonoBehaviour {
	public UILabel label;
	public UISprite sprite;
	public float labelSpriteSpacing;

	// Update is called once per frame
	void Update () {
	}
}
