// Stand-in for the Unity engine (UnityEngine.UI.Selectable): base of the UI controls; holds interactable.
using System;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        [field: SerializeField] public bool interactable { get; set; } = true;
    }
}
