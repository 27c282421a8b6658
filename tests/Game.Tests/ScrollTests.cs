/*
 * Checks the example scene's recycling lists: the vertical list with skip objects, the song list
 * with custom items, and the alphabet list with letter headers and a slider. The constructor runs
 * before every test and loads the scene on new data, then steps one frame so the lists are laid
 * out. Row looks up a direct child of "<list>Content" by name; Y and Text read that child's local
 * y and its Text. Rows recycled out of the pool are absent, which the tests check with
 * Assert.Null.
 */
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The example scene's recycling lists: pooled rows, scrolling, skip objects and letter headers.
    /// </summary>
    public class ScrollTests
    {
        public ScrollTests()
        {
            Engine.Boot(Play.NewData());
            Engine.RegisterScene("Example", ExampleScene.Build);
            Engine.LoadScene("Example");
            // One frame lets the lists run their layout before any assertion reads positions.
            Engine.Step();
        }

        static Transform Row(string list, string name)
        {
            Transform content = Runner.Find(list + "Content").transform;
            // Returns null when no child has that name; Y and Text would then throw a
            // NullReferenceException.
            return Enumerable.Range(0, content.childCount).Select(content.GetChild).FirstOrDefault(t => t.name == name);
        }

        static float Y(string list, string name) => Row(list, name).localPosition.y;

        static string Text(string list, string name) => Row(list, name).GetComponent<Text>().text;

        [Fact]
        public void VerticleScrollRecyclesRowsAndReLaysSkipObjects()
        {
            // The vertical list keeps 12 children in its content, pooled rows and skip objects
            // together.
            Assert.Equal(12, Runner.Find("VerticleListContent").transform.childCount);
            // A skip object takes a 100-unit slot and pushes the row below it down: Skip3 is at
            // −350, so item_3 is at −450.
            Assert.Equal(-350f, Y("VerticleList", "Skip3"));
            Assert.Equal(-450f, Y("VerticleList", "item_3"));

            // After scrolling 10000 units, item_0 has been recycled out and rows around item_98 to
            // item_107 are in the pool.
            Play.Do("call Drive Scroll VerticleList 10000");
            Assert.Null(Row("VerticleList", "item_0"));
            Assert.Equal(-10050f, Y("VerticleList", "item_98"));
            Assert.NotNull(Row("VerticleList", "item_107"));

            // The list goes back to the top before skips are inserted, so their positions can be
            // read near the top.
            Play.Do("call Drive Scroll VerticleList 0");
            var list = Runner.Find("VerticleList").GetComponent<InfinityVerticleScroll>();
            var skip = new GameObject("Skip5");
            list.InsertSkipObject(skip, 5);
            Assert.Equal(-650f, Y("VerticleList", "Skip5"));
            Assert.Equal(-750f, Y("VerticleList", "item_5"));
            // Removing the skip moves item_5 back up by 100 units, from −750 to −650.
            list.RemoveSkipObject(skip);
            Assert.Equal(-650f, Y("VerticleList", "item_5"));

            // Neighbouring skips 5 and 6: slot 7 on top shows row 5, so the pool starts at row 5.
            list.InsertSkipObject(new GameObject("Skip5"), 5);
            list.InsertSkipObject(new GameObject("Skip6"), 6);
            Play.Do("call Drive Scroll VerticleList 700");
            Assert.Null(Row("VerticleList", "item_4"));
            Assert.NotNull(Row("VerticleList", "item_14"));
        }

        [Fact]
        public void VerticleScrollSetsUpAgainWithOtherRowCounts()
        {
            var list = Runner.Find("VerticleList").GetComponent<InfinityVerticleScroll>();
            list.totalNumberItem = 4;
            // With 4 rows, views past the last row, such as item_5, are deactivated.
            list.Setup();
            Assert.False(Row("VerticleList", "item_5").gameObject.activeSelf);

            // A reset pool of 4 views grows to 10 for 300 rows.
            list.Setup(-1, true);
            // A frame passes between the reset and the next Setup.
            Engine.Step();
            list.totalNumberItem = 300;
            list.Setup();
            Assert.True(Row("VerticleList", "item_9").gameObject.activeSelf);
        }

        [Fact]
        public void SongListScrollsPastItsCustomItems()
        {
            // The song list has 14 children, and its Ad5 item sits between item_4 (−450) and
            // item_5 (−650).
            Assert.Equal(14, Runner.Find("SongListContent").transform.childCount);
            Assert.Equal(-450f, Y("SongList", "item_4"));
            Assert.Equal(-600f, Y("SongList", "Ad5"));
            Assert.Equal(-650f, Y("SongList", "item_5"));

            // A custom item at slot 3 hides that slot's pooled row until recycling reloads it.
            Transform pooled = Row("SongList", "item_3");
            var song = Runner.Find("SongList").GetComponent<SongInfinityScrollView>();
            song.AddCustomItem(song.prefab, 3);
            Assert.False(pooled.gameObject.activeSelf);
            // A second call replaces the first custom item.
            song.AddCustomItem(song.prefab, 3);
            // After two calls for slot 3 only one child is added (14 to 15), because the second
            // call replaced the first.
            Play.Do("wait 0.1");
            Assert.Equal(15, Runner.Find("SongListContent").transform.childCount);

            Play.Do("call Drive Scroll SongList 5000");
            // After scrolling 5000 units, the hidden pooled view has been reused and is active
            // again, showing the row that matches its name.
            Assert.True(pooled.gameObject.activeSelf);
            Assert.Equal("row 48", Text("SongList", "item_48"));
            Assert.Equal(-5050f, Y("SongList", "item_48"));
            Assert.Equal("row 59", Text("SongList", "item_59"));
            Assert.Null(Row("SongList", "item_11"));

            // Neighbouring custom items 5 and 6: slot 6 on top shows row 5, so the pool starts at row 5.
            song.list_skip_Index[1] = 6;
            Play.Do("call Drive Scroll SongList 600");
            Assert.Null(Row("SongList", "item_4"));
            Assert.NotNull(Row("SongList", "item_16"));
        }

        [Fact]
        public void AlphabetListHeadersSliderAndIndex()
        {
            // Letter headers are their own children: Char:B sits at −980 and its first song at
            // −1040, 60 units below.
            Assert.Equal("B", Text("AlphabetList", "Char:B"));
            Assert.Equal(-980f, Y("AlphabetList", "Char:B"));
            Assert.Equal("B SONG 0", Text("AlphabetList", "item_12"));
            Assert.Equal(-1040f, Y("AlphabetList", "item_12"));
            Assert.Null(Row("AlphabetList", "Char:Q"));

            // Slot 17 is R; slot 16 (Q, no entries) falls back to P.
            Play.Do("call Drive Slide 17");
            // Sliding to R scrolls the content to 15680. R's first song, item_192, is at −15740,
            // 60 units below that offset.
            Assert.Equal(15680f, Runner.Find("AlphabetListContent").transform.localPosition.y);
            Assert.Equal("R SONG 0", Text("AlphabetList", "item_192"));
            Assert.Equal(-15740f, Y("AlphabetList", "item_192"));
            Play.Do("call Drive Slide 16");
            // Sliding to an empty letter scrolls to P's header.
            Assert.Equal(-Y("AlphabetList", "Char:P"), Runner.Find("AlphabetListContent").transform.localPosition.y);

            // The index returned for Q is 299.
            Assert.Equal(299, Runner.Find("AlphabetIndex").GetComponent<InfinityScrollViewWithAlphabetScroll>().GetIndexOfCharInListSongData('Q'));

            // Names up to Z and none under "#": no "#" group, and slot 26 is left out.
            var alphabet = Runner.Find("AlphabetList").GetComponent<InfinityScrollViewAlphabet>();
            // Only letters that have names get an entry, each the index of its first name: a, b, z
            // give 0, 1, 2.
            Assert.Equal(new[] { 0, 1, 2 }, alphabet.SetUpAlphabetPosition(new[] { "a song", "b song", "z song" }));
            Assert.Equal(26, alphabet.listIgnoreAlphabet.Last());
        }
    }
}
