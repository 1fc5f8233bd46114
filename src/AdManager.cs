/*
 * Shows the banner held by the object named AdMobBannerAd in the endless, level and race scenes,
 * and hides it in every other scene, once as this component wakes.
 */
using UnityEngine;

public class AdManager : MonoBehaviour {

	private GameObject AdMobBannerAd;


	// Use this for initialization
	void Awake () {
		AdMobBannerAd = GameObject.Find("AdMobBannerAd");
		// A scene without that object leaves the banner untouched.
		if (AdMobBannerAd != null)
		{
			if (Application.loadedLevelName == "endlessscene" || Application.loadedLevelName == "levelscene" || Application.loadedLevelName == "racescene")
			{
				AdMobBannerAd.GetComponent<GoogleMobileAdsDemoScript>().ShowBanner();
			}
			else
			{
				AdMobBannerAd.GetComponent<GoogleMobileAdsDemoScript>().HideBanner();
			}
		}
	}

	
	void Start()
	{
	
	}

	void Update()
	{
	}
}
