/*
 * Places a game-over "next" label near the screen's right edge. On click it resets goal tracking
 * for a new round, shows an interstitial ad, then either fades out the game-over panel or swaps
 * two panels directly. When the fade-out finishes, GameOverPanelHidden opens the play panel and
 * advances a click counter stored in PlayerPrefs.
 */
using UnityEngine;

public class GameOverStatsNextLabelScript : MonoBehaviour {

	public UIPanel panelToHide;
	public UIPanel panelToShow;
	public MainMenuButtonScript continueButton;
	public bool closeGameOverPanel;
	public GameOverGoalPanelScript gameOverGoalPanelScript;
	public UISprite sprite;
	public float alpha;
	private bool alphaSetToOne = false;
	public float spriteWidth;
	public float spriteHeight;
	
	// Use this for initialization
	void Start () {
		float y = transform.localPosition.y;
		//place label so it's right edge is on the right side of the screen
		Vector3 rightSideScreenCenter = MainMenuDirectorScript.instance.nguiCamera.ViewportToWorldPoint(new Vector3(1,1f*0.97f,0.5f ));
		rightSideScreenCenter = MainMenuDirectorScript.instance.UIRoot2D.gameObject.transform.worldToLocalMatrix * rightSideScreenCenter;
		rightSideScreenCenter.z = -1;
		Vector3 labelSize = new Vector3(spriteWidth,spriteHeight,0);
		// Moves the anchor back by a quarter of the sprite size so the label sits inside the edge;
		// a 200x80 sprite moves 50 left and 20 down. The scene's y value is then restored.
		Vector3 centerPos = rightSideScreenCenter-labelSize/4f;
		centerPos.y = y;
		transform.localPosition = centerPos;
	}
	
	void OnClick() {
		GoalTrackerScript.GetInstance().ResetForGameplayStart();
		GoalTrackerScript.GetInstance().WriteLevelGoals();
		gameOverGoalPanelScript.Init();
		AdMob.displayInterstital();

		if( closeGameOverPanel ) {
			MainMenuDirectorScript.instance.mainMenuGameOverPanelScript.ShowSelf(false,GameOverPanelHidden);
		} else {
			panelToHide.gameObject.SetActive(false);
			panelToShow.gameObject.SetActive(true);
		}

	}
	
	public void GameOverPanelHidden( bool unused ) {
		MainMenuDirectorScript.instance.mainMenuShowPlayPanelButtonScript.OnClick();

		int timesContinuePressed = PlayerPrefs.GetInt("NumTimesGameOverContinueButtonClickedDuringThisSession",0);
		timesContinuePressed++;
		// The counter cycles 0, 1, 2 and returns to 0 on the third press.
		if( timesContinuePressed >= 3) {
			timesContinuePressed = 0;
		}
		PlayerPrefs.SetInt("NumTimesGameOverContinueButtonClickedDuringThisSession",timesContinuePressed);
	}
	
	// Update is called once per frame
	void Update () {
		//used for lerping alpha
		if( animation.isPlaying)  {
			// While the clip plays it animates the alpha field, which is copied to the sprite;
			// once the clip stops, the sprite is set fully opaque a single time.
			sprite.alpha = alpha;
		} else if (!alphaSetToOne) {
			sprite.alpha = 1.0f;
			alphaSetToOne = true;
		}
	}
}
