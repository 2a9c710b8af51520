// Stand-in for DOTween (DG.Tweening): DOTween.To and Transform.DOScale. Tweens advance by Time.deltaTime in a hidden
// persistent behaviour ("[DOTween]"), ease out (quadratic), land exactly on the end value, then call onComplete.
// A tween whose getter or setter throws (e.g. its target was destroyed) is dropped silently.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public class Tweener
    {
        public TweenCallback onComplete;
        internal float duration, elapsed;
        internal Func<Action<float>> begin;
        internal Action<float> apply;
    }

    public static class DOTween
    {
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Runner.Add(new Tweener { duration = duration, begin = () => { float s = getter(); return t => setter(s + (endValue - s) * t); } });
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            Runner.Add(new Tweener { duration = duration, begin = () =>
            {
                Vector3 s = target.localScale;
                return t => { if (target == null) throw new NullReferenceException(); target.localScale = s + (endValue - s) * t; };
            } });
    }

    class Runner : MonoBehaviour
    {
        static Runner instance;
        readonly List<Tweener> tweens = new List<Tweener>();

        internal static Tweener Add(Tweener t)
        {
            if (instance == null)
            {
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<Runner>();
            }
            instance.tweens.Add(t);
            return t;
        }

        void Update()
        {
            foreach (var t in tweens.ToArray())
            {
                t.elapsed += Time.deltaTime;
                float p = t.duration <= 0 || t.elapsed >= t.duration ? 1 : t.elapsed / t.duration;
                try
                {
                    t.apply ??= t.begin();
                    t.apply(p < 1 ? 1 - (1 - p) * (1 - p) : 1);
                }
                catch (Exception) { tweens.Remove(t); continue; }
                if (p < 1) continue;
                tweens.Remove(t);
                t.onComplete?.Invoke();
            }
        }
    }
}
