using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsController : MonoBehaviour
{
    private float timer;
    private float wait;
    // Use this for initialization
    void Start()
    {
        timer = 0;
        wait = 60f;
    }

    // Update is called once per frame
    void Update()
    {
        // ShowAd resets timer, so one ad comes every wait (60 s).
        timer += Time.deltaTime;
        if (timer > wait)
        {
            ShowAd();
        }
    }

    void Awake()
    {
    }

    public void ShowAd()
    {
        timer = 0;
        Advertisement.Show();
    }
}
