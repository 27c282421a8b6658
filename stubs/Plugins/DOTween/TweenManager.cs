// Replacement for DOTween (DG.Tweening): the update loop, driven by the engine stand-in's Engine.Ticked.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    internal static class TweenManager
    {
        static readonly List<Tween> playing = new List<Tween>();
        static readonly List<Tween> added = new List<Tween>();

        static TweenManager()
        {
            Engine.Ticked += Update;
            Engine.Resetting += KillAll;
        }

        internal static void Add(Tween tween)
        {
            added.Add(tween);
        }

        // Tweens made before this tick start now; those made inside a callback of this tick wait for the next.
        static void Update(float deltaTime)
        {
            playing.AddRange(added);
            added.Clear();
            int count = playing.Count;
            for (int i = 0; i < count; i++)
            {
                Tween tween = playing[i];
                if (tween.active && tween.owner == null && tween.isPlaying)
                {
                    tween.Update(deltaTime);
                }
            }
            playing.RemoveAll(t => !t.active || t.owner != null);
        }

        static void KillAll()
        {
            foreach (Tween tween in playing)
            {
                tween.MarkKilled();
            }
            foreach (Tween tween in added)
            {
                tween.MarkKilled();
            }
            playing.Clear();
            added.Clear();
        }
    }
}
