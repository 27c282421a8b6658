/*
 * Holds the road's points in order and answers geometry questions about them, where an index i
 * usually means the segment from point i to point i+1. Most lookups past the end return 0,
 * Vector3.zero or false, but LastPoint and GetAngleByIndex index the list directly.
 */
using Spine;
using System;
using UnityEngine;
using System.Collections.Generic;

public class RoadPoints
{
    public List<RoadPointData> pointDatas = new List<RoadPointData>();

    public RoadPoints()
    {
        pointDatas = new List<RoadPointData>();
    }

    /// <summary>
    /// Is -1 when empty, so LastPoint then throws while lastData returns null.
    /// </summary>
    public int LastIndex { get { return pointDatas.Count - 1; } }

    public Vector3 LastPoint { get { return pointDatas[LastIndex].position; } }
    public int Count { get { return pointDatas.Count; } }

    public RoadPointData lastData
    {
        get
        {
            if (pointDatas.Count <= 0) { return null; }

            return pointDatas[LastIndex];
        }
    }
    public int GetIndexOfData(RoadPointData data)
    {
        return pointDatas.IndexOf(data);
    }
    public void AddPointData(RoadPointData data, int index)
    {
        // The index is stamped as given and not checked against the list position.
        data.index = index;
        pointDatas.Add(data);
    }
    public void AddPointData(Vector3 point, PointDirectionType dirType, PointType pointType, Vector2 directionVec, float timeAppear, List<LineInfo> lines = null)
    {

    }

    public Vector2 GetNextPointDirection(int index)
    {
        // The last point has no successor, so its own stored direction is used instead, also for
        // an index past the end.
        if (index + 1 >= pointDatas.Count) { return pointDatas[Mathf.Min(index, LastIndex)].direction; }
        return (pointDatas[index + 1].position - pointDatas[index].position).normalized;
    }
    public bool CheckIsJumpNextPoint(int index)
    {
        if (index >= pointDatas.Count)
            return false;

        if (pointDatas[index].type == PointType.MILESTONE)
            return pointDatas[index].directionType == PointDirectionType.JUMP;

        return pointDatas[index].directionType == PointDirectionType.JUMP;
    }
    public float GetJumpDistanceByIndex(int index)
    {
        int nextIndex = index + 1;
        if (nextIndex < pointDatas.Count)
        {
            Vector3 current = pointDatas[index].position;
            Vector3 next = pointDatas[nextIndex].position;
            // Example: points (0, 0) and (3, 4) give 5; the last point has no successor and gives
            // 0.
            return Vector3.Distance(current, next);
        }

        return 0;
    }
    public float GetDistanceByIndex(int i, Vector3 position)
    {
        int nextIndex = i + 1;
        if (nextIndex < pointDatas.Count)
        {
            Vector3 next = pointDatas[nextIndex].position;
            // Distance from any position to point i+1, the end of segment i.
            return Vector3.Distance(position, next);
        }
        return 0;
    }
    public Vector3 GetPositionByIndex(int i)
    {
        if (i < pointDatas.Count)
        {
            return pointDatas[i].position;
        }
        return Vector3.zero;
    }

    public float GetAngleByIndex(int i)
    {
        Vector3 cur = pointDatas[i].position;
        Vector3 next = pointDatas[i + 1].position;

        // Degrees of the segment to the next point, in -180 to 180; from (0, 0) to (1, 1) it is
        // 45. i must be below LastIndex.
        return Mathf.Atan2(next.y - cur.y, next.x - cur.x) * 180 / Mathf.PI;
    }
}
