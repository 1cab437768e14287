/*
 * Shop panel that wraps the base show/hide and tells every shop row when it is shown or hidden. On
 * show it requests an AdMob interstitial. On hide it adds showAdvert to showFinishedCB so that the
 * interstitial is displayed when that callback fires.
 */
using UnityEngine;
using System;

public class MainMenuShopPanelScript : MainMenuPanelScript 
{
	public ShopPanelScript shopPanelScript;
	
	public override void ShowSelf(bool show, Action<bool> showFinishedCallback)
	{
		base.ShowSelf(show, showFinishedCallback);
		
		if(!show)
		{
			showFinishedCB += showAdvert;
			
			foreach(ShopPanelRowScript script in shopPanelScript.shopPanelRowScripts)
			{
				script.BeingHidden();
			}
		}
		else
		{
			foreach(ShopPanelRowScript script in shopPanelScript.shopPanelRowScripts)
			{
				script.BeingShown();
			}
			
			AdMob.requestInterstital("YOUR_ADMOB_INTERSTITIAL_ID", string.Empty);
		}
	}
	
	private void showAdvert(bool param)
	{
		AdMob.displayInterstital();
	}
}
