/*
 * Keeps a small pool of row views over a long vertical list and moves them as the ScrollRect
 * scrolls, so about itemGenerate views serve totalNumberItem rows. Setup sizes the content, fills
 * the pool for the first rows and places extra skip objects into their own slots. After that, each
 * scroll event maps the content offset to the first visible data row. If the window of views has
 * gaps, it is rebuilt whole; otherwise one view moves from the end that left the screen to the end
 * that entered. Each view's name "item_N" records the row it shows, and two helpers convert
 * between data rows and slots shifted by skip objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class InfinityVerticleScroll : MonoBehaviour
{
    public GameObject prefab;
    public ScrollRect scrollRect;
    public RectTransform content;

    /// <summary>
    /// Height of one slot; each row view and each skip object takes exactly one slot.
    /// </summary>
    public int itemHeight = 100;
    /// <summary>
    /// Size of the view pool, which is also the number of rows the window covers.
    /// </summary>
    public int itemGenerate = 10;
    public int totalNumberItem = 10000;

    /// <summary>
    /// Starts at 0; Setup overwrites it, and the value 2 makes Setup keep the scroll position
    /// instead of jumping to the top.
    /// </summary>
    public int typeId = new int ();

    /// <summary>
    /// Data rows before which a skip object takes a slot, kept ascending by InsertSkipObject; entry
    /// i pairs with list_skip_Object[i].
    /// </summary>
    public List<int> list_skip_Index = new List<int> ();
    public List<GameObject> list_skip_Object = new List<GameObject> ();

    /// <summary>
    /// Indexed by data row: the pooled view showing that row, or null; each Setup reallocates it,
    /// dropping earlier mappings.
    /// </summary>
    GameObject[] arrayCurrent;
    /// <summary>
    /// The pool in creation order; FixFastReload hands out its first itemGenerate entries.
    /// </summary>
    List<GameObject> listItem = new List<GameObject>();
    bool isInit = false;

    /// <summary>
    /// Last first-visible data row; -1 so the first scroll event never matches it.
    /// </summary>
    int cacheOld = -1;

    /// <summary>
    /// Content's local y from the last scroll event, for Setup to restore when typeId is 2.
    /// </summary>
    float currentContentPos = 0;

    Dictionary<GameObject,InfinityVerticleItem> dicItem = new Dictionary<GameObject, InfinityVerticleItem>();

    public void Setup(int typeId = -1,bool needReset = false)
    {
        // 10000 rows and 2 skips at height 100 give 1,000,200.
        int heightContent = (totalNumberItem+list_skip_Index.Count)*itemHeight;
        this.content.SetHeight(heightContent);
        this.typeId = typeId;

        if(needReset)
        {
            isInit = false;
            for (int i = 0; i < listItem.Count; i++)
            {
                Destroy(listItem[i]);
            }

            listItem.Clear();
        }

        arrayCurrent = new GameObject[totalNumberItem];

        // Bounded by both counts, so a list shorter than the pool fills only the rows it has.
        for (int i = 0; i < itemGenerate && i < totalNumberItem; i++)
        {
            GameObject obj = null;
            if(i >= listItem.Count)
            {
                obj = GameObject.Instantiate(prefab);
                obj.name = "item_"+i;
                obj.transform.SetParent(content.transform, false);
                obj.transform.localScale = Vector3.one;
                
                listItem.Add(obj);
                dicItem[obj] = obj.GetComponent<InfinityVerticleItem>();

                // Views the pool already holds are reused and repositioned instead of
                // instantiated again.
                Reload(obj,i);
                arrayCurrent[i] = obj;
            }
            else
            {
                obj = listItem[i];
                // A reused view may have been hidden by an earlier Setup for a shorter list.
                obj.SetActive(true);
                Reload(obj,i);

                arrayCurrent[i] = obj;
            }
        }

        // Views beyond the rows are hidden until a longer list needs them again.
        for (int i = totalNumberItem; i < listItem.Count; i++)
        {
            listItem[i].SetActive(false);
        }

        isInit = true;

        // skipCount shifts each skip below the earlier ones: skips at rows 3 and 5 land in slots 3
        // and 6, around rows 3 and 5 in slots 4 and 7.
        int skipCount = 0;
        for (int i = 0; i < list_skip_Index.Count; i++) 
        {
            // An entry with no object is not placed and does not advance skipCount, yet still
            // counts in the content height.
            if(i<list_skip_Object.Count && list_skip_Object[i] != null)
            {
                int targetIndex = list_skip_Index[i]+skipCount;
                skipCount++;

                list_skip_Object[i].transform.SetParent(this.content.transform);
                list_skip_Object[i].transform.localPosition = new Vector3(list_skip_Object[i].transform.localPosition.x,-itemHeight*targetIndex-itemHeight/2,0);
            }
        }

        // Type 2 clears velocity and re-runs OnScrollChange with ignoreFixFast so the window is
        // checked even if the first row is unchanged.
        if(typeId == 2)
        {
            scrollRect.velocity = Vector2.zero;
            OnScrollChange(new Vector2(0,currentContentPos),true);
        }
        else
        {
            scrollRect.verticalNormalizedPosition = 1f;
        }
    }

    /// <summary>
    /// Data row to slot: adds one per skip index at or below it, so with skips [3,5] row 4 is slot
    /// 5 and row 5 is slot 7.
    /// </summary>
    public int GetLocaltionWithSkip(int index)
    {
        int targetIndex = index;

        for (int i = 0; i < list_skip_Index.Count; i++) 
        {
            if(list_skip_Index[i] <= index)
            {
                targetIndex++;
            }
        }

        return targetIndex;
    }

    /// <summary>
    /// Inverse direction: converts a visual slot to a data index by subtracting skips whose slot
    /// (index plus the skips before it) is at or before it, clamped at 0.
    /// </summary>
    public int GetIndexRejectSkip(int index)
    {
        int targetIndex = index;

        for (int i = 0; i < list_skip_Index.Count; i++) 
        {
            // With skips [3,5], slot 7 passes both (3 and 6) and maps back to row 5; slot 3, the
            // first skip's own slot, maps to row 2.
            if(list_skip_Index[i]+i <= index)
            {
                targetIndex--;
            }
        }

        if(targetIndex<0)
        {
            return 0;
        }

        return targetIndex;
    }


    // Use this for initialization
    void Awake()
    {
        // Replaces any ScrollRect set in the Inspector with the one on this GameObject.
        scrollRect = GetComponent<ScrollRect>();
        scrollRect.onValueChanged.AddListener(OnScrollChange);
    }

    /// <summary>
    /// The scroll value is not used; OnScrollChange reads the position from content.
    /// </summary>
    public void OnScrollChange(Vector2 vec) {
        OnScrollChange (vec,false);
    }

    public void OnScrollChange(Vector2 vec,bool ignoreFixFast) {

        currentContentPos = scrollRect.content.localPosition.y;

        // anchoredPosition.y of 750 at height 100 gives slot 7, clamped to the row range, then
        // data row 5 with skips [3,5].
        int newIndex = (int)(content.anchoredPosition.y / itemHeight);
        if(newIndex<0) {
            newIndex = 0;
        }
        if(newIndex>totalNumberItem-1) {
            newIndex = totalNumberItem-1;
        }
        newIndex = GetIndexRejectSkip(newIndex);

        if(cacheOld != newIndex) {
            cacheOld = newIndex;
        } else {
            if (!ignoreFixFast) {
                return;
            }
        }

        // A rebuilt window needs no further move; a forced call skips the single-step move below.
        if (FixFastReload (newIndex)) {
        } else if(!ignoreFixFast) {

            GameObject currentObj = null;

            if(newIndex<0||newIndex>=arrayCurrent.Length)
            {
                Debug.LogError("Index out of range: "+newIndex+", max: "+arrayCurrent.Length);
            }
            else
            {
                currentObj = arrayCurrent[newIndex];
            }

            // No view at the new first row means a scroll up by one: the view just past the
            // window, at newIndex+itemGenerate, is swapped up to this row.
            if(currentObj == null) {
                int indexTarget = newIndex+itemGenerate;

                if(indexTarget > totalNumberItem-1) {
                    return;
                }

                GameObject heldItem = arrayCurrent[indexTarget];

                if(heldItem != null) {
                    arrayCurrent[indexTarget] = currentObj;
                    arrayCurrent[newIndex] = heldItem;

                    Reload(arrayCurrent[newIndex],newIndex);
                }
            } else  {
                // Scroll down by one: the view of the row that left the top moves to the row
                // entering at the bottom; with a pool of 10 and first row 5, row 4's view moves to
                // row 14.
                if(newIndex >0) {
                    GameObject previousItem = arrayCurrent[newIndex-1];
                    
                    if(previousItem == null) {
                        return;
                    }
                    
                    int indexTarget = newIndex-1+itemGenerate;
                    
                    if(indexTarget > totalNumberItem-1) {
                        return;
                    }
                    
                    GameObject heldItem = arrayCurrent[indexTarget];
                    
                    // A view moves only into an empty row, so none is overwritten.
                    if(heldItem == null) {
                        arrayCurrent[indexTarget] = previousItem;
                        arrayCurrent[newIndex-1] = heldItem;
                        
                        Reload(arrayCurrent[indexTarget],indexTarget);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Checks rows index+1 to index+itemGenerate-3 (6 to 12 for index 5 and a pool of 10); a
    /// missing view or one named for another row means a jump, so all mappings are cleared and the
    /// pool is laid out again from index. Returns whether it rebuilt.
    /// </summary>
    public bool FixFastReload(int index) {
        bool bFix = false;
        for (int i = index + 1;i < index + itemGenerate -2; i++) { 
            if(i<totalNumberItem) {
                GameObject nextItem = arrayCurrent[i];
                if(nextItem == null) {
                    bFix = true;
                    break;
                } else {
                    if(!nextItem.name.Equals("item_"+i)) {
                        bFix = true;
                        break;
                    }
                }
            }
        }
        if(bFix) {
            for (int i = 0; i < totalNumberItem; i++) {
                arrayCurrent[i] = null;
            }
            
            int datacurr = index;
            // Pulls the window back to fit the list end: index 9995 of 10000 rows with a pool of
            // 10 starts at 9990.
            if(datacurr+itemGenerate>totalNumberItem) {
                datacurr = totalNumberItem-itemGenerate;
            }

            for (int i = 0; i<itemGenerate; i++) {
                arrayCurrent[datacurr+i] = listItem[i];
                Reload(arrayCurrent[datacurr+i],datacurr+i);
            }
            
            return true;
        }
        return false;
    }

    /// <summary>
    /// Virtual so a subclass can change binding; the name set here is what FixFastReload compares,
    /// and row 5 with skips [3,5] lands in slot 7 at y = -750.
    /// </summary>
    protected virtual void Reload(GameObject obj, int indexReload)
    {
        obj.transform.name = "item_" + indexReload;

        int index = GetLocaltionWithSkip(indexReload);
        obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, -itemHeight * index - itemHeight/2,  obj.transform.localPosition.z);
        dicItem[obj].Reload (indexReload,typeId);
    }

    /// <summary>
    /// Before initialisation this runs Setup with the argument; afterwards the argument is ignored
    /// and every pooled view, hidden ones too, is refreshed in place with the stored typeId.
    /// </summary>
    public void ReloadData(int typeId = -1) {
        if(!isInit) {
            Setup (typeId,false);
        } else {
            for (int i = 0; i < listItem.Count; i++) {
                dicItem[listItem[i]].Reload (this.typeId);
            }
        }
    }

    /// <summary>
    /// Inserts before the first larger index so both lists stay ascending; [3,5] with 4 becomes
    /// [3,4,5]. needSetup false lets several inserts share one Setup.
    /// </summary>
    public void InsertSkipObject(GameObject obj, int index, bool needSetup = true)
    {
        int targetIndex = list_skip_Index.Count;
        for (int i = 0; i < list_skip_Index.Count; i++) {
            if(list_skip_Index[i] > index) {
                targetIndex = i;
                break;
            }
        }

        list_skip_Index.Insert(targetIndex,index);
        list_skip_Object.Insert(targetIndex,obj);

        if(needSetup) {
            Setup (typeId,false);
        }
    }

    /// <summary>
    /// Finds the object by reference and removes its entry from both parallel lists; an unknown
    /// object only logs an error.
    /// </summary>
    public void RemoveSkipObject(GameObject obj, bool needSetup = true)
    {
        int targetIndex = list_skip_Object.IndexOf (obj);
        if (targetIndex == -1) {
            Debug.LogError ("Item not found: " + obj.name);
            return;
        }

        list_skip_Index.RemoveAt (targetIndex);
        list_skip_Object.RemoveAt (targetIndex);

        if(needSetup) {
            Setup (typeId,false);
        }
    }
}
