/*
 * Tab button for shop sections. A click shows its own panel with the active sprite and re-enables
 * the shop scroll panel if one is set. It also hides every section in otherSections and gives each
 * of them its inactive sprite.
 */
using UnityEngine;

public class MainMenuShopSectionToggleButtonScript : MonoBehaviour 
{
	public UIPanel panel;
	public UISprite sprite;
	public string activeSpriteName;
	public string inactiveSpriteName;
	public MainMenuShopSectionToggleButtonScript[] otherSections;
	public ShopPanelScript shopPanelScript;
	
	/// <summary>
	/// Matches the Action&lt;bool&gt; popup-callback shape, so a popup answer can open this section
	/// without the click sound.
	/// </summary>
	public void OpenAssociatedPanel(bool butNotUsed)
	{
		OnClick(false);
	}
	
	void OnClick()
	{
		OnClick(true);		
	}
	
	public virtual void OnClick(bool playSound)
	{
		if(shopPanelScript != null)
		{
			shopPanelScript.EnableScrollPanel(); 
		}
		
		panel.gameObject.SetActive(true);
		sprite.spriteName = activeSpriteName;
		
		foreach(MainMenuShopSectionToggleButtonScript script in otherSections)
		{
			script.Disable();
		}
		if(playSound)
		{
			MainMenuDirectorScript.PlayButtonPressSound();
		}
	}
	
	public void Disable()
	{
		panel.gameObject.SetActive(false);
		sprite.spriteName = inactiveSpriteName; 
	}

}
