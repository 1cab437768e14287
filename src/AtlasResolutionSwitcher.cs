using UnityEngine;

// Hands out the scene's atlases by name, so awards can be drawn from whichever atlas holds them.
public class AtlasResolutionSwitcher : MonoBehaviour {

	public static AtlasResolutionSwitcher instance;
	public UIAtlas[] atlases;

	void Awake()
	{
		instance = this;
	}

	public UIAtlas GetAtlas(string atlasName)
	{
		foreach (UIAtlas atlas in atlases)
		{
			if (atlas.name == atlasName)
			{
				return atlas;
			}
		}
		return null;
	}
}
