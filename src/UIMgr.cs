/*
 * Inst has to be called by other code. It finds Canvas, attaches StartShow, GameInterface, Lose
 * and PlayerRank to the children UIStart, PlayGame, Lose and Ranking, and loads the digit sprites.
 * Calling it twice would attach the components again and add ten more sprites.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIMgr : MonoBehaviour
{
    GameObject canvas;
    Sprite sprite;
    public List<Sprite> allNum = new List<Sprite>();
    Dictionary<int, List<PlayerScoreInfo>> AllPlayer = new Dictionary<int, List<PlayerScoreInfo>>();

    public void Inst()
    {
        canvas = GameObject.Find("Canvas").gameObject;
        canvas.transform.Find("UIStart").gameObject.AddComponent<StartShow>();
        canvas.transform.Find("PlayGame").gameObject.AddComponent<GameInterface>();
        canvas.transform.Find("Lose").gameObject.AddComponent<Lose>();
        canvas.transform.Find("Ranking").gameObject.AddComponent<PlayerRank>();
        GetAllNum();
    }

    void GetAllNum()
    {
        for (int i = 0; i < 10; i++)
        {
            // Each sprite is loaded from "shoot/" plus the digit, so index i holds digit i; a
            // missing asset still adds a null entry, which keeps the later indices aligned.
            sprite = Resources.Load("shoot/" + i, typeof(Sprite)) as Sprite;
            allNum.Add(sprite);
        }
    }
}
