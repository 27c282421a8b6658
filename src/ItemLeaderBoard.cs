/*
 * Fills one leaderboard row from a ListUsers record, writing its index, name, score and level into
 * both a TextMeshPro label and a legacy UI Text label, and picks a rank icon from listIconTop.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ItemLeaderBoard : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI topTxt;
    [SerializeField] private Text topText;

    [SerializeField] private TextMeshProUGUI nameTxt;
    [SerializeField] private Text nameText;

    [SerializeField] private TextMeshProUGUI scoreTxt;
    [SerializeField] private Text scoreText;

    [SerializeField] private TextMeshProUGUI levelTxt;
    [SerializeField] private Text levelText;

    [SerializeField] private Image iconTop;
    [SerializeField] private Sprite[] listIconTop;
    /// <summary>
    /// Each value is written twice so the same text appears in whichever label set the row prefab
    /// shows.
    /// </summary>
    public void InitContent(LeaderBoardRequest.ListUsers info)
    {
        topTxt.text = info.index.ToString();
        topText.text = info.index.ToString();

        nameTxt.text = (info.fbName).ToString();
        nameText.text = (info.fbName).ToString();

        scoreTxt.text = info.score.ToString();
        scoreText.text = info.score.ToString();

        levelTxt.text = "Lv " + info.level.ToString();
        levelText.text = "Lv " + info.level.ToString();

        // Indices 0, 1 and 2 each get their own sprite; any higher index, such as 7, uses
        // listIconTop[3], so the array needs at least four sprites.
        if (info.index < 3) {
            iconTop.sprite = listIconTop[info.index];
        }else {
            iconTop.sprite = listIconTop[3];
        }
    }
}
