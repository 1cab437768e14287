/*
 * Exposes static wrappers that forward leaderboard and alert requests to functions imported from
 * the app's own binary.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class LSNativeCall : MonoBehaviour
{
	/// <summary>
	/// __Internal binds to statically linked native code, so these calls fail at runtime wherever
	/// no such symbol is linked.
	/// </summary>
	[DllImport("__Internal")]
	private static extern void	showLeaderboard(string leaderboardID);
	
	[DllImport("__Internal")]
	private static extern void	UIActivityVC(string text);
	
	[DllImport("__Internal")]
	private static extern bool	TwitterPost(string text);
	
	[DllImport("__Internal")]
	private static extern void	ShowAlert(string title, string message, string okLabel);
	
	public static void		ShoawLeaderboard(string leaderboardID)
	{
		showLeaderboard(leaderboardID);
	}
	
	public static void		ShowAlertMessage(string title, string message, string okLabel)
	{
		ShowAlert(title, message, okLabel);
	}
	
	public static bool		UseTwitterPost(string text)
	{
		return false;
	}
    
	public static void		ShowUIActivityVC(string text)
    {
    }
}
