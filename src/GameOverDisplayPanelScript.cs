/*
 * Drives one game-over panel by polling its animation. A caller invokes a display method
 * repeatedly until it returns true, while Update applies the panelScale and alpha fields to the
 * panel and to every child widget.
 */
using UnityEngine;
using System.Collections;

public class GameOverDisplayPanelScript : MonoBehaviour
{
	public ParticleSystem particleSys;
	public ArrayList widgets;
	public UISprite sprite;
	public UILabel totalLabel;
	public UILabel numericLabel;
	public GameObject newBestLabel;
	public float alpha;
	public float panelScale;

	private bool started = false;
	private bool changeAnimStarted = false;
	private bool isNewBest = false;
	
	public void SetIsNewBestFlag( bool isNewBestIn )
	{
		isNewBest = isNewBestIn;
	}
	
	/// <summary>
	/// The first call shows the panel and starts its default clip. Later calls return true once the
	/// clip stops, revealing the new-best label if that flag was set.
	/// </summary>
	public virtual bool PreformDisplayAndCheckIfDone()
	{
		if( started && !animation.isPlaying )
		{
			if( isNewBest )
			{
				newBestLabel.SetActive( true );
			}
			return true;
		}
		gameObject.SetActive( true );
		animation.Play();
		started = true;
		return false;
	}
	
	public virtual bool PerformChangeDisplayAndCheckIfDone()
	{
		if( changeAnimStarted && !animation.isPlaying )
		{
			return true;
		}
		gameObject.SetActive( true );
		animation.Play( "GameOverDisplayChangeTitle" );
		changeAnimStarted = true;
		return false;
	}
	
	void ChangeSprite()
	{
		sprite.gameObject.SetActive( false );
		totalLabel.gameObject.SetActive( true );
	}
	
	void PlayParticleSystem()
	{
		particleSys.Play();
		MainMenuDirectorScript.PlaySoundEffect( MainMenuDirectorScript.instance.GameOverCounterParticlesClip );
	}
	
	void Update()
	{
		transform.localScale = Vector3.one * panelScale;
		if( widgets == null )
		{
			// Child widgets are gathered only on the first Update, so widgets added afterwards
			// never receive the alpha.
			widgets = MainMenuPanelScript.GetAllChildWidgets( transform );
		}
		foreach( UIWidget widget in widgets )
		{
			widget.alpha = alpha;
		}
	}
}
