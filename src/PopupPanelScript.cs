using UnityEngine;
using System;

// A message with an OK and, when given, a cancel button, faded in over the menu.
public class PopupPanelScript : MainMenuPanelScript {

	public UILabel titleLabel;
	public UILabel messageLabel;
	public UILabel okLabel;
	public UILabel cancelLabel;
	public GameObject cancelButton;
	public UISprite sprite;

	Action<bool> okCallback;

	/// <summary>
	/// The cancel button is left out when cancelText is empty, and the sprite when no sprite name
	/// is given. The sixth argument has no use here.
	/// </summary>
	public void ShowPopup(string title, string message, string okText, string cancelText = "", Action<bool> okCallbackIn = null, bool unused = false, UIAtlas atlas = null, string spriteName = "")
	{
		titleLabel.text = title;
		messageLabel.text = message;
		okLabel.text = okText;
		cancelLabel.text = cancelText;
		cancelButton.SetActive(cancelText != string.Empty);
		sprite.gameObject.SetActive(spriteName != string.Empty);
		if (spriteName != string.Empty)
		{
			sprite.atlas = atlas;
			sprite.spriteName = spriteName;
		}
		okCallback = okCallbackIn;
		ShowSelf(true, null);
	}

	public void okClicked()
	{
		ShowSelf(false, null);
		if (okCallback != null)
		{
			okCallback(true);
		}
	}

	public void cancelClicked()
	{
		ShowSelf(false, null);
	}
}
