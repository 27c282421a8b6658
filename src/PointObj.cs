/*
 * Holds one road point's data and displays it. InitPoint loads the arrow, milestone and end-land
 * sprites from a WorldPointInfo, then SetUp places and turns them for a RoadPointData.
 * RoadPointData also carries the point's lines, timing and decoration, and Is compares two points
 * by kind and position only. SetUp reads the road's point count from the RoadManager singleton to
 * recognise the last point.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.Tools;

[System.Serializable]
public class RoadPointData
{
    public PointDirectionType directionType;
    public PointType type;
    public float timeAppear;
    public List<LineInfo> lines;
    public Vector2 position;
    public Vector2 direction;
    public DecorationInfo decoration;
    
    public int index;
    public int star;

    public RoadPointData()
    {
        lines = new List<LineInfo>();
    }

    /// <summary>
    /// Matches when the direction type and point type are equal and both position axes lie within
    /// 0.1; lines, timeAppear, index, star and decoration are ignored.
    /// </summary>
    public bool Is(RoadPointData data)
    {
        if (data.directionType != directionType)
        {
            return false;
        }

        if (data.type != type)
        {
            return false;
        }

        if (!FloatUtil.NearlyEqual(position.x, data.position.x, 0.1f))
        {
            return false;
        }

        if (!FloatUtil.NearlyEqual(position.y, data.position.y, 0.1f))
        {
            return false;
        }

        return true;
    }
}
public class PointObj : MonoBehaviour
{
    public RoadPointData _data;

    public SpriteRenderer pointSprite;
    public SpriteRenderer mileStoneSprite;
    public GameObject mileStone;
    public Transform pointTransform;
    public Transform arrowTransform;
    public GameObject arrowObj;

    public SpriteRenderer arrowSprite;
    public SpriteRenderer endLandSprite;

    WorldPointInfo info;

    public Vector3 GetPosition()
    {
        return _data.position;
    }

    public RoadPointData GetData()
    {
        return _data;
    }

    public void InitPoint(WorldPointInfo info)
    {
        this.info = info;
        this.mileStoneSprite.sprite = info.pointSprite;
        this.arrowSprite.sprite = info.arrowSprite;
        this.pointSprite.sprite = info.pointSprite;
        this.endLandSprite.sprite = info.endLandSprite;
    }

    /// <summary>
    /// Null data leaves the point as it was. Index 0, which is also the default, is checked before
    /// the last index, so a one-point road is shown as a start.
    /// </summary>
    public void SetUp(RoadPointData data, int Index = 0)
    {
        if (data == null)
        {
            return;
        }

        _data = data;

        var rot = Quaternion.FromToRotation(Vector3.up, _data.direction);

        pointTransform.position = _data.position;
        SetupRotation(rot, _data.directionType);

        SetPointType(_data.type);

        // Both end points show the end-land sprite and a doubled milestone. The start's sprite
        // faces along the direction, while the last point's sprite is flipped by rotating from
        // down instead of up.
        if (Index == 0)
        {
            endLandSprite.gameObject.SetActive(true);
            endLandSprite.transform.position= _data.position;
            endLandSprite.transform.rotation = Quaternion.FromToRotation(Vector3.up, _data.direction);
            mileStoneSprite.transform.localScale = new Vector2(2, 2);
        } else if (Index == MoreMountains.Tools.Singleton<RoadManager>.Instance.RoadPoint.pointDatas.Count-1)
        {
            endLandSprite.gameObject.SetActive(true);
            endLandSprite.transform.position= _data.position;
            endLandSprite.transform.rotation = Quaternion.FromToRotation(Vector3.down, _data.direction);
            mileStoneSprite.transform.localScale = new Vector2(2, 2);
        }
        else {
            endLandSprite.gameObject.SetActive(false);
            mileStoneSprite.transform.localScale = Vector2.one;
        }
    }

    public void Reset()
    {
        ResetPoint();
    }

    public void ResetPoint()
    {
        mileStone.SetActive(false);
    }

    /// <summary>
    /// The arrow shows only for NORMAL and the milestone only for MILESTONE; any other type shows
    /// neither.
    /// </summary>
    public void SetPointType(PointType type)
    {
        arrowObj.SetActive(type == PointType.NORMAL);
        mileStone.SetActive(type == PointType.MILESTONE);
    }
    /// <summary>
    /// True when the point has no lines list or an empty one.
    /// </summary>
    bool IsLastActionJump()
    {
        if (_data.lines == null)
        {
            return true;
        }

        return _data.lines.Count <= 0;
    }

    public void SetupRotation(Quaternion rotation, PointDirectionType type)
    {
        arrowTransform.rotation = rotation;
    }
}
