/*
 * Plays the shooting scene, argument "3", through a Player. Start presses and releases the start
 * button on a new data directory or on the one given. Next steps frames until an enemy or a friend
 * from the six slots is within 100 of the middle, and Score reads the name of the first score
 * digit's sprite. The tests check that a press on the gun fires at once and that a hit scores,
 * plays the enemy's animation and shrinks it only while the press is held. They also check that a
 * hit on a friend shows the lose screen and that the ranking keeps the best score across runs that
 * share a directory.
 */
using System.IO;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class ShootTests
    {
        /// <summary>
        /// The gun fires on Down, not on Up: the tests read the score or the lose screen right
        /// after Down.
        /// </summary>
        const string Gun = "Canvas/PlayGame/Gun/gun";

        static Player Start(string data = null)
        {
            // The start button needs both a press and a release on it, after 0.2 of waiting.
            var player = new Player("3", 1, data ?? Directory.CreateTempSubdirectory().FullName);
            player.Wait(0.2);
            player.Down("Canvas/ShootStart/Button_Start");
            player.Up("Canvas/ShootStart/Button_Start");
            return player;
        }

        /// <summary>Waits for the next target of that kind, an enemy (Target) or a friend (Player),
        /// coming up to the middle of the screen.</summary>
        static Transform Next(Player player, bool enemy)
        {
            // The 600 frames bound the wait. If no such target comes, the test fails with an
            // exception instead of hanging.
            for (int frame = 0; frame < 600; frame++)
            {
                player.Frames(1);
                for (int i = 1; i <= 6; i++)
                {
                    Transform t = player.Find("Canvas/PlayGame/" + (enemy ? "Target/target" : "Player/player") + i, false).transform;
                    // Multiplying by the sign of the slot's x keeps only targets on their slot's
                    // side of the middle. With a slot at x -500, a target at -60 reads 60 and is
                    // taken, while one at +60 reads -60 and is not. Names count from 1 and slots
                    // from 0.
                    float x = t.localPosition.x * System.Math.Sign(Scenes.ShootSlot(i - 1).x);
                    if (x > 0 && x < 100)
                        return t;
                }
            }
            throw new System.Exception("no such target crossed");
        }

        static string Score(Player player)
        {
            return player.Find("Canvas/PlayGame/score/score1").GetComponent<Image>().sprite.name;
        }

        /// <summary>Shoots, then lets the target pass the middle.</summary>
        static void Shoot(Player player)
        {
            player.Down(Gun);
            player.Up(Gun);
            player.Wait(0.3);
        }

        [Fact]
        public void PressAndReleaseOnStartOpensTheGame()
        {
            Player player = Start();
            Assert.True(player.Find("Canvas/PlayGame").activeInHierarchy);
            Assert.False(player.Find("Canvas/ShootStart", false).activeInHierarchy);
        }

        [Fact]
        public void SixTargetsCrossTheGunFollowsEnemyHitsScoreThenTheRankingOpens()
        {
            Player player = Start();
            Transform gun = player.Find("Canvas/PlayGame/Gun").transform;
            // Four rounds follow. Each time the gun points at the target within 1 degree, and Down
            // raises the score to the hit count, sets IsPlay and shrinks the target by 0.1. After
            // Up and 0.3 of waiting, the target has its old scale again.
            for (int hits = 1; hits <= 4; hits++)
            {
                Transform target = Next(player, true);
                Assert.True(Vector3.Angle(gun.up, target.localPosition - gun.localPosition) < 1);
                Vector3 scale = target.localScale;
                player.Down(Gun);
                Assert.Equal(hits.ToString(), Score(player));
                Assert.True(target.GetComponent<Animator>().GetBool("IsPlay"));
                Assert.Equal(scale.x - 0.1f, target.localScale.x, 3);
                player.Up(Gun);
                player.Wait(0.3);
                Assert.Equal(scale, target.localScale);
            }
            // After four hits the ranking opens; 5 is the limit given to Until. CurScore shows 4
            // and the board holds 100 rows.
            Assert.True(player.Until("Canvas/Ranking", 5));
            Assert.Equal("4", player.Find("Canvas/Ranking/Self/CurScore").GetComponent<Text>().text);
            Assert.Equal(100, player.Find("Canvas/Ranking/Rank/view/content").transform.childCount);
        }

        [Fact]
        public void ClickThatDidNotBeginOnTheGunDoesNotFire()
        {
            Player player = Start();
            Transform target = Next(player, true);
            // A click on PlayGame that does not begin on the gun leaves the score at 0, leaves
            // IsPlay unset and does not show the fire image.
            player.Click("Canvas/PlayGame");
            Assert.Equal("0", Score(player));
            Assert.False(target.GetComponent<Animator>().GetBool("IsPlay"));
            Assert.False(player.Find("Canvas/PlayGame/Gun/fire", false).activeInHierarchy);

            // A hit at the very end of a pass, with a friend drawn next: its effect ends all the same.
            Transform last = player.Find("Canvas/PlayGame/Target/target6").transform;
            // Frames step until target6 reaches x 740, so the shot lands at the end of its pass.
            // After 0.3 the gun mask is hidden and IsPlay is cleared, and a later click still does
            // not lose.
            while (last.localPosition.x < 740)
                player.Frames(1);
            player.Down(Gun);
            player.Up(Gun);
            player.Wait(0.3);
            Assert.False(player.Find("Canvas/PlayGame/Gun/gun/mask", false).activeInHierarchy);
            Assert.False(last.GetComponent<Animator>().GetBool("IsPlay"));
            player.Click("Canvas/PlayGame");
            Assert.False(player.Find("Canvas/Lose", false).activeInHierarchy);
        }

        [Fact]
        public void ShotAtAFriendLosesTheFailImageBobsAgainRocksAndReturnsToTheStart()
        {
            Player player = Start();
            // A press on the gun while a friend is near the middle shows Lose at once and hides
            // PlayGame.
            Next(player, false);
            player.Down(Gun);
            Assert.True(player.Find("Canvas/Lose").activeInHierarchy);
            Assert.False(player.Find("Canvas/PlayGame", false).activeInHierarchy);
            Transform fail = player.Find("Canvas/Lose/fail").transform, again = player.Find("Canvas/Lose/again").transform;
            // After 0.3 fail has risen and again is tilted. At 0.6 again is upright, and at 1.1
            // fail's y lies between -474 and -336.
            float y = fail.localPosition.y;
            player.Wait(0.3);
            Assert.True(fail.localPosition.y > y);
            Assert.NotEqual(Vector3.up, again.up);
            player.Wait(0.3);
            Assert.Equal(Vector3.up, again.up);
            player.Wait(0.5);
            Assert.True(fail.localPosition.y < -336 && fail.localPosition.y > -474);
            player.Click("Canvas/Lose/again");
            Assert.True(player.Find("Canvas/ShootStart").activeInHierarchy);

            // The game played anew, as after a scene reload, still scores.
            Player next = Start();
            Next(next, true);
            next.Down(Gun);
            Assert.Equal("1", Score(next));
        }

        [Fact]
        public void RankingKeepsTheHighestBestAcrossRunsSwitchesBoardsResetsAndQuits()
        {
            // Both runs share one data directory, so the second run sees the best score of the
            // first.
            string data = Directory.CreateTempSubdirectory().FullName;
            Player first = Start(data);
            // Two hits with Shoot give a HighScore of 2 once the ranking opens, with 15 as the
            // limit.
            for (int i = 0; i < 2; i++)
            {
                Next(first, true);
                Shoot(first);
            }
            Assert.True(first.Until("Canvas/Ranking", 15));
            Assert.Equal("2", first.Find("Canvas/Ranking/Self/HighScore").GetComponent<Text>().text);
            // The three boards wrap around. left from type0 goes to type2, and two rights go
            // through type0 to type1.
            first.Click("Canvas/Ranking/TopType/left");
            Assert.True(first.Find("Canvas/Ranking/TopType/type2").activeInHierarchy);
            first.Click("Canvas/Ranking/TopType/right");
            first.Click("Canvas/Ranking/TopType/right");
            Assert.True(first.Find("Canvas/Ranking/TopType/type1").activeInHierarchy);
            // Reset returns to the start screen and selects board type0 again.
            first.Click("Canvas/Ranking/Reset");
            Assert.True(first.Find("Canvas/ShootStart").activeInHierarchy);
            Assert.True(first.Find("Canvas/Ranking/TopType/type0", false).activeSelf);

            // The second run scores 1, but HighScore stays at 2, so the higher best is kept across
            // runs.
            Player second = Start(data);
            Next(second, true);
            Shoot(second);
            Assert.True(second.Until("Canvas/Ranking", 15));
            Assert.Equal("1", second.Find("Canvas/Ranking/Self/CurScore").GetComponent<Text>().text);
            Assert.Equal("2", second.Find("Canvas/Ranking/Self/HighScore").GetComponent<Text>().text);
            // Quit on the ranking sets the Player's Quit.
            second.Click("Canvas/Ranking/Quit");
            Assert.True(second.Quit);
        }
    }
}
