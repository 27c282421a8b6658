/*
 * Turns a song's note timings into a winding road of points and segments, then shows only the part
 * of that road near the player. SetupRoad thins the notes and builds every point's data at once,
 * and sets InitState to 1 when done. A coroutine waiting on InitState fills the object pools and
 * builds the first window around point 0, then sets InitState to 2. From then on, Update checks
 * every half second: it adds pooled point and line objects ahead while the last one is in sight,
 * and returns those behind to the pools. The same manager also plays the song, fills the progress
 * bar and resets the milestone stars.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Evvezo.Data;
using Evvezo.Utils;
using MoreMountains.Tools;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

/// <summary>
/// Singleton through MoreMountains.Tools that owns the full point data in RoadPoint, the live and
/// pooled point and line objects, song playback and the progress bar.
/// </summary>
public class RoadManager : MoreMountains.Tools.Singleton<RoadManager>
{
    /// <summary>
    /// Index most recently passed to ReachPoint.
    /// </summary>
    public int currPoint;
    /// <summary>
    /// Number of kept notes after ReworkContent and after the possible removal of an early first
    /// note, recorded before the build loop.
    /// </summary>
    public int dataCount;
    public PlayerInput player;
    public GameObject pointPrefab;
    public Transform pointHolder;
    public SpriteRenderer linePercent;
    public SpriteRenderer[] milestones;
    public float minDis = 1;
    /// <summary>
    /// Smallest gap in seconds allowed between two kept notes in ReworkContent; closer notes are
    /// dropped.
    /// </summary>
    public float minSyncNote = .1f;
    public float minSyncMilestone = 1;
    public float lineWidth = 1.5f;
    public float timeInit = 2f;
    public readonly float PointEndWidth = .75f;
    /// <summary>
    /// Radius in world units that decides which points stay alive, measured from the player while
    /// streaming and from the respawn point while rebuilding.
    /// </summary>
    public float playerSight = 15;

    /// <summary>
    /// Holds every point of the song, built once in CreatePointRoadData; the live objects in
    /// _roadObjs only cover a window of it.
    /// </summary>
    public RoadPoints RoadPoint;

    /// <summary>
    /// speed * jumpduration
    /// </summary>
    private float jumpDis;

    /// <summary>
    /// Notes after ReworkContent; CreatePointRoadData may still remove the first one.
    /// </summary>
    private List<NoteData> data = new List<NoteData>();
    private Vector2 startPoint = Vector2.zero;
    /// <summary>
    /// Count of same-direction turns in a row that makes the next one flip; with 2, a second left
    /// in a row becomes a right.
    /// </summary>
    private int randomThreshold = 2;
    private Material roadMat;
    /// <summary>
    /// Width of the progress sprite at 100 percent.
    /// </summary>
    private float journeyWidth = 6f;
    public float currentJourneyPercent;
    public Sprite starActiveSprite;
    [SerializeField] private Sprite starNormalSprite;
    private AudioClip curSong;
    /// <summary>
    /// Passed to PlaySound by PlayMusicNow; PlayMusic passes 1 in the same place.
    /// </summary>
    [HideInInspector] public float pitchRate = 1;

    public AudioSource CurAudio { get; set; }

    /// <summary>
    /// 0 while building, 1 once the point data exists, 2 once the first window is shown and
    /// streaming runs; C_StartGenerateMap waits on it.
    /// </summary>
    public int InitState { get; set; }

    private int _curTestMatIndex = 0;
    /// <summary>
    /// A time in seconds that CreatePointRoadData turns into a distance (timeOffset * runSpeed) to
    /// pad the first point.
    /// </summary>
    public float timeOffset = 0.1f;
    /// <summary>
    /// Recomputed from timeOffset before it is used, so this starting value is replaced.
    /// </summary>
    private float initDisOffset = .35f; // 0.35 sec
    private readonly List<LineRenderer> lineList = new List<LineRenderer>();
    /// <summary>
    /// Counts points that had to turn because they follow a milestone or jump point, or are
    /// milestones themselves.
    /// </summary>
    [HideInInspector] public int onLandCount;
    /// <summary>
    /// Note indices picked from pointRotateList at even steps at the end of CreatePointRoadData.
    /// </summary>
    [HideInInspector]public int[] onCameraRotate;
    private int matIDCurrent;
    private WorldInfoItem worldInfo;
    private float _timeFromStartMusic;
    
    /// <summary>
    /// Note indices whose points were made to turn left or right instead of having a free choice.
    /// </summary>
    [HideInInspector] public List<int> pointRotateList = new List<int>();
    
    /// <summary>
    /// The order matters: the notes are filtered before CreatePointRoadData reads them, and the
    /// prefabs are set up before any pooled copy exists. Because CreatePointRoadData runs to the
    /// end at once and sets InitState to 1, the coroutine started last finds the data ready.
    /// </summary>
    public                   void SetupRoad(List<NoteData> data, AudioClip song, int matID, int playCount)
    {
        InitState = 0;
        this.data = ReworkContent(data);
        jumpDis = player.Controller.runSpeed * player.Controller.jumpDuration;
        DecorationManager.instance.InitDecoration(matID);
        worldInfo = WorldItemHolder.Instance.GetItemByOrder(matID);
        // Sets up the point and line prefabs with this world's look, so every later Instantiate
        // copies that setup.
        InitRoadPoint(worldInfo.pointInfo);
        InitLine(worldInfo.lineInfo);
        CreatePointRoadData();
        curSong = song;
        StartGenerateMap();
    }

    /// <summary>
    /// Compares each note with the last kept note, not the previous raw one, so the notes must be
    /// in time order. Example with minSyncNote 0.1 and times 0.00, 0.05, 0.12, 0.18, 0.25: 0.00 and
    /// 0.05 fall under 0.1 from the start value 0 and are dropped. 0.12 is kept, 0.18 is only 0.06
    /// later and is dropped, and 0.25 is kept.
    /// </summary>
    private List<NoteData> ReworkContent(List<NoteData> _data)
    {
        float lastestTimeAppear = 0f;
        List<NoteData> reworkedData = new List<NoteData>(_data.Count);
        for (int i = 0; i < _data.Count; i++)
        {
            if (_data[i].timeAppear - lastestTimeAppear >= minSyncNote)
            {
                lastestTimeAppear = _data[i].timeAppear;
                reworkedData.Add(_data[i]);
            }
        }
        return reworkedData;
    }

    /// <summary>
    /// Drives the streaming tick.
    /// </summary>
    private void Update()
    {
        UpdateRoadGenerator();
    }

    private List<int> GetDontCreatePointList(List<NoteData> notes, List<int> milestoneIndex)
    {
        var result = new List<int>();
        System.Func<float, float, bool> isSyncNote = (f1, f2) => Mathf.Abs(f1 - f2) > minSyncMilestone;
        return result;
    }
    
    /// <summary>
    /// Spaces the points so that a player running at runSpeed reaches each one on its note:
    /// distance is runSpeed times the time gap. At each note it also picks a turn, stores the
    /// resulting direction on the previous point, and adds the line segments from the previous
    /// point to the new one.
    /// </summary>
    private void CreatePointRoadData()
    {
        var stopwatch = Stopwatch.StartNew();
        
        initDisOffset = timeOffset * player.Controller.runSpeed;

        var paddingOffsetStart = initDisOffset;
        // Needs at least one note, since data[0] is read directly; a first note at or before 1
        // second is dropped.
        if (data[0].timeAppear <= 1f) data.RemoveAt(0);
        initDisOffset = timeOffset * player.Controller.runSpeed;
        // The road starts with a milestone point at startPoint facing up, stored at index 0 with
        // star -1.
        RoadPoint = new RoadPoints();
        var startData = new RoadPointData
        {
            position = startPoint,
            directionType = PointDirectionType.NONE,
            direction = Vector2.up,
            type = PointType.MILESTONE,
            star = -1
        };
        RoadPoint.AddPointData(startData, 0);
        var direction = Vector3.up;
        int lastRotate = 0;
        int checkRotate = 0;
        // Milestones sit at 30 and 60 percent of the notes and at the last note; with 100 notes
        // these are indices 30, 60 and 99. The first also sets the tutorial press limit.
        int milestone1 = (int) (data.Count * .3f);
        EffectController.instance.maxPressTutorial = milestone1;
        int milestone2 = (int) (data.Count * .6f);
        int endSong = data.Count - 1;
        List<int> milestoneIndex = new List<int> {milestone1, milestone2, endSong};
        // The first turn only records its rotation; decoration checks compare each later turn with
        // the one before.
        Quaternion lastQua = Quaternion.identity;
        bool isFirst = false;
        List<int> dontCreatePointList = GetDontCreatePointList(data, milestoneIndex);
        // Set after a random straight pick, so the next free pick must turn left or right; two
        // free straight picks never come in a row.
        bool isCalculatingRandom = false;
        dataCount = data.Count;
        for (var i = 0; i < data.Count; i++)
        {
            // Notes with the same time as the previous note add no point.
            if (i > 0 && data[i].timeAppear == data[i - 1].timeAppear) continue;
            if (dontCreatePointList.Contains(i)) continue;
            // Only used for i == 0, the distance from the start point; e.g. runSpeed 10,
            // timeOffset 0.1 and a note at 2 s give 10 * 2 + 1 = 21 units.
            var dis = player.Controller.runSpeed * data[i].timeAppear + paddingOffsetStart;
            if (i > 0)
            {
                var index = -1;
                while (dontCreatePointList.Contains(i + index))
                    index--;
                if (i + index < 0) continue;
                // Later points use the gap to the previous note; 0.4 s at runSpeed 10 is 4 units,
                // and a zero gap adds no point.
                var timeAppear = (data[i].timeAppear - data[i + index].timeAppear);
                dis = player.Controller.runSpeed * timeAppear;
                if (dis == 0) continue;
            }
            var pointData = new RoadPointData();
            pointData.timeAppear = data[i].timeAppear;
            var rotate = 0;
            // Right after a milestone or jump point, and at a milestone note, the road must turn,
            // so no jump follows there.
            if (RoadPoint.lastData.type == PointType.MILESTONE||
                RoadPoint.lastData.directionType == PointDirectionType.JUMP ||
                i == milestone1 || i == milestone2 || i == endSong)
            {
                // Random.Range with ints leaves out the upper bound, so this gives -1 or 1.
                rotate = Random.Range(0, 2) * 2 - 1;
                pointRotateList.Add(i);
                onLandCount++;
            }
            else if (dis < player.Controller.runSpeed / 2f + 2)
            {
                rotate = Random.Range(0, 2) * 2 - 1;
                pointRotateList.Add(i);
            }
            else
            {
                if (!isCalculatingRandom)
                {
                    // Gives -1, 0 or 1; 0 later becomes a jump.
                    rotate = Random.Range(-1, 2) ;
                    if (rotate == 0)
                    {
                        isCalculatingRandom = true;
                    }
                    else
                    {
                        isCalculatingRandom = false;
                    }
                }
                else
                {
                    rotate = Random.Range(0, 2) * 2 - 1;
                    isCalculatingRandom = false;
                }
            }
            // 90 turns counter-clockwise about z and is stored as LEFT; -90 is stored as RIGHT.
            rotate = 90 * rotate;
            if (rotate != 0)
            {
                // checkRotate counts same-direction turns in a row. When it reaches
                // randomThreshold, the turn is flipped and the count starts again at 1. Straight
                // picks leave lastRotate and the count as they were.
                if (rotate != lastRotate)
                {
                    checkRotate = 1;
                }
                else
                {
                    checkRotate++;
                    if (checkRotate == randomThreshold)
                    {
                        rotate *= -1;
                        checkRotate = 1;
                    }
                }

                lastRotate = rotate;
            }

            // The turn takes place at the previous point, so that point's data gets the new
            // direction and type. Notes with stringIndex 4 and the first note leave the direction
            // unchanged.
            if (data[i].stringIndex != 4 && i != 0)
            {
                direction = Quaternion.Euler(0, 0, rotate) * direction;
                // The rotation from up to the new direction is compared with the last one to place
                // decorations.
                var qua = Quaternion.FromToRotation(Vector3.up, direction);
                RoadPoint.lastData.direction = direction;
                switch (rotate)
                {
                    case -90:
                        RoadPoint.lastData.directionType = PointDirectionType.RIGHT;
                        break;
                    case 90:
                        RoadPoint.lastData.directionType = PointDirectionType.LEFT;
                        break;
                    case 0:
                        RoadPoint.lastData.directionType = PointDirectionType.JUMP;
                        break;
                    default:
                        // Only -90, 0 and 90 can reach here, so this branch only logs.
                        Debug.LogError("rd = something else " + rotate);
                        break;
                }

                if (!isFirst)
                {
                    lastQua = qua;
                    isFirst = true;
                }
                else
                {
                    GenDecorationAnim(lastQua, qua, RoadPoint.lastData);
                    lastQua = qua;
                }
            }

            // Milestones get stars 1 to 3 in milestoneIndex order, plus their own turn type and
            // direction.
            if (milestoneIndex.Contains(i))
            {
                pointData.type = PointType.MILESTONE;
                pointData.star = milestoneIndex.IndexOf(i) + 1;
                switch (rotate)
                {
                    case -90:
                        pointData.directionType = PointDirectionType.RIGHT;
                        break;
                    case 90:
                        pointData.directionType = PointDirectionType.LEFT;
                        break;
                    case 0:
                        pointData.directionType = PointDirectionType.JUMP;
                        break;
                    default:
                        pointData.directionType = PointDirectionType.NONE;
                        break;
                }

                pointData.direction = direction;
            }

            // Uses the direction that was already turned at this note.
            pointData.position = RoadPoint.LastPoint + dis * direction;
            if (RoadPoint.lastData != null)
            {
                pointData.lines = new List<LineInfo>(3);
                // After a jump point, only the landing part is drawn; the last note and all others
                // use GetLineList.
                if (RoadPoint.lastData.directionType == PointDirectionType.JUMP)
                    pointData.lines.AddRange(GetLineinJump(RoadPoint.lastData, pointData));
                else if (i == data.Count - 1)
                {
                    pointData.lines.AddRange(GetLineList(RoadPoint.lastData, pointData, true));
                }
                else
                {
                    pointData.lines.AddRange(GetLineList(RoadPoint.lastData, pointData));
                }
            }

            RoadPoint.AddPointData(pointData, i);
        }
        
        // Lets C_StartGenerateMap go on.
        InitState = 1;
        var playerData = Evvezo.Utils.Singleton<PlayerDataService>.Instance.GetPlayerData();
        var song = playerData.settingPlayerData.song;
        Debug.Log(song);
        // A percentage taken from a player setting, clamped to 10..25. A setting of 5 gives 10 + 3
        // * 2 = 16, and 200 notes give 32 slots.
        var songLed = 10f + (song - 2f) * 2;
        songLed = Mathf.Clamp(songLed, 10, 25);
        Debug.Log(songLed);
        onCameraRotate = new int[(int) (data.Count * (songLed / 100f))];
        for (int i = 0; i < onCameraRotate.Length-1; i++)
        {
            // Step is the integer quotient of turn count and slot count; 64 turns and 32 slots
            // pick entries 2, 4, 6 and so on.
            onCameraRotate[i] = pointRotateList[pointRotateList.Count / onCameraRotate.Length * (i + 1)];
        }
        
        stopwatch.Stop();
    }

    private bool checkRotate(int value, int ignoredSlot)
    {
        for (int i = 0; i < onCameraRotate.Length; i++)
        {
           if(ignoredSlot == i)continue;
            if (value == onCameraRotate[i])
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The jump gap is left empty. The drawn segment starts JumpDistance along the way, e.g. 4 over
    /// 10 units starts at 40 percent. Vector3.Lerp clamps its fraction, so if JumpDistance is
    /// longer than the gap, the segment shrinks to the end point.
    /// </summary>
    private List<LineInfo> GetLineinJump(RoadPointData lastDataPoint, RoadPointData curDataPoint)
    {
        var lineInfoList = new List<LineInfo>();
        if (lastDataPoint.directionType != PointDirectionType.JUMP) return lineInfoList;
        var dis = Vector3.Distance(lastDataPoint.position, curDataPoint.position);
        var distanceAsPercentage = player.Controller.JumpDistance / dis;

        var midVector = new Vector3[2];
        midVector[0] = lastDataPoint.position;
        midVector[1] = Vector3.Lerp(midVector[0], curDataPoint.position, distanceAsPercentage);

        var endVector = new Vector3[2];
        endVector[0] = midVector[1];
        endVector[1] = curDataPoint.position;
        lineInfoList.Add(new LineInfo
            {type = LineType.NORMAL, startPoint = endVector[0], endPoint = endVector[1], headType = LineHeadType.END});
        return lineInfoList;
    }

    /// <summary>
    /// Half of the non-milestone gaps longer than 3 units get split into three segments. The first
    /// is normal and runs 30 percent of the way with an END head. A BRIDGE covers half of what is
    /// left. A normal segment with a HEAD reaches the point. For 10 units: 0 to 3, 3 to 6.5, 6.5 to
    /// 10. All other gaps get one plain segment.
    /// </summary>
    private List<LineInfo> GetLineList(RoadPointData lastDataPoint, RoadPointData curDataPoint, bool isEnd = false)
    {
        var lineInfoList = new List<LineInfo>();
        if (lastDataPoint.directionType == PointDirectionType.JUMP)
            return lineInfoList;
        var dis = Vector3.Distance(lastDataPoint.position, curDataPoint.position);
        if (dis > 3 && Random.value <= .5f && curDataPoint.type != PointType.MILESTONE)
        {
            var distanceAsPercentage = 0F;

            var startVector = new Vector3[2];
            startVector[0] = lastDataPoint.position;
            startVector[1] = Vector3.Lerp(startVector[0], curDataPoint.position,
                .3f);
            lineInfoList.Add(new LineInfo
            {
                type = LineType.NORMAL, startPoint = startVector[0], endPoint = startVector[1],
                headType = LineHeadType.END
            });

            var midVector = new Vector3[2];
            midVector[0] = startVector[1];
            midVector[1] = Vector3.Lerp(midVector[0], curDataPoint.position,
                .5f);
            lineInfoList.Add(new LineInfo
            {
                type = LineType.BRIDGE, startPoint = midVector[0], endPoint = midVector[1], headType = LineHeadType.NONE
            });

            var endVector = new Vector3[2];
            endVector[0] = midVector[1];
            endVector[1] = curDataPoint.position;
            lineInfoList.Add(new LineInfo
            {
                type = LineType.NORMAL, startPoint = endVector[0], endPoint = endVector[1], headType = LineHeadType.HEAD
            });
        }
        else
        {
            lineInfoList.Add(new LineInfo
            {
                type = LineType.NORMAL, startPoint = lastDataPoint.position, endPoint = curDataPoint.position,
                headType = LineHeadType.NONE
            });
        }

        return lineInfoList;
    }

    private int genDecorationCounter;

    /// <summary>
    /// After each placed decoration, the next seven calls only count up. From the eighth call on,
    /// the first change of direction places a decoration on the previous point's data and resets
    /// the counter. If the direction stays the same, the counter stays at 7 and each later call
    /// checks again.
    /// </summary>
    private void GenDecorationAnim(Quaternion lastQuaternion, Quaternion currentQuaternion, RoadPointData data)
    {
        if (genDecorationCounter < 7)
        {
            genDecorationCounter++;
        }
        else
        {
            var currentDirection = GetDirectionByQuaternion(currentQuaternion);
            var lastDirection = GetDirectionByQuaternion(lastQuaternion);
            if (currentDirection != lastDirection)
            {
                // ve hoa trang tri
                var spwanPos = GetDecorationPosition(lastQuaternion, currentQuaternion);
                data.decoration = new DecorationInfo
                    {position = spwanPos, currentDirection = currentDirection, lastDirection = lastDirection};
                genDecorationCounter = 0;
            }
        }
    }

    private readonly Vector3 arrowUp = Vector3.zero;
    private readonly Vector3 arrowDown = new Vector3(0f, 180f, 180f);
    private readonly Vector3 arrowLeft = new Vector3(0f, 0f, 90f);
    private readonly Vector3 arrowRight = new Vector3(0f, 0f, 270f);
    private readonly Vector3 rightDecoration = new Vector3(-1f, 0f, 0f);
    private readonly Vector3 leftDecoration = new Vector3(1f, 0f, 0f);
    private readonly Vector3 upDecoration = new Vector3(0f, -1f, 0f);
    private readonly Vector3 downDecoration = new Vector3(0f, 1f, 0f);

    /// <summary>
    /// Compares the Euler angles exactly with four fixed vectors. Any other value logs an error and
    /// is treated as UP.
    /// </summary>
    private DIRECTION GetDirectionByQuaternion(Quaternion quaternion)
    {
        var deg = quaternion.eulerAngles;
        if (deg == arrowUp) return DIRECTION.UP;
        if (deg == arrowDown) return DIRECTION.DOWN;
        if (deg == arrowLeft) return DIRECTION.LEFT;
        if (deg == arrowRight) return DIRECTION.RIGHT;
        else
        {
            Debug.LogError("UNKONN DIRECTION , return default");
            return DIRECTION.UP;
        }
    }

    /// <summary>
    /// When heading up or down, a turn from RIGHT gets leftDecoration and any other gets
    /// rightDecoration. When heading left or right, only a turn from DOWN gets upDecoration.
    /// </summary>
    private Vector3 GetDecorationPosition(Quaternion lastQuaternion, Quaternion currentQuaternion)
    {
        var currentDirection = GetDirectionByQuaternion(currentQuaternion);
        var lastDirection = GetDirectionByQuaternion(lastQuaternion);
        if ((currentDirection == DIRECTION.UP || currentDirection == DIRECTION.DOWN))
        {
            if (lastDirection == DIRECTION.RIGHT) return leftDecoration;
            if (lastDirection == DIRECTION.UP) return rightDecoration;
            return rightDecoration;
        }

        if (currentDirection == DIRECTION.LEFT || currentDirection == DIRECTION.RIGHT)
        {
            if (lastDirection == DIRECTION.UP) return downDecoration;
            if (lastDirection == DIRECTION.RIGHT) return downDecoration;
            if (lastDirection == DIRECTION.LEFT) return downDecoration;
            return upDecoration;
        }

        Debug.LogError("CAN NOT GetDecorationPosition, RETURN DEFAULT");
        return rightDecoration;
    }


    #region dynamic generate road fields

    /// <summary>
    /// Time gathered toward the next streaming tick.
    /// </summary>
    private float updateRoadCount = 0f;
    private float updateRoadPerSecs = 0.5f;
    /// <summary>
    /// Turned off while a rebuild after respawn runs, so ticks don't change the lists at the same
    /// time.
    /// </summary>
    private bool _isGenerateLoopActive = true;

    #endregion

    #region Generate road for play game

    /// <summary>
    /// The counter is reset to 0 rather than reduced, so time beyond the half second is lost.
    /// </summary>
    private void UpdateRoadGenerator()
    {
        if (_isGenerateLoopActive)
        {
            updateRoadCount += Time.deltaTime;
            if (updateRoadCount >= updateRoadPerSecs)
            {
                updateRoadCount = 0;
                ControlRoadInPlayerSight();
            }
        }
    }

    private void InitRoadPoint(WorldPointInfo info)
    {
        pointPrefab.GetComponent<PointObj>().InitPoint(info);
    }

    private void StartGenerateMap()
    {
        StartCoroutine(C_StartGenerateMap());
    }

    /// <summary>
    /// Waits one frame between preparation steps to spread the cost of Instantiate, then builds the
    /// window around point 0. Streaming and InitState 2 start from its callback.
    /// </summary>
    private System.Collections.IEnumerator C_StartGenerateMap()
    {
        while (InitState < 1)
        {
            yield return null;
        }

        DecorationManager.instance.PrepareDecorations();
        yield return null;
        PrepareRoadPointPool();
        yield return null;
        PrepareFristLinesPool();
        yield return null;
        GenerateMapAfterRespawn(0, () =>
        {
            _isGenerateLoopActive = true;
            InitState = 2;
        });
    }


    public void GenerateMapAfterRespawn(int respawnIndex, System.Action callback = null)
    {
        StartCoroutine(C_RecreateMapAfterSpawn(respawnIndex, callback));
    }

    /// <summary>
    /// Rebuilds the road around a respawn point. First it removes points out of its sight and
    /// clears all lines and decorations. It then walks backward and forward from the point, adding
    /// missing points until a newly added one is out of sight. One frame later it redraws lines and
    /// decorations over that range, since all lines were cleared.
    /// </summary>
    private System.Collections.IEnumerator C_RecreateMapAfterSpawn(int respawnIndex, System.Action callback)
    {
        _isGenerateLoopActive = false;
        Vector2 checkedPosition = RoadPoint.pointDatas[respawnIndex].position;
        CheckAllRoadPointNeedToBeRemoved(checkedPosition);
        RemoveAllLines();
        DecorationManager.instance.RemoveAllDecos();
        int firstIndex = respawnIndex - 1;
        while (firstIndex >= 0)
        {
            // Points already alive are passed over and never end the walk.
            if (!IsThisPointAlreadyCreated(RoadPoint.pointDatas[firstIndex]))
            {
                // Added with isAddToEnd false, so it goes to the front and _roadObjs stays in data
                // order.
                AddRoadPoint(GetRoadPoint(RoadPoint.pointDatas[firstIndex], firstIndex), false);
                if (!IsThisPostionInPointSight(checkedPosition, RoadPoint.pointDatas[firstIndex].position))
                {
                    break;
                }
            }

            firstIndex--;
        }

        int lastIndex = respawnIndex;
        // Walks forwards the same way, until a new point falls out of sight or the data runs out.
        while (lastIndex < RoadPoint.pointDatas.Count)
        {
            if (!IsThisPointAlreadyCreated(RoadPoint.pointDatas[lastIndex]))
            {
                AddRoadPoint(GetRoadPoint(RoadPoint.pointDatas[lastIndex], lastIndex), true);
                if (!IsThisPostionInPointSight(checkedPosition, RoadPoint.pointDatas[lastIndex].position))
                {
                    break;
                }
            }

            lastIndex++;
        }


        yield return null;
        // The backward walk can end at -1 and the forward walk at Count, so the range is clamped.
        for (int i = firstIndex <= 0 ? 0 : firstIndex; i <= lastIndex && i < RoadPoint.pointDatas.Count; i++)
        {
            AddLine(RoadPoint.pointDatas[i]);
            DecorationManager.instance.CheckToShowDecoAt(RoadPoint.pointDatas[i]);
        }

        yield return null;
        callback?.Invoke();
        _isGenerateLoopActive = true;
    }

    private bool IsThisPointAlreadyCreated(RoadPointData checkedData)
    {
        // Find gives null when no live object holds this data, and the ternary turns that into
        // false.
        return _roadObjs.Find(obj => obj.GetData().Is(checkedData)) ? true : false;
    }

    private void ControlRoadInPlayerSight()
    {
        // Update may tick before the data is built, hence these guards.
        if (RoadPoint == null) return;
        if (RoadPoint.pointDatas.Count <= 0) return;
        CheckToAddRoadPoint();
        CheckFirstRoadPointToBeRemoved();
    }

    private void PrepareRoadPointPool()
    {
        for (int i = 0; i < numberOfPrePoolRoadPoint; i++)
        {
            var point = CreateRoadPoint();
            point.gameObject.SetActive(false);
            _roadObjPools.Add(point);
        }
    }

    public int numberOfPrePoolRoadPoint = 20;

    #region Road point control

    /// <summary>
    /// Live points in data order, front to back; CheckToAddRoadPoint and
    /// CheckFirstRoadPointToBeRemoved rely on this order.
    /// </summary>
    private readonly List<PointObj> _roadObjs = new List<PointObj>(30);
    private readonly List<PointObj> _roadObjPools = new List<PointObj>(30);

    /// <summary>
    /// While there is no live point or the last one is in the player's sight, adds the next point
    /// in the data with its lines and decoration. It calls itself again until a point falls out of
    /// sight or the data runs out.
    /// </summary>
    private void CheckToAddRoadPoint()
    {
        if (_roadObjs.Count <= 0 || (_roadObjs.Count > 0 && IsPositionInPlayerSight(_roadObjs.Last().GetPosition())))
        {
            int currentLastDataIndex = _roadObjs.Count <= 0 ? -1 : RoadPoint.GetIndexOfData(_roadObjs.Last().GetData());
            currentLastDataIndex++;
            if (currentLastDataIndex < RoadPoint.pointDatas.Count)
            {
                PointObj pointObj = GetRoadPoint(RoadPoint.pointDatas[currentLastDataIndex], currentLastDataIndex);
                AddRoadPoint(pointObj);
                AddLine(RoadPoint.pointDatas[currentLastDataIndex]);
                DecorationManager.instance.CheckToShowDecoAt(RoadPoint.pointDatas[currentLastDataIndex]);
                CheckToAddRoadPoint();
            }
        }
    }

    /// <summary>
    /// Only the front point is checked; while it is out of sight, it and the lines behind the
    /// player go back to the pool, and the check repeats.
    /// </summary>
    private void CheckFirstRoadPointToBeRemoved()
    {
        if (_roadObjs.Count <= 0) return;
        if (IsPositionInPlayerSight(_roadObjs[0].GetPosition())) return;
        RemoveLine(_roadObjs[0].GetData());
        var removeChecked = RemoveRoadPoint(_roadObjs[0]);
        CheckFirstRoadPointToBeRemoved();
    }


    private void CheckAllRoadPointNeedToBeRemoved(Vector2 checkedPosition)
    {
        if (_roadObjs.Count <= 0) return;
        // Walks backward so removals don't shift points that have not been checked yet.
        for (int i = _roadObjs.Count - 1; i >= 0; i--)
        {
            if (!IsThisPostionInPointSight(checkedPosition, _roadObjs[i].GetPosition()))
            {
                RemoveRoadPoint(_roadObjs[i]);
            }
        }
    }

    private bool IsPositionInPlayerSight(Vector3 position)
    {
        return IsThisPostionInPointSight(player.transform.position, position);
    }

    private bool IsThisPostionInPointSight(Vector2 point, Vector2 position)
    {
        // Uses the 2D points with z set to 0; exactly playerSight still counts as in sight.
        return Vector3.Distance(point, position) <= playerSight;
    }

    private void AddRoadPoint(PointObj mPointObj, bool isAddToEnd = true)
    {
        if (isAddToEnd || _roadObjs.Count <= 0) _roadObjs.Add(mPointObj);
        else _roadObjs.Insert(0, mPointObj);
    }

    /// <summary>
    /// Returns true only when the point goes back to the pool. If it is already in the pool, it is
    /// just taken out of the live list.
    /// </summary>
    private bool RemoveRoadPoint(PointObj roadPoint)
    {
        if (!_roadObjs.Contains(roadPoint)) return false;
        _roadObjs.Remove(roadPoint);
        if (_roadObjPools.Contains(roadPoint)) return false;
        roadPoint.Reset();
        roadPoint.gameObject.SetActive(false);
        _roadObjPools.Add(roadPoint);
        return true;
    }

    /// <summary>
    /// Reuses the first pooled object when one is there, or else makes a new one.
    /// </summary>
    private PointObj GetRoadPoint(RoadPointData data, int Index = 0)
    {
        if (_roadObjPools.Count > 0)
        {
            PointObj firstPointObj = _roadObjPools[0];
            _roadObjPools.RemoveAt(0);
            firstPointObj.gameObject.SetActive(true);
            firstPointObj.SetUp(data, Index);
            return firstPointObj;
        }
        else return CreateRoadPoint(data, Index);
    }

    /// <summary>
    /// A null data is used when making objects ahead of time for the pool.
    /// </summary>
    private PointObj CreateRoadPoint(RoadPointData data = null, int Index = 0)
    {
        var roadPointObj = Instantiate(pointPrefab, pointHolder);
        PointObj pointObj = roadPointObj.GetComponent<PointObj>();
        pointObj.gameObject.SetActive(true);
        pointObj.SetUp(data, Index);
        return pointObj;
    }

    #endregion

    #endregion

    #region Line

    [Header("Lines")] public GameObject lineObjPrefab;
    public Transform lineObjHolder;
    public Vector2 shadowOffset;
    [SerializeField] private List<LineObj> _linePools = new List<LineObj>(20);

    [SerializeField] private List<LineObj> _lines = new List<LineObj>(20);

    private void InitLine(WorldLineInfo info)
    {
        lineObjPrefab.GetComponent<LineObj>().InitLine(info, shadowOffset);
    }

    /// <summary>
    /// Makes ten inactive line objects in advance.
    /// </summary>
    private void PrepareFristLinesPool()
    {
        for (int i = 0; i < 10; i++)
        {
            var obj = CreateNewLine();
            obj.gameObject.SetActive(false);
            _linePools.Add(obj);
        }
    }

    private void RemoveAllLines()
    {
        for (int i = _lines.Count - 1; i >= 0; i--)
        {
            PushBackLineToPool(_lines[i]);
        }
    }

    /// <summary>
    /// Tries to extend the current last line object with each segment. When that fails, a pooled
    /// object linked to the previous one through SetLastLine starts a new run. A point with no
    /// segments still calls AddNewLineInfo with null on the last line.
    /// </summary>
    private void AddLine(RoadPointData data)
    {
        if (data.lines.Count <= 0 && _lines.Count > 0)
        {
            _lines.Last().AddNewLineInfo(null);
        }

        for (int i = 0; i < data.lines.Count; i++)
        {
            if (_lines.Count <= 0)
            {
                var firstLine = GetLineFromPool(data.lines[i]);
                firstLine.SetLastLine(null);
                _lines.Add(firstLine);
            }
            else
            {
                var added = _lines.Last().AddNewLineInfo(data.lines[i]);
                if (!added)
                {
                    var newLineObj = GetLineFromPool(data.lines[i]);
                    newLineObj.SetLastLine(_lines.Last());
                    _lines.Add(newLineObj);
                }
            }
        }
    }

    /// <summary>
    /// Checks every line and pools those ending below the player's y and out of sight.
    /// </summary>
    private void RemoveLine(RoadPointData data)
    {
        for (int i = _lines.Count - 1; i >= 0; i--)
        {
            Vector3 pos = _lines[i].GetLineEndPoint();
            if (pos.y < player.transform.position.y && !IsPositionInPlayerSight(_lines[i].GetLineEndPoint()))
            {
                PushBackLineToPool(_lines[i]);
            }
        }
    }

    /// <summary>
    /// Same rules as RemoveRoadPoint: true only when the line goes back to the pool.
    /// </summary>
    private bool PushBackLineToPool(LineObj obj)
    {
        if (!_lines.Contains(obj)) return false;
        _lines.Remove(obj);
        if (_linePools.Contains(obj)) return false;
        obj.Reset();
        obj.gameObject.SetActive(false);
        _linePools.Add(obj);
        return true;
    }

    private LineObj GetLineFromPool(LineInfo info)
    {
        if (_linePools.Count > 0)
        {
            // Create returns the object to use, and only after that is the entry taken out of the
            // pool.
            var obj = _linePools[0].Create(info);
            obj.gameObject.SetActive(true);
            _linePools.RemoveAt(0);
            return obj;
        }
        else return CreateNewLine(info);
    }

    private LineObj CreateNewLine(LineInfo data = null)
    {
        var lineObj = Instantiate(lineObjPrefab, lineObjHolder);
        lineObj.SetActive(true);
        lineObj.transform.position = Vector3.zero;
        LineObj script = lineObj.GetComponent<LineObj>();
        script.Create(data);
        return script;
    }

    #endregion

    // r | l
    private int RandomSign()
    {
        if (Random.value >= 0.5f)
        {
            return 1;
        }

        return -1;
    }

    /// <summary>
    /// Progress is the index over the point count; e.g. index 45 of 150 gives 0.3, a bar 1.8 wide
    /// out of 6.
    /// </summary>
    public float ReachPoint(int index)
    {
        currPoint = index;
        currentJourneyPercent = index / (float) RoadPoint.Count;

        float sizeOffset = currentJourneyPercent * journeyWidth;
        linePercent.size = new Vector2(sizeOffset, linePercent.size.y);
        return currentJourneyPercent;
    }

    public void ReachEndPoint()
    {
        currentJourneyPercent = 1;
        var sizeOffset = currentJourneyPercent * journeyWidth;
        linePercent.size = new Vector2(sizeOffset, linePercent.size.y);
    }

    /// <summary>
    /// Rounds to a whole percent, e.g. 0.456 gives "46%".
    /// </summary>
    public string GetCompletedPercent()
    {
        return System.Math.Round(currentJourneyPercent * 100, 0) + "%";
    }

    #region Sound Controller
/// <summary>
/// Waits timeInit seconds before starting the song.
/// </summary>
public  System.Collections.IEnumerator PlayMusic()
    {
        yield return new WaitForSeconds(timeInit);
        CurAudio = SoundPalette.Instance.PlaySound(curSong, 3f, 1, player.transform.position);
    }

    public void StartPlayMusicInit()
    {
        PlayMusicNow();
    }

    public void PlayMusicNow()
    {
        CurAudio = SoundPalette.Instance.PlaySound(curSong, 3f, pitchRate, player.transform.position);
    }

    /// <summary>
    /// CurAudio must already be set by one of the play methods; this also clears the bar and the
    /// stars.
    /// </summary>
    public void StopMusic()
    {
        CurAudio.Stop();
        ResetMilestone();
    }

    #endregion

    #region Milestone

    public void ResetMilestone()
    {
        linePercent.size = new Vector2(0, linePercent.size.y);
        for (var i = 0; i < milestones.Length; i++)
        {
            milestones[i].sprite = starNormalSprite;
        }
    }

    private void RecaculateMilestoneJourney()
    {
    }

    #endregion

    public void ChangeRoadsMat()
    {
        for (int i = 0; i < lineList.Count; i++)
        {
        }

        _curTestMatIndex++;
    }

    #region testing autoplay

    [Header("Auto play")] public bool isAutoPlay;

    private void StartAutoPlay()
    {
        currentAutoIndex = 1;
        StartCoroutine(C_AutoPlay());
    }

    private int currentAutoIndex = 1;

    /// <summary>
    /// Presses once per point, waiting for the time gap between that point and the one before.
    /// </summary>
    System.Collections.IEnumerator C_AutoPlay()
    {
        var waitTime = RoadPoint.pointDatas[currentAutoIndex].timeAppear;
        while (currentAutoIndex < RoadPoint.Count)
        {
            waitTime = RoadPoint.pointDatas[currentAutoIndex].timeAppear -
                       RoadPoint.pointDatas[currentAutoIndex - 1].timeAppear;
            yield return new WaitForSeconds(waitTime);
            player.PressedHandler(new object(), new System.EventArgs());
            currentAutoIndex++;
        }

    }

    #endregion
}
