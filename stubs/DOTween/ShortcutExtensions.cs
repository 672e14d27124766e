// Stands in for DOTween's shortcut and settings extensions (ShortcutExtensions, DOTweenModuleUI,
// TweenSettingsExtensions, TweenExtensions): the DO* tweens on Transform and Image and the calls that
// set up and control a tween.
using System;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>A tween from the value get() has when it starts to fnEnd(start, relative).</summary>
        static Tweener To3(object target, float duration, Func<Vector3> get, Action<Vector3> set, Func<Vector3, bool, Vector3> fnEnd) =>
            new ActionTweener(target, duration, t =>
            {
                Vector3 from = get();
                Vector3 to = fnEnd(from, t.bRelative);
                return (e, _) => set(from + (to - from) * e);
            });

        /// <summary>
        /// SetRelative has no effect on this tween, nor on DOLocalMove, DOLocalMoveX, DOScale and
        /// DOScaleX below: each ends at the given value. DOTween instead ends a relative tween at
        /// its start value plus the end value.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
            To3(target, duration, () => target.position, v => target.position = v, (f, r) => endValue);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration) =>
            To3(target, duration, () => target.localPosition, v => target.localPosition = v, (f, r) => endValue);

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration) =>
            To3(target, duration, () => target.localPosition,
                v => target.localPosition = new Vector3(v.x, target.localPosition.y, target.localPosition.z),
                (f, r) => new Vector3(endValue, f.y, f.z));

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration) =>
            To3(target, duration, () => target.localPosition,
                v => target.localPosition = new Vector3(target.localPosition.x, v.y, target.localPosition.z),
                (f, r) => new Vector3(f.x, r ? f.y + endValue : endValue, f.z));

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            To3(target, duration, () => target.localScale, v => target.localScale = v, (f, r) => endValue);

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScaleX(this Transform target, float endValue, float duration) =>
            To3(target, duration, () => target.localScale,
                v => target.localScale = new Vector3(v.x, target.localScale.y, target.localScale.z),
                (f, r) => new Vector3(endValue, f.y, f.z));

        /// <summary>Turns the Euler angles; Fast takes the shorter way round each axis unless relative.</summary>
        static Tweener Rotate(Transform target, Vector3 endValue, float duration, bool bLocal)
        {
            Func<float, float> fnShort = d => { d %= 360; return d > 180 ? d - 360 : d < -180 ? d + 360 : d; };
            return To3(target, duration,
                () => bLocal ? target.localEulerAngles : target.eulerAngles,
                v => { if (bLocal) target.localEulerAngles = v; else target.eulerAngles = v; },
                (f, r) => r ? f + endValue : f + new Vector3(fnShort(endValue.x - f.x), fnShort(endValue.y - f.y), fnShort(endValue.z - f.z)));
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration) =>
            Rotate(target, endValue, duration, false);

        /// <summary>
        /// The mode argument is ignored, so FastBeyond360 still takes the shorter way round.
        /// DOTween instead turns the full amount given.
        /// </summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(target, endValue, duration, true);

        /// <summary>Moves to endValue while hopping numJumps times jumpPower high (the hops follow time, not the ease).</summary>
        public static Tweener DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false) =>
            new ActionTweener(target, duration, t =>
            {
                // The snapping argument is ignored here and the position is never rounded, unlike
                // DOTween, which rounds to whole numbers when it is true.
                Vector3 from = target.localPosition;
                Vector3 to = t.bRelative ? from + endValue : endValue;
                int nJumps = Math.Max(numJumps, 1);
                return (e, fLoopTime) =>
                {
                    float fHop = duration > 0 && fLoopTime < duration ? fLoopTime / duration * nJumps % 1 : 0;
                    target.localPosition = from + (to - from) * e + new Vector3(0, jumpPower * 4 * fHop * (1 - fHop), 0);
                };
            });

        /// <summary>Moves along straight lines from the current position through the waypoints; reaching path[i]
        /// calls OnWaypointChange(i). PathLength is known from the start (or ForceInit) on.</summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode) =>
            new ActionTweener(target, duration, t =>
            {
                var arrPt = new Vector3[path.Length + 1];
                arrPt[0] = target.position;
                path.CopyTo(arrPt, 1);
                var arrDist = new float[arrPt.Length];
                for (int i = 1; i < arrPt.Length; i++)
                {
                    Vector3 d = arrPt[i] - arrPt[i - 1];
                    arrDist[i] = arrDist[i - 1] + MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
                }
                float fLength = arrDist[arrDist.Length - 1];
                t.fPathLength = fLength;
                int nWaypoint = -1;
                return (e, _) =>
                {
                    float fDist = Math.Clamp(e, 0, 1) * fLength;
                    int nSeg = 1;
                    while (nSeg < arrPt.Length - 1 && arrDist[nSeg] < fDist)
                        nSeg++;
                    if (arrPt.Length > 1)
                    {
                        float fSeg = arrDist[nSeg] - arrDist[nSeg - 1];
                        float k = fSeg > 0 ? (fDist - arrDist[nSeg - 1]) / fSeg : 1;
                        target.position = arrPt[nSeg - 1] + (arrPt[nSeg] - arrPt[nSeg - 1]) * k;
                    }
                    int nReached = -1;
                    while (nReached + 1 < path.Length && arrDist[nReached + 2] <= fDist)
                        nReached++;
                    if (nReached < nWaypoint)
                        nWaypoint = nReached;
                    while (nWaypoint < nReached)
                        t.onWaypointChange?.Invoke(++nWaypoint);
                };
            });

        public static int DOKill(this Component target) => DOTweenLoop.Kill(target);
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this Image target, float endValue, float duration) =>
            new ActionTweener(target, duration, t =>
            {
                float fFrom = target.color.a;
                return (e, _) =>
                {
                    Color c = target.color;
                    c.a = fFrom + (endValue - fFrom) * e;
                    target.color = c;
                };
            });
    }

    public static class TweenSettingsExtensions
    {
        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Insert(t, s.fDuration);
            return s;
        }

        public static Sequence Join(this Sequence s, Tween t)
        {
            s.Insert(t, s.LastInsert);
            return s;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnWaypointChange<T>(this T t, TweenCallback<int> action) where T : Tween
        {
            t.onWaypointChange = action;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.fDelay = delay;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        /// <summary>-1 loops for ever.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.nLoops = loops;
            return t;
        }

        public static T SetRelative<T>(this T t) where T : Tween => t.SetRelative(true);

        public static T SetRelative<T>(this T t, bool isRelative) where T : Tween
        {
            t.bRelative = isRelative;
            return t;
        }

        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            t.target = target;
            return t;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Takes the start values now (e.g. so PathLength is known) without moving the target.</summary>
        public static void ForceInit(this Tween t) => t.EnsureStarted();

        public static bool IsPlaying(this Tween t) => t.bActive && t.bPlaying && !t.bComplete;

        /// <summary>
        /// The complete argument is ignored, so the tween just stops where it is without calling
        /// OnComplete. DOTween instead jumps to the end and calls OnComplete when it is true.
        /// </summary>
        public static void Kill(this Tween t, bool complete = false) => t.bActive = false;

        /// <summary>The length of a path tween, -1 before it has started.</summary>
        public static float PathLength(this Tween t) => t.fPathLength;

        public static T Pause<T>(this T t) where T : Tween
        {
            t.bPlaying = false;
            return t;
        }

        public static void PlayForward(this Tween t)
        {
            if (t.bActive && !t.bComplete)
                t.bPlaying = true;
        }

        /// <summary>Puts the target back at the start values and plays again (a killed tween stays killed).</summary>
        public static void Restart(this Tween t)
        {
            if (!t.bActive)
                return;
            t.Rewind();
            t.bPlaying = true;
        }
    }
}
