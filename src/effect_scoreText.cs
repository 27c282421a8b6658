/*
 * Plays a floating score label: StartEffectScoreText shows the text and moves it to EndLocation,
 * then back to BeginLocation while it shrinks and fades. OnKill hides the label again at local
 * (0,250) and full scale; it runs on completion, on disable and before a restart.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class effect_scoreText : MonoBehaviour {

    Sequence sequence;

    public Text textCompoment;
    public float BeginLocation;
    public float EndLocation;

    string text;
    bool isPerfect;
    private int curCombo = 1;

    /// <summary>
    /// Only stores the string; the label shown is set by StartEffectScoreText.
    /// </summary>
    public String Text
    {
        get
        {
            return text;
        }

        set
        {
            text = value;
        }
    }

    private bool isKilled;

    // Use this for initialization
    private void Start () {
        this.isKilled = true;
        this.transform.localPosition = new Vector3(0, 250);
        this.textCompoment.color = new Color(1f, 1f, 1f, 0);
    }

    public void StartEffectScoreText(string scoreText)
    {
        // A running sequence is killed and reset first, so two sequences never drive the same
        // transform.
        if(!isKilled)
        {
            OnKill();
        }

        textCompoment.text = scoreText;

        sequence = DOTween.Sequence();

        this.isKilled = false;
        this.textCompoment.color = new Color(1f, 1f, 1f, 1f);

        sequence.Append(gameObject.transform.DOLocalMoveY(EndLocation, 0.25f));

        // The three 0.7 s tweens in this step are joined, so the move, shrink and fade finish
        // together.
        sequence.Append(gameObject.transform.DOLocalMoveY(BeginLocation, 0.7f).SetEase(Ease.InOutCirc, 0.5f));
        sequence.Join(gameObject.transform.DOScale(0.5f, 0.7f));
        sequence.Join(textCompoment.DOFade(0, 0.7f));

        sequence.OnComplete(() =>
        {
            OnKill();

        });
    }

    public void OnKill()
    {
        sequence.Kill();

        this.isKilled = true;
        this.transform.localScale = new Vector3(1, 1, 1);
        this.transform.localPosition = new Vector3(0, 250);
        this.textCompoment.color = new Color(1f, 1f, 1f, 0);
    }

    private void OnDisable()
    {
        OnKill();
    }
}
