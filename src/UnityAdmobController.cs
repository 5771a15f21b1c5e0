using UnityEngine;
using GoogleMobileAds.Api;

public class UnityAdmobController : MonoBehaviour {
    private BannerView bannerView;

    // Use this for initialization
    void Start () {
        RequestBanner();
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnDestroy () {
        bannerView.Destroy();
    }

    /// <summary>
    /// Requests one standard banner at the top. The view is kept so that OnDestroy destroys it.
    /// </summary>
    private void RequestBanner() {
        string adUnitId = "YOUR_ADMOB_BANNER_UNIT_ID";
        bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Top);

        AdRequest request = new AdRequest.Builder().Build();

        bannerView.LoadAd(request);
    }
}
