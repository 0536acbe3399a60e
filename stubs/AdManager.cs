// Stand-in for the ad service (banner, interstitial, rewarded video; not rebuilt): it prints that an ad ran
// and calls back when the ad closes.
using System;
using UnityEngine;

public class AdManager : MonoBehaviour
{
    private static AdManager instance;

    public static AdManager Instance
    {
        get
        {
            if (!instance)
            {
                instance = FindObjectOfType<AdManager>();
            }
            return instance;
        }
    }

    public bool RemoveAds
    {
        get { return PlayerPrefs.GetInt("Remove Ads") == 1; }
        set
        {
            PlayerPrefs.SetInt("Remove Ads", value ? 1 : 0);
            if (value)
            {
                ShowBanner(false);
            }
        }
    }

    public bool InterstitialAvailable { get { return !RemoveAds; } }
    public bool RewardedAvailable { get { return true; } }

    void Start()
    {
        if (!RemoveAds)
        {
            ShowBanner(true);
        }
    }

    void ShowBanner(bool shown)
    {
        print(shown ? "Ad: banner shown" : "Ad: banner removed");
        GameManager.Instance.UpdateAdEffectedUI(shown);
    }

    public void ShowInterstitial(Action onClosed)
    {
        print("Ad: interstitial shown");
        onClosed();
    }

    public void ShowRewardedVideoAd(Action onFinished)
    {
        print("Ad: rewarded video watched");
        onFinished();
    }
}
