/*
 * Opens a store developer page built from the url field plus the account name, and logs a
 * "MoreGames_Click" analytics event.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class MoreGames : MonoBehaviour
{
	[Header("ACCOUNT NAME")]
	public string account;

	[Header("MARKET URL")]
	public string url = "https://play.google.com/store/apps/developer?id=";

	void Awake ()
	{
		// Spaces become "+" for the query string: "My Studio" becomes "My+Studio".
		account = account.Replace (" ", "+");
	}

	public void MoreGames_Show ()
	{
		Application.OpenURL (url + account);
		Analytics.CustomEvent ("MoreGames_Click", null);
	}
}
