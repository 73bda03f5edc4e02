/*
 * Fills the ranking panel and records the session score. When the rank event fires, CreateInfo
 * builds 100 placeholder rows from a prefab, and ShowCurScore averages the three round scores,
 * posts the average and keeps the lowest average in PlayerPrefs under "score". The left and right
 * buttons cycle through three board tabs and rebuild the rows each time. Again clears the rows and
 * returns to the start screen; quit resets the tab and exits.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;

//排行类
public class PlayerRank : MonoBehaviour
{
    GameObject PlayerInfo;                    //排行昵称
    Transform content;

    Button quit;
    Button again;

    Text curScore;
    Text highScore;

    /// <summary>
    /// Written by GameInterface.ShowScore for rounds one to three and read here when the rank event
    /// fires.
    /// </summary>
    public static int score1;
    public static int score2;
    public static int score3;

    GameObject type;
    List<GameObject> AllType = new List<GameObject>();
    /// <summary>
    /// Index 0 to 2 into AllType; the right button wraps with % 3, and the left button wraps from 0
    /// to 2.
    /// </summary>
    int index_type = 0;

    Button left;
    Button right;

    GameObject UIStart;

    void Awake()
    {
        for (int i = 0; i < 3; i++)
        {
            type = transform.Find("TopType/type" + i.ToString()).gameObject;
            AllType.Add(type);
        }
        // Only the first tab is switched on here; the other two keep the state they have in the
        // scene.
        AllType[index_type].SetActive(true);

        left = transform.Find("TopType/left").GetComponent<Button>();
        right = transform.Find("TopType/right").GetComponent<Button>();
        left.onClick.AddListener(PlayButtonLeft);
        right.onClick.AddListener(PlayButtonRight);

        curScore = transform.Find("Self/curscore").GetComponent<Text>();
        highScore = transform.Find("Self/highscore").GetComponent<Text>();

        // Each row is an instance of this prefab and needs three Text children, for position, name
        // and score.
        PlayerInfo = Resources.Load("shoot/self_rank") as GameObject;
        content = transform.Find("Rank/View/rank");

        quit = transform.Find("quit").GetComponent<Button>();
        again = transform.Find("again").GetComponent<Button>();
        quit.onClick.AddListener(QuitGame);
        again.onClick.AddListener(AgainGame);

        UIStart = transform.parent.Find("UIStart").gameObject;

        // Subscribes in Awake to a static event, so this panel must have woken before the first
        // session ends. The handlers stay attached until the panel is destroyed.
        EventMessageSystem.sendrank += CreateInfo;
        EventMessageSystem.sendrank += ShowCurScore;
    }

    void OnDestroy()
    {
        EventMessageSystem.sendrank -= CreateInfo;
        EventMessageSystem.sendrank -= ShowCurScore;
    }

    void QuitGame()
    {
        index_type = 0;
        AllType[index_type].SetActive(true);
        AllType[1].SetActive(false);
        AllType[2].SetActive(false);
        Application.Quit();
    }

    void AgainGame()
    {
        index_type = 0;
        AllType[index_type].SetActive(true);
        AllType[1].SetActive(false);
        AllType[2].SetActive(false);
        DestroyRank();

        gameObject.SetActive(false);
        UIStart.SetActive(true);
    }

    void CreateInfo()
    {
        for (int i = 0; i < 100; i++)    //动态生成多个昵称排行榜
        {
            // Rows are filler: numbers 1 to 100, name "guest" and score 120. Each call adds 100
            // more rows, so callers clear content first, as the tab buttons do with DestroyRank.
            GameObject obj = Instantiate(PlayerInfo);
            // Assigning parent directly keeps the world transform, so the scale is then forced
            // back to 1.
            obj.transform.parent = content;
            obj.transform.localScale = new Vector3(1, 1, 1);
            obj.transform.GetChild(0).GetComponent<Text>().text = "No." + (i+1).ToString();
            obj.transform.GetChild(1).GetComponent<Text>().text = "guest";
            obj.transform.GetChild(2).GetComponent<Text>().text = 120.ToString();   //游戏分数
        }
    }

    void ShowCurScore()
    {
        // Integer division truncates: 120, 130 and 141 sum to 391, and 391 / 3 = 130.
        curScore.text = ((score1 + score2 + score3) / 3).ToString();


        // A blocking request on the main thread; the average goes into the request body as decimal
        // text.
        DateMessage.HttpPost("http://203.0.113.10:8080/v2/game/{code}/save/{score}", (score1 + score2 + score3) / 3);

        // Lower counts as best. A stored 0 is treated as empty and takes any average; otherwise
        // only a smaller average replaces it. Example: stored 180 and new 150 stores 150, while
        // new 200 leaves 180.
        if (PlayerPrefs.GetInt("score") == 0)
        {
            PlayerPrefs.SetInt("score", (score1 + score2 + score3) / 3);
        }
        if (PlayerPrefs.GetInt("score") != 0 && PlayerPrefs.GetInt("score") > (score1 + score2 + score3) / 3)
        {
            PlayerPrefs.SetInt("score", (score1 + score2 + score3) / 3);
        }
        highScore.text = PlayerPrefs.GetInt("score").ToString();
    }

    void PlayButtonLeft()
    {
        // Every tab switch destroys the rows and builds a fresh set of 100, whichever tab is
        // chosen.
        AllType[index_type].SetActive(false);
        DestroyRank();
        if (index_type == 0)
        {
            index_type = 2;
            AllType[index_type].SetActive(true);
            CreateInfo();
        }
        else if (index_type > 0)
        {
            index_type--;
            AllType[index_type].SetActive(true);
            CreateInfo();
        }
    }

    void PlayButtonRight()
    {
        AllType[index_type].SetActive(false);
        DestroyRank();

        index_type++;
        index_type = index_type % 3;

        AllType[index_type].SetActive(true);
        CreateInfo();
    }

    void DestroyRank()
    {
        // Destroy takes effect at the end of the frame, so childCount stays fixed during this loop
        // and every child is reached.
        for (int i = 0; i < content.transform.childCount; i++)
        {
            Destroy(content.transform.GetChild(i).gameObject);
        }
    }
}

public class PlayerScoreInfo
{
    int rank;
    string id;
    string lv;
    int score;
}
