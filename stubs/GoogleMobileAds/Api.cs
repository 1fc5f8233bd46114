// Replacement for the mobile-ads plugin's API, not the plugin: the calls that
// GoogleMobileAdsDemoScript makes. BannerView and InterstitialAd work through the plugin's client
// interfaces in src/GoogleMobileAds and raise their events from IAdListener's calls.
using System;
using System.Collections.Generic;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class AdRequest
	{
		public const string TestDeviceSimulator = "SIMULATOR";

		public readonly List<string> testDevices = new List<string>();
		public readonly List<string> keywords = new List<string>();
		public readonly Dictionary<string, string> extras = new Dictionary<string, string>();
		public Gender gender;
		public DateTime? birthday;
		public bool? childDirected;

		public class Builder
		{
			readonly AdRequest request = new AdRequest();

			public Builder AddTestDevice(string deviceId) { request.testDevices.Add(deviceId); return this; }
			public Builder AddKeyword(string keyword) { request.keywords.Add(keyword); return this; }
			public Builder SetGender(Gender gender) { request.gender = gender; return this; }
			public Builder SetBirthday(DateTime birthday) { request.birthday = birthday; return this; }
			public Builder TagForChildDirectedTreatment(bool childDirected) { request.childDirected = childDirected; return this; }
			public Builder AddExtra(string key, string value) { request.extras[key] = value; return this; }
			public AdRequest Build() { return request; }
		}
	}

	/// <summary>The events of an ad, raised from the client's IAdListener calls.</summary>
	public abstract class AdEvents : IAdListener
	{
		public event EventHandler<EventArgs> AdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		public event EventHandler<EventArgs> AdOpened;
		public event EventHandler<EventArgs> AdClosing;
		public event EventHandler<EventArgs> AdClosed;
		public event EventHandler<EventArgs> AdLeftApplication;

		void IAdListener.FireAdLoaded() { if (AdLoaded != null) AdLoaded(this, EventArgs.Empty); }
		void IAdListener.FireAdFailedToLoad(string message) { if (AdFailedToLoad != null) AdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = message }); }
		void IAdListener.FireAdOpened() { if (AdOpened != null) AdOpened(this, EventArgs.Empty); }
		void IAdListener.FireAdClosing() { if (AdClosing != null) AdClosing(this, EventArgs.Empty); }
		void IAdListener.FireAdClosed() { if (AdClosed != null) AdClosed(this, EventArgs.Empty); }
		void IAdListener.FireAdLeftApplication() { if (AdLeftApplication != null) AdLeftApplication(this, EventArgs.Empty); }
	}

	public class BannerView : AdEvents
	{
		readonly IGoogleMobileAdsBannerClient client;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			client = new StandInAdClient(this);
			client.CreateBannerView(adUnitId, adSize, position);
		}

		public void LoadAd(AdRequest request) { client.LoadAd(request); }
		public void Show() { client.ShowBannerView(); }
		public void Hide() { client.HideBannerView(); }
	}

	public class InterstitialAd : AdEvents
	{
		readonly IGoogleMobileAdsInterstitialClient client;

		public InterstitialAd(string adUnitId)
		{
			client = new StandInAdClient(this);
			client.CreateInterstitialAd(adUnitId);
		}

		public void LoadAd(AdRequest request) { client.LoadAd(request); }
		public bool IsLoaded() { return client.IsLoaded(); }
		public void Show() { client.ShowInterstitial(); }
	}
}
