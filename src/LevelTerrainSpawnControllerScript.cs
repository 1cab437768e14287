/*
 * Builds the scrolling terrain for an endless runner and blends the scene's mood between level
 * types. Each frame while the runner moves, Update reads the current level from the distance
 * panel. It then blends fog, ambient audio, sand particles and shader scroll values from the
 * previous level type to the current one. Next it moves and recycles the placed terrain prefabs,
 * and it spawns new rows once the travelled distance passes a stored threshold. The shared state
 * includes previousLevelType, lastPreviousLevelType and currentEnviromentStateFadeAmt, which drive
 * the blend, and currentLevelPrefabs, which is filled by spawning and read by findMinOffset and
 * UpdateSegments. Reset must run before the first Update, and Awake calls them in that order.
 */
using UnityEngine;
using System.Collections;

public class LevelTerrainSpawnControllerScript : MonoBehaviour {
	/// <summary>
	/// Supplies runner speed, lateral bounds, level data, audio sources and object spawn sources;
	/// every method here reads it.
	/// </summary>
	public DirectorScript director;
	/// <summary>
	/// Overwritten every moving frame from the distance panel, so an Inspector value only lasts
	/// until then.
	/// </summary>
	public int currentLevel = 0;
	[HideInInspector]
	public int currentLevelPrefabIndex = 0;
	[HideInInspector]
	public float nextPrefabSpawnDistance = 0.0f;
	
	[HideInInspector]
	private float nextRandomObjectSpawnDistance = 0.0f;
	//how often our random environment objects are spawned
	public float RandomObjectSpawnDistanceInterval = 800.0f;
	
	/// <summary>
	/// Every placed terrain GameObject still in play; UpdateSegments removes an entry when it
	/// returns the object to its pool.
	/// </summary>
	public ArrayList currentLevelPrefabs = new ArrayList();
	
	
	/// <summary>
	/// Level type the blend fades away from; it takes lastPreviousLevelType's value at the moment a
	/// type change is detected.
	/// </summary>
	private DirectorScript.LevelType	previousLevelType ;
	/// <summary>
	/// Level type seen on the previous moving frame; a mismatch with the current level's type marks
	/// a transition.
	/// </summary>
	private DirectorScript.LevelType	lastPreviousLevelType ;
	
		//environment stuff
	public int BaselineSandParticleRate = 750;
	public int	SandstormSandParticleRate = 1100;
	
	/// <summary>
	/// Fog densities chosen per level type by GetFogAmt; the goggles value replaces the sandstorm
	/// value while that perk is enabled.
	/// </summary>
	public float BaselineFogAmt = 0.042f;
	public float InteriorFogAmt = 0.085f;
	public float SandstormFogAmt = 0.02f;
	public float FogFogAmt = 0.06f;
	public float SandstormGooglesFogAmt = 0.01f;
	/// <summary>
	/// Channels are divided by 255 so the colours fall in Unity's 0 to 1 range.
	/// </summary>
	public Color BaselineFogColor = new Color(194.0f/255.0f, 194.0f/255.0f, 194.0f/255.0f, 1.0f);
	public Color	SandstormFogColor = new Color(148.0f/255.0f, 148.0f/255.0f, 110.0f/255.0f, 1.0f);
	public Color	InteriorFogColor = new Color(148.0f/255.0f, 148.0f/255.0f, 110.0f/255.0f, 1.0f);
	public Color	FogFogColor = new Color(194.0f/255.0f, 194.0f/255.0f, 194.0f/255.0f, 1.0f);
	
	[System.Serializable]
	public class EnviromentProperties
	{
		/// <summary>
		/// Sky layer values: the two scroll speeds and the layer multiplier are written to
		/// skyMaterial.
		/// </summary>
		public float BaseTexScrollSpeedX = 0.0f;
		public float SecondTexScrollSpeedX = 0.0f;
		public float LayerMultiplier = 0.0f;

		/// <summary>
		/// Sand layer values written as global shader properties; environmentFogAmt scales the
		/// global _FogAmt.
		/// </summary>
		public float SandBaseScrollSpeedX = 0.0f;
		public float SandSecondTexScrollSpeedX = 0.0f;
		public float SandLayerMultiplier = 0.0f;
		public float environmentFogAmt = 15.0f;

		/// <summary>
		/// Copies all seven fields from refIn.
		/// </summary>
		public EnviromentProperties(EnviromentProperties refIn)
		{
			BaseTexScrollSpeedX = 			refIn.BaseTexScrollSpeedX;
			SecondTexScrollSpeedX = 		refIn.SecondTexScrollSpeedX;
			LayerMultiplier = 				refIn.LayerMultiplier;
			SandBaseScrollSpeedX =			refIn.SandBaseScrollSpeedX;
			SandSecondTexScrollSpeedX =		refIn.SandSecondTexScrollSpeedX;
			SandLayerMultiplier = 			refIn.SandLayerMultiplier;
			environmentFogAmt = 			refIn.environmentFogAmt;
		}
	}
	/// <summary>
	/// One set per level type, chosen by GetEnvTexProperties; any type without its own case uses
	/// the baseline set.
	/// </summary>
	public EnviromentProperties	BaselineEnviromentProperties;
	public EnviromentProperties	SandstormEnvironmentProperties;
	public EnviromentProperties	interiorEnviromentProperties;
	public EnviromentProperties	fogEnviromentProperties;
	
	public ParticleSystem sandParticles;
	public ParticleSystem sandStormParticles;
	
	/// <summary>
	/// Blend weight from 0 to 1: 0 shows the previous type fully and 1 shows the current type
	/// fully. It drops back to 0 on every type change.
	/// </summary>
	public float			currentEnviromentStateFadeAmt = 0.0f;
	/// <summary>
	/// Units per second; for example, a rate of 0.2 completes a blend in 5 seconds.
	/// </summary>
	public float 			sandStormFadeRate = 0.2f;
	public float			interiorFadeRate  = 0.2f;
	public float			normalFadeRate  = 0.2f;
	public float			fogFadeRate  = 0.2f;
	
	public Material skyMaterial;
	
	public bool disableObjectSpawning = false;
	
	public Transform enviromentObjectParent = null;
	
	/// <summary>
	/// Position in the interior sequence: 0 means the intro pool comes next, and k of 1 or more
	/// means levelTerrainPrefabPools[k-1] comes next.
	/// </summary>
	private int			sortedTerrainPrefabSpawnIdx;
	/// <summary>
	/// Marker from the first spawned interior prefab that has one; the interior fade waits until
	/// the player's z passes it.
	/// </summary>
	private GameObject	templeEntraceMarker;
	/// <summary>
	/// Once set, the interior fade keeps advancing even after the marker is cleared, until the next
	/// type change.
	/// </summary>
	private bool		interiorFadeStarted;
	/// <summary>
	/// Set when the temple end piece is placed; prefab spawning then stops until a type change
	/// clears it.
	/// </summary>
	private bool		templeEndShown;
	
	/// <summary>
	/// Accumulated texture offsets that grow by speed times deltaTime, so a speed change alters the
	/// scroll rate without jumping the texture.
	/// </summary>
	private float		oldSkyX;
	private float		oldSkySecondX;
	private float		sandScrollX;
	private float		sandSecondScrollX;
	
	private void Awake()
	{
		// Reset must run first, because Update reads previousLevelType. Update returns at once
		// when runnerSpeed is 0 or less.
		Reset();
		Update(); //to get fog
	}
	
	public void Reset()
	{
		currentLevel = 0;
		nextPrefabSpawnDistance = 0.0f;
		nextRandomObjectSpawnDistance = 0.0f;
		
		currentLevelPrefabs = new ArrayList();
		templeEndShown = false;
		
		// Both types start as level 0's type, so no blend runs at the start of a run.
		previousLevelType = lastPreviousLevelType = director.GetLevelDataForLevelNum(0).levelType;
		
		GameObjectPool.PlayParticleSystemIfQualityHighEnough(sandParticles);
	}
	
	/// <summary>
	/// FOG, INTERIOR and SANDSTORM have their own colours; every other type uses the baseline
	/// colour.
	/// </summary>
	public Color	GetFogColor(DirectorScript.LevelType levelTypeIn)
	{
		switch(levelTypeIn)
		{
		case DirectorScript.LevelType.FOG:
			return FogFogColor;
		case DirectorScript.LevelType.INTERIOR:
			return InteriorFogColor;
		case DirectorScript.LevelType.SANDSTORM:
			return SandstormFogColor;
		default:
			return BaselineFogColor;
		}
	}
	
	public float	GetFogAmt(DirectorScript.LevelType levelTypeIn)
	{
		switch(levelTypeIn)
		{
		case DirectorScript.LevelType.FOG:
			return FogFogAmt;
		case DirectorScript.LevelType.INTERIOR:
			return InteriorFogAmt;
		case DirectorScript.LevelType.SANDSTORM:
			if( PerkSystemManagerScript.IsPerkEnabled(PerkSystemManagerScript.PerkType.GOGGLES) )
			{
				return SandstormGooglesFogAmt;
			}
			return SandstormFogAmt;
		default:
			return BaselineFogAmt;
		}
	}
	
		
	/// <summary>
	/// Only INTERIOR, SANDSTORM and FOG have their own rates; other types use normalFadeRate.
	/// </summary>
	private float	GetFadeRate(DirectorScript.LevelType levelTypeIn)
	{
		switch(levelTypeIn)
		{
		case DirectorScript.LevelType.FOG:
			return fogFadeRate;
		case DirectorScript.LevelType.INTERIOR:
			return interiorFadeRate;
		case DirectorScript.LevelType.SANDSTORM:
			return sandStormFadeRate;
		default:
			return normalFadeRate;
		}
	}

	private	bool 	levelTypeIsSandstormAudio(DirectorScript.LevelType levelTypeIn)
	{
		switch(levelTypeIn)
		{
		case DirectorScript.LevelType.INTERIOR:
			return false;
		case DirectorScript.LevelType.SANDSTORM:
			return true;
		default:
			return false;
		}
	}
	
	/// <summary>
	/// Index 2 is used for interior, 1 for sandstorm and 0 for every other type. Fog and baseline
	/// therefore share a source, and a transition between them does no audio crossfade.
	/// </summary>
	private	DirectorScript.EnviromentAudioSource	getLevelTypeAudioSource(DirectorScript.LevelType levelTypeIn)
	{
		switch(levelTypeIn)
		{
		case DirectorScript.LevelType.INTERIOR:
			return director.enviromentAudioSources[2];
		case DirectorScript.LevelType.SANDSTORM:
			return director.enviromentAudioSources[1];
		default:
			return director.enviromentAudioSources[0];
		}
	}
	
	/// <summary>
	/// Only sandstorm raises the emission rate; interior and every other type use the baseline
	/// rate.
	/// </summary>
	private float GetSandParticleRate(DirectorScript.LevelType levelTypeIn)
	{
		switch(levelTypeIn)
		{
		case DirectorScript.LevelType.INTERIOR:
			return BaselineSandParticleRate;
		case DirectorScript.LevelType.SANDSTORM:
			return SandstormSandParticleRate;
		default:
			return BaselineSandParticleRate;
		}
	}
	
	public EnviromentProperties GetEnvTexProperties(DirectorScript.LevelType levelTypeIn)
	{
		switch(levelTypeIn)
		{
		case DirectorScript.LevelType.FOG:
			return fogEnviromentProperties;
		case DirectorScript.LevelType.INTERIOR:
			return interiorEnviromentProperties;
		case DirectorScript.LevelType.SANDSTORM:
			return SandstormEnvironmentProperties;
		default:
			return BaselineEnviromentProperties;
		}
	}
	
	private void Update()
	{
		// A stopped runner freezes fading, terrain movement and spawning alike.
		if(director.runnerSpeed <= 0)
		{
			return;
		}
		
		currentLevel = director.distancePanelScript.getCurrentLevel();
		DirectorScript.LevelData currentLevelData = director.GetLevelDataForLevelNum(currentLevel);
		
		// Terrain is moved after the fade and before spawning, so findMinOffset reads this frame's
		// positions.
		UpdateEnviromentStateFade(currentLevelData);
		UpdateSegments();
		SpawnObjects(currentLevelData);
	}

	public bool IsInterior()
	{
		// True during a transition out of an interior as well as while the current level is one.
		if(lastPreviousLevelType == DirectorScript.LevelType.INTERIOR || director.GetLevelDataForLevelNum(currentLevel).levelType == DirectorScript.LevelType.INTERIOR)
		{
			return true;
		}

		return false;
	}

	public bool IsSandStorm()
	{
		if(lastPreviousLevelType == DirectorScript.LevelType.SANDSTORM || director.GetLevelDataForLevelNum(currentLevel).levelType == DirectorScript.LevelType.SANDSTORM)
		{
			return true;
		}
	
		return false;
	}
	
	private	void UpdateEnviromentStateFade(DirectorScript.LevelData currentLevelData)
	{
		// Update already returns when speed is 0 or less; this check also leaves very small
		// positive speeds out of the fade.
		if(director.runnerSpeed > 0.001)
		{
			if(lastPreviousLevelType != currentLevelData.levelType)
			{
				// The blend restarts from the old type, and each goal below is credited once per
				// transition.
				currentEnviromentStateFadeAmt = 0;
				interiorFadeStarted = false;
				templeEndShown = false;
				previousLevelType = lastPreviousLevelType;
				
				if(lastPreviousLevelType == DirectorScript.LevelType.INTERIOR)
				{
					GoalTrackerScript.GetInstance().UpdateAccumulationTypeGoal(1, GoalTrackerScript.Goal.TEMPLES_SURVIVED, director);
				}
				
				if(currentLevelData.levelType == DirectorScript.LevelType.INTERIOR)
				{
					GoalTrackerScript.GetInstance().UpdateAccumulationTypeGoal(1, GoalTrackerScript.Goal.TEMPLES_ENTERED, director);
				}
				
				if(lastPreviousLevelType == DirectorScript.LevelType.SANDSTORM)
				{
					GoalTrackerScript.GetInstance().UpdateAccumulationTypeGoal(1, GoalTrackerScript.Goal.SANDSTORMS_SURVIVED, director);
				}
				
				// Credited only while no damage has been taken this round.
				if(!GoalTrackerScript.GetInstance().takenDamageThisRound && currentLevelData.levelType == DirectorScript.LevelType.INTERIOR)
				{
					GoalTrackerScript.GetInstance().UpdateFloatAccumulationTypeGoal(1.0f, GoalTrackerScript.Goal.TEMPLES_ENTERED_WITHOUT_DAMAGE, director);
				}
				
				// Makes a new interior level begin with its intro piece.
				sortedTerrainPrefabSpawnIdx = 0;
			}
			lastPreviousLevelType = currentLevelData.levelType;
			
			//crazy sand stuff lerpin
			float fadeRate = GetFadeRate(currentLevelData.levelType);
			 
			// The fade advances unless the level is an interior whose fade has not started and
			// whose entrance marker is missing or still ahead of the player. For example, fadeRate
			// 0.2 at deltaTime 0.02 adds 0.004 per frame.
			if( !(currentLevelData.levelType == DirectorScript.LevelType.INTERIOR && !interiorFadeStarted && (this.templeEntraceMarker == null || this.templeEntraceMarker.transform.position.z > director.playerScript.gameObject.transform.position.z)))
			{
				interiorFadeStarted = true;
				currentEnviromentStateFadeAmt += fadeRate*Time.deltaTime;
				currentEnviromentStateFadeAmt = Mathf.Clamp(currentEnviromentStateFadeAmt, 0.0f, 1.0f);
			}
		}
		
		DirectorScript.EnviromentAudioSource previousAudioSource = getLevelTypeAudioSource(previousLevelType);
		DirectorScript.EnviromentAudioSource currentAudioSource = getLevelTypeAudioSource(currentLevelData.levelType);

		// A crossfade runs only when the two types map to different audio sources. At a fade of
		// 0.25 and a maxVolume of 1, the old source plays at 0.75 and the new one at 0.25. If the
		// MUSIC preference is 0 or absent, both sources are muted.
		if(previousAudioSource != currentAudioSource)//lerpin
		{
			if(PlayerPrefs.GetInt("MUSIC", 0) > 0)
			{
				previousAudioSource.audioSource.volume = previousAudioSource.maxVolume * (1.0f - currentEnviromentStateFadeAmt);
				currentAudioSource.audioSource.volume = currentAudioSource.maxVolume * currentEnviromentStateFadeAmt;
			}
			else
			{
				previousAudioSource.audioSource.volume = 0.0f;
				currentAudioSource.audioSource.volume = 0.0f;
			}
		}

		Color	previousFogColor = GetFogColor(previousLevelType);
		Color	currentFogColor = GetFogColor(currentLevelData.levelType);
		
		float	previousFogAmt =  GetFogAmt(previousLevelType);
		float	currentFogAmt =  GetFogAmt(currentLevelData.levelType);
		
		float	previousSandParticleRate  = GetSandParticleRate(previousLevelType);
		float	currentSandParticleRate = GetSandParticleRate(currentLevelData.levelType);

		EnviromentProperties	previousProps = GetEnvTexProperties(previousLevelType);
		EnviromentProperties	currentProps = GetEnvTexProperties(currentLevelData.levelType);
		
		// Linear blend; for example, baseline 0.042 to interior 0.085 at a fade of 0.5 gives
		// 0.0635.
		RenderSettings.fogDensity = (1.0f - currentEnviromentStateFadeAmt)*previousFogAmt + currentEnviromentStateFadeAmt*currentFogAmt;
		RenderSettings.fogColor = (1.0f - currentEnviromentStateFadeAmt)*previousFogColor + currentEnviromentStateFadeAmt*currentFogColor;
		
		Shader.SetGlobalColor("_FogColor", RenderSettings.fogColor);

		// Must follow the fogDensity assignment above, because that method reads
		// RenderSettings.fogDensity.
		SetEnviromentObjectsProperties(previousProps, currentProps, currentEnviromentStateFadeAmt);
		
		// For example, 750 to 1100 at a fade of 0.5 gives 925. The storm particles play while the
		// fade is above 0 and stop when it is exactly 0, as it is just after a type change.
		sandStormParticles.emissionRate = previousSandParticleRate*(1.0f - currentEnviromentStateFadeAmt) + currentSandParticleRate*currentEnviromentStateFadeAmt;
		if( currentEnviromentStateFadeAmt > 0.0f)
		{
			if( !sandStormParticles.isPlaying )
			{
				GameObjectPool.PlayParticleSystemIfQualityHighEnough(sandStormParticles);
			}
		}
		else
		{
			if( sandStormParticles.isPlaying )
			{
				sandStormParticles.Stop();
			}
		}
	}
	
	/// <summary>
	/// Returns b at amt 0 and t at amt 1.
	/// </summary>
	private	float lerp(float b, float t, float amt)
	{
		return b*(1.0f - amt) + t*amt;
	}
	
	/// <summary>
	/// Each speed is lerped, then integrated into the stored offsets. Sand values go to global
	/// shader properties and sky values go only to skyMaterial. The method runs once per frame, and
	/// the offsets build up over calls.
	/// </summary>
	public void SetEnviromentObjectsProperties(EnviromentProperties bEnvProps, EnviromentProperties nEnvProps, float amt)
	{
		float xSandBase = lerp(bEnvProps.SandBaseScrollSpeedX,  nEnvProps.SandBaseScrollSpeedX ,  amt);
		float xSandSecond = lerp(bEnvProps.SandSecondTexScrollSpeedX,  nEnvProps.SandSecondTexScrollSpeedX ,  amt);
		float sandAMult = lerp(bEnvProps.SandLayerMultiplier,  nEnvProps.SandLayerMultiplier ,  amt);

		sandScrollX += xSandBase*Time.deltaTime;
		sandSecondScrollX += xSandSecond*Time.deltaTime;
		
		Shader.SetGlobalFloat("_ScrollX", sandScrollX);
		Shader.SetGlobalFloat("_Scroll2X", sandSecondScrollX);
		Shader.SetGlobalFloat("_AMultiplier", sandAMult);
		
		
		float xSkyBase = lerp(bEnvProps.BaseTexScrollSpeedX,  nEnvProps.BaseTexScrollSpeedX ,  amt);
		float xSkySecond = lerp(bEnvProps.SecondTexScrollSpeedX,  nEnvProps.SecondTexScrollSpeedX ,  amt);
		float skyAMult = lerp(bEnvProps.LayerMultiplier,  nEnvProps.LayerMultiplier ,  amt);
		
		Material mat = skyMaterial;
		oldSkyX += xSkyBase*Time.deltaTime;
		oldSkySecondX += xSkySecond*Time.deltaTime;
		
		mat.SetFloat("_ScrollX", oldSkyX);
		mat.SetFloat("_Scroll2X", oldSkySecondX);
		mat.SetFloat("_AMultiplier", skyAMult);
		
		
		float fogDensity = RenderSettings.fogDensity;
		float depth = enviromentObjectParent.transform.position.z;
		
		// Exponential squared fog at the environment parent's depth. For example, density 0.042 at
		// depth 20 gives 1 - e^-0.7056, which is about 0.506.
		float fogAmt = 1.0f - (1.0f/Mathf.Exp(fogDensity*depth*fogDensity*depth));
		
		float environmentFogAmt = lerp(bEnvProps.environmentFogAmt,  nEnvProps.environmentFogAmt ,  amt);
		
		Shader.SetGlobalFloat("_FogAmt", fogAmt*environmentFogAmt);
	}
	 
	
	/// <summary>
	/// Random objects appear by resetting every spawn source on the director; the disable flag
	/// skips all of them.
	/// </summary>
	public void SpawnRandomObjects()
	{
		if(disableObjectSpawning)
		{
			return;
		}
		
		foreach(ObjectSpawnScript oSpawnScript in director.objectSpawnSources)
		{
			oSpawnScript.Reset();
		}
	}
	
	private	void SpawnObjects(DirectorScript.LevelData currentLevelData)
	{
		//spawn random objects
		if(director.distancePanelScript.getCurrentDistance() > nextRandomObjectSpawnDistance)
		{
			// The threshold grows by one scaled interval per trigger rather than jumping to the
			// current distance. For example, 800 times a multiplier of 1.5 adds 1200.
			nextRandomObjectSpawnDistance += RandomObjectSpawnDistanceInterval*director.distancePanelScript.bootsPerkMultiplier;
			
			// Inside an interior no random objects spawn, but the threshold still advances.
			if(currentLevelData.levelType != DirectorScript.LevelType.INTERIOR)
			{
				SpawnRandomObjects();
			}
		}
		
		//levelPrefabs
		if(director.distancePanelScript.getCurrentDistance() > nextPrefabSpawnDistance && currentLevelData.levelTerrainPrefabs.Length > 0)
		{
			// After the end piece, no further prefabs spawn in this level type.
			if(this.templeEndShown == true)
			{
				return;
			}
			//interior level is a bit different, spawn the prefabs back to back, unlike the standard in connected lines
			if(currentLevelData.levelType == DirectorScript.LevelType.INTERIOR)
			{
				// With 3 terrain pools the index runs 0 (intro), 1, 2, 3, then wraps to 1, so the
				// intro piece is not repeated.
				if(this.sortedTerrainPrefabSpawnIdx >= currentLevelData.levelTerrainPrefabs.Length + 1) //+1 for the intro pool
				{
					//restart loop
					this.sortedTerrainPrefabSpawnIdx = 1;
				}
				
				GameObjectPool pool = null;
				
				if(this.sortedTerrainPrefabSpawnIdx == 0)
				{
					//intro one spawns first
					pool = currentLevelData.TempleIntroPrefabPool;
					
					this.sortedTerrainPrefabSpawnIdx ++;
				}
				else
				{
					pool = currentLevelData.levelTerrainPrefabPools[this.sortedTerrainPrefabSpawnIdx-1];
					this.sortedTerrainPrefabSpawnIdx ++;
				}
				
				
				// When less than 5 distance units remain before the next level starts, the end
				// piece replaces the chosen piece; the index has already advanced.
				if( (director.distancePanelScript.getLevelStartDistance(currentLevel+1) - director.distancePanelScript.getCurrentDistance()) < 5.0f)
				{
					pool = currentLevelData.TempleEndPrefabPool;
					this.templeEndShown = true;
				}
				
				
				GameObject terrainPrefab = pool.GetObject();
				TerrainPrefabScript terrainPrefabScript = terrainPrefab.GetComponent<TerrainPrefabScript>();
				
				Bounds prefabBounds= terrainPrefabScript.GetDimensions(pool);
				Vector3 dimensions = prefabBounds.extents * 2.0f;
				
				
				float levelWidth = director.maxPosX - director.minPosX;
				// For example, a width of 30 and prefab pieces 12 wide give 2 columns.
				int prefabColumns = Mathf.FloorToInt(levelWidth / dimensions.x);
				
				float minOffset = findMinOffset();
				
				float spawnDepth = director.GetSpawnDepth();
				
				// How far the runner has passed the threshold, converted to physical depth, so the
				// new piece is pulled closer to the previous one.
				float distance = director.distancePanelScript.getCurrentDistance() - nextPrefabSpawnDistance;
				distance *= director.distancePanelScript.RatioOfPhysicalSpeed();
				if(nextPrefabSpawnDistance == 0.0f)
				{
					distance = 0.0f;
				}
				spawnDepth -= distance;
				
				if(terrainPrefabScript.templeEntranceMarker != null && this.templeEntraceMarker == null)
				{
					this.templeEntraceMarker = terrainPrefabScript.templeEntranceMarker;
				}
					
				// From the second interior piece on, a single column is placed. If the leftmost
				// placed piece sits within half a width of the left bound, the column shifts one
				// width to the right.
				if(sortedTerrainPrefabSpawnIdx > 1) //only test if its the first object, since its narrow, remove the layout
				{
					prefabColumns = 1;
					
					if(minOffset - director.minPosX < dimensions.x/2.0f)
					{
						//stick on right
						minOffset += dimensions.x;
					}
				} 
				
				for(int i = 0; i < prefabColumns; i++)
				{
					// PositionTerrainPrefab clears the reference, so each column after the first
					// takes a new object from the same pool.
					if(terrainPrefab == null)
					{
						terrainPrefab = pool.GetObject();
						terrainPrefabScript = terrainPrefab.GetComponent<TerrainPrefabScript>();
						terrainPrefabScript.GetDimensions(pool);
					}
					
					// Interior pieces sit at 0.05 height; the outdoor branch uses 0.
					PositionTerrainPrefab(ref terrainPrefab, new Vector3(dimensions.x*i + minOffset + terrainPrefabScript.GetLeftXOffsetFromCenter(), 0.05f, spawnDepth));
				}
				// The next threshold is the piece's remaining depth converted back to distance
				// units. For example, a relative depth of 40, an overshoot of 2 and a ratio of 2
				// give the current distance plus 19.
				nextPrefabSpawnDistance = director.distancePanelScript.getCurrentDistance() + (terrainPrefabScript.GetMinPointRelativeDepth() - distance)/director.distancePanelScript.RatioOfPhysicalSpeed();
			}
			else
			{
				//find prefab to instiate to
				
				int randomLevelTerrainIdx = Random.Range(0, currentLevelData.levelTerrainPrefabs.Length);
				
				// A null pool spawns nothing and leaves the threshold unchanged, so the check runs
				// again next frame.
				GameObjectPool pool = currentLevelData.levelTerrainPrefabPools[randomLevelTerrainIdx];
				
				if(pool != null)
				{
					GameObject terrainPrefab = pool.GetObject();
					
					TerrainPrefabScript terrainPrefabScript = terrainPrefab.GetComponent<TerrainPrefabScript>();
					Bounds prefabBounds = terrainPrefabScript.GetDimensions(pool);
					Vector3 dimensions = prefabBounds.extents * 2.0f;
					
					
					
					float levelWidth = director.maxPosX - director.minPosX;
					int prefabColumns = Mathf.FloorToInt(levelWidth / dimensions.x);
					
					float minOffset = findMinOffset();
					
					float spawnDepth = director.GetSpawnDepth();
					
					for(int i = 0; i < prefabColumns; i++)
					{
						if(terrainPrefab == null)
						{
							terrainPrefab = pool.GetObject();
							
							terrainPrefabScript = terrainPrefab.GetComponent<TerrainPrefabScript>();
							terrainPrefabScript.GetDimensions(pool);
						}
						
						PositionTerrainPrefab(ref terrainPrefab, new Vector3(dimensions.x*i + minOffset + terrainPrefabScript.GetLeftXOffsetFromCenter(), 0.0f, spawnDepth));
					}
					// For example, a depth of 50 at a ratio of 2 sets the next spawn 25 distance
					// units later.
					nextPrefabSpawnDistance = director.distancePanelScript.getCurrentDistance() + terrainPrefabScript.GetDepth()/director.distancePanelScript.RatioOfPhysicalSpeed();
				 }
			}
		}
		
	}
	
	/// <summary>
	/// Places the object, tracks it for movement and recycling, flags its obstacles, then clears
	/// the caller's reference through ref.
	/// </summary>
	private void PositionTerrainPrefab(ref GameObject newTerrainPrefab, Vector3 spawnPos)
	{
		//set properties
		newTerrainPrefab.transform.position = spawnPos;
		currentLevelPrefabs.Add(newTerrainPrefab);
		RecursiveSetObstacleScriptToDisableAndResetSpawnScripts(newTerrainPrefab.transform);
		
		newTerrainPrefab = null;
	}
	
	//disables objects in prefabs we dont want to be processed
	private void RecursiveSetObstacleScriptToDisableAndResetSpawnScripts(Transform transform)
	{
		// The root only gets its obstacle flag here; spawn scripts are reset only on descendants,
		// through the child loop.
		ObstacleScript obstacleScript = transform.gameObject.GetComponent<ObstacleScript>();
		if(obstacleScript != null)
		{
			obstacleScript.isPartOfLevelPrefab = true;
		}
		
		
		foreach(Transform child in transform)
		{
			obstacleScript = child.gameObject.GetComponent<ObstacleScript>();
			if(obstacleScript != null)
			{
				obstacleScript.isPartOfLevelPrefab = true;
			}
			
			ObjectSpawnScript spawnScript = child.gameObject.GetComponent<ObjectSpawnScript>();
			if(spawnScript != null)
			{
				spawnScript.Reset();
			}

		
			RecursiveSetObstacleScriptToDisableAndResetSpawnScripts(child);
		}
	}
	
	//the terrain prefabs can be larger than the screen, they need to offset differently
	private float findMinOffset()
	{
		// Leftmost minPoint x across placed prefabs, or director.minPosX when none are placed.
		float minOffset = float.MaxValue;
		
		for(int i = 0; i < currentLevelPrefabs.Count; i++)
		{
			GameObject terrainPrefab = (GameObject)currentLevelPrefabs[i];
			
			
			float offset = 0.0f;
			if (gameObject != null)
			{
				TerrainPrefabScript terrainPrefabScript = terrainPrefab.GetComponent<TerrainPrefabScript>();
				offset = terrainPrefabScript.minPoint.transform.position.x;
			}

			if(offset < minOffset)
			{
				minOffset = offset;
			}
		}
		
		if(minOffset == float.MaxValue)
		{
			return director.minPosX;
		}
		return minOffset;
	}
	
	private void UpdateSegments()
	{
		float maxX = float.MinValue;
		float minX = float.MaxValue;
		
		// RemoveAt shifts later entries down, so i is decremented to revisit the same index.
		for(int i = 0; i < currentLevelPrefabs.Count; i++)
		{
			GameObject terrainPrefab = (GameObject)currentLevelPrefabs[i];
			TerrainPrefabScript terrainPrefabScript = terrainPrefab.GetComponent<TerrainPrefabScript>();
			
			// For example, a piece 40 deep is recycled once its z drops below -60.
			if(terrainPrefab.transform.position.z < -terrainPrefabScript.GetDepth()*1.5f)
			{
				//remove object
				
				currentLevelPrefabs.RemoveAt(i);
				
				if(terrainPrefabScript.templeEntranceMarker != null)
				{
					this.templeEntraceMarker = null;
				}
				
				terrainPrefabScript.poolToReturnTo.ReturnObject(terrainPrefab);
				i--;
			}
			else
			{
				//update object
				terrainPrefab.transform.position -= new Vector3(0, 0, 1)*Time.deltaTime*director.runnerSpeed;
				terrainPrefab.transform.localPosition += new Vector3(director.strafeAmt, 0, 0);
				
				// The extents gathered here are from before wrapping and serve as anchors for the
				// wrap below.
				if(terrainPrefabScript.maxPoint.transform.position.x > maxX)
				{
					maxX = terrainPrefabScript.maxPoint.transform.position.x;
				}
				if(terrainPrefabScript.minPoint.transform.position.x < minX)
				{
					minX = terrainPrefabScript.minPoint.transform.position.x;
				}
			}
		}
		
		// A piece past the left bound is moved to the right of the rightmost extent, and one past
		// the right bound plus its offset is moved to the left of the leftmost extent.
		if(director.strafeAmt != 0)
		{
			//get "wrap around" back in bounds
			for(int i = 0; i < currentLevelPrefabs.Count; i++)
			{
				GameObject terrainPrefab = (GameObject)currentLevelPrefabs[i];
				TerrainPrefabScript terrainPrefabScript = terrainPrefab.GetComponent<TerrainPrefabScript>();
				
				if(terrainPrefabScript.minPoint.transform.position.x < director.minPosX)
				{
					terrainPrefab.transform.localPosition = new Vector3(maxX + terrainPrefabScript.GetLeftXOffsetFromCenter(), terrainPrefab.transform.localPosition.y, terrainPrefab.transform.localPosition.z);
				}
				else if(terrainPrefabScript.maxPoint.transform.position.x > director.maxPosX + terrainPrefabScript.GetRightXOffsetFromCenter())
				{
					terrainPrefab.transform.localPosition = new Vector3(minX - terrainPrefabScript.GetLeftXOffsetFromCenter(), terrainPrefab.transform.localPosition.y, terrainPrefab.transform.localPosition.z);
				}
			}
		}
	}
}
