/*
 * Loads a top smart banner and an interstitial at startup and keeps this object alive across scene
 * loads, reachable through the static ShowInterstitial. Showing either displays a ready
 * interstitial and at once requests the next one, or requests one and sets showIntafterLoad so
 * that the loaded handler shows it when it arrives.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdMobeController : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; the static ShowInterstitial does nothing while it is null.
	/// </summary>
	private static AdMobeController inst;

	[SerializeField]
	private string idBaner;
	[SerializeField]
	private string idInterstitial;

	
	private BannerView bannerView;
	
	private InterstitialAd interstitial;

	/// <summary>
	/// Set when a show is asked for before an ad is ready; read and cleared in
	/// HandleInterstitialAdLoaded.
	/// </summary>
	private bool showIntafterLoad;
	private bool isInterstitialLoading;

	void Awake ()
	{
		DontDestroyOnLoad(gameObject);
		inst = this;
	}

	void Start ()
	{
		RequestBanner();

		InitInterstitial();
	}
	
	private void RequestBanner()
	{
		bannerView = new BannerView(idBaner, AdSize.SmartBanner, AdPosition.Top);
		AdRequest request = new AdRequest.Builder().Build();
		// This handler is subscribed to the banner's failure event only; the interstitial has no
		// failure handler.
		bannerView.AdFailedToLoad += HandleAdFailedToLoad;
		bannerView.LoadAd (request);
	}
	
	private void InitInterstitial()
	{
		interstitial = new InterstitialAd(idInterstitial);
		// The handler is subscribed once here, so every later LoadInterstitial call on the same
		// object reuses it.
		interstitial.AdLoaded += HandleInterstitialAdLoaded;
		
		LoadInterstitial();
	}
	
	
	private void LoadInterstitial()
	{
		AdRequest request = new AdRequest.Builder().Build();
		interstitial.LoadAd (request);

		isInterstitialLoading = true;
	}
	
	private void InterstitialShow()
	{
		if(interstitial.IsLoaded())
		{
			interstitial.Show();
			// Requests a fresh ad right after showing, so the next call can find one already
			// loaded.
			LoadInterstitial();
		}
		else
		{
			LoadInterstitial();
			showIntafterLoad = true;
		}
	}
	
	public void HandleAdFailedToLoad (object sender, AdFailedToLoadEventArgs args) {
		MonoBehaviour.print("Interstitial Failed to load: " + args.Message);
	}

	public void HandleInterstitialAdLoaded (object sender, System.EventArgs args) {
		isInterstitialLoading = false;
		// The ad has just loaded, so InterstitialShow takes its loaded branch and shows it.
		if(showIntafterLoad){
			InterstitialShow();
		}
		showIntafterLoad = false;
	}

	public static void ShowInterstitial()
	{
		if(inst!=null)
		{
			inst.InterstitialShow();
		}
	}
}
