/*
 * Holds the name and detail labels that each credit entry fills.
 */
using UnityEngine;

public class CreditsLabelScript : MonoBehaviour
{
	public UILabel Label;
	public UILabel Text;

}
