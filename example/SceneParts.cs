using UnityEngine;

// Blank art and silent sounds, for both scene builders.
public static class SceneParts
{
	// An atlas holding the sprite names the scripts use, each a blank 64 x 64 square.
	public static UIAtlas Atlas(GameObject parent, string name, params string[] spriteNames)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
		}
		UIAtlas atlas = go.AddComponent<UIAtlas>();
		foreach (string spriteName in spriteNames)
		{
			UIAtlas.Sprite sprite = new UIAtlas.Sprite();
			sprite.name = spriteName;
			sprite.outer = new Rect(0f, 0f, 64f, 64f);
			sprite.inner = new Rect(0f, 0f, 64f, 64f);
			atlas.spriteList.Add(sprite);
		}
		return atlas;
	}

	public static AudioClip Sound(string name, float seconds)
	{
		return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
	}
}
