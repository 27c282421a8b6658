/*
 * Runs the settings screen: a music toggle, the current language label, a language picker popup,
 * and rate and close buttons. OnEnable loads the saved music state and language name and
 * subscribes OnMusicChange to the music toggle. OnDisable removes that subscription, so
 * re-enabling does not add a second handler. The language list is built the first time the popup
 * opens, and each item is attached to the static languageObsever subject shared by every instance
 * of this class.
 */
using MoreMountains.Tools;
using System.Collections.Generic;
using ObserverPattern;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SettingSceneCtrl : MonoBehaviour
{
    /// <summary>
    /// Static, so the subject outlives this screen together with the language items attached to it.
    /// </summary>
    public static ObseverSubject languageObsever = new ObseverSubject();

    public ToggleCustom musicToggle;
    public ToggleCustom soundToggle;

    [Header("Language")]
    public Text lbCurrentLanguage;
    public Transform languageContent;
    public GameObject languageItemPrefabs;
    public GameObject shadownLayer;
    public GameObject languagePopupObj;
    public List<LanguageItemCtrl> languageCtrlList = new List<LanguageItemCtrl>();
    
    private void OnEnable()
    {
        Evvezo.Utils.SingletonMono<AnalycticService>.Instance.LogEvent("Open_Scene", new Dictionary<string, object>()
        {
            { "SceneName", "Setting"}
        });
        SetUpUI();
        musicToggle.onToggleChange += OnMusicChange;
    }

    private void OnDisable()
    {
        musicToggle.onToggleChange -= OnMusicChange;
    }

    private void SetUpUI()
    {
        LoadMusicSetting();
        LoadLanguageSetting();
    }

    #region SOUND_SETTING

    private void SaveSoundSetting(bool isOn)
    {
        // Stores 1 for on and 0 for off, matching the == 1 checks in the loaders.
        PlayerPrefs.SetInt("OPTION_SOUND", isOn ? 1 : 0);
    }

    private void LoadSoundSetting() {
        if(PlayerPrefs.GetInt("OPTION_SOUND", 1) == 1)
        {
            soundToggle.SetToggleStatus(true);
        } else
        {
            soundToggle.SetToggleStatus(false);
        }
    }
    #endregion

    #region MUSIC_SETTING

    private void SaveMusicSetting(bool isOn)
    {
        // Turning music on or off also writes the sound key, so the two options are stored as a
        // single switch.
        PlayerPrefs.SetInt("OPTION_MUSIC", isOn ? 1 : 0);
        PlayerPrefs.SetInt("OPTION_SOUND", isOn ? 1 : 0);
    }

    private void LoadMusicSetting()
    {
        // A missing key defaults to 1, so music starts enabled when nothing has been saved.
        if (PlayerPrefs.GetInt("OPTION_MUSIC", 1) == 1)
        {
            musicToggle.SetToggleStatus(true);

        }
        else
        {
            musicToggle.SetToggleStatus(false);

        }
    }

    #endregion

    #region LANGUAGE_SETTING

    private void SaveLanguageSetting()
    {

    }

    private void LoadLanguageSetting()
    {
        lbCurrentLanguage.text = Evvezo.Utils.SingletonMono<CyraraLocalization>.Instance.currLang.ToString();
    }

    private void SetUpLanguageList()
    {
        // Items are built only once. If the container already has children the list is assumed to
        // exist, which also prevents attaching duplicate observers.
        if (languageContent.childCount > 0)
        {
            return;
        }
        var languageList = Evvezo.Utils.SingletonMono<CyraraLocalization>.Instance.GetLanguageNameList();
        for (int i = 0; i < languageList.Count; i++)
        {
            var item = Instantiate(languageItemPrefabs, languageContent);
            LanguageItemCtrl itemCtrl = item.GetComponent<LanguageItemCtrl>();
            // Each entry has the form index_name, so "3_Name" gives SetUp(3, "Name"). int.Parse
            // throws if the part before the first underscore is not an integer, and an entry with
            // no underscore makes the [1] index throw.
            itemCtrl.SetUp(int.Parse(languageList[i].Split('_')[0]), languageList[i].Split('_')[1]);
            languageObsever.Attach(itemCtrl);
        }
    }
    #endregion

    #region OTHER

    private void Show(Transform content)
    {
        gameObject.SetActive(true);
        content.DOScale(1, 0.7f).SetEase(Ease.OutQuart).SetDelay(0.15f).Play();
    }

    private void Hide(Transform content, bool isCloseLayer = true)
    {
        // Only scales the content down; the popup and this object stay active.
        content.DOScale(0, 0.5f).SetEase(Ease.OutQuart).Play();
    }

    #endregion

    #region EVENT_CLICKED

    public void OnLanguageClicked()
    {
        Singleton<SoundPalette>.Instance.PlaySoundEffect(SoundPalette.SOUND_EFFECT.CLICK);
        this.SetUpLanguageList();
        shadownLayer.SetActive(true);
        this.Show(languagePopupObj.transform);
    }

    public void OnCloseLanguagePopupClicked()
    {
        shadownLayer.SetActive(false);
        this.Hide(languagePopupObj.transform);
        // The label is re-read after closing, so it shows any language picked in the popup.
        this.LoadLanguageSetting();
        Singleton<SoundPalette>.Instance.PlaySoundEffect(SoundPalette.SOUND_EFFECT.CLICK);
    }

    private void OnMusicChange(bool isOn)
    {
        if (isOn)
        {
            Singleton<SoundPalette>.Instance.volumeMultiplier = 1;
            Singleton<SoundPalette>.Instance.EnableVolumeBGM();
        }
        else
        {
            Singleton<SoundPalette>.Instance.volumeMultiplier = 0;
            Singleton<SoundPalette>.Instance.DisableVolumeBGM();
        }
        // Sound effect volume also follows the music toggle, in line with SaveMusicSetting writing
        // both keys.
        Singleton<SoundPalette>.Instance.volumeSoundEffect = isOn ? 1 : 0;
        SaveMusicSetting(isOn);
    }

    private void OnSoundChange(bool isOn)
    {
        SaveSoundSetting(isOn);
    }

    public void OnLanguageChange(int languageIndex)
    {
        Evvezo.Utils.SingletonMono<CyraraLocalization>.Instance.SetLanguage(languageIndex);
    }

    public void OnRateClicked()
    {
        Singleton<SoundPalette>.Instance.PlaySoundEffect(SoundPalette.SOUND_EFFECT.CLICK);
        Application.OpenURL(Evvezo.Utils.SingletonMono<MainGameManager>.Instance.mainGameConfigs.StoreOfficalLink);
    }

    public void OnRemoveAds()
    {

    }

    public void OnClose()
    {
        Singleton<SoundPalette>.Instance.PlaySoundEffect(SoundPalette.SOUND_EFFECT.CLICK);
        Evvezo.Utils.SingletonMono<MainGameManager>.Instance.OpeneScene("SelectSongScene");

    }
    #endregion
}
