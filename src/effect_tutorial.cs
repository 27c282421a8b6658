/*
 * Shrinks a tutorial marker to a tenth of its size over 1.5 times the given duration, then kills
 * the tween and hides the object. Pause and resume act on that tween, which AddTimeKill must
 * create first.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class effect_tutorial : MonoBehaviour
{
    Sequence sequence;

    public int Index;

    public void OnKill()
    {
        sequence.Kill();
        gameObject.SetActive(false);
    }
       
    public void AddTimeKill(float duration)
    {
        sequence = DOTween.Sequence();

        float multi = 1.5f;
        sequence.Append(gameObject.transform.DOScale(new Vector3(0.1f, 0.1f, 0.1f), duration * multi));
        sequence.OnComplete(() =>
        {
            OnKill();
        });
    }

    internal void pauseEffect()
    {
        sequence.Pause();
    }

    internal void resumeEffect()
    {
        sequence.Play();
    }
}
