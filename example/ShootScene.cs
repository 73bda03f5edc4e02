using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>Slot i of the targets: 0 to 2 start right and travel left, 3 to 5 start left
        /// and travel right, in rows top (0, 5), middle (1, 4) and bottom (2, 3).</summary>
        public static Vector3 ShootSlot(int i)
        {
            return new Vector3(i < 3 ? 700 : -700, 600 - 200 * (i < 3 ? i : 5 - i), 0);
        }

        /// <summary>Scene 3, the shooting game: ShootGameMgr attaches the screens' scripts to the
        /// Canvas. Translate moves in self space, so the targets whose slot travels against their
        /// script's direction (enemies to the right, friends to the left) are turned 180 degrees about y.</summary>
        static void Shoot()
        {
            Node("ShootGameMgr", null).AddComponent<ShootGameMgr>();
            GameObject canvas = UI("Canvas", null);

            GameObject start = UI("ShootStart", canvas);
            UI("Button_Start", start, 0, -300, false, typeof(Image), typeof(Button), typeof(ShootPlayShoot));

            GameObject play = UI("PlayGame", canvas, 0, 0, true);
            GameObject gun = UI("Gun", play, 0, -700, false, typeof(Image));
            UI("fire", gun, 0, 150, true, typeof(Image));
            UI("mask", UI("gun", gun, 0, 0, false, typeof(Image), typeof(Button), typeof(ShootPlayShoot)), 0, 0, true, typeof(Image));
            GameObject score = UI("score", play, 0, 850, false);
            UI("score1", score, 60, 0, false, typeof(Image)).GetComponent<Image>().sprite = (Sprite)Resources.Load("shoot/0", typeof(Sprite));
            UI("score2", score, -60, 0, true, typeof(Image));
            GameObject targets = UI("Target", play), friends = UI("Player", play);
            for (int i = 0; i < 6; i++)
            {
                Vector3 slot = ShootSlot(i);
                UI("target" + (i + 1), targets, slot.x, slot.y, false, typeof(Image), typeof(Animator)).transform.Rotate(new Vector3(0, i < 3 ? 0 : 180, 0));
                UI("player" + (i + 1), friends, slot.x, slot.y, false, typeof(Image)).transform.Rotate(new Vector3(0, i < 3 ? 180 : 0, 0));
            }

            GameObject lose = UI("Lose", canvas, 0, 0, true);
            UI("fail", lose, 0, -400, false, typeof(Image));
            UI("again", lose, 0, -700, false, typeof(Image), typeof(Button));

            GameObject ranking = UI("Ranking", canvas, 0, 0, true);
            Boards(ranking);
            UI("content", UI("view", UI("Rank", ranking)));
            UI("Reset", ranking, -300, -800, false, typeof(Image), typeof(Button));
            UI("Quit", ranking, 300, -800, false, typeof(Image), typeof(Button));
            GameObject self = UI("Self", ranking, 0, -600, false);
            UI("CurScore", self, -300, 0, false, typeof(Text));
            UI("HighScore", self, 300, 0, false, typeof(Text));
            UI("Score", self, 0, 0, false, typeof(Text));
        }
    }
}
