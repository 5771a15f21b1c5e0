using UnityEngine;
using GoogleMobileAds.Api;

public class UnityAdmobController : MonoBehaviour {

    // Use this for initialization
    void Start () {
        RequestBanner();
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Requests one standard banner at the top. The view isn't kept, so nothing here hides or
    /// destroys it.
    /// </summary>
    private void RequestBanner() {
        string adUnitId = "YOUR_ADMOB_BANNER_UNIT_ID";
        BannerView bannerView;
        bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Top);

        AdRequest request = new AdRequest.Builder().Build();

        bannerView.LoadAd(request);
    }
}
