// Stands in for DOTween's easing functions (DG.Tweening.Core.Easing): the curves of the Ease members the game uses.
using System;

namespace DG.Tweening.Core.Easing
{
    public static class EaseManager
    {
        /// <summary>The eased position (0 at the start, 1 at the end) for the played fraction t of the duration.</summary>
        public static float Evaluate(Ease easeType, float t)
        {
            switch (easeType)
            {
                case Ease.InQuad:
                    return t * t;
                case Ease.OutQuad:
                    return t * (2 - t);
                case Ease.InOutCirc:
                    return t < 0.5f
                        ? (1 - MathF.Sqrt(1 - 4 * t * t)) / 2
                        : (MathF.Sqrt(1 - (2 * t - 2) * (2 * t - 2)) + 1) / 2;
                case Ease.OutBack:
                {
                    const float s = 1.70158f;
                    float u = t - 1;
                    return u * u * ((s + 1) * u + s) + 1;
                }
                case Ease.OutElastic:
                {
                    if (t <= 0 || t >= 1)
                        return t <= 0 ? 0 : 1;
                    const float p = 0.3f;
                    return MathF.Pow(2, -10 * t) * MathF.Sin((t - p / 4) * (2 * MathF.PI) / p) + 1;
                }
                default:
                    return t;
            }
        }
    }
}
