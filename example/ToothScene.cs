/*
 * Builds scene 4 under one Canvas. Three manager objects sit at the root, followed by the start
 * screen and then the play, loss and ranking screens. All but the start screen are created
 * inactive, so only UIStart shows at first. Children are told apart only by parent and name.
 * Several names repeat under different parents (finger, again, and the five backgrounds), and some
 * differ only by case, such as Tooth_Top on the start screen against Tooth_top in play.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>Scene 4, the tooth-and-finger game: GameMgr attaches the screens' scripts to
        /// the Canvas; the title banners start right of x = 0 and the teeth where they open and close.</summary>
        static void Tooth()
        {
            Node("GameMgr", null).AddComponent<GameMgr>();
            Node("DateMessage", null).AddComponent<DateMessage>();
            Node("NetWorkRequest", null).AddComponent<NetWorkRequest>();
            GameObject canvas = UI("Canvas", null);

            GameObject start = UI("UIStart", canvas);
            Backgrounds(start);
            // The only text in the scene set at build time.
            UI("hint", start, 0, -300, false, typeof(Text)).GetComponent<Text>().text = "hold the finger";
            UI("finger", start, 84, -900, false, typeof(Image));
            UI("Button_Start", start, 0, 500, false, typeof(Image), typeof(Button));
            UI("Tooth_Top", start, 0, -200, false, typeof(Image));
            UI("Tooth_Down", start, 0, -460, false, typeof(Image));

            GameObject play = UI("PlayGame", canvas, 0, 0, true);
            Backgrounds(play);
            // Two, Three, start and game begin at x = 990, well right of the Canvas centre.
            UI("Two", play, 990, 200, false, typeof(Image));
            UI("Three", play, 990, 200, false, typeof(Image));
            GameObject score = UI("Score", play);
            // Three score digits at x = -100, 0 and 100.
            for (int i = 1; i <= 3; i++)
                UI("score" + i, score, (i - 2) * 100, 0, false, typeof(Image));
            UI("start", play, 990, 300, false, typeof(Image));
            UI("game", play, 990, 100, false, typeof(Image));
            UI("Tooth_top", play, 0, -200, false, typeof(Image));
            // The play screen's lower tooth starts at y = -700, against -460 on the start screen;
            // both upper teeth are at -200.
            UI("Tooth_down", play, 0, -700, false, typeof(Image));
            UI("mask", play, 0, 0, true, typeof(Image));
            UI("finger", play, 84, -900, false, typeof(Image));
            // Three hidden images named 1, 2 and 3, stacked at y = 400.
            for (int i = 1; i <= 3; i++)
                UI(i.ToString(), play, 0, 400, true, typeof(Image));

            GameObject lose = UI("Lose", canvas, 0, 0, true);
            UI("again", lose, 0, -300, false, typeof(Image), typeof(Button));
            // Lose_early is a bare, hidden RectTransform with no children.
            UI("Lose_early", canvas, 0, 0, true);

            GameObject ranking = UI("Ranking", canvas, 0, 0, true);
            Boards(ranking);
            GameObject self = UI("Self", ranking, 0, -600, false);
            UI("curscore", self, -200, 0, false, typeof(Text));
            UI("highscore", self, 200, 0, false, typeof(Text));
            // A Rank, View, rank chain of three empty UI objects, nested one inside the next.
            UI("rank", UI("View", UI("Rank", ranking)));
            UI("quit", ranking, -300, -800, false, typeof(Image), typeof(Button));
            UI("again", ranking, 300, -800, false, typeof(Image), typeof(Button));
            UI("yuanyin", UI("Tips", ranking), typeof(Text));
        }
    }
}
