// Stand-in player code: the row prefab's script in the example scene's lists.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Smallest list row: shows its entry (names[index], or "row N") in its own Text.
    /// </summary>
    public class ExampleRow : InfinityBaseDragItem
    {
        public string[] names;
        public int index;

        public override void Reload(int index)
        {
            this.index = index;
            GetComponent<Text>().text = names != null ? names[index] : "row " + index;
        }

        public override void SelfReload()
        {
            Reload(index);
        }
    }
}
