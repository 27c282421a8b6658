// Stand-in player code: the user's finger on the example scene's lists, for `call Drive ...`.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Sets the example's lists up once every object has woken (as the scene's own script would),
    /// then drags a list to a content position, moves the alphabet slider, sets an escape handler.
    /// </summary>
    public class ExampleDrive : MonoBehaviour
    {
        public Slider slider;
        public Text escapeText;
        public InfinityVerticleScroll verticle;
        public SongInfinityScrollView song;
        public InfinityScrollViewAlphabet alphabet;
        public string[] names;

        void Start()
        {
            verticle.Setup();
            song.Setup();
            alphabet.SetUpAlphabetPosition(names);
            alphabet.Setup();
        }

        /// <summary>Moves the named list's content to y and raises its scroll event.</summary>
        public void Scroll(string list, float y)
        {
            ScrollRect scrollRect = GameObject.Find(list).GetComponent<ScrollRect>();
            scrollRect.content.localPosition = new Vector3(scrollRect.content.localPosition.x, y, 0);
            scrollRect.content.anchoredPosition = new Vector2(scrollRect.content.anchoredPosition.x, y);
            scrollRect.onValueChanged.Invoke(Vector2.zero);
        }

        /// <summary>Sets the alphabet slider to a slot (0 = A, 26 = #).</summary>
        public void Slide(float value)
        {
            slider.onValueChanged.Invoke(value);
            Scroll("AlphabetList", GameObject.Find("AlphabetList").GetComponent<ScrollRect>().content.localPosition.y);
        }

        public void HandleEscape()
        {
            EscapeHandler.instance.EscapeHandling = () => escapeText.text = "escape handled";
        }
    }
}
