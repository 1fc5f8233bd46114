// Ad service stand-in, not the ad service: a plain client that fetches and shows nothing. It keeps
// whether its ad was created, loaded and is shown, for hosts and tests.
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
	public class StandInAdClient : IGoogleMobileAdsBannerClient, IGoogleMobileAdsInterstitialClient
	{
		/// <summary>The client of the last banner created.</summary>
		public static StandInAdClient lastBanner;

		readonly IAdListener listener;

		public bool created;
		public bool loaded;
		public bool shown;

		internal StandInAdClient(IAdListener listener) { this.listener = listener; }

		public void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			created = true;
			lastBanner = this;
		}

		public void CreateInterstitialAd(string adUnitId) { created = true; }

		public void LoadAd(AdRequest request)
		{
			if (!created) return;
			loaded = true;
			listener.FireAdLoaded();
		}

		public bool IsLoaded() { return loaded; }

		public void ShowBannerView() { shown = created; }

		public void HideBannerView() { shown = false; }

		public void ShowInterstitial()
		{
			if (!loaded) return;
			shown = true;
			listener.FireAdOpened();
		}

		public void DestroyBannerView() { created = loaded = shown = false; }

		public void DestroyInterstitial() { created = loaded = shown = false; }
	}
}
