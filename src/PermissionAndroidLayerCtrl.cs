/*
 * Runs a two-step Android storage-permission popup. The request panel asks for
 * READ_EXTERNAL_STORAGE, and a denial swaps it for the consider panel. Panels open and close by
 * tweening their Y scale with DOTween. The whole layer object is switched off once a closing tween
 * finishes. A denial whose text contains the never-ask marker is remembered in PlayerPrefs.
 */
using UnityEngine;
using DG.Tweening;

public class PermissionAndroidLayerCtrl : MonoBehaviour
{
    public Transform requestPermissionContent;
    public Transform considerPermissionContent;

    const string NEVER_ASK_CODE = "NEVER ASK AGAIN";

    //--------------popup--------------

    // show request permission storage
    public void ShowRequestPermission()
    {
        considerPermissionContent.gameObject.SetActive(false);
        Show(requestPermissionContent);
    }

    // action user say yes to request permission storage
    public void OnYesClicked()
    {
        AndroidPermissionsManager.RequestPermission(
            new string[] { "android.permission.READ_EXTERNAL_STORAGE" },
            new AndroidPermissionCallback(
            (grantedPermission) =>
            {
                Hide(requestPermissionContent);
            },
            (deniedPermission) =>
            {
                // A denial takes the same path as pressing No, so the consider panel appears
                // before the denial text is checked.
                OnNoClicked();

                OnResultRequestPermission(deniedPermission);
            })
        );
    }

    private void OnResultRequestPermission(string result)
    {
        if (result.Contains(NEVER_ASK_CODE))
        {
            PlayerPrefs.SetInt("PERMISSION_REQUEST", 1);
        }
    }

    // action user say no to request permission storage
    public void OnNoClicked()
    {
        // Passing false keeps the layer active, because the consider panel is shown on the same
        // layer right after.
        Hide(requestPermissionContent, false);

        considerPermissionContent.gameObject.SetActive(true);
        Show(considerPermissionContent);
    }

    // action user close
    public void OnCloseClicked()
    {
        Hide(considerPermissionContent);
    }

    // Animation

    void Show(Transform content)
    {
        gameObject.SetActive(true);

        content.DOScaleY(1, 0.7f).SetEase(Ease.OutQuart).SetDelay(.15f).Play();
    }

    void Hide(Transform content, bool isCloseLayer = true)
    {
        content.DOScaleY(0, 0.5f).SetEase(Ease.OutQuart).OnComplete(() =>
        {
            if (isCloseLayer)
            {
                gameObject.SetActive(false);
            }

        }).Play();
    }
}
