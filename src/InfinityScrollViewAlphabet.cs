using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// Vertical list whose items are shifted down by one header of characterHeight for every letter
/// group that starts at or before them. SetUpAlphabetPosition must run before Setup.
/// </summary>
public class InfinityScrollViewAlphabet : InfinityScrollView
{

    #region SETUP
    private float viewPortSize;    
    private bool setUpAlphabetDone = false;


    [Header("Alphabet sorting setting")]
    public int characterHeight = 20;   

    /// <summary>
    /// Slider slots (0 to 25 for A to Z, 26 for "#") that have no entries, in ascending order.
    /// </summary>
    public List<int> listIgnoreAlphabet = new List<int>();
    public List<string> charList = new List<string>();   // alphabetScroll will display these character

    public Transform characterObjectPrefab;
    public Slider alphabetSlider;

    protected override void Awake()
    {
        base.Awake();

        alphabetSlider.onValueChanged.AddListener((value) =>
        {
            OnSliderChanged(value);
        });
    }

    protected override void Start()
    {
        base.Start();

        // Read in Start so the viewport layout has its size; OnSliderChanged clamps the scroll
        // against it.
        viewPortSize = scrollRect.viewport.GetHeight();
    }

    protected override void Update()
    {
        base.Update();
    }
    /// <summary>
    /// Tell item prefabs how many item will display and display lists item
    /// </summary>
    public override void Setup()
    {
        // Without the alphabet setup there are no header positions, so headers and item offsets
        // come out wrong.
        if (!setUpAlphabetDone)
        {
            Debug.LogError("What the fucKKKKKKKKKKKKKKKKKKKK, not setup alphabet yet: " + gameObject.name);
        }

        // Setup character object prefabs
        characterObjectPrefab.gameObject.SetActive(true);
        // One header object per group start in list_skip_Index, in the same order as charList.
        list_skip_Object = new List<GameObject>();
        for (int i = 0; i < list_skip_Index.Count; i++)
        {
            GameObject obj = Instantiate(characterObjectPrefab.gameObject);
            obj.transform.SetParent(content, false);      
            list_skip_Object.Add(obj);
        }
        characterObjectPrefab.gameObject.SetActive(false);

        // Update content size
        if (type == InfinityScrollTypeDefine.VerticalDirection)
        {
            // Full height is every item plus one header per group, e.g. 100 items of 80 and 5
            // headers of 20 give 8100.
            int chieuDaiCanHienThiHet = totalNumberItem * itemSize + list_skip_Index.Count * characterHeight;
            float topItemSize = 0f;

            if (useCustomTopItem)
            {
                topBlankItem = topItemIndexSize;
                botBlankItem = 0;               
            }
            else
            {
                topBlankItem = 0;
                botBlankItem = 0;
            }

            content.SetHeight(chieuDaiCanHienThiHet + topItemSize);
        }
        else
        {
            int chieuDaiCanHienThiHet1 = (totalNumberItem + list_skip_Index.Count) * itemSize;
            content.SetWidth(chieuDaiCanHienThiHet1);
        }

        // Setup item prefab
        arrayCurrent = new GameObject[totalNumberItem];
        prefab.SetActive(true);
        // Pooled objects are created only on the first call; later calls reuse listItem by index
        // and hide the extras.
        for (int i = 0; i < itemGenerate; i++)
        {
            GameObject obj = null;
            if (isInit == false)
            {
                if (i < totalNumberItem)
                {
                    obj = Instantiate(prefab);
                    obj.name = "item_" + i;
                    obj.transform.SetParent(content.transform, false);
                    obj.transform.localScale = Vector3.one;
                    listItem.Add(obj);
                    
                    Reload(obj, i);
                    arrayCurrent[i] = obj;
                }
                else
                {
                    obj = Instantiate(prefab);
                    obj.name = "item_" + i;
                    obj.transform.SetParent(content.transform, false);
                    obj.transform.localScale = Vector3.one;
                    listItem.Add(obj);
                    obj.SetActive(false);
                }
            }
            else
            {
                if (i < totalNumberItem)
                {
                    obj = listItem[i];
                    obj.SetActive(true);
                    Reload(obj, i);
                    arrayCurrent[i] = obj;
                }
                else
                {
                    obj = listItem[i];
                    obj.SetActive(false);
                }
            }
        }
        prefab.SetActive(false);

        isInit = true;

        // Reset the position of character object
        for (int i = 0; i < list_skip_Index.Count; i++)
        {
            try
            {
                if (i < list_skip_Object.Count && list_skip_Object[i] != null)
                {
                    int index = list_skip_Index[i];
                    // GetSkipItemCount includes this header itself, so subtracting one counts only
                    // the headers above it.
                    int numberInList = GetSkipItemCount(index) - 1;

                    // Header sits above its first item, e.g. index 10, itemSize 80, two earlier
                    // headers of 20 gives -840.
                    float vitri2 = -1 * (index * itemSize + numberInList * characterHeight);

                    list_skip_Object[i].transform.SetParent(content.transform, false);
                    if (type == InfinityScrollTypeDefine.VerticalDirection)
                    {
                        list_skip_Object[i].transform.localPosition = new Vector3(list_skip_Object[i].transform.localPosition.x, vitri2, 0);
                        // charList and list_skip_Index are filled together, so entry i names the
                        // group starting at list_skip_Index[i].
                        list_skip_Object[i].GetComponent<Text>().text = charList[i];   // truong nay khi them vao bi sai so voi luc bat dau = 1
                        list_skip_Object[i].gameObject.name = "Char:" + charList[i];
                    }
                    else
                    {
                        list_skip_Object[i].transform.localPosition = new Vector3(-itemSize * index - itemSize / 2, list_skip_Object[i].transform.localPosition.y, 0);
                    }
                }
            }
            catch (System.Exception e)
            {
                Debug.Log(e.Message + " " + i);
            }

        }

        scrollRect.velocity = Vector2.zero;
        content.localPosition = new Vector2(content.localPosition.x, content.localPosition.y);
        // Resets the view to the top after the layout is rebuilt.
        scrollRect.verticalNormalizedPosition = 1f;
    }
    #endregion SETUP

    #region RELOAD    
    protected override void Reload(GameObject obj, int indexReload)
    {

        obj.transform.name = "item_" + indexReload;
        int localPosition = GetLocaltionWithSkip(indexReload); // QUAN TRNGO


        // Counts the headers at or before this item, including its own group header, so every item
        // sits below its header.
        int skipNumber = GetSkipItemCount(indexReload);

        // Tinh lai vi tri object
        //     * darkObjectSize: ngoi dam, sang dich qua 1 AZ  skipNumber  = 0\
        //     * lightObjectSize: ngoi sang, sang dich qua 1AZ  = skipNumber - 1

        // skipNumber - 1 = luc dau sang 0, mot doan tu charheight toi charheight * skipNumber
        // mot doan tu itemSize * localPosititon  toi itemSize * location + itemSize
        var itemY = -(itemSize) * localPosition - itemSize / 2 - skipNumber * characterHeight;

        if (type == InfinityScrollTypeDefine.VerticalDirection)
        {
            obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, itemY, obj.transform.localPosition.z);
        }
        else
        {           
            Debug.LogError("Currently, not support for Horizontal yet, if you want, do it yourself :yaoming:");
        }

        obj.GetComponent<InfinityBaseDragItem>().Reload(indexReload);
    }

    /// <summary>
    /// Tra ve vi tri reload cua item di chuyen
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public override int GetLocaltionWithSkip(int index)
    {
        return index;
    }

    /// <summary>
    /// Tra ve hieu cua element
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public override int GetIndexRejectSkip(int index)
    {

        int number = GetSkipItemCount(index);    // lay toi vi tri hien tai

        // Converts the header height above an item into whole item slots, e.g. 4 headers of 20
        // with itemSize 80 is 1 slot.
        int skipNumTemp = Mathf.RoundToInt((float)number * characterHeight / itemSize); // HAY QUA
        index = index - skipNumTemp;  // <> -

        return index;
    }



    /// <summary>
    /// Cong them vi tri cua ngoi sao bieu dien
    /// </summary>
    private int GetSkipItemCount(int index)
    {
        // Linear in the number of groups; called for every reloaded item.
        int number = 0;
        for (int i = 0; i < list_skip_Index.Count; i++)
        {
            if (list_skip_Index[i] <= index)
                number++;
        }

        return number;
    }
    #endregion RELOAD


    #region SKIP

    /// <summary>
    /// Setup character display list of alphabet
    /// Allows only display alphabet A-Z, !! alphabetSortedList is sorted before
    /// Use for sort: Dot() script in Java way 
    /// Note:
    ///    If can change method to sort 
    ///    complexsity: O(n)
    /// Return: 
    ///    Returm skip list for location
    /// </summary>

    public List<int> SetUpAlphabetPosition(string[] alphabetSortedList)
    {

        // Headers from an earlier call are destroyed so Setup can build a fresh set.
        if (list_skip_Object.Count > 0)
        {
            for (int i = list_skip_Object.Count - 1; i >= 0; i--)
            {
                Destroy(list_skip_Object[i]);
            }
        }

        charList.Clear();
        listIgnoreAlphabet.Clear();

        int totalCount = alphabetSortedList.Length;
        int nextGroupStart = 0;

        List<int> list_Skip_IndexTemp = new List<int>();
        // Each letter found appends the index where the next group starts, so the seed 0 is the
        // first group start and the final entry is dropped below.
        list_Skip_IndexTemp.Add(0);

        bool isNeedAlphabet = false;
        for (char i = 'A'; i <= 'Z'; i++)
        {
            isNeedAlphabet = false;
            // Ignore for first element
            for (int j = nextGroupStart; j < totalCount; j++)
            {

                // Entries are upper-cased in place, so the caller's array is changed.
                alphabetSortedList[j] = alphabetSortedList[j].ToUpper();

                char nextChar = (char)(i + 1);
                // Matches entries whose first character lies in [i, i+1); the scan stops at the
                // first that does not, so the input must already be sorted. Culture order puts
                // '[' (after Z) before the letters, so Z matches by its own character.
                if (alphabetSortedList[j].Substring(0, 1).CompareTo(i + string.Empty) >= 0
                    && (i == 'Z' ? alphabetSortedList[j][0] == 'Z' : alphabetSortedList[j].Substring(0, 1).CompareTo(nextChar + string.Empty) == -1))
                {
                    isNeedAlphabet = true;
                    nextGroupStart++;
                }
                else
                {
                    // same alphabet and when not in alphabet of this char
                    break;
                }
            }

            if (isNeedAlphabet)
            {
                list_Skip_IndexTemp.Add(nextGroupStart);
                charList.Add(i.ToString());
            } else
            {
                // Stored as a 0-based slider slot, A being 0.
                listIgnoreAlphabet.Add(i - 65);
            }
        }

      
        // OTHER
        isNeedAlphabet = false;
        for (int i = nextGroupStart; i < totalCount; i++)
        {
            alphabetSortedList[i] = alphabetSortedList[i].ToUpper();
            if (alphabetSortedList[i][0] < 'A' || alphabetSortedList[i][0] > 'Z')
            {
                isNeedAlphabet = true;
                nextGroupStart++;
            }
            else
            {
                break;
            }
        }
        if (isNeedAlphabet)
        {
            list_Skip_IndexTemp.Add(nextGroupStart);
            charList.Add("#");
        }
        else
        {
            listIgnoreAlphabet.Add(26);
        }

        // The last appended index is the end of the list, not a group start, so it is removed.
        list_Skip_IndexTemp.RemoveAt(list_Skip_IndexTemp.Count - 1);
        list_skip_Index = list_Skip_IndexTemp;
        setUpAlphabetDone = true;

        return list_Skip_IndexTemp;
    }

    #endregion SKIP

    #region SLIDER_OPTIONS

    void OnSliderChanged(float value)
    {
        if (list_skip_Object.Count == 0) return;

        scrollRect.velocity = Vector2.zero;

        int index = (int)value;

        // ignore alphabet not show in character

        int temp = index;
        int extra = 0;
        // Moves down from an empty slot to the nearest earlier letter that has entries, stopping
        // at 0.
        while (listIgnoreAlphabet.Contains(temp))
        {
            temp--;
            if (temp <= 0)
                break;
        }

        if (listIgnoreAlphabet.Count > 0 && temp > listIgnoreAlphabet[listIgnoreAlphabet.Count - 1])
        {
            extra = listIgnoreAlphabet.Count;
        }
        else if (listIgnoreAlphabet.Count > 0 && temp > listIgnoreAlphabet[0])
        {
            for (int i = 0; i < listIgnoreAlphabet.Count; i++)
            {
                if (temp > listIgnoreAlphabet[i])
                    extra++;
            }
        }

        // Subtracts the empty slots below, turning the slider slot into a header index, e.g. slot
        // 3 with slots 1 and 2 empty gives header 1.
        temp = temp - extra;
        index = temp;

        // ====================

        float location = -1f * list_skip_Object[index].transform.localPosition.y;

        // Clamped so the list cannot scroll past its last screen.
        if (location >= content.GetHeight() - viewPortSize)
        {
            location = content.GetHeight() - viewPortSize;
        }
        content.localPosition = new Vector2(content.localPosition.x, location);
    }
    #endregion SLIDER_OPTIONS

}
