using UnityEngine;

/// <summary>
/// Ads through the game's Android plugin. Setting Ads asks for the banner on the next frame.
/// </summary>
public class BannerAds : MonoBehaviour {
	public static bool Ads;

	void Update () {
		if (Ads) {
			Ads = false;
			AndroidJavaObject plugin = new AndroidJavaObject("com.game.plugin.AndroidPlugin");
			plugin.Call("ShowBanner");
			plugin.Dispose();
		}
	}

	// The device reports back with OnAdsOpen and OnAdsClose to the gift screen's object.
	public static void ShowInterstitial () {
		GiftMainController gift = FindObjectOfType<GiftMainController>();
		AndroidJavaObject plugin = new AndroidJavaObject("com.game.plugin.AndroidPlugin");
		plugin.Call("ShowInterstitial", gift.gameObject.name, "OnAdsOpen", "OnAdsClose");
		plugin.Dispose();
	}
}
