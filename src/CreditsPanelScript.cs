/*
 * Builds one label object per credit entry at start and stacks them downward, then scrolls them
 * all upward each frame. Any entry that passes the top of the screen is sent back below the whole
 * column, and entries fade near both screen edges.
 */
using UnityEngine;

public class CreditsPanelScript : MainMenuPanelScript
{
	public GameObject[] creditsLabels;
	public float CreditMoveSpeed;
	public float CreditsXOffset;
	public float FadeStartPercentage;
	public float FadeEndPercentage;
	
	[System.Serializable]
	public class CreditInfo
	{
		public string name;
		public string info;
		public float addedSpacingAfter;
	}
	public CreditInfo[] creditInfos;

	public float creditLabelSpacing;
	public GameObject creditLabelPrefab;
	/// <summary>
	/// Running height of the stacked column. After Start it spans every entry, and the wrap-around
	/// reuses it so a recycled entry restarts below the rest.
	/// </summary>
	private float bottomMostLabelPosition = 0.0f;
	
	void Start()
	{
		creditsLabels = new GameObject[ creditInfos.Length ];
		int idx = 0;
		foreach (CreditInfo info in creditInfos)
		{
			creditsLabels[idx] = (GameObject) Instantiate( creditLabelPrefab );
			CreditsLabelScript labelInfo = creditsLabels[idx].GetComponent<CreditsLabelScript>();
			labelInfo.Label.text = info.name;
			labelInfo.Text.text = info.info;
			
			// The prefab is scaled for iPhone so we need to normalize scale first.
			Vector3 scale = labelInfo.transform.localScale;
			labelInfo.transform.parent = transform;
			labelInfo.transform.localScale = scale;
			labelInfo.transform.localPosition = new Vector3 (CreditsXOffset, -bottomMostLabelPosition, 0);
			// Example: with spacing 40 and an extra 10 after the first entry, the first three
			// entries sit at y 0, -50 and -90.
			bottomMostLabelPosition += creditLabelSpacing + info.addedSpacingAfter;
			idx++;
		}
	}
	
	void SetChildAlpha( GameObject label, float alpha )
	{
		foreach( Transform child in label.transform )
		{
			// Expects every direct child of a credit label object to carry a UILabel.
			child.gameObject.GetComponent<UILabel>().alpha = alpha;
		}
	}
	
	protected override void ExtendedUpdate (bool unused)
	{
		Vector2 effectiveScreenSize = MainMenuDirectorScript.instance.GetEffectiveNGUIScreenSize();
		for( int i = 0; i < creditsLabels.Length; i++ )
		{
			GameObject label = creditsLabels[i];
			
			label.transform.localPosition += new Vector3( 0.0f, CreditMoveSpeed * Time.deltaTime, 0.0f );
			// loop back around
			if( label.transform.localPosition.y > effectiveScreenSize.y / 2.0f )
			{
				// Restarting half a screen below centre, minus the column height, keeps a wrapped
				// entry below all the others rather than just below the screen edge.
				label.transform.localPosition = new Vector3(CreditsXOffset, -effectiveScreenSize.y / 2.0f - bottomMostLabelPosition, 0);
			}
			if( Mathf.Abs( label.transform.localPosition.y ) > effectiveScreenSize.y * FadeStartPercentage )
			{
				// Cap Fade so that it is faded out on bottom and top
				float alpha = 1.0f - ((Mathf.Abs( label.transform.localPosition.y ) - effectiveScreenSize.y * FadeStartPercentage) / ((effectiveScreenSize.y * FadeEndPercentage) - effectiveScreenSize.y * FadeStartPercentage ));
				SetChildAlpha( label, alpha );
			}
			else
			{
				SetChildAlpha( label, 1.0f );
			}
		}
	}
}
