/*
 * Drives the example's game through Player, which finds scene objects by path, clicks them and
 * advances frames or seconds, then checks the texts, sprites, colours and files that result.
 * Player.Server.Story is static, so every Player sees it, and each test that replaces it puts the
 * old value back in a finally block. Checks that depend on the story server's reply go through
 * Until first. The logged text is read from Output to count requests and to look for exceptions.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class GalgameTests
    {
        static string Text(Player player, string path)
        {
            return player.Find(path).GetComponent<Text>().text;
        }

        /// <summary>
        /// Gives the sprite's name, or null while the renderer has none, so Assert.Equal reports a
        /// missing sprite as a value instead of throwing.
        /// </summary>
        static string Sprite(Player player, string path)
        {
            Sprite sprite = player.Find(path).GetComponent<SpriteRenderer>().sprite;
            return sprite == null ? null : sprite.name;
        }

        /// <summary>
        /// Calls Find with false, the same form the tests use for objects they expect to be
        /// inactive, so polling can start before the dialogue box shows.
        /// </summary>
        static bool Shown(Player player, string text)
        {
            return player.Find("Canvas/UI/conversation1/text", false).GetComponent<Text>().text == text;
        }

        /// <summary>Waits in short steps until the story server's answer has done what the test
        /// checks next, at most ten seconds.</summary>
        static void Until(Player player, Func<bool> done)
        {
            // Up to 100 waits of 0.1 s, ten seconds in all. If done never holds, the loop just
            // ends and the assertions after it report the failure.
            for (int i = 0; i < 100 && !done(); i++)
                player.Wait(0.1);
        }

        [Fact]
        public void StoryIsFetchedItsFilesCachedOnceAndEachClickShowsTheNextTask()
        {
            // A new temporary folder makes this first player download everything, which is what
            // gives meaning to the later check that the background was fetched exactly once.
            string data = Directory.CreateTempSubdirectory().FullName, talk = Path.Combine(data, "DialogueTalk.json");
            using (var output = new Output())
            {
                var player = new Player("2", -1, data);
                // Both the first line and the saved DialogueTalk.json are awaited, because the
                // assertions below check the screen and that file.
                Until(player, () => Shown(player, "Welcome to the campus.") && File.Exists(talk));
                Assert.Equal("Mei", Text(player, "Canvas/UI/name1/text"));
                Assert.Equal("Welcome to the campus.", Text(player, "Canvas/UI/conversation1/text"));
                Assert.Equal("mei_1_1_1", Sprite(player, "men"));
                Assert.Equal("bgd_1_1", Sprite(player, "background"));
                // A portrait other than the one on screen is already on disk, so the story's files
                // are stored before they are shown.
                Assert.True(File.Exists(Path.Combine(data, "chr", "mei_1_1_3.png")));
                // Exactly one logged GET for the background means the file was fetched once, not
                // on each use.
                Assert.Single(Regex.Matches(output.Text, "server GET /bg/bgd_1_1.png"));
                Assert.Contains("\"storyId\":\"1\"", File.ReadAllText(talk));
                Assert.True(File.Exists(Path.Combine(data, "TakeXml.xml")));

                // Each click on the dialogue box moves to the next task. The second task shows a
                // CG, the third switches the speaker to Narrator with an item, and a fourth click
                // brings back the first line.
                player.Click("Canvas/UI/conversation1");
                Assert.Equal("This is the tea club.", Text(player, "Canvas/UI/conversation1/text"));
                Assert.Equal("cg_1_1_1", Sprite(player, "cg"));
                player.Click("Canvas/UI/conversation1");
                Assert.Equal("Narrator", Text(player, "Canvas/UI/name1/text"));
                Assert.Equal("item_1_1_1", Sprite(player, "item"));
                player.Click("Canvas/UI/conversation1");
                Assert.Equal("Welcome to the campus.", Text(player, "Canvas/UI/conversation1/text"));

                // Skip leaves the story and loads scene 0.
                player.Click("Canvas/UI/skip");
                Assert.Equal(0, Engine.CurrentScene);

                // A failed story request keeps the saved story, and the scene it leaves unloaded does not stop the next one.
                string story = Player.Server.Story;
                // Clearing Story makes the story requests fail. The saved value goes back in
                // finally because Server is shared with the other tests.
                Player.Server.Story = null;
                // Counts the requests already logged, so the wait below looks for exactly two new
                // ones from the failing player.
                int asked = Regex.Matches(output.Text, "story/find/all").Count;
                try
                {
                    var failed = new Player("2", -1, data);
                    Until(failed, () => Regex.Matches(output.Text, "story/find/all").Count == asked + 2);
                    // The server answers both at once, with 404.
                    failed.Wait(0.1);
                }
                finally { Player.Server.Story = story; }
                // The cached DialogueTalk.json still holds story 1 after the failure, and no
                // exception was logged.
                Assert.Contains("\"storyId\":\"1\"", File.ReadAllText(talk));
                Assert.DoesNotContain("Exception", output.Text);
                var next = new Player("2", -1, data);
                Until(next, () => Shown(next, "Welcome to the campus."));
                Assert.Equal("Welcome to the campus.", Text(next, "Canvas/UI/conversation1/text"));
            }
        }

        [Fact]
        public void FileNameLeavingTheDataFolderIsRefusedAndNothingIsWrittenOutsideIt()
        {
            // The player's data folder is outside/data, so ../x.png resolves to outside/x.png, the
            // file checked at the end.
            string story = Player.Server.Story, outside = Directory.CreateTempSubdirectory().FullName;
            Player.Server.Story = "<screenplay><task type=\"task\"><node type=\"index\">0</node>"
                + "<node type=\"background\"><node type=\"file\">../x.png</node></node></task></screenplay>";
            try
            {
                using (var output = new Output())
                {
                    var player = new Player("2", -1, Path.Combine(outside, "data"));
                    Until(player, () => output.Text.Contains("File name is outside the data folder: ../x.png"));
                    Assert.Contains("File name is outside the data folder: ../x.png", output.Text);
                    // Once the one refusal message is removed, no other mention of x.png remains,
                    // so nothing logged a download or a write of it.
                    Assert.DoesNotContain("x.png", output.Text.Replace("folder: ../x.png", ""));
                    Assert.False(File.Exists(Path.Combine(outside, "x.png")));
                }
            }
            finally
            {
                Player.Server.Story = story;
            }
        }

        [Fact]
        public void ScreenplayPlaysNamePortraitLineOptionsCgAndEndOnClicks()
        {
            var player = new Player("5");
            SpriteRenderer right = player.Find("rightTachie").GetComponent<SpriteRenderer>();
            Renderer background = player.Find("background").GetComponent<Renderer>();
            // After three frames the right portrait has begun to fade in, with alpha above 0.001
            // but at most 0.1, and two seconds later it is fully opaque.
            player.Frames(3);
            Assert.Equal("Mei", Text(player, "Canvas/UI/name1/text"));
            Assert.InRange(right.color.a, 0.001f, 0.1f);
            player.Wait(2);
            Assert.Equal(1, right.color.a);
            Assert.Equal("Welcome to the tea club.", Text(player, "Canvas/UI/conversation1/text"));

            player.Click("Canvas/UI/conversation1");
            Assert.Equal("Look around", Text(player, "Canvas/UI/Option2/text"));
            // While the options are offered, the background's _Color red is 0.5. Choosing Option2
            // sets it back to 1.
            Assert.Equal(0.5f, background.material.GetColor("_Color").r);
            player.Click("Canvas/UI/conversation1");
            Assert.True(player.Find("Canvas/UI/Option1").activeInHierarchy);

            player.Click("Canvas/UI/Option2");
            Assert.False(player.Find("Canvas/UI/Option1", false).activeInHierarchy);
            Assert.Equal(1f, background.material.GetColor("_Color").r);
            player.Frames(2);
            // Two frames after the choice, CG0 shows and the right portrait is hidden.
            Assert.True(player.Find("CG0").activeInHierarchy);
            Assert.False(right.gameObject.activeInHierarchy);
            Assert.Equal("The kettle is already on.", Text(player, "Canvas/UI/conversation1/text"));

            player.Click("Canvas/UI/conversation1");
            // A portrait object created mid-scene is faded too. Thirty frames later its alpha is
            // between 0.1 and 0.5, the right portrait's is between 0.5 and 0.9, and the UI is
            // hidden.
            SpriteRenderer second = new GameObject("second", typeof(SpriteRenderer), typeof(TachieModel)).GetComponent<SpriteRenderer>();
            player.Frames(30);
            Assert.False(player.Find("CG0", false).activeInHierarchy);
            Assert.InRange(right.color.a, 0.5f, 0.9f);
            Assert.InRange(second.color.a, 0.1f, 0.5f);
            Assert.False(player.Find("Canvas/UI", false).activeInHierarchy);

            // A screenplay of more than twenty steps plays to its end.
            string screenplay = Path.Combine(Application.streamingAssetsPath, "Screenplay.xml"), shipped = File.ReadAllText(screenplay);
            // Writes the name steps N1 to N21 over the shipped Screenplay.xml. Within 25 frames
            // the last one must show without a logged exception, and the shipped text is restored
            // in finally.
            File.WriteAllText(screenplay, "<screenplay><scene id=\"1\">" + string.Concat(Enumerable.Range(1, 21).Select(i => "<step type=\"name\">N" + i + "</step>")) + "</scene></screenplay>");
            try
            {
                using (var output = new Output())
                {
                    var longer = new Player("5");
                    longer.Frames(25);
                    Assert.Equal("N21", Text(longer, "Canvas/UI/name1/text"));
                    Assert.DoesNotContain("Exception", output.Text);
                }
            }
            finally { File.WriteAllText(screenplay, shipped); }
        }
    }
}
