/*
 * Slides a premium panel in and out with DOTween: Show activates the object and moves it to local
 * Y 0, and Hide moves it to Y 1028 and then deactivates it. The buy and restore handlers only log,
 * and a successful buy result hides the panel.
 */
using Evvezo.Utils;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PremiumLayerCtrl : MonoBehaviour
{
    public GameObject btnRestore;

    private void OnEnable()
    {

    }

    public void Show()
    {
        this.gameObject.SetActive(true);
        this.transform.DOLocalMoveY(0, 0.8f, true).SetEase(Ease.InFlash).Play();
    }

    public void Hide()
    {
        // Deactivation waits for OnComplete, so the slide-out animation plays before the object
        // disappears.
        this.transform.DOLocalMoveY(1028, 0.8f, true).SetEase(Ease.OutQuad).OnComplete(() =>
        {
            this.gameObject.SetActive(false);
        }).Play();
    }

    public void OnBuyPremiumClicked()
    {
        Debug.Log("BUY PREMIUM");
    }
    
    private void OnBuyPremiumProcess(bool isSuccess)
    {
        if(isSuccess)
        {
            this.Hide();
        }
        else
        {
            Debug.Log("BUY FAILED");

        }
    }

    public void OnRestoreClicked()
    {
        Debug.Log("RESTORE");
    }
}
