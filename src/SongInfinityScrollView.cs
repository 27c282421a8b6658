/*
 * Lays out a pooled, recycling scroll list whose content size covers every data item plus extra
 * skip slots. Setup sizes the content, creates the itemGenerate pooled rows on its first call and
 * reuses them afterwards, binds rows to data indices in arrayCurrent, places each skip object at
 * its offset and sets up snapping last. AddCustomItem runs after Setup and rebinds the same pool
 * so that one slot shows a copy of a given object. Later rows shift back by one entry. The copy is
 * kept in listItem past itemGenerate, so the next call can find and destroy it.
 */
using UnityEngine;

public class SongInfinityScrollView : InfinityScrollView
{
    private GameObject emptyObject;
    int itemTotal;
    int SkipItemIndex;
    public override void Setup()
    {
        // Skip slots take the row size unless a custom skip size is enabled.
        if (!isCustomSkipItemSize)
        {
            skipItemSize = itemSize;
        }
        if (type == Type.Verticle)
        {
            // For example, 20 items of 100 plus 2 skip entries of 150 gives 2300.
            int contentSize = totalNumberItem * itemSize + list_skip_Index.Count * skipItemSize;
            float snapSpace = 0;
            // Without snapping, the blank counts are reset and then taken from the custom top and
            // bottom sizes if enabled; with snapping, viewport height minus one row is added, e.g.
            // 800 - 100 = 700.
            if (!enableSnap)
            {
                topBlankItem = 0;
                botBlankItem = 0;
                if (useCustomTopItem)
                {
                    topBlankItem = topItemIndexSize;
                }
                if (useCustomBottomItem)
                {
                    botBlankItem = bottomItemIndexSize;
                }
            }
            else
            {
                snapSpace = GetComponent<RectTransform>().GetHeight() - itemSize;
            }
            contentHeight = contentSize + snapSpace;
            content.SetHeight(contentHeight);
        }
        else
        {
            // Horizontal lists use the same sum for width and add no snap space.
            int contentSizeX = totalNumberItem * itemSize + list_skip_Index.Count * skipItemSize;
            content.SetWidth(contentSizeX);
        }
        // arrayCurrent maps each data index to the row that displays it.
        arrayCurrent = new GameObject[totalNumberItem];
        // The pool always holds itemGenerate rows; rows past totalNumberItem exist but stay
        // hidden, and later calls read listItem[i], so it must already hold that many.
        for (int i = 0; i < itemGenerate; i++)
        {
            GameObject item = null;
            if (!isInit)
            {
                if (i < totalNumberItem)
                {
                    item = Instantiate(prefab);
                    item.name = "item_" + i;
                    item.transform.SetParent(content.transform, false);
                    item.transform.localScale = Vector3.one;
                    listItem.Add(item);
                    Reload(item, i);
                    arrayCurrent[i] = item;
                }
                else
                {
                    item = Instantiate(prefab);
                    item.name = "item_" + i;
                    item.transform.SetParent(content.transform, false);
                    item.transform.localScale = Vector3.one;
                    listItem.Add(item);
                    item.SetActive(false);
                }
            }
            else
            {
                if (i < totalNumberItem)
                {
                    item = listItem[i];
                    item.SetActive(true);
                    Reload(item, i);
                    arrayCurrent[i] = item;
                }
                else
                {
                    item = listItem[i];
                    item.SetActive(false);
                }
            }
        }


        if (emptyObject)
        {
            GameObject emptyBottom = Instantiate(emptyObject);
            emptyBottom.name = "empty_bottom";
            emptyBottom.transform.SetParent(content.transform, false);
        }
        // Set before skip placement so the next Setup reuses the pool instead of instantiating
        // again.
        isInit = true;
        for (int i = 0; i < list_skip_Index.Count; i++)
        {
            try
            {
                if (i < list_skip_Object.Count && list_skip_Object[i] != null)
                {
                    int index = list_skip_Index[i];
                    // The -1 and +1 cancel, so this equals GetSkipItemCount(index), reduced by one
                    // when the next entry repeats the same index. For example, with index 5, count
                    // 2 and a repeat, itemSize 100 and skip 150, this gives -(500 + 150) = -650.
                    int plusCount = (GetSkipItemCount(index) - 1) + 1;
                    if (i + 1 < list_skip_Index.Count && list_skip_Index[i + 1] == index)
                        plusCount--;
                    float skipY = (-1 * (index * itemSize + plusCount * skipItemSize));
                    list_skip_Object[i].transform.SetParent(content.transform, false);
                    if (type == Type.Verticle)
                        list_skip_Object[i].transform.localPosition = new Vector3(list_skip_Object[i].transform.localPosition.x, skipY, 0);
                    else
                        list_skip_Object[i].transform.localPosition = new Vector3((-itemSize * index) - itemSize / 2, list_skip_Object[i].transform.localPosition.y, 0);


                }
            }
            catch (System.Exception e)
            {
                Debug.Log(e.Message + " " + i);
            }
        }
        if (enableSnap)
            SetUpSnap();
    }
    // A pooled row hidden for a custom item shows again when recycling reloads it.
    protected override void Reload(GameObject obj, int indexReload)
    {
        obj.SetActive(true);
        // Activation comes first, so a row hidden while pooled is visible once rebound.
        base.Reload(obj, indexReload);
    }
    /// <summary>
    /// Runs only after Setup. Rows before Index keep their own data, the slot at Index gets a new
    /// customItem copy in place of its pooled row and of an earlier copy, and later rows show the
    /// entry before their own.
    /// </summary>
    public void AddCustomItem(GameObject customItem, int Index)
    {
        SkipItemIndex = Index;
        bool customSlotReached = false;
        if (isInit)
        {
            // A custom item from an earlier call is removed before the new one is added.
            for (int i = listItem.Count - 1; i >= itemGenerate; i--)
            {
                Destroy(listItem[i]);
                listItem.RemoveAt(i);
            }
            // For example, with Index 3, rows 0 to 2 show entries 0 to 2, slot 3 shows the custom
            // copy, and row 4 shows entry 3. With Index 0 the flag never turns on and every row
            // shows its own entry.
            for (int i = 0; i < itemGenerate; i++)
            {
                if (!customSlotReached)
                {
                    if (i < totalNumberItem)
                    {
                        listItem[i].SetActive(true);
                        Reload(listItem[i], i);
                        arrayCurrent[i] = listItem[i];
                    }
                    else
                    {
                        listItem[i].SetActive(false);
                    }

                    // The flag turns on after the row just before the custom slot, so the next
                    // pass takes the branch below.
                    if (i == SkipItemIndex - 1)
                    {
                        customSlotReached = true;
                    }
                }
                else
                {
                    if (i == SkipItemIndex)
                    {
                        if (i < totalNumberItem)
                        {
                            Debug.LogError("Are you here");
                            listItem[i].SetActive(false);
                            GameObject item = Instantiate(customItem, content.transform, false);
                            item.name = "RateUs_";
                            item.transform.localScale = Vector3.one;
                            // The pooled row of this slot is hidden; the custom instance is
                            // kept past itemGenerate in listItem.
                            listItem.Add(item);
                            Reload(item, i);
                            // arrayCurrent now points at the custom copy rather than the hidden
                            // pooled row.
                            arrayCurrent[i] = item;
                        }
                        else
                        {
                            listItem[i].SetActive(false);
                        }
                    }
                    else
                    {
                        if (i < totalNumberItem)
                        {
                            listItem[i].SetActive(true);
                            // Rows past the custom slot show the entry one before their own index.
                            Reload(listItem[i], i - 1);
                            arrayCurrent[i] = listItem[i];
                        }
                        else
                        {
                            listItem[i].SetActive(false);
                        }

                        if (i == SkipItemIndex)
                        {
                            customSlotReached = true;
                        }
                    }
                }
            }
        }
    }
}
