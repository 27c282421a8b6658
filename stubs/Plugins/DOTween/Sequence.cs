// Replacement for DOTween (DG.Tweening): a sequence, a timeline of nested tweens, intervals and callbacks.
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        // A nested tween or a callback at its place on the timeline; kept sorted by time.
        internal class Item
        {
            public double time;
            public Tween tween;
            public TweenCallback callback;
            public bool fired;
        }

        internal readonly List<Item> items = new List<Item>();
        internal double lastTweenTime;   // where Join puts its tween

        internal Sequence()
        {
        }

        internal void Insert(double time, Tween tween, TweenCallback callback)
        {
            if (tween != null)
            {
                tween.owner = this;
                if (time + tween.FullDuration > duration)
                {
                    duration = (float)(time + tween.FullDuration);
                }
            }
            int index = items.Count;
            while (index > 0 && items[index - 1].time > time)
            {
                index--;
            }
            items.Insert(index, new Item { time = time, tween = tween, callback = callback });
        }

        // Loops are not repeated for sequences (the game loops only tweeners).
        internal override void Apply(double t, bool done)
        {
            for (int i = 0; i < items.Count; i++)
            {
                Item item = items[i];
                if (t < item.time)
                {
                    break;
                }
                if (item.tween != null)
                {
                    item.tween.GoTo(t - item.time);
                }
                else if (!item.fired)
                {
                    item.fired = true;
                    Fire(item.callback);
                }
                if (!active)
                {
                    return;
                }
            }
        }
    }
}
