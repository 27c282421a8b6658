/*
 * Per-world art assets: WorldPointInfo feeds PointObj.InitPoint and WorldLineInfo feeds
 * LineObj.InitLine. Both are grouped on a WorldInfoItem component and listed by a singleton
 * holder.
 */
using System.Collections.Generic;
using Evvezo.Utils;
using Spine.Unity;
using UnityEngine;

[System.Serializable]
public class WorldPointInfo
{
    public Sprite pointSprite;
    public Sprite arrowSprite;
    public Sprite endLandSprite;
    public SkeletonDataAsset decoAnim;

    public Sprite[] decoSprites;
}

[System.Serializable]
public class WorldLineInfo
{
    public Sprite fullHeadSprite;
    public Sprite separateHeadSprite;
    public Material lineMat;
    public Material smallLineMat;
}

public class WorldInfoItem : MonoBehaviour
{
    public WorldPointInfo pointInfo;
    public WorldLineInfo lineInfo;
}

public class WorldItemHolder : SingletonMono<WorldItemHolder>
{
    public List<WorldInfoItem> worlds = new List<WorldInfoItem>();

    /// <summary>
    /// Returns null instead of throwing when orderIndex is outside the list, since the catch takes
    /// any exception.
    /// </summary>
    public WorldInfoItem GetItemByOrder(int orderIndex)
    {
        try
        {
            return worlds[orderIndex];
        }
        catch (System.Exception)
        {
            return null;
        }
    }
}
