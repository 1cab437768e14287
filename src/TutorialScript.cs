using UnityEngine;
using System;

/// <summary>
/// Step-by-step tutorial state machine. Each state moves to the next by adding 1 to its value, so
/// the enum order is the tutorial order.
/// </summary>
public class TutorialScript : MonoBehaviour {

	//The UITextLabel that we will overlay on top of the screen.  Has the little "hand triggers" as a child
	//of itself that will flash in front.
	public TutorialUIItemScript[] tutorialBars;
	public TutorialMeshAnimationScript tutorialHandScript;
	public Vector3 rightTutorialHandPos;
	public Vector3 fireTutorialHandPos;

	//Stuff to control the spawning of urns
	public ObjectSpawnScript objectSpawnScript;
	public float urnSpawnLeftRightVariance; //how far to the left and right can we randomly spawn things?

	public UISprite tutorialBlockingPlane; //Plane that prevents touches from going through

	public TutorialUIItemScript tutorialLabel;

	private bool leftTapped;
	private bool rightTapped;
	private bool fireTapped;

	public float introTextsShowTime; //how long does each intro text show
	private float introTextShownTime;
	public float finishedStateShowTime;
	private float finishedStateShownTime;

	public float ItemSpawnTime;
	private float timeTilItemsSpawn;

	private bool[] tutorialStatesMet;
	private int[] numTimesTutorialStateMet;

	private bool tutorialHandMovedDown; 

	public enum TutorialState{
		INTRO_TEXT_0, INTRO_TEXT_1, INTRO_TEXT_2, TAP_LEFT, TAP_RIGHT, TRANSITION_URNS, OBTAIN_EMERALDS,
		OBTAIN_KEY, TRANSITION_TREASURECHEST, OBTAIN_WEAPON, FIRE_GUN,
		TRANSITION_OUTRO, FINISHED, NONE, WAITING_FOR_GAME_START
	};

	/// <summary>
	/// Indexed by the TutorialState value, so entries must stay in enum order. NONE and
	/// WAITING_FOR_GAME_START have no entry.
	/// </summary>
	string[] tutorialStateLabels = new string[]{"Fleeing with stolen treasure, you narrowly escape the crumbling tomb of an ancient Egyptian pharaoh!",
			"The legends tell of a curse upon all who disturb the hallowed tombs of kings. " +
				"Now you wish you had believed them!",
			"The pharaoh’s undead guards emerge from the sand to take back what belongs to their king. You must now escape!",
			"Touch and hold on the left edge of the screen to strafe left.",
			"Now, touch and hold on the right edge of the screen to strafe right.",
			"Urns contain valuables useful to your escape. If you see an urn, run over it to break it and collect the items inside!", 
			"Find some urns and break them.",
			"You found a key! Use it to unlock one of the treasure chests scattered amongst the desert!",
			"Locked treasure chests contain weapons, which will prove useful for your escape.",
			"Find a treasure chest and open it!",
			"You found a pistol! Tap the center of the screen to fire.",
			"You’re on your own now! Good luck! And remember to read the tips on the loading screen!",
			"Welcome to your doom…",
			string.Empty}; //finished..

	private TutorialState state = TutorialState.NONE;

	public TutorialState GetState() {
		return state;
	}

	public bool InTutorialMode() {
		// WAITING_FOR_GAME_START also counts as tutorial mode, so distance is not counted before
		// the tutorial begins.
		return !(state == TutorialState.NONE);
	}

	public int GetNumTimesTutorialStateMet(TutorialState state) {
		return numTimesTutorialStateMet[(int)state];
	}

	//Called from the level manager script.
	public void Init() {

		// One slot per enum value so each state can be used directly as an index.
		tutorialStatesMet = new bool[Enum.GetValues(typeof(TutorialState)).Length];
		numTimesTutorialStateMet = new int[Enum.GetValues(typeof(TutorialState)).Length];

		GoalTrackerScript.GoalTarget tutorialReadTarget = GoalTrackerScript.GetInstance().GetGoalInfo(0,
				GoalTrackerScript.Goal.TUTORIAL_READ);

		tutorialBlockingPlane.gameObject.SetActive(true);
		tutorialBlockingPlane.alpha = 1.0f; //prevents touch input from going through until we are ready..

		//for correct message displaying, we only have 1 thing to do in tutorial...So...Set state accordingly
		if (!tutorialReadTarget.achieved)
			state = TutorialState.WAITING_FOR_GAME_START;

		gameObject.SetActive(true);
	}

	/// <summary>
	/// Counts events only for the state that is currently active; calls for other states are
	/// ignored.
	/// </summary>
	public void SetTutorialStateMet(TutorialState desiredState, int numTimesEventRequiredToCompleteState = 1) {
		if (state == desiredState) {
			numTimesTutorialStateMet[(int)state]++;
			// For example, with 3 required the third matching event completes the state.
			if(numTimesTutorialStateMet[(int)state] >= numTimesEventRequiredToCompleteState)
			tutorialStatesMet[(int)state] = true;
		}
	}

	public void TransitionHandAnimationsInAndOut() {
		if (tutorialStatesMet[(int)state] == true) {
				//animate shit
			TutorialState metState = state;
			if (tutorialLabel.ShowSelf(false)) {  //if ready to animate out the hands

				state = (TutorialState)((int)state + 1); //proceed state

					//set hand timing variable so hand hangs on screen
				finishedStateShownTime = finishedStateShowTime;
				introTextShownTime = introTextsShowTime;
			}

				//the hand of the state just met goes down, even once the state has moved on above
			if (metState == TutorialState.TAP_LEFT) {
				tutorialHandScript.ChangeState(TutorialMeshAnimationScript.TutorialMeshState.LEFT_MOVINGDOWN);

			} if (metState == TutorialState.TAP_RIGHT) {
				tutorialHandScript.ChangeState(TutorialMeshAnimationScript.TutorialMeshState.RIGHT_MOVINGDOWN );
			} if (metState == TutorialState.FIRE_GUN) {
				tutorialHandScript.ChangeState(TutorialMeshAnimationScript.TutorialMeshState.CENTER_MOVINGDOWN);
			}

		} else {
			if (state == TutorialState.TAP_LEFT)
				tutorialHandScript.ChangeState(TutorialMeshAnimationScript.TutorialMeshState.LEFT_ACTION);
			if (state == TutorialState.TAP_RIGHT)
				tutorialHandScript.ChangeState(TutorialMeshAnimationScript.TutorialMeshState.RIGHT_ACTION);
			if (state == TutorialState.FIRE_GUN)
				tutorialHandScript.ChangeState(TutorialMeshAnimationScript.TutorialMeshState.CENTER_ACTION);
		}
	}

	private void SpawnUrnsAndTreasureChests() {
		timeTilItemsSpawn -= Time.deltaTime;

		// Reloads the timer, so one item spawns every ItemSpawnTime seconds during the collecting
		// states.
		if (timeTilItemsSpawn <= 0.0f) {
			timeTilItemsSpawn = ItemSpawnTime;

			Vector3 pos = objectSpawnScript.transform.position; // randomize x component
			pos.x = UnityEngine.Random.Range(-urnSpawnLeftRightVariance, urnSpawnLeftRightVariance);
			// The spawner is moved sideways within the variance before spawning, so the item
			// appears at that random x.
			objectSpawnScript.transform.position = pos;

			if (state == TutorialState.OBTAIN_EMERALDS)
				objectSpawnScript.SpawnUrn();
			if (state == TutorialState.OBTAIN_WEAPON)
				objectSpawnScript.SpawnTreasureChest();
		} //else we don't spawn anything - that would be redundant.
	}

	// Update is called once per frame
	void Update () {
		// Runs every frame, even in states that do not use the timer; every timed state reloads it
		// before it is checked.
		introTextShownTime -= Time.deltaTime;
		switch (state) {
			case TutorialState.WAITING_FOR_GAME_START: {

				// The first frame only sets up the timer; the text appears from the next frame on.
				introTextShownTime = introTextsShowTime;
				state = TutorialState.INTRO_TEXT_0;
				break;
			} 
			case TutorialState.INTRO_TEXT_0:
			case TutorialState.INTRO_TEXT_1:
				{
				//intro text 0 and 1 progress the exact same way..so we use one branch for that.
				tutorialLabel.ShowSelf(true);
				tutorialLabel.SetText(tutorialStateLabels[(int)state].ToUpper ());

				if (introTextShownTime <= 0.0f) {
					if (tutorialLabel.ShowSelf(false)) {  //if ready to animate out text

						introTextShownTime = introTextsShowTime;

						state = (TutorialState)((int)state + 1); //proceed state

						// The player's intro animation starts when the third intro text begins.
						if (state == TutorialState.INTRO_TEXT_2) {  //start intro animation..
							DirectorScript.instance.playerScript.StartIntroAnimation();
						}

					}
				}
				break;
			}
			case TutorialState.INTRO_TEXT_2:
				{
				tutorialLabel.ShowSelf(true);
				tutorialLabel.SetText(tutorialStateLabels[(int)state].ToUpper());
				if (introTextShownTime <= 0.0f) {
					if (tutorialLabel.ShowSelf(false)) {  //if ready to animate out text

						// The timer is not reloaded here; TAP_LEFT does not use it and the next
						// reload comes from TransitionHandAnimationsInAndOut.
						state = (TutorialState)((int)state + 1); //proceed state

					}
				}
				break;

			}
			case TutorialState.TRANSITION_URNS:
			case TutorialState.OBTAIN_KEY:
			case TutorialState.TRANSITION_TREASURECHEST:
			case TutorialState.TRANSITION_OUTRO:
				{
				tutorialLabel.ShowSelf(true);
				tutorialLabel.SetText(tutorialStateLabels[(int)state].ToUpper ());

				if (introTextShownTime <= 0.0f) {
					if (tutorialLabel.ShowSelf(false)) {  //if ready to animate out text

						state = (TutorialState)((int)state + 1); //proceed state
						introTextShownTime = introTextsShowTime;
					}
				}
				break;
			} 
			case TutorialState.TAP_LEFT:
			case TutorialState.TAP_RIGHT:
			case TutorialState.OBTAIN_EMERALDS:
			case TutorialState.OBTAIN_WEAPON:
			case TutorialState.FIRE_GUN:
			{
				// The states that need player action keep showing their text until
				// SetTutorialStateMet marks them done.
				SpawnUrnsAndTreasureChests();

				tutorialLabel.ShowSelf(true);
				tutorialLabel.SetText(tutorialStateLabels[(int)state].ToUpper ());

				TransitionHandAnimationsInAndOut();

				break;
			} 
			case TutorialState.FINISHED:
			{
				tutorialLabel.ShowSelf(true);
				tutorialLabel.SetText(tutorialStateLabels[(int)state].ToUpper ());
				finishedStateShownTime -= Time.deltaTime;

				if (finishedStateShownTime <= 0.0f) {
					// Records the tutorial as read, then moves to NONE so the normal game takes
					// over.
					tutorialLabel.gameObject.SetActive(false);

					GoalTrackerScript.GetInstance().UpdateAccumulationTypeGoal(1,
							GoalTrackerScript.Goal.TUTORIAL_READ, DirectorScript.instance);

					state = (TutorialState)((int)state + 1); //proceed state

				}
				break;
			}
		}
	}
}
