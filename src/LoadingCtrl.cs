/*
 * Drives the loading screen's progress bar and percentage label, and an error message with retry
 * and home buttons; the home button returns to the main menu.
 */
using DG.Tweening;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.UI;

public class LoadingCtrl : MonoBehaviour
{
	[Header("ProgressBar")]
	public RectTransform progressBar;	
	public Image progressBarValue;
	public Text progressBarValuePercent;
  public Text progressBarMessage;	

  [Space]
  public GameObject btnRetry;
  public GameObject btnHome;

	private float lastValueProgressValue = 0f;
	
	public void ShowProgressLoading(float value, bool offLoadingBar = false)
	{
		// Only higher values animate, so the bar never moves back, and the offLoadingBar callback
		// runs only for a strictly larger value.
		if(lastValueProgressValue < value)
		{
			progressBarValue.DOFillAmount(value, 1.0f)
              .Play()
              .OnComplete(delegate
              {
				        if (offLoadingBar)
				        {
					        // On the final step, the bar is hidden and the camera zooms once the
					        // fill animation has finished.
					        GameManager.Instance.loadingBar.gameObject.SetActive(false);
					       FollowCamera.Instance.ZoomCamera(-10, startGame: true, timeDuration: 1f, showChatBox: false, inputease: Ease.OutCirc, returnStartValue: false);
				        }
              });
			lastValueProgressValue = value;
			// The percentage is truncated; for example, 0.456 shows as 45%.
			progressBarValuePercent.text = "Loading..." + (int)(value * 100) + "%";
		}
	}
	
	public void ShowMessageLoading(bool isProcessing, string textInfo)
	{
    progressBarMessage.gameObject.SetActive(!isProcessing);
    progressBarMessage.text = textInfo;
	  btnRetry.SetActive(!isProcessing);
	  btnHome.SetActive(!isProcessing);
	}
  public void OnClickHome()
  {
    GameManager.Instance.timeplaysong = 0;
    SoundPalette.Instance.PlaySoundEffect(SoundPalette.SOUND_EFFECT.CLICK);    
     MainGameManager.instance.ComeBackMainMenuSceneUnity() ;
  }
}
