// Stands in for the DOTween Pro plugin types that src/DG/Tweening/DOTweenProShortcuts.cs uses:
// ABSTweenPlugin, SpiralPlugin, SpiralOptions and SpiralMode.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public enum SpiralMode { Expand }
}

namespace DG.Tweening.Plugins.Core
{
    /// <summary>Works out a tween's value from its start value, end value and options.</summary>
    public abstract class ABSTweenPlugin<T1, T2, TPlugOptions> where TPlugOptions : struct
    {
        internal abstract T1 Evaluate(TPlugOptions options, T1 startValue, T2 endValue, float fEased, float fElapsed);
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct SpiralOptions
    {
        public float depth;
        public float frequency;
        public SpiralMode mode;
        public bool snapping;
        public float speed;
    }
}

namespace DG.Tweening.Plugins
{
    using DG.Tweening.Plugins.Core;
    using DG.Tweening.Plugins.Options;

    /// <summary>Spirals around the axis given as end value: the radius grows by speed and the angle by frequency
    /// (radians) each second, and the point moves depth along the axis each second.</summary>
    public class SpiralPlugin : ABSTweenPlugin<Vector3, Vector3, SpiralOptions>
    {
        static SpiralPlugin ins;

        public SpiralPlugin()
        {
            ins = this;
        }

        public static SpiralPlugin Get() => ins ?? new SpiralPlugin();

        static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

        static Vector3 Normal(Vector3 a)
        {
            float fLen = MathF.Sqrt(a.x * a.x + a.y * a.y + a.z * a.z);
            return fLen > 0 ? a * (1 / fLen) : a;
        }

        internal override Vector3 Evaluate(SpiralOptions options, Vector3 startValue, Vector3 endValue, float fEased, float fElapsed)
        {
            Vector3 axis = Normal(endValue);
            Vector3 u = Cross(axis, new Vector3(0, 1, 0));
            if (u.x * u.x + u.y * u.y + u.z * u.z < 1e-6f)
                u = Cross(axis, new Vector3(1, 0, 0));
            u = Normal(u);
            Vector3 v = Cross(axis, u);
            float fAngle = options.frequency * fElapsed;
            Vector3 pos = startValue + (u * MathF.Cos(fAngle) + v * MathF.Sin(fAngle)) * (options.speed * fElapsed) + axis * (options.depth * fElapsed);
            return options.snapping ? new Vector3(MathF.Round(pos.x), MathF.Round(pos.y), MathF.Round(pos.z)) : pos;
        }
    }
}
