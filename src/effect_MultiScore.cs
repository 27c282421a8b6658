using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class effect_MultiScore : MonoBehaviour {

    Sequence sequence;

    public Text textCompoment;
    private int curCombo = 1;

    /// <summary>
    /// Each call raises the combo and replays a short pop; a pop still running is not killed before
    /// the new sequence starts.
    /// </summary>
    public void AddCombo()
    {
        curCombo += 1;
        textCompoment.text = "x" + curCombo;

        sequence = DOTween.Sequence();

        sequence.Append(gameObject.transform.DOScale(new Vector3(1.5f, 1.5f), 0.1f));
        sequence.Append(gameObject.transform.DOScale(new Vector3(1, 1), 0.1f));
        sequence.OnComplete(() =>
        {
            OnKill();
        });
    }

    void OnKill()
    {
        sequence.Kill();
        gameObject.transform.localScale = new Vector3(1, 1);
    }

    /// <summary>
    /// Hiding also resets the combo to 1, so the next AddCombo shows x2.
    /// </summary>
    public void setFade(bool isVisible)
    {
        if(isVisible == true)
        {
            this.textCompoment.color = new Color(1f, 1f, 1f, 1f);
        } else
        {
            textCompoment.DOFade(0, 0.25f);
            curCombo = 1;
        }
         
    }

}
