/*
 * Builds a road run from successive LineInfo pieces. Each run has a main LineRenderer with points
 * spaced about every 1.5 units, a shadow LineRenderer shifted by shadowOffsetVector, end-cap
 * sprites, and one pooled BoxCollider2D per piece. A caller sets the assets with InitLine, starts
 * the run with Create, then passes pieces to AddNewLineInfo until it returns false. By that point
 * the run has already been closed through EndThisLine, so the rejected piece must start a new
 * LineObj. SetLastLine links the run to the previous one, which decides the head cap or extends
 * the start. Reset clears the renderers and pools the colliders so the object can be reused.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LineObj : MonoBehaviour
{
    public LineRenderer mainLine, shadowLine;
    public SpriteRenderer headSprite, endSprite;

    public List<LineInfo> lineInfos = new List<LineInfo>(20);
    public GameObject lineBoxPrefab;
    public LineType lineType;
    LineObj lastShadowLine;
    
    /// <summary>
    /// Set by SetLastLine when the start has been pulled back by half a width; ReupdateLineList
    /// reads it to re-apply that extension.
    /// </summary>
    bool isHaveExtraHead = false;
    bool isHaveExtraEnd = false;
    /// <summary>
    /// Once true, EndThisLine does nothing more and IsHaveToCreateNew rejects every further piece.
    /// </summary>
    bool isThisLineEnd = false;

    public WorldLineInfo info;

    /// <summary>
    /// Counts the pieces added through AddLineInfo minus the calls to ReduceOneLine;
    /// IsReadyToBeDestroyed reports true at zero or below.
    /// </summary>
    [SerializeField] int numberOfLine = 0;

    public Vector2 shadowOffsetVector;

    /// <summary>
    /// Returns the object to an empty state so it can be reused; colliders go back to the pool
    /// rather than being destroyed.
    /// </summary>
    public void Reset()
    {
        lineInfos.Clear();

        isHaveExtraHead = false;
        isHaveExtraEnd = false;
        isThisLineEnd = false;
        numberOfLine = 0;

        mainLine.positionCount = 0;
        mainLine.SetPositions(new Vector3[0]);
        
        shadowLine.positionCount = 0;
        shadowLine.SetPositions(new Vector3[0]);

        headSprite.enabled = false;
        endSprite.enabled = false;

        RemoveAllBox();
    }

    public void InitLine(WorldLineInfo info, Vector2 shadowOffsetVec)
    {
        this.info = info;
        this.shadowOffsetVector = shadowOffsetVec;
    }

    /// <summary>
    /// Starts the run from one piece. The main line gets the subdivided points, the shadow gets
    /// only the two offset endpoints, and both take the width of the piece's type. NORMAL pieces
    /// use lineMat and any other type uses smallLineMat, so InitLine must have supplied info first.
    /// A null piece only clears lineInfos.
    /// </summary>
    public LineObj Create(LineInfo nextLineInfo)
    {
        lineInfos.Clear();

        if(nextLineInfo == null)
        {
            return this;
        }
        
        AddLineInfo(nextLineInfo);

        this.lineType = nextLineInfo.type;

        mainLine.material = nextLineInfo.type == LineType.NORMAL ? info.lineMat : info.smallLineMat;

        List<Vector3> list = GetSeparatePoints(nextLineInfo.startPoint, nextLineInfo.endPoint);
        mainLine.positionCount = list.Count;
        mainLine.SetPositions(list.ToArray());

        shadowLine.positionCount = 2;
        shadowLine.SetPositions(
            new Vector3[]
            {
                GetVectorAfterApplyOffset(nextLineInfo.startPoint),
                GetVectorAfterApplyOffset(nextLineInfo.endPoint),
            });

        float width = GetLineWidth(lineType);
        mainLine.startWidth = width;
        mainLine.endWidth = width;

        shadowLine.startWidth = width;
        shadowLine.endWidth = width;

        return this;
    }

    /// <summary>
    /// Records the piece, counts it, and gives it its own collider.
    /// </summary>
    void AddLineInfo(LineInfo info)
    {
        lineInfos.Add(info);

        numberOfLine++;

        AddNewBox(info);
    }

    /// <summary>
    /// Adds the shadow offset to x and y; z comes out as 0.
    /// </summary>
    Vector3 GetVectorAfterApplyOffset(Vector3 sourceVector)
    {
        return new Vector3(sourceVector.x + shadowOffsetVector.x, sourceVector.y + shadowOffsetVector.y);
    }

    /// <summary>
    /// Taken from the last piece, while GetLineStartPoint reads the renderer and so includes any
    /// head extension from SetLastLine; both need at least one piece or position.
    /// </summary>
    public Vector3 GetLineEndPoint()
    {
        return lineInfos.Last().endPoint;
    }

    public Vector3 GetLineStartPoint()
    {
        return mainLine.GetPosition(0);
    }

    public bool IsReadyToBeDestroyed()
    {
        return numberOfLine <= 0;
    }

    public bool IsContainsLine(LineInfo info)
    {
        return lineInfos.Contains(info);
    }

    /// <summary>
    /// isHead picks the start sprite, otherwise the end sprite; isFullHead picks the full cap,
    /// otherwise the separate cap. The sprite is placed on the first or last renderer point and
    /// turned so its up axis points toward the neighbouring point, so the main line needs at least
    /// two positions.
    /// </summary>
    void SetHeadSprite(bool isHead, bool isFullHead)
    {
        SpriteRenderer objectUseAsHeadSprite = isHead ? headSprite : endSprite;
        objectUseAsHeadSprite.enabled = true;
        objectUseAsHeadSprite.sprite = isFullHead ? info.fullHeadSprite : info.separateHeadSprite;

        Vector3[] vectors = new Vector3[mainLine.positionCount];
        mainLine.GetPositions(vectors);

        Vector3 curPoint = isHead ? vectors[0] : vectors.Last();
        Vector3 nextPoint = isHead ? vectors[1] : vectors[vectors.Length - 2];

        objectUseAsHeadSprite.transform.rotation = Quaternion.FromToRotation(Vector2.up, (nextPoint - curPoint).normalized);

        float height = objectUseAsHeadSprite.sprite.rect.height / objectUseAsHeadSprite.sprite.pixelsPerUnit;

        objectUseAsHeadSprite.transform.position = curPoint;
    }

    /// <summary>
    /// When a previous run exists and its type differs, only a head cap is set: separate when this
    /// type orders below the previous one in LineType, full when it orders above, and the line is
    /// not moved. With no previous run, or the same type, both lines are lengthened backwards by
    /// half this type's width and a full cap is set. Example: a NORMAL line from (0,0) toward (0,3)
    /// gains a first point at (0,-0.75).
    /// </summary>
    public void SetLastLine(LineObj obj)
    {
        lastShadowLine = obj;
        
        if (lastShadowLine != null && lastShadowLine.lineType != this.lineType)
        {
            if(lineType < lastShadowLine.lineType)
            {
                SetHeadSprite(true, false);
            } else if (lineType > lastShadowLine.lineType)
            {
                SetHeadSprite(true, true);
            }

            return;
        }

        var extraDistance = GetLineWidth(lineType);
        isHaveExtraHead = true;

        Vector3[] vecArr = new Vector3[mainLine.positionCount];
        mainLine.GetPositions(vecArr);

        Vector3[] newVecArr = InsertToFirst(GetExtraLinePoint(vecArr[0], vecArr[1], extraDistance / 2), vecArr);

        mainLine.positionCount = newVecArr.Length;
        mainLine.SetPositions(newVecArr);

        Vector3[] shadowVecArr = new Vector3[shadowLine.positionCount];
        shadowLine.GetPositions(shadowVecArr);

        Vector3[] shadowNewVecArr = InsertToFirst(GetExtraLinePoint(shadowVecArr[0], shadowVecArr[1], extraDistance / 2), shadowVecArr);

        shadowLine.positionCount = shadowNewVecArr.Length;
        shadowLine.SetPositions(shadowNewVecArr);

        SetHeadSprite(true, true);
    }

    /// <summary>
    /// Returns a new array one item longer, with the given vector at index 0 and the old items
    /// shifted up by one.
    /// </summary>
    Vector3[] InsertToFirst(Vector3 beInsertedVec, Vector3[] firstArray)
    {
        int length = firstArray.Length + 1;

        Vector3[] newArr = new Vector3[length];

        newArr[0] = beInsertedVec;

        for (int i = 1; i < length; i++)
        {
            newArr[i] = firstArray[i - 1];
        }

        return newArr;
    }

    /// <summary>
    /// Pushes extraPoint extraDis further away from secondPoint along the axis they share. The axis
    /// is vertical when the x values lie within 0.1, horizontal when the y values do. Example:
    /// (0,5) and (0,0) with 0.75 give (0,5.75). A diagonal pair returns extraPoint unchanged, and a
    /// pair equal on both axes gets both shifts; z is reset to 0.
    /// </summary>
    Vector3 GetExtraLinePoint(Vector3 extraPoint, Vector3 secondPoint, float extraDis)
    {
        var newvec = extraPoint;

        if(FloatUtil.NearlyEqual(extraPoint.x, secondPoint.x, 0.1f))
        {
            newvec = new Vector3(newvec.x, newvec.y + ((extraPoint.y > secondPoint.y) ? 1 : -1) * extraDis);
        }

        if (FloatUtil.NearlyEqual(extraPoint.y, secondPoint.y, 0.1f))
        {
            newvec = new Vector3(newvec.x + ((extraPoint.x > secondPoint.x) ? 1 : -1) * extraDis, newvec.y);
        }

        return newvec;
    }

    /// <summary>
    /// Runs at most once per run; later calls return at once. Only NORMAL runs get an end cap; with
    /// no next segment the run ends with a full cap.
    /// </summary>
    public void EndThisLine(LineInfo nextLineInfo)
    {
        if (isThisLineEnd)
        {
            return;
        }

        isThisLineEnd = true;

        if (lineType == LineType.NORMAL)
        {
            // A following BRIDGE piece leaves the end in place and only adds a separate cap; a
            // null piece or any other type extends the end first.
            if (nextLineInfo != null && nextLineInfo.type == LineType.BRIDGE) //normal
            {
                SetHeadSprite(false, false);
            } else //line converting
            {
                var extraDistance = GetLineWidth(lineType);

                // Copies the current positions into an array one slot longer, then fills the spare
                // slot by extending past the old last point, away from the one before it, by half
                // the width. This needs at least two existing positions.
                Vector3[] shadowVecArr = new Vector3[shadowLine.positionCount + 1];
                shadowLine.GetPositions(shadowVecArr);

                shadowVecArr[shadowVecArr.Length - 1] = GetExtraLinePoint(shadowVecArr[shadowVecArr.Length - 2], shadowVecArr[shadowVecArr.Length - 3], extraDistance / 2);

                shadowLine.positionCount = shadowVecArr.Length;
                shadowLine.SetPositions(shadowVecArr);

                Vector3[] vecArr = new Vector3[mainLine.positionCount + 1];
                mainLine.GetPositions(vecArr);

                vecArr[vecArr.Length - 1] = GetExtraLinePoint(vecArr[vecArr.Length - 2], vecArr[vecArr.Length - 3], extraDistance / 2);

                mainLine.positionCount = vecArr.Length;
                mainLine.SetPositions(vecArr);

                SetHeadSprite(false, true);
            }
        }
    }

    /// <summary>
    /// Appends a piece only when it continues this run, meaning the same type with its start
    /// meeting the last end. The shadow gains just the piece's offset end point. The main line
    /// gains the subdivided points minus the first, since that first point repeats the current last
    /// point. On false nothing is appended and the run is closed, with the rejected piece passed as
    /// context.
    /// </summary>
    public bool AddNewLineInfo(LineInfo info)
    {
        if(IsHaveToCreateNew(info))
        {
            EndThisLine(info);

            return false;
        }

        AddLineInfo(info);

        int newSize = shadowLine.positionCount + 1;
        Vector3[] shadowArrayPos = new Vector3[newSize];
        shadowLine.GetPositions(shadowArrayPos);
        shadowArrayPos[newSize - 1] = GetVectorAfterApplyOffset(info.endPoint);
        shadowLine.positionCount = newSize;
        shadowLine.SetPositions(shadowArrayPos);

        List<Vector3> newPoints = GetSeparatePoints(info.startPoint, info.endPoint);
        newPoints.RemoveAt(0);

        Vector3[] arrayPos = new Vector3[mainLine.positionCount];
        mainLine.GetPositions(arrayPos);
        List<Vector3> list = arrayPos.ToList();
        list.AddRange(newPoints);
        mainLine.positionCount = list.Count;
        mainLine.SetPositions(list.ToArray());

        return true;
    }

    /// <summary>
    /// Target spacing of the main line's intermediate points.
    /// </summary>
    public float lineSeparateDistance = 1.50f;
    /// <summary>
    /// Reused buffer returned by GetSeparatePoints for segments at least two steps long.
    /// </summary>
    List<Vector3> _separatedList = new List<Vector3>(15);

    /// <summary>
    /// Splits a segment into steps of lineSeparateDistance, then adds the exact end point; a
    /// segment shorter than two steps keeps only its endpoints. With spacing 1.5: length 6 gives
    /// count 4 and points at 0, 1.5, 3, 4.5 and 6. Length 4 gives count 2.67, one inner point at
    /// 1.5, then 4. Length 2.9 gives only 0 and 2.9.
    /// </summary>
    List<Vector3> GetSeparatePoints(Vector3 startPoint, Vector3 endPoint)
    {
        float dis = Vector3.Distance(startPoint, endPoint);
        float len = lineSeparateDistance;
        float count = dis / len;
        List<Vector3> list;

        if (count < 2)
        {
            list = new List<Vector3>();
            list.Add(startPoint);
            list.Add(endPoint);
        }
        else
        {
            // From here the result is the shared _separatedList, so the next call overwrites it;
            // callers copy it out (ToArray, AddRange) before calling again.
            _separatedList.Clear();
            _separatedList.Add(startPoint);

            for (int i = 1; i < (int)count; i++)
            {
                Vector3 point = Vector3.Lerp(startPoint, endPoint, i * len / dis);
                _separatedList.Add(point);
            }
            _separatedList.Add(endPoint);
            list = _separatedList;
        }

        return list;
    }

    public void ReduceOneLine()
    {
        numberOfLine--;
    }

    /// <summary>
    /// Rebuilds the main line with one point per piece boundary: the first start, then every end,
    /// with no subdivision points. It then re-applies the head extension when isHaveExtraHead is
    /// set, and needs at least one piece.
    /// </summary>
    void ReupdateLineList()
    {
        var posList = new List<Vector3>();

        posList.Add(lineInfos[0].startPoint);

        lineInfos.ForEach(l => {
            posList.Add(l.endPoint);
        });

        float extraDistance = GetLineWidth(lineType);

        if (isHaveExtraHead)
        {
            posList.Insert(0, GetExtraLinePoint(posList[0], posList[1], extraDistance / 2));
        }

        if (isHaveExtraEnd)
        {
            posList.Insert(0, GetExtraLinePoint(posList.Last(), posList[posList.Count - 2], extraDistance / 2));
        }

        mainLine.positionCount = posList.Count;
        mainLine.SetPositions(posList.ToArray());
    }

    /// <summary>
    /// A new run is needed once this one has ended, when there is no next piece, or when the next
    /// piece does not continue the last one (GetChangeSizeKey other than 2).
    /// </summary>
    bool IsHaveToCreateNew(LineInfo nextData)
    {
        if(isThisLineEnd)
        {
            return true;
        }

        if(nextData == null)
        {
            return true;
        }

        if (GetChangeSizeKey(lineInfos.Last(), nextData) != 2)
        {
            return true;
        } 

        return false;
    }

    /// <summary>
    /// Returns -1 when the type rises in LineType order and 1 when it falls. Returns 2 when the
    /// type is the same and the next start meets the last end, and 0 for a same-type gap. Type is
    /// checked first, so a type change never yields 2, even when the points meet.
    /// </summary>
    int GetChangeSizeKey(LineInfo lastLineInfo, LineInfo nextLineInfo)
    {
        if (lastLineInfo.type != nextLineInfo.type)
        {
            return lastLineInfo.type < nextLineInfo.type ? -1 : 1;
        }

        if (FloatUtil.NearlyEqual(lastLineInfo.endPoint, nextLineInfo.startPoint))
        {
            return 2;
        }

        return 0;
    }

    /// <summary>
    /// _boxs holds the colliders in use by this run; _boxsPool holds disabled colliders waiting for
    /// reuse.
    /// </summary>
    List<BoxCollider2D> _boxs = new List<BoxCollider2D>(10);
    List<BoxCollider2D> _boxsPool = new List<BoxCollider2D>(10);

    /// <summary>
    /// Takes a pooled or new collider, sizes it to the piece's bounds, and stores the bounds centre
    /// as the collider offset.
    /// </summary>
    public void AddNewBox(LineInfo info)
    {
        var box = GetBoxFromPool();
        box.enabled = true;
        Bounds boxBounds = GetBoxBounds(info);
        box.size = boxBounds.size;
        box.offset = boxBounds.center;

        _boxs.Add(box);
    }

    void RemoveAllBox()
    {
        _boxs.ForEach(b => {
            _boxsPool.Add(b);
            b.enabled = false;
        });

        _boxs.Clear();
    }

    /// <summary>
    /// Takes the first pooled collider. With an empty pool it instantiates lineBoxPrefab under this
    /// object, and that prefab must carry a BoxCollider2D.
    /// </summary>
    BoxCollider2D GetBoxFromPool()
    {
        if(_boxsPool.Count > 0)
        {
            BoxCollider2D boxCol = _boxsPool[0];
            _boxsPool.RemoveAt(0);
            return boxCol;
        }

        return CreateNewBox();
    }

    BoxCollider2D CreateNewBox()
    {
        var obj = Instantiate(lineBoxPrefab, transform);
        return obj.GetComponent<BoxCollider2D>();
    }

    /// <summary>
    /// A piece counts as horizontal when its y values lie within 0.1; otherwise it is treated as
    /// vertical. The result lies on the piece's axis, half a width in from the lower-coordinate end
    /// when a rightward or upward piece is HEAD, or a leftward or downward piece is END. In all
    /// other cases it is half a width in from the higher end.
    /// </summary>
    Vector3 GetHeadLinePosition(LineInfo info, float headSpriteHeight)
    {
        var lineWidth = GetLineWidth(info.type);

        bool isInX = FloatUtil.NearlyEqual(info.startPoint.y, info.endPoint.y, 0.1f);
        var p = Vector2.Lerp(info.startPoint, info.endPoint, 0.5f);
        Vector2 p1 = new Vector2(p.x + (!isInX ? lineWidth / 2 : Mathf.Abs(info.endPoint.x - info.startPoint.x) / 2), p.y + (!isInX ? Mathf.Abs(info.endPoint.y - info.startPoint.y) / 2 : lineWidth / 2));
        Vector2 p2 = new Vector2(p.x - (!isInX ? lineWidth / 2 : Mathf.Abs(info.endPoint.x - info.startPoint.x) / 2), p.y - (!isInX ? Mathf.Abs(info.endPoint.y - info.startPoint.y) / 2 : lineWidth / 2));

        float rx = 0;
        float ry = 0;

        if (isInX)
        {
            ry = p.y;

            if ((info.startPoint.x < info.endPoint.x && info.headType == LineHeadType.HEAD)
                || (info.startPoint.x > info.endPoint.x && info.headType == LineHeadType.END))
            {
                rx = p2.x + lineWidth / 2;
            }
            else
            {
                rx = p1.x - lineWidth / 2;
            }
        }
        else
        {
            rx = p.x;

            if ((info.startPoint.y < info.endPoint.y && info.headType == LineHeadType.HEAD)
            || (info.startPoint.y > info.endPoint.y && info.headType == LineHeadType.END))
            {
                ry = p2.y + lineWidth / 2;
            }
            else
            {
                ry = p1.y - lineWidth / 2;
            }
        }
        return new Vector3(rx, ry);
    }

    /// <summary>
    /// NORMAL is 1.5 wide, BRIDGE 0.75, and any other type 0.
    /// </summary>
    float GetLineWidth(LineType type)
    {
        switch (type)
        {
            case LineType.NORMAL:
                return 1.50f;
            case LineType.BRIDGE:
                return 0.75f;
        }

        return 0;
    }

    /// <summary>
    /// Builds the collider rectangle: the piece's length along its axis and the line width across
    /// it, then lengthened by half a width at one or both ends depending on direction and headType.
    /// Example, NORMAL from (0,0) to (4,0) as HEAD: p2=(0,-0.75) and p1=(4,0.75). The
    /// rightward-HEAD case moves p1 to (4.75,0.75), giving centre (2.375,0) and size (4.75,1.5).
    /// </summary>
    Bounds GetBoxBounds(LineInfo info)
    {
        var lineWidth = GetLineWidth(info.type);

        bool isInX = FloatUtil.NearlyEqual(info.startPoint.y, info.endPoint.y, 0.1f);
        var p = Vector2.Lerp(info.startPoint, info.endPoint, 0.5f);
        Vector2 p1 = new Vector2(p.x + (!isInX ? lineWidth / 2 : Mathf.Abs(info.endPoint.x - info.startPoint.x) / 2), p.y + (!isInX ? Mathf.Abs(info.endPoint.y - info.startPoint.y) / 2 : lineWidth / 2));
        Vector2 p2 = new Vector2(p.x - (!isInX ? lineWidth / 2 : Mathf.Abs(info.endPoint.x - info.startPoint.x) / 2), p.y - (!isInX ? Mathf.Abs(info.endPoint.y - info.startPoint.y) / 2 : lineWidth / 2));

        if (isInX)
        {
            if ((info.startPoint.x > info.endPoint.x && info.headType == LineHeadType.HEAD)
                || (info.startPoint.x < info.endPoint.x && info.headType == LineHeadType.END))
            {
                p2 -= Vector2.right * lineWidth / 2;
            }
            else if ((info.startPoint.x > info.endPoint.x && info.headType == LineHeadType.END)
                || (info.startPoint.x < info.endPoint.x && info.headType == LineHeadType.HEAD))
            {
                p1 += Vector2.right * lineWidth / 2;
            }
            else
            {
                // Reached when direction and headType match neither pair, for example a headType
                // other than HEAD or END, or equal start and end coordinates; both ends are then
                // lengthened.
                p2 -= Vector2.right * lineWidth / 2;
                p1 += Vector2.right * lineWidth / 2;
            }
        }
        else
        {
            if ((info.startPoint.y > info.endPoint.y && info.headType == LineHeadType.END)
            || (info.startPoint.y < info.endPoint.y && info.headType == LineHeadType.HEAD))
            {
                p1 += Vector2.up * lineWidth / 2;
            }
            else if ((info.startPoint.y > info.endPoint.y && info.headType == LineHeadType.HEAD)
                || (info.startPoint.y < info.endPoint.y && info.headType == LineHeadType.END))
            {
                p2 -= Vector2.up * lineWidth / 2;
            }
            else
            {
                p2 -= Vector2.up * lineWidth / 2;
                p1 += Vector2.up * lineWidth / 2;
            }
        }

        var result = Vector2.Lerp(p2, p1, 0.5f);

        Vector3 size = new Vector2(p1.x - p2.x, p1.y - p2.y);

        return new Bounds(result, size);
    }
}
