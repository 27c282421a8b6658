/*
 * A prompt item for rating the app. Yes saves the RATEUS flag, sets GameConst.isRate, opens the
 * store link from the main game config and hides the panel. No hides it and sets
 * GameConst.RateLater back to zero.
 */
using Evvezo.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.Tools;

public class RateUsCtrl : InfinityBaseDragItem
{
    // Start is called before the first frame update
    void Start()
    {
      
    }

    // Update is called once per frame
    void Update()
    {
        
    }

	public override void Reload(int _index)
	{

	}

	public override void SelfReload()
	{
		
	}

    public void OnClickedYes()
    {
        PlayerPrefs.SetInt("RATEUS", 1);
        GameConst.isRate = true;
        PlayerPrefs.Save();
        Application.OpenURL(SingletonMono<MainGameManager>.Instance.mainGameConfigs.StoreOfficalLink);
        this.gameObject.SetActive(false);
    }
    public void OnClickedNo()
    {
        MoreMountains.Tools.Singleton<SoundPalette>.Instance.PlaySoundEffect(SoundPalette.SOUND_EFFECT.CLICK);
        // SongItemCtrl.StartToPlay adds one to this counter each time a song starts, so declining
        // restarts that count.
        GameConst.RateLater = 0;
        this.gameObject.SetActive(false);
    }

}
