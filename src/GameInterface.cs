/*
 * Runs a three-round reaction game. The player holds the finger button while the lower tooth
 * shakes through a random countdown; then the tooth snaps open, and the time to release in
 * milliseconds becomes the round's score. Update drives this through flags shared with
 * GameMgr.Instance.FingerEvent. IsStart blocks input until the title slide ends, Value_Close
 * counts down while the button is held, IsFinger marks a timed release and IsResult marks the
 * tooth at its open stop. Num counts finished rounds: ShowScore stores each score in PlayerRank,
 * BoutMove advances Num, and at 3 the ranking opens. An early release or a score over 500 ends the
 * session on the lose panel.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class GameInterface : MonoBehaviour
{
    GameObject Tooth_top;
    GameObject Tooth_down;

    /// <summary>
    /// Lets ShowTextCountDown run once per round; cleared when the countdown hits zero and set
    /// again by ResetGame.
    /// </summary>
    bool IsShow = true;

    /// <summary>
    /// Set by PlayerScore once the release is stamped, so later calls return the stored Player_Time
    /// instead of stamping again.
    /// </summary>
    bool IsFinger;
    bool IsMove;
    /// <summary>
    /// Set by Close once the tooth reaches y = -450; it lets GameResult run even while the button
    /// is still held.
    /// </summary>
    bool IsResult;

    Vector3 toothDownPos;   //控制牙齿结束晃动后的位置

    float toothSpeed = 80;        //牙齿晃动速度
    float toothCloseSpeed = 2500;      //牙齿打开速度

    float controlScore;

    float CloseTime;
    float waggleTime;     //晃动时间
    /// <summary>
    /// Starts at 3; Waggle also reads it and switches to a faster shake once it drops below 2.
    /// </summary>
    float textTime = 3;        //控制倒计时

    /// <summary>
    /// Starts at 0, so the first SetGameBg hides player01 before it picks a background.
    /// </summary>
    int Bg_index;

    List<GameObject> Bg = new List<GameObject>();

    GameObject player;   //用于获取背景
    GameObject Score;

    Image score1;
    Image score2;
    Image score3;

    float Score_Move_Speed = 1000f;    //显示分数移动速度

    GameObject Lose;
    GameObject Lose_early;   //未晃动居中提示面板
    /// <summary>
    /// Holds 0 to 3; 0 also makes Update play the title slide.
    /// </summary>
    int Num;       //对应三局

    GameObject mask;
    GameObject finger;       //手指模型

    float titleTime;

    GameObject Rank;      //游戏结束后打开排行面板

    GameObject UIStart;     //UI首界面

    GameObject count_down1;
    GameObject count_down2;
    GameObject count_down3;

    /// <summary>
    /// Last computed reaction time in ms; ResetGame sets it back to 0.
    /// </summary>
    int Player_Time;

    /// <summary>
    /// Stamped by CountDown on the frame Value_Close drops below zero, the moment the tooth starts
    /// to open.
    /// </summary>
    int nowMinute;       //游戏开始时间
    int nowSecond;
    int nowMillisecond;

    int overMinute;       //游戏结束时间
    int overSecond;
    int overMillisecond;

    GameObject start;
    GameObject game;

    Vector3 startPos;
    Vector3 gamePos;

    bool IsStart;

    GameObject Two;
    GameObject Three;
    Vector3 twoPos;
    Vector3 threePos;
    Vector3 ScoreSelfPos;


    void Awake()
    {
        // Needs children player01 to player05 in this order, because SetGameBg indexes Bg with
        // Range(0, 5).
        for (int i = 1; i <= 5; i++)
        {
            player = transform.Find("player0" + i.ToString()).gameObject;
            Bg.Add(player);
        }

        Two = transform.Find("Two").gameObject;
        Three = transform.Find("Three").gameObject;
        twoPos = Two.transform.localPosition;
        threePos = Three.transform.localPosition;

        score1 = transform.Find("Score/score1").GetComponent<Image>();
        score2 = transform.Find("Score/score2").GetComponent<Image>();
        score3 = transform.Find("Score/score3").GetComponent<Image>();

        start = transform.Find("start").gameObject;
        game = transform.Find("game").gameObject;

        startPos = start.transform.localPosition;
        gamePos = game.transform.localPosition;

        Tooth_top = transform.Find("Tooth_top").gameObject;
        Tooth_down = transform.Find("Tooth_down").gameObject;
        toothDownPos = Tooth_down.transform.localPosition;

        Score = transform.Find("Score").gameObject;
        Lose = transform.parent.Find("Lose").gameObject;
        ScoreSelfPos = Score.transform.localPosition;
        Lose_early = transform.parent.Find("Lose_early").gameObject;
        mask = transform.Find("mask").gameObject;
        finger = transform.Find("finger").gameObject;
        Rank = transform.parent.Find("Ranking").gameObject;
        UIStart = transform.parent.Find("UIStart").gameObject;

        count_down1 = transform.Find("1").gameObject;
        count_down2 = transform.Find("2").gameObject;
        count_down3 = transform.Find("3").gameObject;
    }

    void Start()
    {
        SetGameBg();
    }

    void PlayStop()
    {
        // A timeScale of 0 freezes every Time.deltaTime-driven motion here; PlayAgain tests
        // timeScale == 0 to tell a resume from a restart.
        Time.timeScale = 0;
        mask.SetActive(true);
    }
    void PlayAgain()
    {
        if (Time.timeScale == 0)
        {
            Time.timeScale = 1;
            mask.SetActive(false);
        }
        else
        {
            // Restart path: clears the round count and returns to the start screen.
            IsStart = false;
            Num = 0;

            gameObject.SetActive(false);
            UIStart.SetActive(true);
            ResetGame();
        }
    }

    void Update()
    {
        if (Num == 0)     //开始首或下一局后播放游戏标题位移效果
        {
            TitleMove();
        }

        // Order within a frame matters: Waggle reads textTime before CountDown lowers it, and the
        // result and lose checks further down read flags that Close and PlayerScore set earlier in
        // the same frame.
        if (GameMgr.Instance.FingerEvent.IsDown && GameMgr.Instance.FingerEvent.Value_Close != 0 && IsStart)   //模拟晃动
        {
            Waggle();
        }

        if (GameMgr.Instance.FingerEvent.IsDown && IsStart)    //记录按下时间
        {
            CountDown();
        }

        // Value_Close is exactly 0 only after CountDown clamps it, so this branch runs from the
        // frame the countdown ends.
        if (GameMgr.Instance.FingerEvent.Value_Close == 0 && IsStart)      //达到倒计时时间后模拟牙齿闪开
        {
            Close();

            // While the button is still held, PlayerScore only returns the stored time; the stamp
            // is taken on the first frame with the button up.
            if (GameMgr.Instance.FingerEvent.IsDown || !IsFinger)    //记录松开的时间
            {
                PlayerScore();
            }
        }
        // && binds tighter than ||, so this reads (IsFinger && !IsDown) || (IsResult && IsStart).
        if (IsFinger && !GameMgr.Instance.FingerEvent.IsDown || IsResult && IsStart)   //展示结果
        {
            GameResult();
        }
        // A release while Value_Close is still non-zero means the finger lifted before the tooth
        // opened; the session ends with Num back at 0.
        if (GameMgr.Instance.FingerEvent.Value_Close != 0 && GameMgr.Instance.FingerEvent.IsUp && IsStart)   //未晃动，弹出提示
        {
            IsStart = false;
            Num = 0;

            Lose.SetActive(true);
            gameObject.SetActive(false);

            ResetGame();
        }
        // Num reaches 3 in ScoreMove, after the third score finishes sliding.
        if (Num == 3)    //打开排行
        {
            IsStart = false;
            Num = 0;

            Rank.SetActive(true);
            // Raised before this object is deactivated, so PlayerRank's handlers see score1 to
            // score3 from all three rounds.
            EventMessageSystem.RaiseSendRank();
            gameObject.SetActive(false);

            ResetGame();
        }
    }

    void ShowTextCountDown()
    {
        if (IsShow)
        {
            textTime -= Time.deltaTime;

            // Above 2 shows "3" and below 2 shows "2"; "1" appears only when Value_Close reaches
            // zero, however long the drawn countdown is.
            if (textTime > 2)
            {
                count_down3.SetActive(true);
            }
            if (textTime < 2)
            {
                count_down3.SetActive(false);
                count_down2.SetActive(true);
            }
            if (GameMgr.Instance.FingerEvent.Value_Close == 0)
            {
                IsShow = false;
                count_down2.SetActive(false);
                count_down1.SetActive(true);
                Invoke("ClearCountDown", 0.1f);
            }
        }
    }

    void CountDown()
    {
        // Example: a 3.2 s draw held at 60 fps loses about 0.0167 per frame; on the first frame
        // below zero it is clamped to 0 and the open time is stamped.
        if (GameMgr.Instance.FingerEvent.Value_Close > 0)
        {
            GameMgr.Instance.FingerEvent.Value_Close -= Time.deltaTime;
        }
        if (GameMgr.Instance.FingerEvent.Value_Close < 0)
        {
            GameMgr.Instance.FingerEvent.Value_Close = 0;
            nowMinute = System.DateTime.Now.Minute;
            nowSecond = System.DateTime.Now.Second;
            nowMillisecond = System.DateTime.Now.Millisecond;
        }

        ShowTextCountDown();
    }

    void ClearCountDown()
    {
        count_down1.SetActive(false);
        textTime = 3;
    }

    /// <summary>
    /// A time over 500 ms counts as too slow and opens the lose panel after 0.2 s; up to 500 shows
    /// as a score.
    /// </summary>
    void GameResult()
    {
        // After the first stamp, every PlayerScore call here returns the stored Player_Time, so
        // both tests compare the same value.
        if (PlayerScore() > 500)
        {
            Invoke("OpenLoseInterface", 0.2f);
        }
        if (PlayerScore() <= 500 && !GameMgr.Instance.FingerEvent.IsDown)
        {
            ShowScore();
        }
    }

    /// <summary>
    /// Reaction time in ms from the open stamp to the release, built from separate minute, second
    /// and millisecond fields. Example: open at 12.800 s and release at 13.150 s gives 1000 - (800
    /// - 150) = 350. Each whole second between the two counts 1000.
    /// </summary>
    int PlayerScore()
    {
        // Stamps only once: it needs the release observed (IsDown false) and no earlier stamp, and
        // it hides the finger at that moment.
        if (!IsFinger && !GameMgr.Instance.FingerEvent.IsDown)
        {
            finger.SetActive(false);
            IsFinger = true;
            controlScore = 0;
            overMinute = System.DateTime.Now.Minute;
            overSecond = System.DateTime.Now.Second;
            overMillisecond = System.DateTime.Now.Millisecond;

            // Minute rollover: open at 59.900 s and release at 00.200 s of the next minute makes
            // overSecond 60, giving 1 × 1000 − (900 − 200) = 300.
            if (overMinute != nowMinute && overSecond < nowSecond)
            {
                overSecond += 60;
            }

            // Same second: a plain millisecond difference, e.g. 400 − 250 = 150.
            if (overSecond == nowSecond)
            {
                Debug.Log(0);
                Player_Time = overMillisecond - nowMillisecond;
            }

            // If overSecond is still below nowSecond, no branch matches and Player_Time keeps its
            // previous value.
            if (overSecond > nowSecond)
            {
                if (overMillisecond == nowMillisecond)
                {
                    Debug.Log(1);
                    Player_Time = (overSecond - nowSecond) * 1000;
                }
                if (overMillisecond > nowMillisecond)
                {
                    Debug.Log(2);
                    Player_Time = (overSecond - nowSecond) * 1000 + (overMillisecond - nowMillisecond);
                }
                if (overMillisecond < nowMillisecond)
                {
                    Debug.Log(3);
                    Player_Time = (overSecond - nowSecond) * 1000 - (nowMillisecond - overMillisecond);
                }
            }
        }
        return Player_Time;
    }

    void ShowScore()          //展示分数的数字
    {
        if (Num == 0)
        {
            // Num 0, 1 and 2 store the first, second and third round's score; the value is written
            // again each frame while the score slides.
            PlayerRank.score1 = PlayerScore();
        }
        if (Num == 1)
        {
            PlayerRank.score2 = PlayerScore();
        }
        if (Num == 2)
        {
            PlayerRank.score3 = PlayerScore();
        }

        // Splits the score into three digit sprites from allNum, so 347 gives 3, 4 and 7.
        // ShowScore only runs for scores of 500 or less, so the hundreds index stays within 0 to
        // 5.
        if (PlayerScore() >= 0)
        {
            int score = PlayerScore();
            int score1_value = score / 100;
            int score2_value = score % 100 / 10;
            int score3_value = score % 100 % 10;
            this.score1.sprite = GameMgr.Instance.UIMgr.allNum[score1_value];
            this.score2.sprite = GameMgr.Instance.UIMgr.allNum[score2_value];
            this.score3.sprite = GameMgr.Instance.UIMgr.allNum[score3_value];
        }

        ScoreMove();
    }

    void ScoreMove()           //展示有移动效果
    {
        // Slides left at 1000 units per second until x passes -790; landing exactly on -790
        // matches neither branch.
        if (Score.transform.localPosition.x > -790)
        {
            Score.transform.Translate(Vector3.left * Score_Move_Speed * Time.deltaTime);
        }
        if (Score.transform.localPosition.x < -790)
        {
            // After the third round Num jumps straight to 3, which Update turns into the ranking
            // panel. After rounds one and two the Two or Three banner plays instead.
            if (Num == 2)
            {
                Num++;
            }

            if (Num == 0)
            {
                BoutMove(Two);
            }
            if (Num == 1)
            {
                BoutMove(Three);
            }
        }
    }

    /// <summary>
    /// Restores per-round positions, flags and timers but leaves Num and IsStart to the caller.
    /// Value_Close becomes -1 rather than 0, so the open branch in Update stays off until the next
    /// press draws a new countdown.
    /// </summary>
    void ResetGame()           //初始化
    {
        Score.transform.localPosition = ScoreSelfPos;

        SetGameBg();

        IsResult = false;
        IsFinger = false;

        IsShow = true;
        count_down1.SetActive(false);
        count_down2.SetActive(false);
        count_down3.SetActive(false);
        ClearCountDown();

        GameMgr.Instance.FingerEvent.IsDown = false;
        GameMgr.Instance.FingerEvent.IsUp = false;

        Player_Time = 0;

        titleTime = 0;
        // boutTime has to return to 0, or the next banner would skip its half-second wait.
        boutTime = 0;

        GameMgr.Instance.FingerEvent.Value_Close = -1;

        Tooth_down.transform.localPosition = toothDownPos;

        start.transform.localPosition = startPos;
        game.transform.localPosition = gamePos;

        Two.transform.localPosition = twoPos;
        Three.transform.localPosition = threePos;

        finger.SetActive(true);
    }

    void OpenLoseInterface()
    {
        Num = 0;
        IsStart = false;

        finger.SetActive(false);   //手指消失
        ResetGame();               //进入场景初始化

        gameObject.SetActive(false);   //游戏界面消失
        Lose.SetActive(true);   //开启游戏提示失败
    }

    void Waggle()              //手指按下后牙齿晃动功能
    {
        waggleTime += Time.deltaTime;

        // Before the 2-second mark a shake cycle lasts 0.38 s (down for 0.2 s, then up); after it,
        // a cycle lasts 0.20 s (down for 0.12 s, then up). Each cycle snaps back to toothDownPos,
        // so drift cannot build up.
        if (textTime > 2)
        {
            if (waggleTime < 0.2)
            {
                Tooth_down.transform.Translate(Vector3.down * toothSpeed * Time.deltaTime);
            }
            if (waggleTime > 0.2)
            {
                Tooth_down.transform.Translate(Vector3.up * toothSpeed * Time.deltaTime);
            }
            if (waggleTime > 0.38)
            {
                Tooth_down.transform.localPosition = toothDownPos;
                waggleTime = 0;
            }
        }

        if (textTime < 2)
        {
            if (waggleTime < 0.12)
            {
                Tooth_down.transform.Translate(Vector3.down * toothSpeed * Time.deltaTime);
            }
            if (waggleTime > 0.12)
            {
                Tooth_down.transform.Translate(Vector3.up * toothSpeed * Time.deltaTime);
            }
            if (waggleTime > 0.20)
            {
                Tooth_down.transform.localPosition = toothDownPos;
                waggleTime = 0;
            }
        }
    }

    void Close()              //牙齿最终闪开功能
    {
        CloseTime += Time.deltaTime;

        // Rises at 2500 units per second and clamps at y = -450, then sets IsResult; a tooth that
        // starts above -450 snaps down to -450 at once.
        if (Tooth_down.transform.localPosition.y < -450)
        {
            Tooth_down.transform.Translate(Vector3.up * toothCloseSpeed * Time.deltaTime);
        }
        if (Tooth_down.transform.localPosition.y > -450)
        {
            Tooth_down.transform.localPosition = new Vector3(toothDownPos.x, -450, toothDownPos.z);
            IsResult = true;
        }
    }

    void SetGameBg()           //随机产生游戏背景
    {
        // Hides the current background before choosing one. The int Range(0, 5) excludes 5, so one
        // of the five children shows, and the same one can come up again.
        Bg[Bg_index].SetActive(false);
        Bg_index = UnityEngine.Random.Range(0, 5);
        Bg[Bg_index].SetActive(true);
    }

    void TitleMove()
    {
        // At 4000 units per second: wait 0.5 s with the mask on, slide start to x = 0 and hold it
        // until titleTime passes 1, slide it off to -990, then do the same with game up to 1.5.
        // Game's final clamp sets IsStart and lifts the mask.
        if(titleTime < 0.5)
        {
            mask.SetActive(true);
            titleTime += Time.deltaTime;
        }
        if (start.transform.localPosition.x > 0 && titleTime > 0.5)
        {
			//Start按钮滑动
            start.transform.Translate(Vector3.left * 4000 * Time.deltaTime);
        }
        if (start.transform.localPosition.x <= 0 && titleTime <= 1)
        {
            start.transform.localPosition = new Vector3(0, startPos.y, 0);
            titleTime += Time.deltaTime;
        }
        if (titleTime > 1)
        {
            if (start.transform.localPosition.x > -990)
            {
                start.transform.Translate(Vector3.left * 4000 * Time.deltaTime);
            }
        }
        if (start.transform.localPosition.x < -990)
        {
            start.transform.localPosition = new Vector3(-990, startPos.y, 0);
        }

        // These exact == -990 tests depend on the clamp above setting x to precisely -990.
        if (start.transform.localPosition.x == -990)
        {
            if (game.transform.localPosition.x > 0)
            {
                //game按钮滑动
                game.transform.Translate(Vector3.left * 4000 * Time.deltaTime);
            }
        }
        if (start.transform.localPosition.x == -990)
        {
            if (game.transform.localPosition.x <= 0 && titleTime <= 1.5)
            {
                game.transform.localPosition = new Vector3(0, gamePos.y, 0);
                titleTime += Time.deltaTime;
            }
        }
        if (start.transform.localPosition.x == -990 && titleTime > 1.5)
        {
            if (game.transform.localPosition.x > -990)
            {
                game.transform.Translate(Vector3.left * 4000 * Time.deltaTime);
            }
        }
        if (start.transform.localPosition.x == -990)
        {
            if (game.transform.localPosition.x < -990)
            {
                game.transform.localPosition = new Vector3(-990, startPos.y, 0);
                IsStart = true;

                mask.SetActive(false);
            }
        }
    }

    float boutTime;

    /// <summary>
    /// Uses TitleMove's slide pattern for the Two or Three banner. Once the banner passes -990, it
    /// resets the round and increments Num, so 0 becomes 1 and 1 becomes 2.
    /// </summary>
    void BoutMove(GameObject obj)
    {
        if (boutTime < 0.5)
        {
            boutTime += Time.deltaTime;
        }
        if (obj.transform.localPosition.x > 0 && boutTime > 0.5)
        {
            mask.SetActive(true);
            obj.transform.Translate(Vector3.left * 4000 * Time.deltaTime);
        }
        if (obj.transform.localPosition.x <= 0 && boutTime <= 1)
        {
            obj.transform.localPosition = new Vector3(0, obj.transform.localPosition.y, 0);
            boutTime += Time.deltaTime;
        }
        if (boutTime > 1)
        {
            if (obj.transform.localPosition.x > -990)
            {
                obj.transform.Translate(Vector3.left * 4000 * Time.deltaTime);
            }
        }
        if (obj.transform.localPosition.x < -990)
        {
            mask.SetActive(false);
            obj.transform.localPosition = new Vector3(-990, obj.transform.localPosition.y, 0);
            ResetGame();
            Num++;
        }
    }
}
