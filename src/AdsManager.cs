using UnityEngine;
using UnityEngine.Advertisements;

/// <summary> the ad button and the interstitial after a game. </summary>
public class AdsManager : MonoBehaviour
{
    // shown only when an ad is ready
    public GameObject adBtn;

    static AdsManager _instance;

    public static AdsManager Instance
    {
        get
        {
            // FindObjectOfType runs only until an instance is found, then the result is cached.
            if (_instance == null)
            {
                _instance = FindObjectOfType<AdsManager>();
            }
            return _instance;
        }
    }

    public void RefereshAdBtn()
    {
        adBtn.SetActive(Advertisement.IsReady());
    }

    public void ShowInterstitial()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
    }
}
