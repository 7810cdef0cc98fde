// Stand-in for the Baidu DAP ad SDK (not the real library): ads are ready at once and "play" instantly, nothing is shown.
using System;
using UnityEngine;

namespace DAP {
    public abstract class Ad {
        protected bool ready;
        private bool disposed;

        public void RigisterGameObject(GameObject go) { }

        public void Dispose() { disposed = true; ready = false; }

        // Readies one ad and raises the received/playable callback.
        protected void Load(Action received) {
            if (disposed) return;
            ready = true;
            received?.Invoke();
        }

        // Uses the ready ad up (start then end callback), or reports error code 1 when none is ready.
        protected void Use(Action start, Action end, Action<int> error) {
            if (disposed) return;
            if (!ready) { error?.Invoke(1); return; }
            ready = false;
            start?.Invoke();
            end();
        }
    }

    public class VideoAd : Ad {
        public Action VideoAdPlayable, VideoAdStart;
        public Action<int> VideoAdError;
        public Action<bool, bool> VideoAdEnd;

        public VideoAd(int pid) { }

        public bool isAdPlayable => ready;
        public bool IsAdPlayable() { return ready; }
        public void LoadAd() { Load(VideoAdPlayable); }
        // Always watched to the end, call to action not clicked.
        public void PlayAdVideo() { Use(VideoAdStart, () => VideoAdEnd?.Invoke(true, false), VideoAdError); }
    }

    public class InterstitialAd : Ad {
        public Action InterstitialAdReceive, InterstitialAdPresent, InterstitialAdClicked, InterstitialAdDismissed;
        public Action<int> InterstitialAdError;

        public InterstitialAd(int pid) { }

        public void LoadAd() { Load(InterstitialAdReceive); }
        // Only keeps the loaded ad ready.
        public void FillAd() { }
        public void ShowAd() { Use(InterstitialAdPresent, () => InterstitialAdDismissed?.Invoke(), InterstitialAdError); }
    }

    public class ExitAd : Ad {
        public Action ExitAdReceived, ExitAdPresent, ExitAdCanceled, ExitAdClicked, ExitAdDismissed, ExitAdExit;
        public Action<int> ExitAdError;

        public ExitAd(int pid) { }

        public void Load() { Load(ExitAdReceived); }
        // Only keeps the loaded ad ready.
        public void Fill() { }
        // The player always confirms leaving.
        public void Show() { Use(ExitAdPresent, () => ExitAdExit?.Invoke(), ExitAdError); }
    }
}
