/*
 * Shows a popup for a gifted song, taking the song ID from the profile's IDSongGift or from the
 * caller, then showing the song's name and a background and flashing the title between yellow and
 * white. Showing clears the profile's pending song gift and saves. PlaySong makes the song
 * current, stops background music and opens the play scene before closing the popup.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;

using Evvezo.Utils;
using UnityEngine;
using UnityEngine.UI;

public class GiftSongCtrl : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI titleTMP;
    [SerializeField] Text songNameTMP;
    [SerializeField] int idSong;
    [SerializeField] Image itemBg;
    [SerializeField] Sprite[] backgrounds;
    
    ConfigSongItem songData;

    public void OnShow()
    {
        
        idSong = Singleton<PlayerDataService>.instance.GetPlayerData().IDSongGift;
        gameObject.SetActive(true);
        // Song IDs past the end of the background array use the first sprite, e.g. idSong 5 with 3
        // backgrounds uses backgrounds[0].
        int backgroundIndex = idSong >= backgrounds.Length ? 0 : idSong;
        itemBg.sprite = backgrounds[backgroundIndex];
        songData = Singleton<ConfigManager>.Instance.configSongData.GetSongData()[idSong];
        songNameTMP.text = songData.songName.ToString();

        Singleton<PlayerDataService>.Instance.GetPlayerData().isGiftSong = false;
        Singleton<PlayerDataService>.Instance.SavePlayerData();
  
        StartCoroutine(TextLighting(Color.white));
    }


    /// <summary>
    /// Same as the parameterless OnShow, but with a caller-chosen ID in place of the profile's
    /// gifted one.
    /// </summary>
    public void OnShow(int ID)
    {
        idSong = ID;
        gameObject.SetActive(true);
        int backgroundIndex = idSong >= backgrounds.Length ? 0 : idSong;
        itemBg.sprite = backgrounds[backgroundIndex];
        songData = Singleton<ConfigManager>.Instance.configSongData.GetSongData()[idSong];
        songNameTMP.text = songData.songName.ToString();

        Singleton<PlayerDataService>.Instance.GetPlayerData().isGiftSong = false;
        Singleton<PlayerDataService>.Instance.SavePlayerData();

        StartCoroutine(TextLighting(Color.white));
    }

    /// <summary>
    /// Each run toggles the colour, waits 0.15 s, applies it and starts the next run, so starting
    /// from white the title turns yellow, then white, every 0.15 s; Unity stops these coroutines
    /// when the object is deactivated.
    /// </summary>
    IEnumerator TextLighting(Color mycolor)
    {
        if (mycolor == Color.yellow)
        {
            mycolor = Color.white;
        }
        else
        {
            mycolor = Color.yellow;
        }
        yield return new WaitForSeconds(0.15f);
        titleTMP.color = mycolor;
        StartCoroutine(TextLighting(mycolor));
    }

    public void OnHide()
    {
        Singleton<PlayerDataService>.Instance.GetPlayerData().isGiftSong = false;
        Singleton<PlayerDataService>.Instance.SavePlayerData();
        gameObject.SetActive(false);
    }

    public void PlaySong()
    {

        MoreMountains.Tools.Singleton<SoundPalette>.Instance.StopBGM(0.5f);
        // SetSong also sets the tutorial flag, which is on only for song 0.
        Singleton<PlayerDataService>.Instance.SetSong(idSong);
        SingletonMono<MainGameManager>.Instance.OpenPlaySceneUnity();
        OnHide();
    }

    public void OnBack()
    {
        OnHide();
    }
}
