// Stands in for DOTween's tween types (Tween, Tweener, Sequence, TweenerCore), its delegates and enums.
// A tween waits its delay, takes its start values on its first played frame, moves its target along the
// eased curve frame by frame (played by DOTweenLoop), loops, then calls OnComplete and is killed.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using DG.Tweening.Plugins.Core;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    public enum Ease { Linear, InQuad, OutQuad, InOutCirc, OutBack, OutElastic }
    public enum PathMode { Full3D }
    public enum PathType { Linear }
    public enum RotateMode { Fast, FastBeyond360 }

    public abstract class Tween
    {
        internal float fDelay;
        internal float fDuration;
        internal int nLoops = 1;
        internal Ease ease = Ease.OutQuad;
        internal bool bRelative;
        internal object target;
        internal TweenCallback onComplete;
        internal TweenCallback<int> onWaypointChange;
        internal float fPathLength = -1;
        internal Sequence sequence;

        internal bool bActive = true;
        internal bool bPlaying = true;
        internal bool bStarted;
        internal bool bComplete;
        /// <summary>Time played, delay included.</summary>
        internal float fTime;

        /// <summary>Takes the start values (called once, on the first played frame or by ForceInit).</summary>
        internal abstract void Startup();

        /// <summary>Puts the target where it is fLoopTime seconds into a loop.</summary>
        internal abstract void Render(float fLoopTime);

        /// <summary>True once the target is a destroyed Unity object.</summary>
        internal virtual bool TargetGone => target is UnityEngine.Object uo && uo == null;

        internal void EnsureStarted()
        {
            if (bStarted)
                return;
            bStarted = true;
            Startup();
        }

        /// <summary>Moves the tween to fTime seconds after it began to play (delay included).</summary>
        internal void Goto(float fTime)
        {
            this.fTime = fTime;
            if (bComplete || fTime < fDelay)
                return;
            EnsureStarted();
            float fPlayed = fTime - fDelay;
            if (nLoops >= 0 && fPlayed >= fDuration * Math.Max(nLoops, 1) - 1e-5f)
                Complete();
            else
                Render(fDuration > 0 ? fPlayed % fDuration : 0);
        }

        internal void Complete()
        {
            EnsureStarted();
            Render(fDuration);
            bComplete = true;
            bPlaying = false;
            onComplete?.Invoke();
            if (sequence == null)
                bActive = false;
        }

        internal void Rewind()
        {
            if (bStarted)
                Render(0);
            fTime = 0;
            bComplete = false;
        }
    }

    public abstract class Tweener : Tween
    {
        internal abstract void Apply(float fEased, float fLoopTime);

        internal override void Render(float fLoopTime) =>
            Apply(fDuration > 0 ? EaseManager.Evaluate(ease, fLoopTime / fDuration) : 1, fLoopTime);
    }

    /// <summary>The tweener of the shortcuts: fnStartup takes the start values and hands back what applies a point of the curve.</summary>
    internal sealed class ActionTweener : Tweener
    {
        readonly Func<ActionTweener, Action<float, float>> fnStartup;
        Action<float, float> apply;

        public ActionTweener(object target, float fDuration, Func<ActionTweener, Action<float, float>> fnStartup)
        {
            this.target = target;
            this.fDuration = fDuration;
            this.fnStartup = fnStartup;
            DOTweenLoop.Add(this);
        }

        internal override void Startup() => apply = fnStartup(this);
        internal override void Apply(float fEased, float fLoopTime) => apply(fEased, fLoopTime);
    }

    public sealed class Sequence : Tween
    {
        readonly List<Tween> listTween = new List<Tween>();
        readonly List<float> listInsert = new List<float>();
        float fLastInsert;
        float fLastRender;

        internal Sequence()
        {
            ease = Ease.Linear;
            DOTweenLoop.Add(this);
        }

        internal void Insert(Tween t, float fAt)
        {
            t.sequence = this;
            listTween.Add(t);
            listInsert.Add(fAt);
            fLastInsert = fAt;
            fDuration = Math.Max(fDuration, fAt + t.fDelay + t.fDuration * Math.Max(t.nLoops, 1));
        }

        internal float LastInsert => fLastInsert;

        internal override bool TargetGone => base.TargetGone || listTween.Exists(t => t.TargetGone);

        internal override void Startup()
        {
        }

        internal override void Render(float fLoopTime)
        {
            // Going back (a new loop or a restart) first puts the started tweens back, last one first.
            if (fLoopTime < fLastRender)
                for (int i = listTween.Count - 1; i >= 0; i--)
                    if (listTween[i].bStarted)
                        listTween[i].Rewind();
            fLastRender = fLoopTime;
            for (int i = 0; i < listTween.Count; i++)
                if (fLoopTime >= listInsert[i])
                    listTween[i].Goto(fLoopTime - listInsert[i]);
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>A tweener whose values come from a plugin, with the plugin's options.</summary>
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        public TPlugOptions plugOptions;
        readonly ABSTweenPlugin<T1, T2, TPlugOptions> plugin;
        readonly DOGetter<T1> getter;
        readonly DOSetter<T1> setter;
        readonly T2 endValue;
        T1 startValue;

        internal TweenerCore(ABSTweenPlugin<T1, T2, TPlugOptions> plugin, DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float fDuration)
        {
            this.plugin = plugin;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.fDuration = fDuration;
            DOTweenLoop.Add(this);
        }

        internal override void Startup() => startValue = getter();

        internal override void Apply(float fEased, float fLoopTime) =>
            setter(plugin.Evaluate(plugOptions, startValue, endValue, fEased, fLoopTime));
    }
}
