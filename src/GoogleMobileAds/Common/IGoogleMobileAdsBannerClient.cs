using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
/// The client interface responsible for banner ad management.
internal interface IGoogleMobileAdsBannerClient
{
    /// <summary>
    /// The view must be created before LoadAd, ShowBannerView or HideBannerView can act on it.
    /// </summary>
    void CreateBannerView(
        string adUnitId, AdSize adSize, AdPosition position);

    void LoadAd(AdRequest request);

    void ShowBannerView();

    void HideBannerView();

    void DestroyBannerView();
}
}
