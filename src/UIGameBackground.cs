/*
 * At Start, fetches background info from the MainGameManager singleton and passes it to Init only
 * when it is not null.
 */
using Evvezo.Utils;
using UnityEngine;
using UnityEngine.UI;

public class UIGameBackground : MonoBehaviour
{
    public Image mainBackground;
    public Image top;
    public Image bottom;
    void Start()
    {
        BackgroundInfo bg = SingletonMono<MainGameManager>.instance.GetBackgroundInfo();
        if (bg != null)
        {
            Init(bg);
        }        
    }

    public void Init(BackgroundInfo info)
    {
    }
}
