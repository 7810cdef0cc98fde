/*
 * Holds the SDK's video, exit and interstitial ad objects in static fields shared by the whole
 * game. Init takes the host GameObject and creates each ad with its id. It registers the
 * GameObject with each ad, starts loading, and attaches callbacks that mostly write to the Unity
 * log. The exit ad's exit callback disposes all three ads and quits the application.
 */
using UnityEngine;
using DAP;

namespace UnityEngine.BaiduAds
{
    public class BaiduAds
    {
        public static VideoAd videoAd;
        public static InterstitialAd interstitialAd;
        public static ExitAd exitAd;
        public static bool exitAdInit;

        private static int VIDEO_PID	= 0;
        private static int EXIT_PID	= 0;
        private static int NOTIFICATION_PID	= 0;
        private static int INTERSTITIAL_PID	= 0;

        public static void Init(GameObject go)
        {
            videoAd = new VideoAd(VIDEO_PID);
            videoAd.RigisterGameObject(go);
            videoAd.LoadAd();

            Debug.Log("VideoAd playable : " + videoAd.IsAdPlayable());


            // Video callbacks are attached after LoadAd, and the end-of-video handler is left to
            // BaiduAdManager.ShowRewardedVideo, which sets it on each request.
            videoAd.VideoAdError = (int errorCode) =>
            {
                Debug.Log("VideoAd errorCode : " + errorCode);
            };
            videoAd.VideoAdPlayable = () =>
            {
                Debug.Log("VideoAdPlayable");
            };
            videoAd.VideoAdStart = () =>
            {
                Debug.Log("VideoAdStart");
            };

            exitAd = new ExitAd(EXIT_PID);
            // exitAdInit is set as soon as the exit ad object exists, before its callbacks are
            // attached.
            exitAdInit = true;
            exitAd.ExitAdError = (int errorCode) =>
            {
                Debug.Log("ExitAdError : " + errorCode);
            };
            exitAd.ExitAdReceived = () => 
            {
                Debug.Log("ExitAdReceived");
            };
            exitAd.ExitAdCanceled = () =>
            {
                Debug.Log("ExitAdCanceled");
            };
            exitAd.ExitAdClicked = () =>
            {
                Debug.Log("ExitAdClicked");
            };
            exitAd.ExitAdDismissed = () =>
            {
                Debug.Log("ExitAdDismissed");
            };

            // Disposes each ad that was created, skipping any still null, and then ends the
            // application.
            exitAd.ExitAdExit = () =>
            {
                Debug.Log("ExitAdExit");

                if (interstitialAd != null)
                {
                    interstitialAd.Dispose();
                }
                if (videoAd != null)
                {
                    videoAd.Dispose();
                }
                if (exitAd != null)
                {
                    exitAd.Dispose();
                }

                Application.Quit();
            };
            exitAd.ExitAdPresent = () =>
            {
                Debug.Log("ExitAdPresent");
            };

            // The exit ad is registered, loaded and filled here, and BaiduAdManager.ShowExitAd
            // repeats Show, Load and Fill on each Escape press.
            exitAd.RigisterGameObject(go);
            exitAd.Load();
            exitAd.Fill();
        
            // The interstitial follows the same pattern as the exit ad, and
            // BaiduAdManager.ShowInterstital loads the next one straight after each show.
            interstitialAd = new InterstitialAd(INTERSTITIAL_PID);
            interstitialAd.InterstitialAdReceive = () =>
            {
                Debug.Log("InterstitialAdReceive");
            };
            interstitialAd.InterstitialAdPresent = () =>
            {
                Debug.Log("InterstitialAdPresent");
            };
            interstitialAd.InterstitialAdClicked = () =>
            {
                Debug.Log("InterstitialAdClicked");
            };
            interstitialAd.InterstitialAdDismissed = () =>
            {
                Debug.Log("InterstitialAdDismissed");
            };
            interstitialAd.InterstitialAdError = (int errorCode) =>
            {
                Debug.Log("InterstitialAdError : " + errorCode);
            };
            interstitialAd.RigisterGameObject(go);
            interstitialAd.LoadAd();
            interstitialAd.FillAd();
        }
    }
}
