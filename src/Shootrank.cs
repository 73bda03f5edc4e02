/*
 * Shows the ranking screen after a round: on sendcurscore it writes the round score from the
 * static score field, keeps a best score in PlayerPrefs under shootscore, and fills the list with
 * 100 generated rows. Left and right buttons cycle through three type headers, rebuilding the rows
 * each time. Reset clears the rows and returns to the start screen; Quit resets the headers, then
 * exits the application.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Shootrank : MonoBehaviour
{

    private Transform content;
    private Button reset;
    private Button quit;
    private Text currScore;
    private Text highScore;
    private Text getscore;
    private GameObject PlayerInfo;
   /// <summary>
   /// Set by ShootPlayGame just before it raises the event, so ShowScore reads the round that just
   /// ended.
   /// </summary>
   public  static int score = 0;
    private GameObject type;
    /// <summary>
    /// Index 0 to 2 into AllType of the header shown; each change hides the old one first.
    /// </summary>
    private int index_type = 0;

    List<GameObject> AllType = new List<GameObject>();
    private Button left;
    private Button right;
    private GameObject uiStart;

    private void Awake()
    {
        for(int i = 0;i<3;i++)
        {
            type = transform.Find("TopType/type"+i).gameObject;
            AllType.Add(type);
        }
        AllType[index_type].SetActive(true);
        left = transform.Find("TopType/left").GetComponent<Button>();
        right = transform.Find("TopType/right").GetComponent<Button>();
        left.onClick.AddListener(PlayButtonLeft);
        right.onClick.AddListener(PlayButtonRight);
        content = transform.Find("Rank/view/content");
        reset = transform.Find("Reset").GetComponent<Button>();
        quit = transform.Find("Quit").GetComponent<Button>();
        reset.onClick.AddListener(ResetGame);
        quit.onClick.AddListener(QuitGame);
        uiStart = transform.parent.Find("ShootStart").gameObject;
        currScore = transform.Find("Self/CurScore").GetComponent<Text>();
        highScore = transform.Find("Self/HighScore").GetComponent<Text>();
        getscore = transform.Find("Self/Score").GetComponent<Text>();
        PlayerInfo = Resources.Load("shoot/self_rank")as GameObject;
        MessageEventSystem.sendcurscore += ShowScore;
        MessageEventSystem.sendcurscore += ShowRank;
    }

    void OnDestroy()
    {
        MessageEventSystem.sendcurscore -= ShowScore;
        MessageEventSystem.sendcurscore -= ShowRank;
    }


    /// <summary>
    /// Headers go back to type0 and the rows are cleared before the start screen is shown again.
    /// </summary>
    void ResetGame()
    {
        index_type = 0;
        AllType[index_type].SetActive(true);
        AllType[1].SetActive(false);
        AllType[2].SetActive(false);
        DestroyRank();
        uiStart.SetActive(true);
        this.gameObject.SetActive(false);
    }
    void QuitGame()
    {
        index_type = 0;
        AllType[index_type].SetActive(true);
        AllType[1].SetActive(false);
        AllType[2].SetActive(false);
        Application.Quit();
    }

    void ShowScore()
    {
        currScore.text = score.ToString();
        // GetInt gives 0 for a missing key, so no stored value and a stored 0 are handled alike;
        // otherwise the score is saved only when it beats the best. Example: stored 5 with score 8
        // stores 8; with score 3, 5 stays.
        if (PlayerPrefs.GetInt("shootscore") == 0)
        {
            PlayerPrefs.SetInt("shootscore", score);
        }
        if (PlayerPrefs.GetInt("shootscore") != 0)
        {
            if(PlayerPrefs.GetInt("shootscore") < score)
            {
                PlayerPrefs.SetInt("shootscore", score);
            }
        }
        highScore.text = PlayerPrefs.GetInt("shootscore").ToString();
    }

    void ShowRank()
    {
        // Each row shows rank No.i, a fixed name and i*2 points, so the rows do not depend on the
        // player's score.
        for(int i = 1;i <= 100;i++)
        {
            GameObject player = Instantiate(PlayerInfo);
            // Setting parent this way keeps the prefab's world scale, so local scale is reset to
            // 1.
            player.transform.parent = content;
            player.transform.localScale = new Vector3(1, 1, 1);
            player.transform.GetChild(0).GetComponent<Text>().text = "No." + i.ToString();
            player.transform.GetChild(1).GetComponent<Text>().text = "alex";
            player.transform.GetChild(2).GetComponent<Text>().text = (i * 2).ToString();
        }
    }

    void PlayButtonLeft()
    {
        AllType[index_type].SetActive(false);
        DestroyRank();
        // Left wraps 0 to 2; any other index steps down one.
        if (index_type == 0)
        {
            index_type = 2;
            AllType[index_type].SetActive(true);
            ShowRank();
        }
        else if (index_type > 0)
        {
            index_type -= 1;
            AllType[index_type].SetActive(true);
            ShowRank();
        }
    }
    void PlayButtonRight()
    {
        AllType[index_type].SetActive(false);
        DestroyRank();
        index_type += 1;
        // The modulo wraps 2 back to 0.
        index_type = index_type % 3;
        AllType[index_type].SetActive(true);
        ShowRank();
    }
    // Clear the list
    void DestroyRank()
    {
        // Destroy takes effect at the end of the frame, so childCount stays the same during the
        // loop and each index still names a child.
        for (int i = 0; i < content.transform.childCount; i++)
        {
            Destroy(content.transform.GetChild(i).gameObject);
        }
    }
}
