using UnityEngine;

/// <summary>
/// Marker component GlobalKey adds to its own object at start.
/// </summary>
public class GlobalData : MonoBehaviour
{
}
