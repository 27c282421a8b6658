// Stand-in player code: an example scene holding the list controls and small components no
// screen of the game uses.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// Three recycling lists of 300 rows (with skip objects and letter headers), the alphabet
    /// list's index, and Test, GetPluginVersionScript, EscapeHandler and effect_MultiScore.
    /// Drive sets the lists up in its Start; they are scrolled with `call Drive Scroll LIST Y`
    /// and `call Drive Slide SLOT`.
    /// </summary>
    public static class ExampleScene
    {
        public static void Build()
        {
            Transform root = Obj("Example").transform;

            // InfinityVerticleScroll: rows of 100, skip objects before rows 3 and 20.
            ScrollRect scroll = Scroller("VerticleList", root);
            InfinityVerticleScroll verticle = scroll.gameObject.AddComponent<InfinityVerticleScroll>();
            verticle.prefab = Engine.Prefab("VerticleRow");
            verticle.prefab.AddComponent<InfinityVerticleItem>();
            verticle.content = scroll.content;
            verticle.totalNumberItem = 300;
            verticle.list_skip_Index = new List<int> { 3, 20 };
            verticle.list_skip_Object = new List<GameObject> { Label("Skip3", scroll.content, "skip 3").gameObject, Label("Skip20", scroll.content, "skip 20").gameObject };

            // SongInfinityScrollView: rows of 100, custom items before rows 5 and 40.
            scroll = Scroller("SongList", root);
            SongInfinityScrollView song = scroll.gameObject.AddComponent<SongInfinityScrollView>();
            song.prefab = Row("SongRow", null);
            song.content = scroll.content;
            song.totalNumberItem = 300;
            song.itemGenerate = 12;
            song.list_skip_Index = new List<int> { 5, 40 };
            song.list_skip_Object = new List<GameObject> { Label("Ad5", scroll.content, "ad 5").gameObject, Label("Ad40", scroll.content, "ad 40").gameObject };

            // InfinityScrollViewAlphabet: 12 names for each letter but Q, X and Z, then 24 under "#".
            List<string> names = new List<string>();
            foreach (char c in "ABCDEFGHIJKLMNOPRSTUVWY")
            {
                for (int i = 0; i < 12; i++)
                {
                    names.Add(c + " song " + i);
                }
            }
            for (int i = 0; i < 24; i++)
            {
                names.Add("9 song " + i);
            }
            string[] sorted = names.ToArray();
            scroll = Scroller("AlphabetList", root);
            InfinityScrollViewAlphabet alphabet = scroll.gameObject.AddComponent<InfinityScrollViewAlphabet>();
            alphabet.prefab = Row("AlphabetRow", sorted);
            alphabet.content = scroll.content;
            alphabet.totalNumberItem = sorted.Length;
            alphabet.itemSize = 80;
            alphabet.itemGenerate = 14;
            alphabet.characterObjectPrefab = Engine.Prefab("Header").transform;
            alphabet.characterObjectPrefab.gameObject.AddComponent<Text>();
            alphabet.alphabetSlider = Add<Slider>("AlphabetSlider", root);
            InfinityScrollViewWithAlphabetScroll index = Scroller("AlphabetIndex", root).gameObject.AddComponent<InfinityScrollViewWithAlphabetScroll>();
            index.totalNumberItem = sorted.Length;

            ExampleDrive drive = Add<ExampleDrive>("Drive", root);
            drive.slider = alphabet.alphabetSlider;
            drive.escapeText = Label("EscapeText", root);
            drive.verticle = verticle;
            drive.song = song;
            drive.alphabet = alphabet;
            drive.names = sorted;

            Test test = Add<Test>("Test", root);
            test.textA = Label("FrameCount", test.transform);
            Add<GetPluginVersionScript>("PluginVersion", root);
            Label("PluginVersionText", root);
            Add<EscapeHandler>("EscapeHandler", root);
            effect_MultiScore multiScore = Add<effect_MultiScore>("MultiScore", root);
            multiScore.textCompoment = multiScore.gameObject.AddComponent<Text>();
            multiScore.textCompoment.text = "x1";
        }

        // A list object with its ScrollRect, content and an 800 high viewport.
        static ScrollRect Scroller(string name, Transform parent)
        {
            ScrollRect scrollRect = Add<ScrollRect>(name, parent);
            scrollRect.viewport = Ui(Obj(name + "Viewport", scrollRect.transform));
            scrollRect.viewport.SetHeight(800);
            scrollRect.content = Ui(Obj(name + "Content", scrollRect.viewport));
            return scrollRect;
        }

        static GameObject Row(string name, string[] names)
        {
            GameObject row = Engine.Prefab(name);
            row.AddComponent<Text>();
            row.AddComponent<ExampleRow>().names = names;
            return row;
        }

        static RectTransform Ui(GameObject go)
        {
            return go.GetComponent<RectTransform>() ?? go.AddComponent<RectTransform>();
        }
    }
}
