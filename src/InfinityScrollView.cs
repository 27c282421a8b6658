using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of the recycling lists: a fixed pool of item views over a long virtual list, as
/// InfinityVerticleScroll does, with skip objects (headers, custom rows) between the rows.
/// Each list overrides Setup to build the pool and place the skip objects.
/// </summary>
public class InfinityScrollView : MonoBehaviour
{
    public enum Type
    {
        Verticle,
        Horizontal
    }

    public Type type = Type.Verticle;

    public GameObject prefab;
    public ScrollRect scrollRect;
    public RectTransform content;

    public int itemSize = 100;
    public int itemGenerate = 10;
    public int totalNumberItem = 100;

    public List<int> list_skip_Index = new List<int>();
    public List<GameObject> list_skip_Object = new List<GameObject>();

    // Size of one skip object; a list's Setup makes it the row size unless isCustomSkipItemSize.
    public bool isCustomSkipItemSize;
    public int skipItemSize;

    public bool enableSnap;

    // Blank space before the first and after the last row, taken from the index sizes when the
    // custom flags are set.
    public bool useCustomTopItem;
    public bool useCustomBottomItem;
    public float topItemIndexSize;
    public float bottomItemIndexSize;
    protected float topBlankItem;
    protected float botBlankItem;

    protected float contentHeight;

    // arrayCurrent maps data index to the pooled view showing it; null means no view.
    protected GameObject[] arrayCurrent;
    protected List<GameObject> listItem = new List<GameObject>();
    protected bool isInit = false;

    int cacheOld = -1;
    bool snapReady = false;

    protected virtual void Awake()
    {
        scrollRect = GetComponent<ScrollRect>();
        scrollRect.onValueChanged.AddListener(OnScrollChange);
    }

    protected virtual void Start()
    {
    }

    protected virtual void Update()
    {
        // Once the list is left still, the nearest row is snapped to the top.
        if (snapReady && scrollRect.velocity.x == 0 && scrollRect.velocity.y == 0)
        {
            SetUpSnap();
        }
    }

    /// <summary>
    /// Sizes the content, makes the pool and places the skip objects: each list does its own.
    /// </summary>
    public virtual void Setup()
    {
    }

    /// <summary>
    /// Snaps the content to the nearest row start; from then on Update keeps it snapped.
    /// </summary>
    public void SetUpSnap()
    {
        snapReady = true;
        Vector3 pos = content.localPosition;
        if (type == Type.Verticle)
        {
            content.localPosition = new Vector3(pos.x, Mathf.RoundToInt(pos.y / itemSize) * itemSize, pos.z);
        }
        else
        {
            content.localPosition = new Vector3(Mathf.RoundToInt(pos.x / itemSize) * itemSize, pos.y, pos.z);
        }
    }

    /// <summary>
    /// Counts the skip objects at or before this row.
    /// </summary>
    protected int GetSkipItemCount(int index)
    {
        int number = 0;
        for (int i = 0; i < list_skip_Index.Count; i++)
        {
            if (list_skip_Index[i] <= index)
            {
                number++;
            }
        }
        return number;
    }

    /// <summary>
    /// Maps a data index to its visual slot by adding one for each skip at or before it.
    /// </summary>
    public virtual int GetLocaltionWithSkip(int index)
    {
        return index + GetSkipItemCount(index);
    }

    /// <summary>
    /// Converts a visual slot to a data index by subtracting skips whose slot (index plus the skips
    /// before it) is at or before it, clamped at 0.
    /// </summary>
    public virtual int GetIndexRejectSkip(int index)
    {
        int targetIndex = index;
        for (int i = 0; i < list_skip_Index.Count; i++)
        {
            if (list_skip_Index[i] + i <= index)
            {
                targetIndex--;
            }
        }
        return targetIndex < 0 ? 0 : targetIndex;
    }

    public void OnScrollChange(Vector2 vec)
    {
        // Top visible slot from the scroll offset; integer division truncates partial rows.
        float offset = type == Type.Verticle ? content.localPosition.y : -content.localPosition.x;
        int newIndex = (int)(offset / itemSize);
        if (newIndex > totalNumberItem - 1)
        {
            newIndex = totalNumberItem - 1;
        }
        if (newIndex < 0)
        {
            newIndex = 0;
        }
        newIndex = GetIndexRejectSkip(newIndex);

        if (cacheOld == newIndex || arrayCurrent == null)
        {
            return;
        }
        cacheOld = newIndex;

        if (FixFastReload(newIndex))
        {
            return;
        }
        if (arrayCurrent[newIndex] == null)
        {
            // Scrolled up one row: the view itemGenerate rows below the new top moves up to it.
            int indexTarget = newIndex + itemGenerate;
            if (indexTarget <= totalNumberItem - 1 && arrayCurrent[indexTarget] != null)
            {
                arrayCurrent[newIndex] = arrayCurrent[indexTarget];
                arrayCurrent[indexTarget] = null;
                Reload(arrayCurrent[newIndex], newIndex);
            }
        }
        else if (newIndex > 0 && arrayCurrent[newIndex - 1] != null)
        {
            // Scrolled down one row: the view that left the top moves itemGenerate - 1 below it.
            int indexTarget = newIndex - 1 + itemGenerate;
            if (indexTarget <= totalNumberItem - 1 && arrayCurrent[indexTarget] == null)
            {
                arrayCurrent[indexTarget] = arrayCurrent[newIndex - 1];
                arrayCurrent[newIndex - 1] = null;
                Reload(arrayCurrent[indexTarget], indexTarget);
            }
        }
    }

    /// <summary>
    /// When the rows after index no longer hold views named for them (a fast fling), the whole
    /// pool is reassigned starting at index.
    /// </summary>
    bool FixFastReload(int index)
    {
        bool bFix = false;
        for (int i = index + 1; i < index + itemGenerate - 2 && i < totalNumberItem; i++)
        {
            if (arrayCurrent[i] == null || !arrayCurrent[i].name.Equals("item_" + i))
            {
                bFix = true;
                break;
            }
        }
        if (bFix)
        {
            for (int i = 0; i < totalNumberItem; i++)
            {
                arrayCurrent[i] = null;
            }
            int datacurr = Mathf.Max(0, Mathf.Min(index, totalNumberItem - itemGenerate));
            for (int i = 0; i < itemGenerate && datacurr + i < totalNumberItem; i++)
            {
                arrayCurrent[datacurr + i] = listItem[i];
                Reload(listItem[i], datacurr + i);
            }
        }
        return bFix;
    }

    /// <summary>
    /// Renames the view, places it at its row centre below the skip objects before it and lets
    /// the item show that row.
    /// </summary>
    protected virtual void Reload(GameObject obj, int indexReload)
    {
        obj.transform.name = "item_" + indexReload;
        int skips = GetLocaltionWithSkip(indexReload) - indexReload;
        float pos = indexReload * itemSize + skips * skipItemSize + itemSize / 2;
        obj.transform.localPosition = Place(obj.transform.localPosition, pos);
        obj.GetComponent<InfinityBaseDragItem>().Reload(indexReload);
    }

    // Puts a distance from the content's start on the list's axis: down for vertical lists.
    Vector3 Place(Vector3 old, float pos)
    {
        return type == Type.Verticle ? new Vector3(old.x, -pos, old.z) : new Vector3(pos, old.y, old.z);
    }
}
