using UnityEngine;
using System;
using GoogleMobileAds.Api;

public class GoogleMobileAdsDemoScript : MonoBehaviour
{

	private BannerView bannerView;
	private InterstitialAd interstitial;

	private static GoogleMobileAdsDemoScript adinstance = null;
	public static GoogleMobileAdsDemoScript adInstance {
		get {
			return adinstance;
		}
	}

	void Awake ()
	{
		if (adinstance != null && adinstance != this) {
			Destroy (gameObject);
			return;
		}
		adinstance = this;
		DontDestroyOnLoad (gameObject);
	}

	
	//////// BANNER //////// 
	void Start ()
	{
	}
	
	public void ShowBanner ()
	{
		if (bannerView == null) {
			print("MAKE A BANNER");
			RequestBanner ();
		}
		if (bannerView != null) {
			bannerView.Show ();
			print("SHOW A BANNER");
		}
	}

	public void HideBanner ()
	{
		if (bannerView != null) {
			bannerView.Hide ();
			print("HIDE A BANNER");
		}
	}


    private void RequestBanner()
    {
        #if UNITY_EDITOR
        string adUnitId = "unused";
		#elif UNITY_ANDROID
		string adUnitId = "INSERT_ANDROID_BANNER_AD_UNIT_ID_HERE";
		#elif UNITY_IPHONE
		string adUnitId = "INSERT_IOS_BANNER_AD_UNIT_ID_HERE";
		#else
		string adUnitId = "unexpected_platform";
		#endif
		
		// Create a smart banner at the bottom of the screen.
		bannerView = new BannerView (adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
		
		// Called when an ad request has successfully loaded.
		bannerView.AdLoaded += HandleAdLoaded;
		// Called when an ad request failed to load.
		bannerView.AdFailedToLoad += HandleAdFailedToLoad;
		// Called when an ad is clicked.
		bannerView.AdOpened += HandleAdOpened;

		// Called when the banner begins to close.
		bannerView.AdClosing += HandleAdClosing;

		// Called when the user is returned to the app after an ad click.
		bannerView.AdClosed += HandleAdClosed;

		// Called when the ad click caused the user to leave the application.
		bannerView.AdLeftApplication += HandleAdLeftApplication;

		// Request a banner ad.
		bannerView.LoadAd (createAdRequest ());
    }

	///////// INTERSTITIAL ////////////
	private void RequestInterstitial ()
	{
        #if UNITY_EDITOR
        string adUnitId = "unused";
		#elif UNITY_ANDROID
		string adUnitId = "INSERT_ANDROID_INTERSTITIAL_AD_UNIT_ID_HERE";
		#elif UNITY_IPHONE
		string adUnitId = "INSERT_IOS_INTERSTITIAL_AD_UNIT_ID_HERE";
		#else
		string adUnitId = "unexpected_platform";
		#endif
		
		// Initialize an InterstitialAd.
		this.interstitial = new InterstitialAd (adUnitId);
		
		// Called when an ad request has successfully loaded.
		interstitial.AdLoaded += HandleInterstitialLoaded;

		// Called when an ad request failed to load.
		interstitial.AdFailedToLoad += HandleInterstitialFailedToLoad;

		// Called when an ad is clicked.
		interstitial.AdOpened += HandleInterstitialOpened;

		// Called when the ad is closing.
		interstitial.AdClosing += HandleInterstitialClosing;

		// Called when the ad is closed.
		interstitial.AdClosed += HandleInterstitialClosed;

		// Called when the ad click caused the user to leave the application.
		interstitial.AdLeftApplication += HandleInterstitialLeftApplication;
		
		// Request an interstitial ad.
		interstitial.LoadAd (createAdRequest ());
	}

	// Returns an ad request with custom ad targeting.
	private AdRequest createAdRequest ()
	{
		return new AdRequest.Builder()
			.AddTestDevice(AdRequest.TestDeviceSimulator)
			.AddTestDevice("0123456789ABCDEF0123456789ABCDEF")
			.AddKeyword("game")
			.SetGender(Gender.Male)
			.SetBirthday(new DateTime(1985, 1, 1))
			.TagForChildDirectedTreatment(false)
			.AddExtra("color_bg", "9B30FF")
			.Build();
	}

	private void ShowInterstitial ()
	{
		if (interstitial.IsLoaded()) {
			interstitial.Show();
		}
		else {
			print("Interstitial is not ready yet.");
		}
	}





	
	#region BANNER CALLBACK HANDLERS
	
	public void HandleAdLoaded (object sender, EventArgs args)
	{
		print("HandleAdLoaded event received.");
	}
	
	public void HandleAdFailedToLoad (object sender, AdFailedToLoadEventArgs args)
	{
		print("HandleFailedToReceiveAd event received with message: " + args.Message);
	}
	
	public void HandleAdOpened (object sender, EventArgs args)
	{
		print("HandleAdOpened event received");
	}
	
	void HandleAdClosing (object sender, EventArgs args)
	{
		print("HandleAdClosing event received");
	}
	
	public void HandleAdClosed (object sender, EventArgs args)
	{
		print("HandleAdClosed event received");
	}
	
	public void HandleAdLeftApplication (object sender, EventArgs args)
	{
		print("HandleAdLeftApplication event received");
	}
	
	#endregion
	
	
	#region INTERSTITIAL CALLBACK HANDLERS
	
	public void HandleInterstitialLoaded (object sender, EventArgs args)
	{
		print("HandleInterstitialLoaded event received.");
	}
	
	public void HandleInterstitialFailedToLoad (object sender, AdFailedToLoadEventArgs args)
	{
		print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
	}
	
	public void HandleInterstitialOpened (object sender, EventArgs args)
	{
		print("HandleInterstitialOpened event received");
	}
	
	void HandleInterstitialClosing (object sender, EventArgs args)
	{
		print("HandleInterstitialClosing event received");
	}
	
	public void HandleInterstitialClosed (object sender, EventArgs args)
	{
		print("HandleInterstitialClosed event received");
	}
	
	public void HandleInterstitialLeftApplication (object sender, EventArgs args)
	{
		print("HandleInterstitialLeftApplication event received");
	}
	
	#endregion
}
