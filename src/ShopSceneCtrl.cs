/*
 * Runs the shop screen for hearts and ad removal. SetUpUI reads premium and infinite-life state
 * from PlayerDataService to enable or disable the buy buttons, and it fills prices from
 * IAPService. SetUpUI runs again after every completed purchase or rewarded video, so the buttons
 * stay in step with the saved data. While the HUD life countdown object is active, FixedUpdate
 * copies the HUD countdown into timeTMP each physics step. The context-menu methods change player
 * data directly for testing in the editor.
 */
using Evvezo.Utils;
using MoreMountains.Tools;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopSceneCtrl : MonoBehaviour
{
    [Header("Remove Ads")]
    [SerializeField] private Button btnRemoveAds;
    [SerializeField] private Text priceRemoveAds;

    [Header("Infinity Heart")]
    [SerializeField] private Button btnBuyInfinityHeart;
    [SerializeField] private Text priceInfinityHearts;

    [Header("Get 1 free Heart")]
    [SerializeField] private Button btnGet1Heart;
    [SerializeField] private TextMeshProUGUI timeCountDownTMP;
    [SerializeField] private TextMeshProUGUI timeTMP;

    [Header("Get 50 Hearts")]
    [SerializeField] private Button btnBuy50Hearts;
    [SerializeField] private Text price50Hearts;

    private bool isCooldownLife;
    
    private void OnEnable()
    {
        SingletonMono<AnalycticService>.Instance.LogEvent("Open_Scene", new Dictionary<string, object>()
        {
            { "SceneName", "Shop"}
        });
        SetUpUI();
        // The handler is subscribed only while enabled and removed in OnDisable. While subscribed,
        // every rewarded video callback adds one life, whatever reward type it reports.
        AdsService.callbackRewardedVideo += OnWatchVideoFinish;
    }

    private void OnDisable()
    {
        AdsService.callbackRewardedVideo -= OnWatchVideoFinish;
    }

    private void OnWatchVideoFinish(Evvezo.Utils.TypeReward rewardType)
    {
        // Adds a single life, then rebuilds the UI so button states and the countdown reflect the
        // new count.
        Evvezo.Utils.Singleton<PlayerDataService>.instance.AddLive(1, true);
        SetUpUI();
    }

    void FixedUpdate()
    {
        if (isCooldownLife)
        {
            timeTMP.text = $"{PersistentSingleton<HUDSceneCtrl>.Instance.TimeCountDown.ToString()} ";
            // isCooldownLife is refreshed only by CheckCooldownLife, so re-checking here stops the
            // countdown display as soon as the HUD hides its countdown object.
            CheckCooldownLife();
        }
    }

    public void SetUpUI()
    {
        timeCountDownTMP.text = $"{SingletonMono<CyraraLocalization>.instance.GetString(8000)}";
        CheckCooldownLife();
        bool isRemovedAdsIAP = Evvezo.Utils.Singleton<PlayerDataService>.Instance.GetPlayerData().isPremiumGame;
        Debug.LogError($"===> show {isRemovedAdsIAP}");
        if (isRemovedAdsIAP)
        {
            btnRemoveAds.interactable = false;
        } else
        {
            btnRemoveAds.interactable = true;
            priceRemoveAds.text = PersistentSingleton<IAPService>.Instance.GetLocalPriceString("com.evvezo.ttd.removeads");
        }

        bool isHaveInfinityLife = Evvezo.Utils.Singleton<PlayerDataService>.Instance.IsHaveInfinityLife();
        Debug.LogError($"===> show {isHaveInfinityLife}");
        // Infinite life disables all three heart buttons. The 50-heart price label is still filled
        // below in either case.
        if (isHaveInfinityLife)
        {
            btnBuyInfinityHeart.interactable = false;
            btnBuy50Hearts.interactable = false;
            btnGet1Heart.interactable = false;
        } else
        {
            btnBuyInfinityHeart.interactable = true;
            btnBuy50Hearts.interactable = true;
            btnGet1Heart.interactable = true;
            priceInfinityHearts.text = PersistentSingleton<IAPService>.Instance.GetLocalPriceString("com.evvezo.ttd.24h");
           
        }
        price50Hearts.text = PersistentSingleton<IAPService>.Instance.GetLocalPriceString("com.evvezo.ttd.50live");

    }

    private void CheckCooldownLife()
    {
        // The shop keeps no timer of its own: whether a life is recharging is read from whether
        // the HUD countdown object is active in the hierarchy.
        isCooldownLife = PersistentSingleton<HUDSceneCtrl>.Instance.lifeCountDownObj.activeInHierarchy;
        timeTMP.gameObject.SetActive(isCooldownLife);
        timeCountDownTMP.gameObject.SetActive(isCooldownLife);
    }
    
    #region EVENT_CLICK

    public void OnGetFreeLifeClicked()
    {
        // With no network the rewarded video is not requested. When it plays, the life is granted
        // later through callbackRewardedVideo, not by this method.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            PersistentSingleton<HUDSceneCtrl>.Instance.ShowMessage("You need to connect to internet");
        }
        else
        {
            SingletonMono<AdsService>.Instance.ShowRewardedVideoAds(Evvezo.Utils.TypeReward.Ruby);
        }
    }

    public void OnRemoveAdsClicked()
    {
        PersistentSingleton<IAPService>.Instance.BuyItemWithProductID("com.evvezo.ttd.removeads", (bool isComplete) =>
        {
            if (isComplete)
            {
                // The button is disabled at once, before SetUpUI re-reads the premium flag.
                btnRemoveAds.interactable = false;
                SetUpUI();
            }
        });
    }

    public void OnAdd50LifesClicked()
    {
        PersistentSingleton<IAPService>.Instance.BuyItemWithProductID("com.evvezo.ttd.50live", (bool isComplete) =>
        {
            if (isComplete)
            {
                SetUpUI();
            }
        });
    }

    public void On24HourFreeLifesClicked()
    {
        PersistentSingleton<IAPService>.Instance.BuyItemWithProductID("com.evvezo.ttd.24h", (bool isComplete) =>
        {
            if (isComplete)
            {
                SetUpUI();
            }
        });
    }

    public void OnClose()
    {
        SingletonMono<MainGameManager>.Instance.OpeneScene("SelectSongScene");
    }

    #endregion

    #region TEST_FUNCTION

    [ContextMenu("Buy 50 lifes")]
    public void Buy50Lifes()
    {
        Evvezo.Utils.Singleton<PlayerDataService>.instance.Add50Lifes();
    }

    [ContextMenu("Active 24Hour Free Life")]
    public void Active24HourFreeLife()
    {
        Evvezo.Utils.Singleton<PlayerDataService>.instance.Active24HourFreeLife();
    }


    [ContextMenu("RemoveAllLifes")]
    public void RemoveAllLifes()
    {
        // Sets lives to zero and saves immediately, for testing the empty-lives state.
        Evvezo.Utils.Singleton<PlayerDataService>.instance.GetPlayerData().live = 0;
        Evvezo.Utils.Singleton<PlayerDataService>.instance.SavePlayerData();
    }

    #endregion
}
