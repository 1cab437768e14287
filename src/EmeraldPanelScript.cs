using UnityEngine;

// The emerald counter. In the menu it shows the stored emeralds; in a run, the emeralds of the round.
// Gems fly to it from where emeralds are won, and each adds its share when it arrives.
public class EmeraldPanelScript : MonoBehaviour {

	public class OptValues
	{
		// Viewport points; each gem starts somewhere between the two.
		public Vector3 startPosLeft = new Vector3(0.4f, 0.5f, 0.0f);
		public Vector3 startPosRight = new Vector3(0.6f, 0.5f, 0.0f);
	}

	public static string numEmeraldsPlayerPrefString = "NumEmeralds";

	public UILabel label;
	public Camera nguiCamera;
	public GameObject emeraldPrefab;
	public int maxFlyingEmeralds = 20;
	public float delayBetweenEmeralds = 0.05f;

	GameObjectPool emeraldPool;
	float numEmeralds;

	public static void UpdateStoredEmeraldCount(int numEmeraldsToAdd)
	{
		PlayerPrefs.SetInt(numEmeraldsPlayerPrefString, PlayerPrefs.GetInt(numEmeraldsPlayerPrefString, 0) + numEmeraldsToAdd);
	}

	void Awake()
	{
		emeraldPool = new GameObjectPool(emeraldPrefab, maxFlyingEmeralds);
		UpdateLabel();
	}

	void UpdateLabel()
	{
		label.text = Mathf.RoundToInt(numEmeralds) + string.Empty;
	}

	public void FetchStoredEmeraldCount()
	{
		numEmeralds = PlayerPrefs.GetInt(numEmeraldsPlayerPrefString, 0);
		UpdateLabel();
	}

	/// <summary>
	/// Spends from the stored emeralds only when there are enough of them.
	/// </summary>
	public bool RemoveEmeralds(int cost)
	{
		if (PlayerPrefs.GetInt(numEmeraldsPlayerPrefString, 0) < cost)
		{
			return false;
		}
		UpdateStoredEmeraldCount(-cost);
		FetchStoredEmeraldCount();
		return true;
	}

	/// <summary>
	/// Flies at most maxFlyingEmeralds gems to the counter, sharing the amount between them.
	/// </summary>
	public void AddEmeralds(int amount, OptValues opt = null)
	{
		if (opt == null)
		{
			opt = new OptValues();
		}
		int numGems = Mathf.Min(amount, maxFlyingEmeralds);
		for (int i = 0; i < numGems; i++)
		{
			Vector3 startPos = nguiCamera.ViewportToWorldPoint(Vector3.Lerp(opt.startPosLeft, opt.startPosRight, Random.Range(0.0f, 1.0f)));
			EmeraldScript gem = GetGem(startPos);
			gem.FlyToEmeraldCounter(startPos, label.transform.position, i * delayBetweenEmeralds, (float)amount / numGems);
		}
	}

	public void EmeraldArrived(float amount)
	{
		numEmeralds += amount;
		UpdateLabel();
	}

	/// <summary>
	/// A hit takes emeralds off the round's count, and they fly away from the counter.
	/// </summary>
	public void DropEmeralds(int amount)
	{
		int numDropped = Mathf.Min(amount, Mathf.RoundToInt(numEmeralds));
		numEmeralds -= numDropped;
		UpdateLabel();
		for (int i = 0; i < numDropped; i++)
		{
			EmeraldScript gem = GetGem(label.transform.position);
			gem.isRemoveEmerald = true;
			Vector3 target = nguiCamera.ViewportToWorldPoint(new Vector3(Random.Range(0.0f, 1.0f), -0.2f, 0.0f));
			gem.FlyToEmeraldCounter(label.transform.position, target, i * delayBetweenEmeralds);
		}
		GoalTrackerScript.GetInstance().UpdateAccumulationTypeGoal(numDropped, GoalTrackerScript.Goal.EMERALDS_DROPPED, DirectorScript.instance);
	}

	EmeraldScript GetGem(Vector3 startPos)
	{
		GameObject gem = emeraldPool.GetObject();
		gem.transform.position = startPos;
		EmeraldScript emeraldScript = gem.GetComponent<EmeraldScript>();
		emeraldScript.Reset(emeraldPool);
		return emeraldScript;
	}
}
