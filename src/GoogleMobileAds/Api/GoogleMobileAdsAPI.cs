using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
/// The position of a banner ad.
public enum AdPosition
{
    /// <summary>
    /// Top or bottom edge of the screen where the banner is placed.
    /// </summary>
    Top,
    Bottom
}
}

namespace GoogleMobileAds.Common
{
/// The listener interface for receiving ad events.
internal interface IAdListener
{
    void FireAdLoaded();
    void FireAdFailedToLoad(string message);
    void FireAdOpened();
    void FireAdClosing();
    void FireAdClosed();
    void FireAdLeftApplication();
}
}
