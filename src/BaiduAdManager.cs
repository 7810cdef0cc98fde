/*
 * Wraps the Baidu ad SDK for the game. Awake registers this component as the shared Instance and
 * initialises the ads on its GameObject, and the public methods then show rewarded video,
 * interstitial and exit ads. Interstitials are skipped until a counter persisted in PlayerPrefs
 * passes three.
 */
using System;
using UnityEngine;
using DoozyUI;
using UnityEngine.BaiduAds;

public class BaiduAdManager : MonoBehaviour
{
    private static BaiduAdManager _instance;

    private int skipInterstitialCounter;
    public bool skipAd
    {
        get
        {
            // Each read increments the counter: starting at 0, the first three reads return true
            // and later reads return false.
            return ++skipInterstitialCounter < 4;
        }
    }

    private void Start()
    {
        skipInterstitialCounter = PlayerPrefs.GetInt("ADShowedCounter", 0);
    }

    private void Awake()
    {
        _instance = this;
        BaiduAds.Init(this.gameObject);
    }

    public static BaiduAdManager Instance
    {
        get
        {
            return _instance;
        }
    }

    void OnEnable()
    {
        _instance = this;
	}

	void OnDisable()
	{
	}

    public void ShowRewardedVideo(Action<bool> result)
    {
        // The handler is set before the playability check, so if no video is playable, nothing
        // plays and result is not called from here.
        BaiduAds.videoAd.VideoAdEnd = (isSuccessfulView, isCallToActionClicked) =>
        {
            result(isSuccessfulView);
        };
        if (BaiduAds.videoAd.IsAdPlayable()) {
            BaiduAds.videoAd.PlayAdVideo();
        }
    }
    
    public bool IsRewardVideoAvailable()
    {
        if (BaiduAds.videoAd != null)
        {
            return BaiduAds.videoAd.isAdPlayable;
        }
        return false;
    }

    public void ShowInterstital()
    {
        if (!skipAd)
        {
            DAP.InterstitialAd ad = BaiduAds.interstitialAd;
            ad.ShowAd();
            // Loads the next interstitial right after this one is shown.
            ad.LoadAd();
        }else
        {
           // This branch runs only while the counter is below 4, so the saved value is at most 3.
           PlayerPrefs.SetInt("ADShowedCounter", Mathf.Min(skipInterstitialCounter, 4));
        }
    }

    public void ShowExitAd()
    {
        BaiduAds.exitAd.Show();
        BaiduAds.exitAd.Load();
        BaiduAds.exitAd.Fill();
    }

    void Update( )
    {
        // GetKeyDown is true only in the frame Escape goes down, so one press shows the exit ad once.
        if(Input.GetKeyDown(KeyCode.Escape))
            ShowExitAd();
    }

}
