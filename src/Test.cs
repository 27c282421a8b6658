using Evvezo.CrossPromotion;
using Evvezo.Utils;
using UnityEngine;
using UnityEngine.UI;

// MonoBehaviour is required to be attached to GameObjects.
public class Test : MonoBehaviour
{
    /// <summary>
    /// Counts frames and shows the count, so a stall from the promotion is visible.
    /// </summary>
    public int i;
    public Text textA;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        textA.text = i.ToString();
        i++;
    }

    /// <summary>
    /// The return value is ignored.
    /// </summary>
    public void ShowAds()
    {
        if (SingletonMono<InHouseCrossPromotion>.Instance.ShowCrossAds())
        {
        }
    }
}
