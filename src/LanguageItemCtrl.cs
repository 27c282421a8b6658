/*
 * One row in a language picker. It shows a flag and a name and highlights itself when it matches
 * the saved language. On click it broadcasts its index so every row updates its highlight, then
 * applies the language and saves it.
 */
using Evvezo.Utils;
using ObserverPattern;
using UnityEngine;
using UnityEngine.UI;

public class LanguageItemCtrl : MonoBehaviour, IObserver
{  
	public GameObject pressIcon;
	public Image flagIcon;
	public Text languageName;

	private int languageIndex;

	public void SetUp(int _languageIndex, string _languageName)
	{
		// Flag icons are indexed from zero but language indices from one, so _languageIndex must
		// be at least 1.
		flagIcon.sprite = SingletonMono<CyraraLocalization>.Instance.flagIcons[_languageIndex - 1];
		languageName.text = _languageName;
		languageIndex = _languageIndex;
		if (languageIndex == PlayerPrefs.GetInt(GameConst.OPTION_LANGUAGE, 0))
		{
			pressIcon.SetActive(true);
		}else
		{
			pressIcon.SetActive(false);
		}
	}

	public void OnClick()
	{		
		SettingSceneCtrl.languageObsever.ObserverNotify(languageIndex);
		SingletonMono<CyraraLocalization>.Instance.SetLanguage(languageIndex);

		PlayerPrefs.SetInt(GameConst.OPTION_LANGUAGE, languageIndex);
		
	}
	
	public void ObserverUpdate(object message)
	{
		if (message != null)
		{
			if (languageIndex == (int)message)
			{
				pressIcon.SetActive(true);
			}
			else
			{
				pressIcon.SetActive(false);
			}
		}
	}
	
}
