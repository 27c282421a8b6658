using DG.Tweening;
using MoreMountains.Tools;
using Spine.Unity;
using UnityEngine;

public class ShowAnimBpm : MonoBehaviour
{
    [SerializeField] private Transform[] pointTransform;
    [SerializeField] SkeletonGraphic[] skeletonGraphic;

    SkeletonGraphic skeletonGraphicCurrent;
    Sequence sequenceDelay;

    readonly string NAME_ANIMATION_BEGIN = "road";
    readonly string NAME_ANIMATION_PLAY = string.Empty;
    readonly string NAME_ANIMATION_END = string.Empty;

    /// <summary>
    /// Hides any skeleton still showing and cancels its timer first, so only one plays at a time.
    /// </summary>
    public void ShowAnim()
    {
        OnHideAnim();
        int indexSpawnPoint = Random.Range(0, pointTransform.Length);
        // The integer overload excludes the max, so indexSkeli is 1..Length; it names the
        // animation and picks element indexSkeli-1.
        int indexSkeli = Random.Range(1, skeletonGraphic.Length + 1);
        string nameAnim = "road_" + indexSkeli + "(d2)2";

        skeletonGraphicCurrent = skeletonGraphic[indexSkeli-1];
        skeletonGraphicCurrent.transform.position = pointTransform[indexSpawnPoint].transform.position;
        skeletonGraphicCurrent.gameObject.SetActive(true);

        skeletonGraphicCurrent.AnimationState.SetAnimation(0, nameAnim, false);

        // The skeleton is hidden after 0.3 seconds whether or not its animation has finished.
        sequenceDelay.Kill();
        sequenceDelay = DOTween.Sequence();
        sequenceDelay.AppendInterval(0.3f).OnComplete(() =>
        {
            sequenceDelay.Kill();
            skeletonGraphicCurrent.gameObject.SetActive(false);
        });
    }
    public void OnHideAnim()
    {
        for (int i = 0; i < skeletonGraphic.Length; i++)
        {
            if (skeletonGraphic[i].isActiveAndEnabled)
            {
                skeletonGraphic[i].gameObject.SetActive(false);
            }
        }
    }
}
