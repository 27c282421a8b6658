// Replacement for DOTween (DG.Tweening): the eases the game names, as easing curves over progress 0..1.
using System;

namespace DG.Tweening
{
    /// <summary>
    /// Only these eases exist in this stub, so their numeric values differ from DOTween's enum,
    /// which starts with Unset.
    /// </summary>
    public enum Ease
    {
        Linear,
        OutQuad,
        OutQuart,
        OutBack,
        OutCirc,
        InOutCirc,
        InExpo,
        InFlash
    }

    internal static class EaseManager
    {
        internal static float Evaluate(Ease ease, float p, float overshoot)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return p;
                case Ease.OutQuad:
                    return 1f - (1f - p) * (1f - p);
                case Ease.OutQuart:
                    return 1f - (float)Math.Pow(1f - p, 4);
                case Ease.OutBack:
                    {
                        float q = p - 1f;
                        return q * q * ((overshoot + 1f) * q + overshoot) + 1f;
                    }
                case Ease.OutCirc:
                    {
                        float q = p - 1f;
                        return (float)Math.Sqrt(1f - q * q);
                    }
                case Ease.InOutCirc:
                    if (p < 0.5f)
                    {
                        return (1f - (float)Math.Sqrt(1f - 4f * p * p)) / 2f;
                    }
                    else
                    {
                        float q = 2f * p - 2f;
                        return ((float)Math.Sqrt(1f - q * q) + 1f) / 2f;
                    }
                case Ease.InExpo:
                    return p <= 0f ? 0f : (float)Math.Pow(2, 10 * (p - 1f));
                case Ease.InFlash:
                    {
                        // An ease-in curve that flashes back to the start about `overshoot` times on the way.
                        int flashes = Math.Max(1, (int)Math.Round(overshoot));
                        float wave = 0.5f + 0.5f * (float)Math.Cos(2 * Math.PI * flashes * p);
                        return p * p * wave;
                    }
            }
            return p;
        }
    }
}
