using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class effect_MultiScore : MonoBehaviour {

    Sequence sequence;
    Tweener fade;

    public Text textCompoment;
    private int curCombo = 1;

    /// <summary>
    /// Each call raises the combo and replays a short pop; a pop still running is killed before
    /// the new sequence starts.
    /// </summary>
    public void AddCombo()
    {
        curCombo += 1;
        textCompoment.text = "x" + curCombo;

        sequence.Kill();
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
    /// Hiding also resets the combo to 1, so the next AddCombo shows x2. Showing stops a fade still
    /// running.
    /// </summary>
    public void setFade(bool isVisible)
    {
        if(isVisible == true)
        {
            fade.Kill();
            this.textCompoment.color = new Color(1f, 1f, 1f, 1f);
        } else
        {
            fade = textCompoment.DOFade(0, 0.25f);
            curCombo = 1;
        }
         
    }

}
