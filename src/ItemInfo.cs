/*
 * Plain data record for one item: public fields only, no methods, with Price held as a string.
 */
using UnityEngine;

public class ItemInfo
{
    public int Id;
    public int Type;
    public bool isUnlock;
    public string Name;
    public string NameSkin;
    public string Price;
    public int Star;
    public bool isBuy;
    public bool isCheck;
}
