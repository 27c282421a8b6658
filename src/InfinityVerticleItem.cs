/*
 * Holds an item's list index and type id, and lets a caller reset the type alone.
 */
using UnityEngine;

public class InfinityVerticleItem : MonoBehaviour
{

    public int typeId;
    private int index;

    public void Reload(int index, int typeId)
    {
        this.index = index;
        this.typeId = typeId;
    }

    /// <summary>
    /// Reuses the stored index, so only the type id changes.
    /// </summary>
    public void Reload(int typeId)
    {
        this.typeId = typeId;
        Reload(this.index, this.typeId);
    }
}
