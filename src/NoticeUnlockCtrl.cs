/*
 * Fills in and shows a song popup from the values passed to OnShow. The name text and background
 * are always set. An unlocked song then shows the star panel with currStar stars lit and hides the
 * lock panel, while a locked song shows only the lock panel. OnHide just deactivates the object.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using Evvezo.Utils;
/// <summary>
/// Notice When player click item song 
/// </summary>
public class NoticeUnlockCtrl : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI nameSongTMP;
    [SerializeField] private Image bgItemSong;
    [SerializeField] private GameObject panelStar;
    [SerializeField] private GameObject panelLock;
    [SerializeField] private Button unlockbutton;
    [SerializeField] private Image[] stars;
    [HideInInspector] public int songID;
    [HideInInspector] public SongItemCtrl songItem;
    public Sprite ActiveStar, DeactiveStar;
    public void OnShow(string songName,Sprite bg, bool isUnlock, int currStar, int songID)
    {
        this.songID = songID;
        this.songItem = songItem;
        Debug.Log(this.songID);
        gameObject.SetActive(true);
        nameSongTMP.text = songName.ToString();
        bgItemSong.sprite = bg;
        if (isUnlock)
         {
            panelStar.SetActive(true);
            for (int i = 0; i < stars.Length; i++)
            {
                // Stars are lit from left to right. With 3 stars and currStar 2, indices 0 and 1
                // get ActiveStar and index 2 gets DeactiveStar; a currStar at or above the array
                // length lights them all.
                if (i < currStar)
                {
                    stars[i].sprite = ActiveStar;
                }
                else
                {
                    stars[i].sprite = DeactiveStar;
                }
            }
            panelLock.SetActive(false);
        } else
        {
            panelStar.SetActive(false);
            panelLock.SetActive(true);
        }
    }

    public  void OnHide()
    {
        gameObject.SetActive(false);
    }

   
}
