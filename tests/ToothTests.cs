/*
 * Plays the tooth reaction scene, argument "4", through a Player. Start opens the game from the
 * start screen and waits 2.5 before play. Round holds the finger until the object named 1 appears
 * under PlayGame, then releases it, after a delay if one is given. Digits joins the sprite names
 * of the three score places and skips empty ones. The tests check the start screen's looping
 * animation and the ranking with the average of three rounds. They also check that an early or
 * slow release loses, and that the ranking posts the average with headers passed from the app and
 * keeps the lowest best.
 */
using System.IO;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class ToothTests
    {
        const string Play = "Canvas/PlayGame";

        static Player Start(string data = null)
        {
            var player = new Player("4", 7, data ?? Directory.CreateTempSubdirectory().FullName);
            player.Wait(0.5);
            player.Click("Canvas/UIStart/Button_Start");
            player.Wait(2.5);
            return player;
        }

        /// <summary>Holds the finger until the teeth open, then releases it after the seconds given.</summary>
        static void Round(Player player, double late)
        {
            player.Down(Play + "/finger");
            // If the teeth never open, Until returns false and the round fails the test.
            Assert.True(player.Until(Play + "/1"));
            if (late > 0)
                player.Wait(late);
            player.Up(Play + "/finger");
        }

        static string Digits(Player player)
        {
            string digits = "";
            for (int i = 1; i <= 3; i++)
            {
                // A place with no sprite adds nothing, so a losing round reads as "", as
                // SlowReactionLoses expects.
                Sprite sprite = player.Find(Play + "/Score/score" + i, false).GetComponent<Image>().sprite;
                digits += sprite == null ? "" : sprite.name;
            }
            return digits;
        }

        [Fact]
        public void StartScreenLoopsItsFingerAndToothAndStartOpensTheGame()
        {
            var player = new Player("4", 7, Directory.CreateTempSubdirectory().FullName);
            // After 1 the finger is near (84, -530). At 3.5 the tooth is below -680, and at 4.5 it
            // is back at -460 while the finger is below -530, so both keep looping.
            Transform finger = player.Find("Canvas/UIStart/finger").transform, tooth = player.Find("Canvas/UIStart/Tooth_Down").transform;
            player.Wait(1);
            Assert.True(Vector3.Distance(finger.localPosition, new Vector3(84, -530, 0)) < 30);
            player.Wait(2.5);
            Assert.True(tooth.localPosition.y < -680);
            player.Wait(1);
            Assert.Equal(-460, tooth.localPosition.y);
            Assert.True(finger.localPosition.y < -530);
            player.Click("Canvas/UIStart/Button_Start");
            Assert.True(player.Find("Canvas/PlayGame").activeInHierarchy);
            Assert.False(player.Find("Canvas/UIStart", false).activeInHierarchy);

            // A missing digit sprite leaves its place empty and the others load.
            string three = Path.Combine(Application.dataPath, "Resources/shoot/3.png");
            // 3.png is moved aside before a new Player loads the digits. allNum still holds ten
            // entries, with null at index 3 and "9" at index 9. The finally puts the file back for
            // later tests.
            File.Move(three, three + ".away");
            try
            {
                new Player("4");
                Assert.Equal(10, GameMgr.Instance.UIMgr.allNum.Count);
                Assert.Null(GameMgr.Instance.UIMgr.allNum[3]);
                Assert.Equal("9", GameMgr.Instance.UIMgr.allNum[9].name);
            }
            finally { File.Move(three + ".away", three); }
        }

        [Fact]
        public void ThreeQuickRoundsShowTheirTimesThenTheRankingWithTheAverage()
        {
            Player player = Start();
            // Each quick round's time is read from the digits and must be between 0 and 200. The
            // ranking's curscore is their integer average: 120, 130 and 145 give 395 / 3 = 131.
            var times = new int[3];
            for (int i = 0; i < 3; i++)
            {
                Round(player, 0);
                player.Wait(0.2);
                times[i] = int.Parse(Digits(player));
                Assert.InRange(times[i], 0, 200);
                // After the first two rounds the finger comes back; after the third the ranking
                // opens.
                Assert.True(player.Until(i < 2 ? Play + "/finger" : "Canvas/Ranking"));
            }
            Assert.Equal(((times[0] + times[1] + times[2]) / 3).ToString(), player.Find("Canvas/Ranking/Self/curscore").GetComponent<Text>().text);
            Assert.False(player.Find(Play, false).activeInHierarchy);
        }

        [Fact]
        public void ReleaseBeforeTheTeethOpenLosesAndAgainReturnsToTheStart()
        {
            Player player = Start();
            // Releasing after 1, before the teeth open, shows Lose at once.
            player.Down(Play + "/finger");
            player.Wait(1);
            player.Up(Play + "/finger");
            Assert.True(player.Find("Canvas/Lose").activeInHierarchy);
            player.Click("Canvas/Lose/again");
            Assert.True(player.Find("Canvas/UIStart").activeInHierarchy);
            Assert.False(player.Find("Canvas/Lose", false).activeInHierarchy);

            // Play again after a round also returns to the start, and the next game begins with its title.
            player.Click("Canvas/UIStart/Button_Start");
            player.Wait(2.5);
            Round(player, 0);
            Assert.True(player.Until(Play + "/finger"));
            // PlayAgain sent to PlayGame returns to the start. A new start then shows the mask
            // within 0.2.
            player.Send(Play, "PlayAgain");
            Assert.True(player.Find("Canvas/UIStart").activeInHierarchy);
            player.Click("Canvas/UIStart/Button_Start");
            player.Wait(0.2);
            Assert.True(player.Find(Play + "/mask").activeInHierarchy);
        }

        [Theory]
        [InlineData(0.6)]
        [InlineData(1.3)]
        public void SlowReactionLoses(double late)
        {
            Player player = Start();
            Round(player, late);
            // Releasing 0.6 or 1.3 late loses within 1 and leaves no digits.
            Assert.True(player.Until("Canvas/Lose", 1));
            Assert.Equal("", Digits(player));
        }

        [Fact]
        public void RankingPostsTheAverageWithTheAppHeadersKeepsTheLowestBestAndSwitchesBoards()
        {
            string data = Directory.CreateTempSubdirectory().FullName;
            using (var output = new Output())
            {
                Player quick = Start(data);
                // Start already posts the score 100 and asks for the day rank. The braces in the
                // path appear URL-encoded as %7B and %7D.
                Assert.Matches(@"server POST /v2/game/%7Bcode%7D/save/%7Bscore%7D 100", output.Text);
                Assert.Contains("server GET /v2/game/%7Bcode%7D/get/day/rank", output.Text);
                // The story is saved in DialogueTalk.json in the data directory, with a storyId.
                string talk = Path.Combine(data, "DialogueTalk.json");
                Assert.Contains("\"storyId\"", File.ReadAllText(talk));
                // getHeaderFromAndroid hands over platform, version, token and type. Later
                // requests carry them as X-APP-PLATFORM, X-APP-VERSION, X-ACCESS-TOKEN and
                // X-APP-TYPE.
                quick.Send("NetWorkRequest", "getHeaderFromAndroid", "{\"platform\":\"android\",\"version\":\"2.1\",\"token\":\"t0k\",\"type\":\"phone\"}");
                for (int i = 0; i < 3; i++)
                {
                    Round(quick, 0);
                    Assert.True(quick.Until(i < 2 ? Play + "/finger" : "Canvas/Ranking"));
                }
                using (var rank = new Output())
                {
                    // A rank response with data 120 and 350 is handled without any exception being
                    // printed.
                    quick.Send("DateMessage", "URLResponseMessage", "{\"state\":200,\"message\":\"\",\"data\":[\"120\",\"350\"]}");
                    Assert.DoesNotContain("Exception", rank.Text);
                }
                // In this first game highscore equals curscore, and that same value is posted with
                // all four headers.
                string best = quick.Find("Canvas/Ranking/Self/highscore").GetComponent<Text>().text;
                Assert.Equal(quick.Find("Canvas/Ranking/Self/curscore").GetComponent<Text>().text, best);
                Assert.Contains("/save/%7Bscore%7D " + best + " X-APP-PLATFORM=android X-APP-VERSION=2.1 X-ACCESS-TOKEN=t0k X-APP-TYPE=phone", output.Text);

                // right from type0 goes to type1, and two lefts go through type0 to type2, which
                // leaves type0 hidden.
                quick.Click("Canvas/Ranking/TopType/right");
                Assert.True(quick.Find("Canvas/Ranking/TopType/type1").activeInHierarchy);
                quick.Click("Canvas/Ranking/TopType/left");
                quick.Click("Canvas/Ranking/TopType/left");
                Assert.True(quick.Find("Canvas/Ranking/TopType/type2").activeInHierarchy);
                Assert.False(quick.Find("Canvas/Ranking/TopType/type0", false).activeInHierarchy);
                quick.Click("Canvas/Ranking/again");
                Assert.True(quick.Find("Canvas/UIStart").activeInHierarchy);

                // A failed story request leaves the saved story as it was.
                string story = Player.Server.Story;
                // With Story set to null the story request fails. The finally restores it even if
                // Start throws, and DialogueTalk.json still holds its storyId.
                Player.Server.Story = null;
                Player slow;
                try { slow = Start(data); }
                finally { Player.Server.Story = story; }
                Assert.Contains("\"storyId\"", File.ReadAllText(talk));
                for (int i = 0; i < 3; i++)
                {
                    // Releasing 0.3 late gives an average between 300 and 480. highscore stays at
                    // the quick game's value, so the lowest time is kept as the best.
                    Round(slow, 0.3);
                    Assert.True(slow.Until(i < 2 ? Play + "/finger" : "Canvas/Ranking"));
                }
                Assert.InRange(int.Parse(slow.Find("Canvas/Ranking/Self/curscore").GetComponent<Text>().text), 300, 480);
                Assert.Equal(best, slow.Find("Canvas/Ranking/Self/highscore").GetComponent<Text>().text);
                // quit on the ranking sets the Player's Quit.
                slow.Click("Canvas/Ranking/quit");
                Assert.True(slow.Quit);
            }
        }
    }
}
