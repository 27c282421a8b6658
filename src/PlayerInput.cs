/*
 * Turns presses on a touch gesture into runner moves along a rhythm-game road. Each press is rated
 * by how far the runner is from the road point it last touched, and the class also tracks
 * milestone stars, tutorial hints and progress-percent markers. OnTriggerEnter2D records which
 * point and milestone star were reached. PressedHandler then scores against that point, advances
 * pointIndex, steers the PlayerController and camera, and awards any pending milestone star. The
 * trigger, the tap handler and the revive and respawn methods share state through pointIndex,
 * reachedPointIndex, currStar, data.star and StepOnMilestone.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Evvezo.Utils;
using MoreMountains.Tools;
using TouchScript.Gestures;
using DG.Tweening;
using UnityEngine.UI;

public class PlayerInput : MoreMountains.Tools.Singleton<PlayerInput>
{
    /// <summary>
    /// Multiplied by Time.smoothDeltaTime in Update to give the lerp factor per frame toward
    /// newRotation.
    /// </summary>
    public float rotationSpeed = 10f;
    public float timeToReach = 1.2f;
    /// <summary>
    /// Degrees the camera turns on listed turn points; multiplied by the sign of the new
    /// direction's x.
    /// </summary>
    public float cameraAngle = 45f;
    /// <summary>
    /// Counts taps since the start or last respawn; PressedHandler advances it before using it as
    /// the road index.
    /// </summary>
    public int pointIndex;
    /// <summary>
    /// Next progress threshold in whole percent; SetReachPercentEffect raises it by 10 each time it
    /// fires.
    /// </summary>
    public int currPercent;
    /// <summary>
    /// Index of the road point the runner last touched, set by OnTriggerEnter2D from the point's
    /// data.
    /// </summary>
    public int reachedPointIndex;
    [HideInInspector]          public bool unlockNewSong;
    [HideInInspector]          public int IDsongUnlock;
    public GameObject playerChatBox;
    public Text myTextBox;
    public Text diePercent;
    /// <summary>
    /// Perfect ratings counted by checkDistance, with maxPerfectScore holding the largest value it
    /// has reached.
    /// </summary>
    [HideInInspector] public float perfectScore;
    [HideInInspector] public float maxPerfectScore;
    private Vector3 target = Vector3.zero;
    private Vector2 startPosition = Vector2.zero;
    /// <summary>
    /// Result record whose star value is saved by AddResultGame and read by IsContinueAvailaible.
    /// </summary>
    public ResultGamePlayData data = new ResultGamePlayData();
    /// <summary>
    /// Star of the last milestone touched, or -1 before any; PressedHandler copies it into
    /// data.star when a pending milestone is awarded.
    /// </summary>
    private int currStar = -1;
    /// <summary>
    /// How many tutorial hints AddTutorial places ahead of the start, and how far ahead
    /// SetTimeKillEffectTutorial places the next one.
    /// </summary>
    private int numberTutorial = 2;
    public TouchScript.Gestures.PressGesture gesture;
    [SerializeField] public GameObject[] ParticleEffect;
    /// <summary>
    /// Turns on the glide assist in PressedHandler; OnEnable sets it from the current song's
    /// difficulty.
    /// </summary>
    [SerializeField] public bool isHelp = false;
    public Transform posEffectCheckpoint;
    public Transform posEffectVictory;

    /// <summary>
    /// Width of one rating band in checkDistance; a distance below one band rates Perfect.
    /// </summary>
    public float perfectDistance = 0.2f;

    [Header("Raycasting")]
    public LayerMask centerCastMask;

    public PlayerController Controller { get { return controller; } }
    public string[] skins;
    /// <summary>
    /// Glide tween of the assist; killed on every tap so an earlier glide does not keep moving the
    /// runner.
    /// </summary>
    public Tweener HelpTween; 
    private PlayerController controller;
    public EffectController eController;

    private float t;
    private float angleOfCamera;
    private int continueLife = 1;

    [MoreMountains.Tools.Hidden]
    public Quaternion newRotation;
    /// <summary>
    /// When false, RotateCamera does nothing, including resets; set by SetupPlayer.
    /// </summary>
    private bool isCamRotate;
    private bool isTapped;

    /// <summary>
    /// Values double as effect variant indexes passed to the COMBO effect.
    /// </summary>
    enum scoreText { Perfect = 0, Good = 1, Bad = 2, Missing = 3};
    /// <summary>
    /// Road point the runner last touched; checkDistance measures from it, so a tap before any
    /// point is touched has nothing to measure.
    /// </summary>
    private PointObj currRoadPoint;
    

    /// <summary>
    /// Index of the last awarded milestone; RespawnLastPoint restarts the runner here.
    /// </summary>
    public int mileStonePointIndex;
    /// <summary>
    /// True while tutorial hints are shown; cleared by SetTimeKillEffectTutorial or by touching a
    /// milestone with more than one star.
    /// </summary>
    public bool inTutorial = false;

    public float startTime;
    private float _timeToReach;
    private int skinIndex;

    #region Init
    /// <summary>
    /// Subscribes the tap handler and turns the assist on only when the song selected in player
    /// settings has difficulty 0.
    /// </summary>
    void OnEnable()
    {
        gesture.Pressed += PressedHandler;
        if(Evvezo.Utils.Singleton<ConfigManager>.Instance.configSongData.GetSongData()[Evvezo.Utils.Singleton<PlayerDataService>.Instance.GetPlayerData().settingPlayerData.song].difficulty==0){
            isHelp = true;
        }else{
            isHelp = false;
        }
    }

    
    /// <summary>
    /// Shows the death bubble: the percent text counts up from 0 to the journey percent over 0.5 s,
    /// rounded to whole numbers, and one of nine fixed face strings is picked at random.
    /// </summary>
    public void ShowChatBox()
    {
        playerChatBox.gameObject.SetActive(true);
        float Percent = 0;
        DOTween.To(() => Percent, x => Percent = x, MoreMountains.Tools.Singleton<RoadManager>._instance.currentJourneyPercent * 100, 0.5f).OnUpdate(() =>
            {
                diePercent.text = Math.Round(Percent, 0) + "%";
            });

        // The integer Range excludes its upper bound, so the result is 0 to 8 and every case below
        // can be chosen.
        switch (UnityEngine.Random.Range(0, 9))
        {
            case 0: myTextBox.text = "o(>ω<)o"; break;
            case 1: myTextBox.text = ">\"<"; break;
            case 2: myTextBox.text = "[-_-]"; break;
            case 3: myTextBox.text = "T_T"; break;
            case 4: myTextBox.text = "(￣ヘ￣)"; break;
            case 5: myTextBox.text = "(⇀‸↼‶)"; break;
            case 6: myTextBox.text = "( `ε´ )"; break;
            case 7: myTextBox.text = "(>_<)"; break;
            case 8: myTextBox.text = "(>﹏<)"; break;
        }

    }

    #endregion

    #region Tutorial

    /// <summary>
    /// Places the first tutorial hints at road points 1 and 2, each facing the direction that
    /// leaves the point before it.
    /// </summary>
    public void AddTutorial()
    {
        inTutorial = true;
        eController.ResetTutorial();
        for (int i = 0; i < numberTutorial; i++)
        {
            Vector3 pos =  RoadManager.Instance.RoadPoint.GetPositionByIndex(i + 1);
            Vector2 direction = RoadManager.Instance.RoadPoint.GetNextPointDirection(i);
            eController.StartEffect((int)AddonType.TUTORIAL, pos, direction,0);
        }
    }

    /// <summary>
    /// Times the current hint to the runner's travel, then places the next hint further ahead. For
    /// example, at pointIndex 3 with offset 0 the new hint goes at point 5, facing the direction
    /// leaving point 4.
    /// </summary>
    public void SetTimeKillEffectTutorial(int indexPoint, Vector3 pos,int offsetIndex = 0)
    {
         float distance = RoadManager.Instance.RoadPoint.GetDistanceByIndex(pointIndex, pos);
         Vector3 pos1 =  RoadManager.Instance.RoadPoint.GetPositionByIndex(pointIndex + 1);
         // Seconds to cover the distance at run speed; for example, 3 units at speed 6 gives 0.5
         // s.
         float t = distance / controller.runSpeed;
         eController.SetSequence(t);

         pos1 =  RoadManager.Instance.RoadPoint.GetPositionByIndex(pointIndex + numberTutorial + offsetIndex);
         Vector2 Direction = RoadManager.Instance.RoadPoint.GetNextPointDirection(pointIndex + numberTutorial + offsetIndex - 1);
         
         eController.StartEffect((int)AddonType.TUTORIAL,pos1, Direction);
        inTutorial = false;
    }



    #endregion

    void OnDisable()
    { gesture.Pressed -= PressedHandler; }

    #region Gameplay

    /// <summary>
    /// Handles one tap. It rates the tap against the touched point and adds score unless the tap
    /// missed. It awards a milestone star waiting from the trigger, then turns or jumps the runner
    /// toward the next point and updates the camera, percent marker and speed.
    /// </summary>
    public void PressedHandler(object sender, EventArgs e)
    {
        if (controller.state == PlayerController.ActionState.DEAD)
        {
            return;
        }

        // pointIndex is advanced first, so the road lookups below all use the point being steered
        // toward.
        this.pointIndex += 1;
        int index = reachedPointIndex + 1;

        var scoreIndex = checkDistance();

        // No combo feedback is shown before the runner has touched a point past the start.
        if(reachedPointIndex != 0)
            eController.StartEffect((int)AddonType.COMBO, currRoadPoint.gameObject.transform.position, Vector3.zero, (int)scoreIndex);

        if (scoreIndex != scoreText.Missing)
        {
            Evvezo.Utils.SingletonMono<MainGameManager>.Instance.mainGameConfigs.TotalScoreGame += Evvezo.Utils.SingletonMono<MainGameManager>.Instance.mainGameConfigs.NodeScore;
            resultCtrl.ScoreText.text = Evvezo.Utils.SingletonMono<MainGameManager>.Instance.mainGameConfigs.TotalScoreGame.ToString();  

            // StepOnMilestone is set when a milestone is touched, so its star is only awarded by a
            // tap that does not miss.
            if (StepOnMilestone)
            {
                this.mileStonePointIndex = this.reachedPointIndex;
                data.star = currStar;
                eController.StartEffect((int)AddonType.MILESTONE, Vector3.zero, Vector3.zero, data.star - 1);
                OnCompleteEffect(data.star - 1, false);
                StepOnMilestone = false;
            }
        }

        float jumpRate = RoadManager.Instance.ReachPoint(pointIndex);
        Vector2 direction = RoadManager.Instance.RoadPoint.GetNextPointDirection(pointIndex);
        bool isJump = RoadManager.Instance.RoadPoint.CheckIsJumpNextPoint(pointIndex);

        float distance = 0;

        if (isJump)
        {
            distance = RoadManager.Instance.RoadPoint.GetJumpDistanceByIndex(pointIndex);
        }

        controller.Input(direction, isJump, distance);

        // Facing angle: down gives 180, right gives -90, left gives 90, and up gives 0.
        float angle = direction.y < 0 ? 180 : -90 * direction.x;
        newRotation = Quaternion.AngleAxis(angle, Vector3.forward);

        var directionX = (int)direction.x;
        RotateCamera(directionX * cameraAngle);

        // Progress in whole percent; for example, point 30 of 200 gives 15. Markers stop once
        // progress reaches 90.
        var precentValue = (int)(pointIndex / (float)RoadManager.Instance.dataCount * 100f);
        // With currPercent at 0 the first tap already passes this check, so a marker is placed one
        // tenth of the road ahead straight away.
        if (precentValue >= currPercent && precentValue < 90)
        {
            SetReachPercentEffect();
           
        }

        // A temporary speed change lasts until the next tap, which restores the base speed scaled
        // by the current pitch.
        if (controller.speedChangeTempolary)
        {
            controller.runSpeed = SingletonMono<MainGameManager>.Instance.mainGameConfigs.BASE_PLAYER_SPEED * RoadManager.Instance.pitchRate;
            controller.speedChangeTempolary = false;
        }


        HelpTween.Kill();

        // The assist only runs in easy songs, on a turn that is not a jump, when the tap matches
        // the reached point, at normal pitch, and when the rating is not Perfect. It then glides
        // the runner linearly to the next point, timed to that point's appearance in the audio,
        // plus 0.05 s. The last point has no next point to glide to.
        if (isHelp && !isJump && pointIndex == reachedPointIndex && RoadManager.Instance.pitchRate == 1 && scoreIndex != scoreText.Perfect
            && reachedPointIndex + 1 < RoadManager.Instance.RoadPoint.pointDatas.Count)
        {
            int directionY = (int)direction.y;
            isTurn = directionY > 0;

            var direcStraight = controller.Direction;

            beginPos = isTurn == false ? transform.position.y : transform.position.x;
            finalPos = isTurn == false ? currRoadPoint.transform.position.y : currRoadPoint.transform.position.x;

            nextPos = RoadManager.Instance.RoadPoint.pointDatas[reachedPointIndex + 1].position;
            // Seconds until the next point's beat in the audio; for example, a point at 12.4 s
            // with the audio at 12.0 s gives a 0.45 s glide after the added 0.05 s.
            deltaTime = RoadManager.Instance.RoadPoint.pointDatas[reachedPointIndex + 1].timeAppear - RoadManager.Instance.CurAudio.time;

            HelpTween = transform.DOMove(nextPos, deltaTime + 0.05f).SetAutoKill().SetEase(Ease.Linear);
        }
    }
    /// <summary>
    /// Raises the threshold by 10 and places a PERCENT marker one tenth of the road ahead. For
    /// example, with 200 points and pointIndex 20 the marker goes at point 40, facing the direction
    /// leaving point 39.
    /// </summary>
    private void SetReachPercentEffect()
    {
        currPercent += 10;
        int index = pointIndex + (int)(0.1f * RoadManager.Instance.dataCount);

        Vector3 position = RoadManager.Instance.RoadPoint.GetPositionByIndex(index);
        Vector2 Direction = RoadManager.Instance.RoadPoint.GetNextPointDirection(index - 1);

        SingletonMono<EffectController>.Instance.StartEffect((int)AddonType.PERCENT,position, Direction);
    }
    /// <summary>
    /// Rates by how many perfectDistance bands fit in the distance to the touched point. With 0.2,
    /// under 0.2 is Perfect, 0.2 to 0.4 is Good, 0.4 to 0.8 is Bad, and 0.8 or more is Missing.
    /// </summary>
    scoreText checkDistance()
    {
        float distance = Vector3.Distance(currRoadPoint.gameObject.transform.position, this.transform.position);
        switch ((int)Mathf.Abs(distance / perfectDistance))
        {
            case 0:
                {
                    perfectScore += 1;
                    if (perfectScore > maxPerfectScore) maxPerfectScore = perfectScore;
                    return scoreText.Perfect;
                }
            case 1:
                return scoreText.Good;
            case 2:
                return scoreText.Bad;
            case 3:
                return scoreText.Bad;
            default:
                {
                    return scoreText.Missing;
                }

        }

    }

    /// <summary>
    /// Caches the controller, starts the sprite rotation from the current one, and clears the star
    /// state and score text.
    /// </summary>
    void Start()
    {
        controller = GetComponent<PlayerController>();
        newRotation = controller.transform.rotation;

        data.star = 0;
        currStar = -1;
        resultCtrl.ScoreText.text = "0";
    }
    /// <summary>
    /// Only objects tagged Point count. The runner records the touched point and its index; a
    /// milestone also updates the star state and may finish the game.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Point")
        {
            this.currRoadPoint = col.GetComponent<PointObj>();
            this.reachedPointIndex = RoadManager.Instance.RoadPoint.GetIndexOfData(currRoadPoint.GetData());
            if (currRoadPoint.GetData().type == PointType.MILESTONE)
            {
                currStar = RoadManager.Instance.RoadPoint.pointDatas[reachedPointIndex].star;
                // Reaching a milestone worth more than one star ends the tutorial.
                if (inTutorial && currStar > 1)
                {
                    inTutorial = false;
                }
                // Star handling runs only when the milestone's star differs from the recorded one;
                // data.star never goes below 0.
                if (data.star != currStar)
                {
                    data.star = Math.Max(currStar, 0);
                    if (currStar < 3)
                    {
                        // In auto-play the tap is simulated after 0.9 units of travel; for
                        // example, at run speed 6 that is 0.15 s.
                        if (GameConst.IS_AUTO_PLAY && currStar != -1 && currStar != 3)
                        {
                            Sequence autoTap = DOTween.Sequence();

                            float delay = 0.9f / controller.runSpeed;

                            autoTap.AppendInterval(delay).
                                OnComplete(() => {
                                    autoTap.Kill();
                                    this.PressedHandler(null, EventArgs.Empty);
                                });
                           
                        }

                        if (currStar > -1)
                        {
                            StepOnMilestone = true;
                        }
                        
                    }
                    else
                    {
                        // Three stars or more are clamped to 3 and end the run: the road end is
                        // reached, the result is saved, and the finish effects play.
                        this.data.star = currStar = 3;
                        RoadManager.Instance.ReachEndPoint();
                        this.AddResultGame();
                        eController.StartEffect((int)AddonType.MILESTONE, Vector3.zero, Vector3.zero, data.star - 1);
                        eController.StartEffect((int)AddonType.CONFETTI, Vector3.zero, Vector3.zero, 0);
                        OnCompleteEffect(data.star - 1, true);
                    }
                }
            }
            else
            {
                if (GameConst.IS_AUTO_PLAY)
                {
                    Sequence autoTap = DOTween.Sequence();

                    float delay = 0.9f / controller.runSpeed;

                    autoTap.AppendInterval(delay).
                        OnComplete(() => {
                            autoTap.Kill();
                            this.PressedHandler(null, EventArgs.Empty);
                        });
                }
            }
        }
    }

    /// <summary>
    /// Lights the milestone icon with index star, which is the star count minus one. The icon
    /// scales to 1.3 over 0.2 s, holds 0.3 s, then settles at 0.55. At the end of a game it raises
    /// the PreFinishGame event after the same travel delay as an auto tap.
    /// </summary>
    void OnCompleteEffect(int star, bool isEndGame)
    {
        RoadManager.Instance.milestones[star].sprite = RoadManager.Instance.starActiveSprite;

        Sequence starPop = DOTween.Sequence();

        starPop.Append(RoadManager.Instance.milestones[star].gameObject.transform.DOScale(new Vector3(1.3f, 1.3f, 1.3f), 0.2f)).
            AppendInterval(0.3f).
            Append(RoadManager.Instance.milestones[star].gameObject.transform.DOScale(new Vector3(0.55f, 0.55f, 0.55f), 0.2f)).SetAutoKill();


        if (isEndGame)
        {
            Sequence completeGameSeq = DOTween.Sequence();
            completeGameSeq.AppendInterval(0.9f / controller.runSpeed).OnComplete(()=> { MoreMountains.Tools.MMEventManager.TriggerEvent(new MoreMountains.Tools.MMGameEvent("PreFinishGame")); });
        }
    }

    /// <summary>
    /// Eases the sprite toward newRotation each frame; at speed 10 and 60 fps it covers about a
    /// sixth of the remaining angle per frame.
    /// </summary>
    protected virtual void Update()
    {
        controller.skeletonAnimation.transform.rotation = Quaternion.Lerp(controller.skeletonAnimation.transform.rotation, 
                                                                            newRotation, rotationSpeed * Time.smoothDeltaTime);
    }

    /// <summary>
    /// Restarts from the beginning. All progress, star and milestone state is cleared, the map is
    /// rebuilt from point 0, and the runner, camera and rotation are reset once the map is rebuilt.
    /// </summary>
    public void RevivePlayer()
    {
        controller.state = PlayerController.ActionState.UNDEAD;
        controller.skeletonAnimation.loop = true;

        eController.resetStar();
        eController.ResetTutorial();

        eController.StartEffect((int)AddonType.COMBO, Vector3.zero, Vector3.zero, 4);

        pointIndex = 0;
        currPercent = 0;
        reachedPointIndex = mileStonePointIndex = 0;
        data.star = 0;
        currStar = -1;
        StepOnMilestone = false;

        RoadManager.Instance.ReachPoint(pointIndex);
        RoadManager.Instance.GenerateMapAfterRespawn(0, () =>
        {
            controller.Revive();
            RotateCamera(0, true);
            newRotation = Quaternion.AngleAxis(0, Vector3.forward);
            transform.position = Vector3.zero;
        });
    }
    /// <summary>
    /// Restarts at the last awarded milestone. The tap and reached indexes are set to it and the
    /// audio is rewound to that point's beat. Once the map is rebuilt, the runner is placed there
    /// facing the next direction.
    /// </summary>
    public void RespawnLastPoint()
    {
        controller.state = PlayerController.ActionState.UNDEAD;

        eController.StartEffect((int)AddonType.COMBO, Vector3.zero, Vector3.zero, 4);
        controller.skeletonAnimation.loop = true;

        // currStar is set one below the recorded star, and any pending award is dropped.
        currStar = data.star - 1;
        StepOnMilestone = false;

        int index = mileStonePointIndex;
        this.reachedPointIndex = this.pointIndex = index;

        RoadPointData respawnRoadPoint = RoadManager.Instance.RoadPoint.pointDatas[index];

        RoadManager.Instance.ReachPoint(pointIndex);
        RoadManager.Instance.CurAudio.time = RoadManager.Instance.RoadPoint.pointDatas[index].timeAppear;

        RoadManager.Instance.GenerateMapAfterRespawn(index, () =>
        {
            controller.Revive();

            Vector2 direction = RoadManager.Instance.RoadPoint.GetNextPointDirection(index);

            float angle = direction.y < 0 ? 180 : -90 * direction.x;
            newRotation = Quaternion.AngleAxis(angle, Vector3.forward);

            transform.position = respawnRoadPoint.position;

            var directionX = (int)direction.x;
            RotateCamera(directionX * cameraAngle, true);
        });
    }
    /// <summary>
    /// A reset turns the camera at once. Otherwise it turns only when pointIndex appears in the
    /// road's onCameraRotate list, once for the first match.
    /// </summary>
    private void RotateCamera(float angle, bool reset = false)
    {
        if (!isCamRotate) return;

        if (reset)
        {
            FollowCamera.Instance.RotateCamera(angle, Vector3.forward, reset);
        }
        else
        {
            for (int i = 0; i < RoadManager.Instance.onCameraRotate.Length; i++)
            {
                if (pointIndex == RoadManager.Instance.onCameraRotate[i])
                {
                    FollowCamera.Instance.RotateCamera(angle, Vector3.forward, reset);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// May run before Start, so it fetches the controller itself. Jump distance is half the run
    /// speed; for example, speed 8 gives 4.
    /// </summary>
    public void SetupPlayer(bool isCamRotate, int characterID, float runSpeed)
    {
        if (controller == null) controller = GetComponent<PlayerController>();

        this.isCamRotate = isCamRotate;
        controller.runSpeed = runSpeed;
        controller.JumpDistance = runSpeed / 2;
    }
    /// <summary>
    /// Enables taps and sets the runner moving toward the next point from reachedPointIndex. It
    /// then resumes the tutorial and, at the very start, times the first hint sequence to the
    /// distance to point 0.
    /// </summary>
    public void Play()
    {
        gesture.enabled = true;

        controller.Input(RoadManager.Instance.RoadPoint.GetNextPointDirection(reachedPointIndex), false, 0);

        Vector2 direction = RoadManager.Instance.RoadPoint.GetNextPointDirection(reachedPointIndex);

        float angle = direction.y < 0 ? 180 : -90 * direction.x;
        newRotation = Quaternion.AngleAxis(angle, Vector3.forward);

        controller.state = PlayerController.ActionState.RUN;
        controller.skeletonAnimation.loop = true;



        if (inTutorial)
        {
            eController.resumeTutorial();
            if (pointIndex == 0)
            {
                float distance = RoadManager.Instance.RoadPoint.GetDistanceByIndex(pointIndex, transform.position);
                float time = distance / controller.runSpeed;
                eController.StartSequence(time);
            }
        }
    }

    /// <summary>
    /// Disables taps, stops the runner with a zero direction and pauses tutorial hints.
    /// </summary>
    public void Stop()
    {
        gesture.enabled = false;
        controller.Input(Vector2.zero, false, 0);

        if (inTutorial)
        {
            eController.pauseTutorial();
        }
    }

    /// <summary>
    /// Saves the result record and returns its star count.
    /// </summary>
    public int AddResultGame(bool isGameMode = false)
    {
        Evvezo.Utils.Singleton<PlayerDataService>.Instance.AddResultGamePlay(data, true);
        return data.star;
    }
    /// <summary>
    /// A continue is offered when endless continues remain, or otherwise only after at least one
    /// star.
    /// </summary>
    public bool IsContinueAvailaible(int endlessCount)
    {
        if (endlessCount > 0)
            return true;
        if (data.star < 1)
            return false;

        return true;
    }

    /// <summary>
    /// Applies the skin at skinIndex and moves the index on by one for the next call.
    /// </summary>
    public void SetPlayerSkin()
    {
        controller.ChangeNewSkin(skins[skinIndex++]);
    }

    [SerializeField] ResultCtrl resultCtrl;
    /// <summary>
    /// Set by OnTriggerEnter2D when a milestone is touched and cleared once PressedHandler awards
    /// it or a revive drops it.
    /// </summary>
    private bool StepOnMilestone = false;
    private bool isOnlyChangePosX = false;
    static TweenCallback nu;
    private float beginPos;
    private bool isTurn;
    private float finalPos;
    private Vector2 nextPos;
    private float deltaPos;
    private float deltaTime;
    #endregion

    /// <summary>
    /// Steers like PressedHandler toward the point after the one reached, without scoring. isTapped
    /// stays true for 0.05 s after the move, and in the dead case too, since the wait runs after
    /// either branch.
    /// </summary>
    IEnumerator Tapped()
    {
        isTapped = true;

        if (controller.state == PlayerController.ActionState.DEAD)
        {
            isTapped = false;
            yield return true;
        }
        else
        {
            int index = reachedPointIndex + 1;

            float jumpRate = RoadManager.Instance.ReachPoint(index);
            Vector2 direction = RoadManager.Instance.RoadPoint.GetNextPointDirection(index);

            // The jump distance is passed even when the next move is not a jump.
            bool isJump = RoadManager.Instance.RoadPoint.CheckIsJumpNextPoint(index);

            float distance = RoadManager.Instance.RoadPoint.GetJumpDistanceByIndex(index);
            controller.Input(direction, isJump, distance);

            float angle = direction.y < 0 ? 180 : -90 * direction.x;
            newRotation = Quaternion.AngleAxis(angle, Vector3.forward);

            var directionX = (int)direction.x;
            RotateCamera(directionX * cameraAngle);

            float currTime = RoadManager.Instance.RoadPoint.pointDatas[index].timeAppear;
            float _timeToReach = RoadManager.Instance.CurAudio.time;
            float dTime = _timeToReach - currTime;
            float currTimeInput = Time.timeSinceLevelLoad - startTime;
        }

        yield return new WaitForSeconds(0.05f);
        isTapped = false;
    }




}
