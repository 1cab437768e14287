/*
 * Keeps an icon and a text label centred as one group around the label's starting position. The
 * layout is redone every frame, so the group stays centred when the text width changes.
 */
using UnityEngine;

public class CurrencyIndicatorPositioningScript : MonoBehaviour
{
	public UISprite sprite;
	public UILabel label;
	public float spacing;
	public float spriteVertOffset;
	
	public Vector3 origLocalLabelPos;
	
	// Use this for initialization
	void Start ()
	{
		origLocalLabelPos = label.transform.localPosition;
	}

	// Update is called once per frame
	void Update ()
	{
		Vector3 spriteScale = sprite.transform.localScale;
		Vector2 labelSize = label.font.CalculatePrintedSize( label.text, false, label.symbolStyle );
		labelSize.x *= label.transform.localScale.x;
		labelSize.y *= label.transform.localScale.y;
		float totalWidth = spriteScale.x + spacing + labelSize.x;
		// Example: icon width 20, spacing 5, text 50 wide and origin x 0 give a total of 75 and a
		// left edge of -37.5. The icon then sits at -27.5 and the label at 12.5.
		float totalLeftEdgeX = -totalWidth / 2.0f + origLocalLabelPos.x;
		
		sprite.transform.localPosition = new Vector3( totalLeftEdgeX + spriteScale.x / 2.0f, origLocalLabelPos.y + spriteVertOffset, origLocalLabelPos.z );
		label.transform.localPosition = new Vector3( totalLeftEdgeX + spriteScale.x + spacing + labelSize.x / 2.0f, origLocalLabelPos.y, origLocalLabelPos.z );
	}
}
