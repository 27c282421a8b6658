// Replacement for DOTween (DG.Tweening): control of a running tween (Play, Pause, Kill), safe on null.
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        // Stops the tween without callbacks (complete = true first jumps to the end, firing OnComplete).
        // Safe on null, on finished tweens and from inside the tween's own callbacks.
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active)
            {
                return;
            }
            if (complete && t.loops >= 0)
            {
                t.GoTo(t.FullDuration);
            }
            t.MarkKilled();
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null)
            {
                t.isPlaying = true;
            }
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null)
            {
                t.isPlaying = false;
            }
            return t;
        }
    }
}
