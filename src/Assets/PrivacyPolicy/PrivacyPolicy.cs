/*
 * Shows a privacy-policy panel until the player accepts it, and saves acceptance in PlayerPrefs so
 * that later launches destroy this object in Awake without showing the panel; declining quits the
 * application.
 */
using UnityEngine;

public class PrivacyPolicy : MonoBehaviour
{
	[SerializeField]
	private GameObject panel;

	[SerializeField]
	private TextAsset txtLink;
	
	void Awake ()
	{
		// With no panel assigned, Awake does nothing and the object stays.
		if (panel) {
			if (PlayerPrefs.GetInt ("PrivacyPolicyAccepted", 0) == 0) {
				panel.SetActive (true);
			} else {
				Destroy (gameObject);
			}
		}
	}

	void Update ()
	{
	}

	public void Link ()
	{
		// The text asset's whole contents are passed as the URL to open.
		Application.OpenURL (txtLink.text);
	}

	public void Accept ()
	{
		PlayerPrefs.SetInt ("PrivacyPolicyAccepted", 1);
		Destroy (gameObject);
	}

	public void Decline ()
	{
		Application.Quit ();
	}
}
