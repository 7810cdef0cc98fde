// Stand-in for DOTween (DG.Tweening, not the real library): linear tweens stepped by a hidden runner.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening {
    public enum LoopType { Restart, Yoyo }

    public class Tweener {
        internal static List<Tweener> Live;
        Action<float> apply; // sets the value at a progress from 0 to 1
        float duration, time;
        int loops = 1;
        LoopType loopType;
        Action onComplete;

        internal Tweener(float duration, Action<float> apply) {
            this.duration = duration;
            this.apply = apply;
            if(Live == null) {
                Live = new List<Tweener>();
                new GameObject("[DOTween]").AddComponent<TweenRunner>();
            }
            Live.Add(this);
        }

        public Tweener SetLoops(int loops, LoopType loopType) {
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }

        public Tweener OnComplete(Action action) {
            onComplete = action;
            return this;
        }

        public void Kill() {
            Live.Remove(this);
        }

        internal void Step() {
            time += Time.deltaTime;
            float n = time / duration;
            bool end = loops >= 0 && n >= loops;
            int i = end ? loops - 1 : (int)n;
            float p = end ? 1 : n - i;
            // Progress is applied unchanged, with no easing. DOTween applies its default OutQuad
            // ease at this point.
            apply(loopType == LoopType.Yoyo && i % 2 == 1 ? 1 - p : p);
            if(end) {
                Kill();
                onComplete?.Invoke();
            }
        }
    }

    class TweenRunner : MonoBehaviour {
        void Update() {
            foreach(var t in Tweener.Live.ToArray()) if(Tweener.Live.Contains(t)) t.Step();
        }
    }

    public static class ShortcutExtensions {
        public static Tweener DOMoveZ(this Transform target, float endValue, float duration) {
            float from = target.position.z;
            return new Tweener(duration, p => {
                var v = target.position;
                v.z = from + (endValue - from) * p;
                target.position = v;
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration) {
            var from = target.localScale;
            return new Tweener(duration, p => target.localScale = Vector3.Lerp(from, Vector3.one * endValue, p));
        }
    }
}
