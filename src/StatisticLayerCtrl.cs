/*
 * A statistics panel that fills its labels from player data each time it is enabled, and pops in
 * and out with scale tweens.
 */
using Evvezo.Utils;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class StatisticLayerCtrl : MonoBehaviour
{
  [Header("Propertie Value")]
  public Text lbGamePlay;
  public Text lbBestScore;
  public Text lbAverageScore;
  public Text lbTotalScore;

  public Text lbTotalDiamond;
  public Text lbTotalBall;
  public Text lbTotalRoad;

  public Text lbTotalSwitches;
    
  #region Unity methods

  private void OnEnable()
  {
  	SetUpUI();
  }
  #endregion


  public void SetUpUI()
  {
  	PlayerDataModel playerData = Singleton<PlayerDataService>.Instance.GetPlayerData();
  	// Only the game count is filled; the other labels keep their scene text.
  	lbGamePlay.text = ""+playerData.gameData.totalGamePlay.ToString();

  }

  public void Show()
	{
    gameObject.SetActive(true);
		transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).Play();
	}
	
	public void Hide()
	{
		// Deactivation waits for the shrink to finish. The next Show activates the object before
		// growing it back to full scale.
		transform.DOScale(Vector3.zero, 0.4f).SetEase(Ease.OutBack).
                  Play().OnComplete(delegate { gameObject.SetActive(false); });
	}

	public void OnCloseClicked()
  {
    Hide();
  }
}
