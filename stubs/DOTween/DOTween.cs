// Stands in for DOTween's DOTween class (To, Sequence) and its update loop: a hidden DontDestroyOnLoad
// object "[DOTween]" whose Update plays every tween by Time.deltaTime.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static global::DG.Tweening.Sequence Sequence() => new global::DG.Tweening.Sequence();

        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration) =>
            new ActionTweener(null, duration, t => (e, _) => setter(startValue + (endValue - startValue) * e));

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration) =>
            new ActionTweener(null, duration, t =>
            {
                int nFrom = getter();
                return (e, _) => setter((int)Math.Round(nFrom + (endValue - nFrom) * (double)e));
            });

        public static TweenerCore<T1, T2, TPlugOptions> To<T1, T2, TPlugOptions>(ABSTweenPlugin<T1, T2, TPlugOptions> plugin, DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration)
            where TPlugOptions : struct =>
            new TweenerCore<T1, T2, TPlugOptions>(plugin, getter, setter, endValue, duration);
    }

    internal sealed class DOTweenLoop : MonoBehaviour
    {
        static DOTweenLoop ins;
        readonly List<Tween> listTween = new List<Tween>();

        static DOTweenLoop Ins
        {
            get
            {
                if (ins == null)
                {
                    var go = new GameObject("[DOTween]");
                    DontDestroyOnLoad(go);
                    ins = go.AddComponent<DOTweenLoop>();
                }
                return ins;
            }
        }

        public static void Add(Tween t) => Ins.listTween.Add(t);

        public static int Kill(object target)
        {
            int n = 0;
            foreach (var t in Ins.listTween.ToArray())
            {
                if (t.bActive && t.sequence == null && ReferenceEquals(t.target, target))
                {
                    t.Kill();
                    n++;
                }
            }
            return n;
        }

        public static void Restart(object target)
        {
            foreach (var t in Ins.listTween.ToArray())
                if (t.bActive && t.sequence == null && ReferenceEquals(t.target, target))
                    t.Restart();
        }

        void Update()
        {
            foreach (var t in listTween.ToArray())
            {
                if (!t.bActive || t.sequence != null)
                    continue;
                if (t.TargetGone)
                {
                    t.bActive = false;
                    continue;
                }
                if (!t.bPlaying || t.bComplete)
                    continue;
                try
                {
                    t.Goto(t.fTime + Time.deltaTime);
                }
                catch (Exception e)
                {
                    t.bActive = false;
                    Debug.LogException(e);
                }
            }
            listTween.RemoveAll(t => !t.bActive || t.sequence != null);
        }

        void OnDestroy()
        {
            if (ins == this)
                ins = null;
        }
    }
}
