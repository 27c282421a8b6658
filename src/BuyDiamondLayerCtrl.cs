/*
 * Animates a panel open and closed by tweening the vertical scale of its content, and on request
 * closes it and passes control to the premium layer.
 */
using DG.Tweening;
using UnityEngine;

public class BuyDiamondLayerCtrl : MonoBehaviour
{
    public Transform content;

    public void Show()
    {
        gameObject.SetActive(true);
        // Content grows from whatever Y scale it holds; after Hide that is 0.
        content.DOScaleY(1f, 0.7f).SetEase(Ease.OutQuart).SetDelay(0.15f).Play();
    }


    public void Hide()
    {
        content.DOScaleY(0f, 0.5f).SetEase(Ease.OutQuart).OnComplete(() => {
            gameObject.SetActive(false);
        }).Play();
    }

    public void OnWatchVideoReward()
    {
        Debug.Log("OnWatchVideoReward");
    }

    public void OnGetMore()
    {
        // The premium layer is shown from the completion callback, so it appears only after this
        // panel has shrunk and been deactivated.
        content.DOScaleY(0f, 0.7f).SetEase(Ease.OutQuad).OnComplete(() => {
            gameObject.SetActive(false);

            HUDSceneCtrl.Instance.ShowPremiumLayer();

        }).Play();
    }
}
