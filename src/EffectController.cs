/*
 * Pre-creates pools of effect objects in Start from parallel inspector arrays, then StartEffect
 * dispatches on an effect index to show perfect taps and score text, milestone stars, a trophy,
 * tutorial markers or percent labels. Start must run before any other call, since every method
 * reads the pools it fills. Calls share combo counters, a round-robin tutorial cursor with a press
 * count, and a cursor over the percent labels. Timed effects append to a fresh DOTween sequence
 * whose completion callback kills it and hides or resets what was shown.
 */
using MoreMountains.Tools;
using Evvezo.Utils;
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;

public class EffectController : SingletonMono<EffectController>
{
    /// <summary>
    /// Parent transforms per effect kind; slot 3 parents both the tutorial markers and the percent
    /// labels.
    /// </summary>
    [Header("Position Effect")]
    public Transform[] posEffects;
    
    /// <summary>
    /// Prefabs by slot: 0 perfect tap, 1 milestone, 2 trophy, 3 tutorial marker, 4 score text, 5
    /// percent label with a TextMesh.
    /// </summary>
    [Header("Prefab Effect")]
    public GameObject[] Effects;

    /// <summary>
    /// Start reads the pool sizes at slots 0, 1, 3 and 5; tutorial wrap-around also uses slot 3.
    /// </summary>
    [Header("Number of Effects PreCreate")]
    public int[] NumberEffects;

    /// <summary>
    /// Start and resetStar index exactly three renderers, so at least three are needed.
    /// </summary>
    [Header("Stars milestone")]
    public SpriteRenderer[] StarMilestone;

    [HideInInspector]
    public int maxPressTutorial = 14;
    private float timeFade = 0.5f;

    /// <summary>
    /// Can grow past its pre-created size when every copy is active.
    /// </summary>
    private List<GameObject> poolEffect0 = new List<GameObject>();
    private List<GameObject> poolEffect1 = new List<GameObject>();
    private GameObject poolEffect2;
    private List<GameObject> poolEffect3 = new List<GameObject>();
    private List<GameObject> poolEffect4 = new List<GameObject>();
    /// <summary>
    /// Score text object stays active for the whole scene.
    /// </summary>
    private GameObject poolEffect5;
    private List<TextMesh> poolEffect6 = new List<TextMesh>();

    private effect_scoreText ScoreEffect;

    /// <summary>
    /// Slot of the next tutorial marker to show, kept in 0..NumberEffects[3]-1.
    /// </summary>
    private int currIndexTutorial = 0;
    /// <summary>
    /// Counts case-3 calls against maxPressTutorial.
    /// </summary>
    private int currTutorial = 0;
    /// <summary>
    /// Slot of the next percent label to reuse.
    /// </summary>
    private int currReachPercent = 0;

    // use this for init
    private void Start()
    {
        for (int i = 0; i < NumberEffects[0]; i++)
        {
            GameObject Perfectgo = Instantiate(Effects[0], posEffects[0]);
            Perfectgo.SetActive(false);
            poolEffect0.Add(Perfectgo);
        }
        for (int i = 0; i < NumberEffects[1]; i++)
        {
            GameObject MileStonego = Instantiate(Effects[1], posEffects[1]);
            MileStonego.SetActive(false);
            poolEffect1.Add(MileStonego);
        }
        poolEffect2 = Instantiate(Effects[2], posEffects[2]);
        poolEffect2.SetActive(false);
        for (int i = 0; i < NumberEffects[3]; i++)
        {
            GameObject Tutorial = Instantiate(Effects[3], posEffects[3]);
            Tutorial.SetActive(false);
            poolEffect3.Add(Tutorial);
        }

        // Stars start fully transparent so milestones can reveal them.
        for (int i = 0; i < 3; i++)
        {
            StarMilestone[i].color = new Vector4(1f, 1f, 1f, 0f);
        }

        GameObject ScoreText = Instantiate(Effects[4], posEffects[4]);
        ScoreText.SetActive(true);
        poolEffect5 = ScoreText;
        ScoreEffect = poolEffect5.GetComponent<effect_scoreText>();

        for (int i = 0; i < NumberEffects[5]; i++)
        {
            // Percent labels share the tutorial parent at posEffects[3].
            GameObject ReachPercentGo = Instantiate(Effects[5], posEffects[3]);
            ReachPercentGo.SetActive(false);
            poolEffect6.Add(ReachPercentGo.GetComponent<TextMesh>());
        }

    }
    /// <summary>
    /// Tweens all three stars to transparent over timeFade seconds.
    /// </summary>
    public void resetStar()
    {
        for (int i = 0; i < 3; i++)
        {
            StarMilestone[i].DOFade(0, timeFade);
        }
    }
    [HideInInspector]
    public int curCombo = 0;
    [HideInInspector]
    public int curMaxCombo = 0;
    /// <summary>
    /// Whether the last score result was Perfect, which decides if the "x N" suffix is shown.
    /// </summary>
    private bool isPerfect = false;
    /// <summary>
    /// Number is the milestone slot for case 1 and the score kind for case 4; dir.x sets marker
    /// rotation for cases 3 and 5.
    /// </summary>
    public void StartEffect(int effectIndex, Vector3 pos, Vector2 dir, int Number = 0)
    {
        Sequence seq = DOTween.Sequence();
        switch (effectIndex)
        {
            // Perfect visuals are shown through case 4 with Number 0.
            case 0: //effect perfect 
                break;
            case 1://milestone 
                ShowMilestoneEffect(Number, seq);
                // A milestone also switches the camera to a new random background colour.
                FollowCamera.Instance.TransferBackgroundColor(true);
                break;
            case 2://winner crowTrophy
                poolEffect2.SetActive(true);
                SoundPalette.Instance.PlaySoundEffect(SoundPalette.SOUND_EFFECT.CROWNCLAPPING);
                // Trophy stays visible for five seconds before FinishGame is raised.
                seq.AppendInterval(5).OnComplete(() =>
                {
                    seq.Kill();
                    poolEffect2.SetActive(false);
                    MMEventManager.TriggerEvent(new MMGameEvent("FinishGame"));
                });
                break;
            case 3: //tutorial
                currTutorial++;
                // With the default of 14, the fifteenth and later calls show nothing but still
                // move the cursor.
                if (currTutorial > maxPressTutorial)
                {
                    GetNextIndex();
                    return;
                }
                else
                {
                    GameObject Go = poolEffect3[currIndexTutorial];
                    Go.SetActive(true);
                    // dir.x of 1 rotates -90 degrees, -1 rotates 90, and 0 leaves it upright.
                    Go.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -90 * dir.x));
                    Go.transform.position = pos;
                    Go.GetComponent<effect_tutorial>().Index = currIndexTutorial;
                    // The cursor moves on after each marker, so it points at the slot that will be
                    // shown next.
                    GetNextIndex();
                }
                break;
            case 4: // Score while reaching milestone
                ShowEffectTextScore(Number, pos, seq);
                break;
            case 5: // Reach percent
                GameObject ReachPercentGo = poolEffect6[currReachPercent].gameObject;
                // The TextMesh keeps the percent read from PlayerInput at the moment of the call.
                poolEffect6[currReachPercent].text = PlayerInput.Instance.currPercent + "%\n";
                ReachPercentGo.SetActive(true);
                ReachPercentGo.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -90 * dir.x));
                ReachPercentGo.transform.position = pos;
                // Round robin: with three labels the cursor runs 0, 1, 2, 0, so a label can be
                // reused while still shown.
                if (currReachPercent == poolEffect6.Count - 1)
                {
                    currReachPercent = 0;
                }
                else
                {
                    currReachPercent++;
                }
                break;
            default:
                Debug.LogError("Unknow Effect");
                break;
        }
    }

    void ShowEffectTextScore(int number, Vector3 pos, Sequence seq)
    {
        // Number 0 is Perfect, 1 Good, 2 Bad; any other value quietly ends the combo.
        switch (number)
        {
            case 0:     // Perfect
                // From a broken streak, three Perfects show "PERFECT!", "PERFECT! x2", "PERFECT!
                // x3", with curCombo at 1, 2, 3 and curMaxCombo keeping the highest.
                if (isPerfect)
                {
                    curCombo++;
                    if (curCombo > curMaxCombo)
                        curMaxCombo = curCombo;
                    ScoreEffect.StartEffectScoreText("PERFECT! x" + curCombo );
                }
                else
                {
                    isPerfect = true;
                    curCombo++;
                    if (curCombo > curMaxCombo)
                        curMaxCombo = curCombo;
                    ScoreEffect.StartEffectScoreText("PERFECT!");
                }

                // The tap effect reads curCombo, so the count must be updated first.
                EffectPerfectTap(pos, seq);
                break;
            case 1:     // Good
                isPerfect = false;
                curCombo = 0;
                ScoreEffect.StartEffectScoreText("GOOD!");
                break;

            case 2:     // Bad
                isPerfect = false;
                curCombo = 0;
                ScoreEffect.StartEffectScoreText("BAD!");
                break;

            default:    // Normal
                isPerfect = false;
                curCombo = 0;
                break;
        }
    }

    /// <summary>
    /// Number must index poolEffect1; the star loop treats it as the count of lit stars minus one.
    /// </summary>
    void ShowMilestoneEffect(int Number, Sequence sequence)
    {
        poolEffect1[Number].SetActive(true);
        // Each step tilts 25 degrees clockwise, so Number 2 gives -50.
        float z = Number * -25;
        poolEffect1[Number].transform.localRotation = Quaternion.Euler(0, 0, z);

        // After two seconds, stars up to Number go opaque and the rest 25 percent, e.g. Number 1
        // lights stars 0 and 1 and dims star 2.
        sequence.AppendInterval(2).AppendCallback(() =>
        {
            for (int i = 0; i <= 2; i++)
            {
                if (i <= Number)
                {
                    StarMilestone[i].color =  new Vector4(1f, 1f, 1f, 1f);
                }
                else
                    StarMilestone[i].color =  new Vector4(1f, 1f, 1f, 0.25f);
            }
            poolEffect1[Number].SetActive(false);
        }).AppendInterval(3).OnComplete(() =>
        {
            sequence.Kill();
            resetStar();
        });
    }
    void EffectPerfectTap(Vector3 pos, Sequence sequence)
    {
        // When every perfect effect is active, a fast streak adds one more copy to the pool.
        GameObject perfectEffect = GetPoolIndex(poolEffect0);
        if (perfectEffect == null)
        {
            perfectEffect = Instantiate(Effects[0], posEffects[0]);
            poolEffect0.Add(perfectEffect);
        }
        perfectEffect.SetActive(true);
        // Colour tracks the streak: 1 or 2 white, 3 yellow, 4 red with a little green, 5 red, 6
        // red-blue, and any other count white with the extra flag set.
        switch (curCombo)
        {
            case 1:
            case 2:
                perfectEffect.GetComponent<effect_Perfect>().changeColor(Color.white);
                break;
            case 3:
                perfectEffect.GetComponent<effect_Perfect>().changeColor(Color.yellow);
                break;
            case 4:
                perfectEffect.GetComponent<effect_Perfect>().changeColor(new Color(1f, 47 / 255f, 0f, 1f));
                break;
            case 5:
                perfectEffect.GetComponent<effect_Perfect>().changeColor(Color.red);
                break;
            case 6:
                perfectEffect.GetComponent<effect_Perfect>().changeColor(new Color(241 / 255f, 0f, 1f, 1f));
                break;
            default:
                perfectEffect.GetComponent<effect_Perfect>().changeColor(Color.white, true);
                break;
        }
        perfectEffect.transform.position = pos;

        // Each tap effect hides itself one second after it appears.
        sequence.AppendInterval(1).OnComplete(() =>
        {
            sequence.Kill();
            perfectEffect.SetActive(false);
        });

    }

    internal void StartSequence(float debugTime)
    {
        // Only the first marker slot receives the extra time.
        poolEffect3[0].GetComponent<effect_tutorial>().AddTimeKill(debugTime);
    }
    /// <summary>
    /// OnKill on every marker, then the cursor and press count return to zero so markers appear
    /// again.
    /// </summary>
    internal void ResetTutorial()
    {
        for (int i = 0; i < NumberEffects[3]; i++)
        {
            poolEffect3[i].GetComponent<effect_tutorial>().OnKill();
        }
        currIndexTutorial = 0;
        currTutorial = 0;
    }

    /// <summary>
    /// Returns the first inactive object, or null when the list is empty or all are active.
    /// </summary>
    private GameObject GetPoolIndex(List<GameObject> poolEffect)
    {
        for (int i = 0; i < poolEffect.Count; i++)
        {
            if (!poolEffect[i].activeInHierarchy)
            {
                return poolEffect[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Ends the marker at the cursor if it is visible and gives the following slot the timer,
    /// wrapping to 0 after the last; the cursor itself is unchanged.
    /// </summary>
    internal void SetSequence(float timer)
    {
        if (poolEffect3[currIndexTutorial].activeInHierarchy)
        {
            poolEffect3[currIndexTutorial].GetComponent<effect_tutorial>().OnKill();
        }
        int tempIndexTutorialNext = currIndexTutorial + 1;
        if (tempIndexTutorialNext >= NumberEffects[3])
        {
            tempIndexTutorialNext = 0;
        }
        poolEffect3[tempIndexTutorialNext].GetComponent<effect_tutorial>().AddTimeKill(timer);
    }

    void GetNextIndex()
    {
        // With four markers, slot 3 wraps to 0.
        int tempIndexTutorialNext = currIndexTutorial + 1;
        if (tempIndexTutorialNext >= NumberEffects[3])
        {
            tempIndexTutorialNext = 0;
        }
        currIndexTutorial = tempIndexTutorialNext;
    }

    internal void pauseTutorial()
    {
        // Acts on the cursor slot, which after a case-3 call is the slot to be shown next.
        poolEffect3[currIndexTutorial].GetComponent<effect_tutorial>().pauseEffect();
    }

    internal void resumeTutorial()
    {
        poolEffect3[currIndexTutorial].GetComponent<effect_tutorial>().resumeEffect();
    }
}
