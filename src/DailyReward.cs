/*
 * Grants a daily reward when more than a day has passed since the player last left the game. The
 * first OnEnable subscribes to push-open callbacks and checks the stored close time. Pause and
 * quit save a new close time and reschedule three reminders. When the check finds more than a day
 * has passed, a 1.5-second DOTween interval runs the reward: save a new close time, add a song,
 * refresh the song list and gifts, then save player data.
 */
using System;

using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Evvezo.Utils;
using Evvezo.Push;
public class DailyReward : MonoBehaviour
{
  /// <summary>
  /// Guards the one-time setup in OnEnable, and stops pause or quit from writing a close time
  /// before that setup has run.
  /// </summary>
  private bool isSet = false;
  List<AmaNotificationData> listPush = new List<AmaNotificationData>();
  /// <summary>
  /// Base notification ID; the three reminders use 11, 12 and 13.
  /// </summary>
  private int IDNotification = 11;
  void OnEnable()
  {
    if (!isSet)
    {
      EvvezoPushAction.OpenFromPushCallBack += OpenFromPushCallBack;
      GetDatetimeCloseGame();
      HUDSceneCtrl.Instance.CheckGiftResult();
      isSet = true;
    }
  }

  private void OnDisable()
  {
    EvvezoPushAction.OpenFromPushCallBack -= OpenFromPushCallBack;
  }

  public void SetDatetimeCloseGame()
  {
    // Packs month, day, hour and minute into one int. For example, 12 March at 09:05 gives
    // "03120905", which parses as 3120905. The largest possible value, 12312359, fits in an int.
    var closeStamp = int.Parse(DateTime.Now.ToString("MMddHHmm"));

    PlayerPrefs.SetInt(GameConst.PREFER_DateTimeClose, closeStamp);
    PlayerPrefs.Save();


    // Cancelling the three IDs first keeps each save from stacking duplicate reminders.
    for (int i = 0; i < 3; i++)
     {
     Evvezo.Push.NotificationManager.Instance.CancelNotification(IDNotification + i);
     }

    for (int i = 0; i < 3; i++)
    {
      ExtraData extraData = new ExtraData();
      extraData.info="Magic Dash";
    // The delay is 86400 seconds times i+1, so the reminders fall one, two and three days after
    // closing.
    AmaNotificationData data = new AmaNotificationData(IDNotification + i, 86400 * (i+1)
      , "Let's play and get your daily reward!", string.Empty, "DATETIMECLOSE", JsonUtility.ToJson(extraData));
    data.app_icon = GameConst.iconNotifyAlpha;
    data.type = 7;
    data.url_image_logo = "bg_push_notify_prac.png";
    data.layout_small = "custom_magicpad_practice";
    data.extra_text_1 = "Let's Play";
    Evvezo.Push.NotificationManager.Instance.RegisterNotification(data);
    }
  }

  public void OpenFromPushCallBack(string json)
  {
    if (json != null && json.Length > 10)
    {
      try
      {
        AmaNotificationData dataNotify = JsonUtility.FromJson<AmaNotificationData>(json);
        if (dataNotify != null && dataNotify.type > 0)
        {
          Debug.LogError("Developer log this event to firebase:" + dataNotify.event_name);
          string extraInfo = dataNotify.extra_info;
          if (extraInfo != null && extraInfo.Length > 0)
          {
            ExtraData extraData = JsonUtility.FromJson<ExtraData>(extraInfo);

            if (extraData.type == IDNotification)
            {
              GetDatetimeCloseGame();
            }
          }
        }
      }
      catch (Exception e)
      {
        Debug.LogError("Evvezo Push Unity OpenFromPushCallBack Exception:" + e.Message);
      }
    }
  }

  public void GetDatetimeCloseGame()
  {
    if(PlayerPrefs.HasKey(GameConst.PREFER_DateTimeClose))
    {
      var closeStamp = PlayerPrefs.GetInt(GameConst.PREFER_DateTimeClose,0);
    // The stored MMddHHmm has no year: it is taken as the last such time before now, so a month
    // or year change counts only the time that passed. It fires once more than a whole day passed.
    var close = new DateTime(DateTime.Now.Year, closeStamp / 1000000, 1, closeStamp / 100 % 100, closeStamp % 100, 0).AddDays(closeStamp / 10000 % 100 - 1);
    if (close > DateTime.Now)
    {
      close = close.AddYears(-1);
    }
    var minutesPassed = (int)(DateTime.Now - close).TotalMinutes;
     if (minutesPassed > 24 * 60)
    {
      Sequence sequence = DOTween.Sequence();
      
      sequence.AppendInterval(1.5f).OnComplete(() =>
        {
          sequence.Kill();
          // Saving the current time here restarts the one-day window, so the next check counts
          // from this reward.
          SetDatetimeCloseGame();
           Singleton<PlayerDataService>.Instance.AddNewSong();
           SingletonMono<SelectSongSceneCtrl>.Instance.SetUpSongScrollView(true);
            HUDSceneCtrl.Instance.CheckGiftResult();
            Singleton<PlayerDataService>.Instance.SavePlayerData();
        });
    }  
    }
    else
    {
      // With no stored time, the current time is saved and reminders are scheduled, so no reward
      // is given on this pass.
      SetDatetimeCloseGame();
    }
    
  }

  /// <summary>
  /// Unity calls this on both pause and resume, and each call saves a new close time and
  /// reschedules the reminders.
  /// </summary>
  void OnApplicationPause(bool pause)
  {
    if (isSet)
    {
      SetDatetimeCloseGame();
    }
  }
  void OnApplicationQuit()
  {
    if (isSet)
    {
      SetDatetimeCloseGame();
    }
  }
}
