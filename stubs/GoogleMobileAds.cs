// Stand-in for the Google Mobile Ads (AdMob) API: a load answers at the next frame, failed for an empty ad unit id.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdSize { public static readonly AdSize SmartBanner = new AdSize(); }

	public class AdRequest
	{
		public class Builder { public AdRequest Build() { return new AdRequest(); } }
	}

	public class AdFailedToLoadEventArgs : EventArgs { public string Message { get; set; } }

	public class BannerView
	{
		private string adUnitId;
		private AdPosition position;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			this.adUnitId = adUnitId;
			this.position = position;
		}

		public void LoadAd(AdRequest request)
		{
			// The request is ignored and the answer comes from a scheduled callback, while the
			// real SDK sends a network request and answers when it returns.
			Engine.Schedule(0, () => {
				if (!string.IsNullOrEmpty(adUnitId))
					Debug.Log("AdMob banner shown at " + position);
				else if (AdFailedToLoad != null)
					AdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "no ad unit id" });
			});
		}
	}

	public class InterstitialAd
	{
		private string adUnitId;
		private bool loaded;
		public event EventHandler<EventArgs> AdLoaded;

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			Engine.Schedule(0, () => {
				if (string.IsNullOrEmpty(adUnitId))
					return;
				loaded = true;
				if (AdLoaded != null)
					AdLoaded(this, EventArgs.Empty);
			});
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void Show()
		{
			Debug.Log("AdMob interstitial shown");
			loaded = false;
		}
	}
}
