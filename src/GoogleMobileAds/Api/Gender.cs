/*
 * Holds the Gender enum, whose first value, Unknown, is its default.
 */
namespace GoogleMobileAds.Api
{
/// Gender.
public enum Gender
{
    Unknown,
    Male,
    Female
}
}
