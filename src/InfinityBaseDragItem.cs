using UnityEngine;

/// <summary>
/// A row view of a recycling list: Reload shows the entry of a data index, SelfReload refreshes
/// the entry it already shows.
/// </summary>
public abstract class InfinityBaseDragItem : MonoBehaviour
{
    public abstract void Reload(int index);

    public abstract void SelfReload();
}
