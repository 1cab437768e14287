using UnityEngine;

// Shows the stored number of keys, which buy treasure chests open.
public class KeyPanelScript : MonoBehaviour {

	public static string numKeysPlayerPrefString = "NumKeys";
	public UILabel label;

	public static int GetNumKeys()
	{
		return PlayerPrefs.GetInt(numKeysPlayerPrefString, 0);
	}

	public static void UpdateNumKeys(int numKeysToAdd)
	{
		PlayerPrefs.SetInt(numKeysPlayerPrefString, GetNumKeys() + numKeysToAdd);
	}

	void Start()
	{
		UpdateText();
	}

	public void UpdateText()
	{
		label.text = GetNumKeys() + string.Empty;
	}

	public void AddKey()
	{
		UpdateNumKeys(1);
		UpdateText();
	}

	/// <summary>
	/// Spends the keys only when there are enough of them.
	/// </summary>
	public bool RemoveKeys(int numKeys)
	{
		if (GetNumKeys() < numKeys)
		{
			return false;
		}
		UpdateNumKeys(-numKeys);
		UpdateText();
		return true;
	}
}
