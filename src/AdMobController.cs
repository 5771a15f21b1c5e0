using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;
public class AdMobController : MonoBehaviour {
    private BannerView topBanner;
    private BannerView bottomBanner;

	// Use this for initialization
	void Start () {
        this.RequestBanner();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnDestroy () {
        topBanner.Destroy();
        bottomBanner.Destroy();
    }

    private void RequestBanner()
    {
        string adUnitId = "YOUR_TOP_BANNER_AD_UNIT_ID";
        string AD_TEST_DEVICE = "YOUR_TEST_DEVICE_ID";
        // The top banner uses the fixed IAB size and the bottom one uses SmartBanner, so only the
        // bottom banner adapts to screen width.
        BannerView banner = new BannerView(adUnitId, AdSize.IABBanner , AdPosition.Top);
        // Both the simulator and the listed device get test ads instead of live ones.
        AdRequest request = new AdRequest.Builder()
                .AddTestDevice(AdRequest.TestDeviceSimulator)
                .AddTestDevice(AD_TEST_DEVICE)
                .Build();
        banner.LoadAd(request);
        topBanner = banner;

        // The same local variables are reused for the second banner; both banners are kept so that
        // OnDestroy destroys them.
        adUnitId = "YOUR_BOTTOM_BANNER_AD_UNIT_ID";

        banner = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
        request = new AdRequest.Builder()
                .AddTestDevice(AdRequest.TestDeviceSimulator)
                .AddTestDevice(AD_TEST_DEVICE)
                .Build();
        banner.LoadAd(request);
        bottomBanner = banner;
    }

}
