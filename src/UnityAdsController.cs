using UnityEngine;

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
        // timer is never reset, so once past wait (60 s) ShowAd runs every frame.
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
    }
}
