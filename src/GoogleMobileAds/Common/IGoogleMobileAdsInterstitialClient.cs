namespace GoogleMobileAds.Common
{
/// The client interface responsible for interstitial ad management.
internal interface IGoogleMobileAdsInterstitialClient
{
    /// <summary>
    /// Create first, then LoadAd; check IsLoaded before calling ShowInterstitial.
    /// </summary>
    void CreateInterstitialAd(string adUnitId);
    void LoadAd(GoogleMobileAds.Api.AdRequest request);
    bool IsLoaded();
    void ShowInterstitial();
    void DestroyInterstitial();
}
}
