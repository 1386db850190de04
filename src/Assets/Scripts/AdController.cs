/*
 * Shows an interstitial from the chosen provider: AdMob through AdMobeController, otherwise Unity
 * Ads, but only when Unity Ads reports it is ready.
 */
using UnityEngine.Advertisements;

public static class AdController
{
	public enum ADProvider
	{
		AdMob,
		UnityAD
	}

	public static void ShowInterstitial(bool adMob)
	{
		ShowInterstitial(adMob ? ADProvider.AdMob : ADProvider.UnityAD);
	}

	public static void ShowInterstitial(ADProvider provider)
	{
		if (provider == ADProvider.AdMob)
		{
			AdMobeController.ShowInterstitial();
		}
		else if (Advertisement.IsReady())
		{
			Advertisement.Show();
		}
	}
}
