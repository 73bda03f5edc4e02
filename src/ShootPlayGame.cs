/*
 * Runs one round of a shooting game: each frame it either moves the live target or draws a new
 * one, a friend (style 0) or an enemy (style 1 or 2), into one of six slots, then slides it to a
 * bound and puts it back. A mouse press, once ShootPlayShoot has seen a pointer-down, raises the
 * sendscore event, whose handler ShootRange ends the game on a friend or scores an enemy inside
 * the window. The fields style, index, SelfPos and SelfLocalScale describe the one live target and
 * are shared by every method. After the seventh draw the round ends, the score passes to Shootrank
 * through a static field and the ranking screen is shown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class ShootPlayGame : MonoBehaviour
{
    private GameObject target;
    private GameObject player;
    private GameObject gun;
    private GameObject fire;
    private GameObject mask;


    Animator ani;
    Vector3 SelfLocalScale;
    /// <summary>
    /// Current score; ShowScore adds one per hit, and the round's end copies it into
    /// Shootrank.score.
    /// </summary>
    int value = 0;
    /// <summary>
    /// True while the 0.2 s hit effect runs; it blocks another shot, so a target is never shrunk
    /// twice before its scale is restored.
    /// </summary>
    bool IsPlay = false;
    float Ani_time = 0;
    Image score1;
    Image score2;
    private Button Shoot;
    private GameObject Rank;
    private GameObject ShootStart;
    private GameObject Lose;

    int moveSpeed = 780;
    Vector3 SelfPos;//随机成为目标时的位置
    /// <summary>
    /// True when the current run has finished and the next TargetMove must draw a new target.
    /// </summary>
    bool IsRan = true;
    bool IsMove = true;//判断为目标时是否可以移动

    int style;//判断射击对象
    /// <summary>
    /// Slot 0 to 5 of the live target, used in both the Target and Player lists and by
    /// ControlGunRotate to pick the turn direction.
    /// </summary>
    int index;

    int AllNum;//总共悬挂目标数
    int PlayerNum;//悬挂己方目标数

    /// <summary>
    /// Both lists hold six objects in slot order, filled in Awake from target1..6 and player1..6,
    /// so index picks the same slot in either.
    /// </summary>
    List<GameObject> Target = new List<GameObject>();
    List<GameObject> Player = new List<GameObject>();

    void Awake()
    {
        gun = transform.Find("Gun").gameObject;
        fire = gun.transform.Find("fire").gameObject;
        score1 = transform.Find("score/score1").GetComponent<Image>();
        score2 = transform.Find("score/score2").GetComponent<Image>();
        for(int i = 1;i <= 6;i++)
        {
            target = transform.Find("Target/target"+i).gameObject;
            Target.Add(target);
            player = transform.Find("Player/player" + i).gameObject;
            Player.Add(player);
        }
        Rank = transform.parent.Find("Ranking").gameObject;
        Lose = transform.parent.Find("Lose").gameObject;
        ShootStart = transform.parent.Find("ShootStart").gameObject;
        Shoot = transform.Find("Gun/gun").GetComponent<Button>();
        mask = transform.Find("Gun/gun/mask").gameObject;
        Shoot.onClick.AddListener(ShootTarget);
        MessageEventSystem.sendscore += ShootRange;
    }

    void OnDestroy()
    {
        MessageEventSystem.sendscore -= ShootRange;
    }

    private void Update()
    {
        // AllTargetNum raises AllNum on each draw, so the seventh draw pushes it past six and the
        // branch below ends the round in the same frame.
        if(AllNum<=6)
        {
            TargetMove();
        }
        if(AllNum > 6)
        {
            // The score is handed over before the reset clears value. Ranking is activated before
            // the event is raised, so its Awake, which subscribes ShowScore and ShowRank, has run.
            Shootrank.score = value;
          
            Rank.SetActive(true);
            this.gameObject.SetActive(false);

            AllNum = 0;
            PlayerNum = 0;
            value = 0;
            score1.sprite = ShootGameMgr.Instance.ShootUIMgr.allNum[value];
            score2.transform.gameObject.SetActive(false);
            // The target drawn on this frame goes back to its slot, and the next round draws anew.
            InitGame();
            MessageEventSystem.RaiseSendCurScore();
        }
        // A shot needs both a mouse press and the flag ShootPlayShoot sets on pointer-down; at any
        // time scale other than 1 clicks are ignored.
        if (Input.GetMouseButtonDown(0) && ShootPlayShoot.IsPlayAni&&Time.timeScale==1)
        {
            if (IsPlay==false)
            {
                mask.SetActive(true);
                fire.SetActive(true);
                // The event goes out before the style check; ShootRange either scores an enemy or,
                // for a friend, shows Lose and deactivates this object, so only enemies get the
                // hit animation below.
                MessageEventSystem.RaiseSendScore();
                if (style == 1 || style == 2)
                {
                    ani = Target[index].transform.GetComponent<Animator>();
                    ani.SetBool("IsPlay", true);
                    // The unshrunk scale is saved first and written back after 0.2 s, so the
                    // target looks 0.1 smaller on x and y only for that moment.
                    SelfLocalScale = Target[index].transform.localScale;
                    Target[index].transform.localScale = new Vector3(SelfLocalScale.x - 0.1f, SelfLocalScale.y - 0.1f, SelfLocalScale.z);

                    IsPlay = true;
                }
            }        
        }
        if (IsPlay && Time.timeScale == 1)
        {
            // Ani_time only counts while time scale is 1, so a pause holds the effect until play
            // resumes.
            Ani_time += Time.deltaTime;
            if (Ani_time >= 0.2)
            {
                // The hit effect ends even when the next target, drawn meanwhile, is a friend.
                mask.SetActive(false);
                ani.SetBool("IsPlay", false);
                // Clearing the flag means the next shot needs a fresh pointer-down on the
                // ShootPlayShoot object.
                ShootPlayShoot.IsPlayAni = false;
                if (style == 1 || style == 2)
                {
                    Target[index].transform.localScale = SelfLocalScale;
                }
                IsPlay = false;
                fire.SetActive(false);
                Ani_time = 0f;

            }
        }
    }

    //target是随机出现
    void TargetMove()
    {
        // Only one of the two move methods acts per frame, chosen by style; a new target is drawn
        // only when IsRan is set.
        AllTargetNum();

        PlayControlMove();
        EnemyControlMove();
    }
    //Pick the kind of the next target
    void AllTargetNum()
    {
        // Range(0, 3) yields 0, 1 or 2, so a free draw is a friend one time in three. The
        // overrides force exactly two friends in six draws: with two shown, the draw is an enemy;
        // draw five becomes a friend if none has appeared, draw six if only one has. Example:
        // enemy, friend, enemy, enemy, then a random enemy at draw five leaves PlayerNum 1, so
        // draw six is forced to a friend. The seventh draw, with PlayerNum at 2, is an enemy and
        // only ends the round.
        if (IsRan)
        {
            style = UnityEngine.Random.Range(0, 3);
            AllNum++;//两种双筒的总悬挂个数
            if (PlayerNum == 2)
            {
                style = 1;
            }
            if (AllNum == 5 && PlayerNum == 0)
            {
                style = 0;
            }
            if (AllNum == 6 && PlayerNum == 1)
            {
                style = 0;
            }
            if (style == 0)
            {
                PlayerNum++;
            }
        }
    }

    //Move the player's own targets
    void PlayControlMove()
    {
        if (style == 0)
        {
            if (IsRan)
            {
                // A new draw saves the slot's start position and scale, which OnlyMove restores
                // when the run ends.
                index = UnityEngine.Random.Range(0, 6);
                SelfPos = Player[index].transform.localPosition;
                SelfLocalScale = Player[index].transform.localScale;
                ControlGunRotate(Player[index].transform.localPosition, gun.transform.localPosition, -1);
                IsRan = false;
                IsMove = true;
            }     
            // Slots 0 to 2 run until x reaches -789 and slots 3 to 5 until it reaches 789; symbol
            // -1 reverses the Translate direction used for enemies.
            switch (index)
            {
                case 0:
                    //左方向运动,右边界到左边界的效果
                    OnlyMove(Player, -789, 0, moveSpeed, -1);
                    break;

                case 1:
                    OnlyMove(Player, -789, 0, moveSpeed, -1);
                    break;

                case 2:
                    OnlyMove(Player, -789, 0, moveSpeed, -1);
                    break;

                case 3:
                    //右方向运动，左边界到右边界的移动效果
                    OnlyMove(Player, 789, 1, moveSpeed, -1);
                    break;

                case 4:
                    OnlyMove(Player, 789, 1, moveSpeed, -1);
                    break;

                case 5:
                    OnlyMove(Player, 789, 1, moveSpeed, -1);
                    break;

                default:
                    break;
            }
            //枪的朝向
            ControlGunRotate(Player[index].transform.localPosition, gun.transform.localPosition, 1);


        }
    }

    //Only move without  background target rotate
    void OnlyMove(List<GameObject> list,int bound,int type,int speed,int symbol)
    {
        // Type 0 runs while x is above bound, type 1 while below it; Translate works in the
        // object's own space and symbol flips it. At 780 units per second a 60 fps frame moves 13
        // units. Once the bound is passed, the target snaps back to SelfPos and SelfLocalScale and
        // IsRan is set, so the next frame draws again.
        if (type == 0)
        {
            //Left - right
            if (list[index].transform.localPosition.x > bound&&IsMove)
            {
                list[index].transform.Translate(symbol * Vector3.left * speed * Time.deltaTime);
            }
            else
            {
                list[index].transform.localPosition = SelfPos;
                list[index].transform.localScale = SelfLocalScale;
                IsMove = false;

                IsRan = true;
            }
        }
        if (type == 1)
        {
            //right -left
            if (list[index].transform.localPosition.x < bound && IsMove)
            {
                list[index].transform.Translate(symbol * Vector3.left * speed * Time.deltaTime);
            }
            else
            {
                list[index].transform.localPosition = SelfPos;
                list[index].transform.localScale = SelfLocalScale;
                IsMove = false;

                IsRan = true;
            }
        }
    }
    /// <summary>
    /// Mirrors PlayControlMove for enemies on the Target list, passing symbol 1 to OnlyMove instead
    /// of -1.
    /// </summary>
    void EnemyControlMove()
    {
        if (style == 1 || style == 2)
        {
            if (IsRan)
            {
                index = UnityEngine.Random.Range(0, 6);
                SelfLocalScale = Target[index].transform.localScale;
                SelfPos = Target[index].transform.localPosition;
                ControlGunRotate(Target[index].transform.localPosition,gun.transform.localPosition,-1);
                IsRan = false;
                IsMove = true;
            }

            switch (index)
            {
                case 0:
                    //左方向运动,右边界到左边界的效果
                    OnlyMove(Target, -789, 0, moveSpeed, 1);
                    break;

                case 1:
                    OnlyMove(Target, -789, 0, moveSpeed, 1);
                    break;

                case 2:
                    OnlyMove(Target, -789, 0, moveSpeed, 1);
                    break;

                case 3:
                    //右方向运动，左边界到右边界的移动效果
                    OnlyMove(Target, 789, 1, moveSpeed, 1);
                    break;

                case 4:
                    OnlyMove(Target, 789, 1, moveSpeed, 1);
                    break;

                case 5:
                    OnlyMove(Target, 789, 1, moveSpeed, 1);
                    break;

                default:
                    break;
            }

            // The gun is re-aimed every frame after the move, so it follows the target as it
            // slides.
            ControlGunRotate(Target[index].transform.localPosition, gun.transform.localPosition, 1);
            

        }
       
    }

    //Control gun's rotation
    void  ControlGunRotate(Vector3 pos1,Vector3 pos2,int symbol)
    {
        // Vector3.Angle is unsigned (0 to 180 degrees), so the sign comes from the slot group
        // times symbol: slots 0 to 2 turn by symbol*angle, slots 3 to 5 by the opposite. The index
        // field must already name the target being aimed at.
        Vector3 rotate =pos1 - pos2;
        float angle = Vector3.Angle(gun.transform.up,rotate);
        if (index < 3)
        {
            gun.transform.Rotate(gun.transform.forward,symbol * angle);
        }
        if(index >2)
        {
             gun.transform.Rotate(gun.transform.forward, -symbol * angle);
        }
    }

    void ShootTarget()
    {
        // SetFire is called by name after 0.1 s to hide fire, so renaming that method breaks this
        // call.
        Invoke("SetFire", 0.1f);
    }

    //Determines the result of the hit
    void ShootRange()
    {
        // A shot while a friend is out resets the round, shows Lose and deactivates this object,
        // which stops its Update until it is enabled again.
        if(style == 0)
        {
            InitGame();

            fire.SetActive(false);
            Lose.SetActive(true);
            this.gameObject.SetActive(false);
        }

        if(style == 1||style == 2)
        {
            ControlTargetRange(Target);
        }
    }

    void ControlTargetRange(List<GameObject> target)
    {
        // Every slot pair applies the same window: a hit scores only while x is strictly between
        // -789 and 789, the bounds at which OnlyMove ends a run.
        switch (index)
        {
            //上面两个
            case 0:
            case 5:
                if (target[index].transform.localPosition.x > -789f && target[index].transform.localPosition.x < 789f)
                {
                    ShowScore();
                }
                break;
                case 1:
            case 4:
                if (target[index].transform.localPosition.x > -789f && target[index].transform.localPosition.x < 789f)
                {
                   
                    ShowScore();
                }  
                break;
                //下面两个
            case 2:
            case 3:
                if (target[index].transform.localPosition.x > -789f && target[index].transform.localPosition.x < 789f)
                {
                  ShowScore();
                }
                break;

            default:
                break;

        }
    }
    void ShowScore()
    {
        // allNum holds the sprites for digits 0 to 9: below 10 only score1 shows; from 10, score1
        // shows the units and score2 the tens, so 23 shows 3 and 2.
        value++;
        if (value < 10)
        {
            score1.sprite = ShootGameMgr.Instance.ShootUIMgr.allNum[value];
        }
        if (value >= 10)
        {
            score2.transform.gameObject.SetActive(true);
            score1.sprite = ShootGameMgr.Instance.ShootUIMgr.allNum[value % 10];
            score2.sprite = ShootGameMgr.Instance.ShootUIMgr.allNum[value / 10];
        }
    }
    //Initialize game data
    void InitGame()
    {
        // Called both at the round's end and on a loss; time scale goes back to 1 because shots
        // and the hit timer only work at that scale. The live target returns to its saved slot
        // position, chosen by the last draw's style and index, and IsRan makes the next Update
        // draw afresh.
        Time.timeScale = 1;
        value = 0;
        score1.sprite = ShootGameMgr.Instance.ShootUIMgr.allNum[value];
        score2.transform.gameObject.SetActive(false);
        AllNum = 0;
        if(style==0)
        {
            Player[index].transform.localPosition = SelfPos;
        }
        if(style == 1||style==2)
        {
            Target[index].transform.localPosition = SelfPos;
        }
        IsRan = true;
        PlayerNum = 0;
    }

    void SetFire()
    {
        fire.SetActive(false);
    }
}
