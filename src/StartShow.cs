/*
 * Runs the start screen: one of five backgrounds chosen at random, a start button that pulses and
 * wobbles, and a repeating finger-and-teeth animation. Update runs the finger phase until the
 * finger reaches its target, then the tooth phase. At the end of the tooth phase Reset restores
 * positions and flags and picks a new background, so the animation loops. Pressing the button
 * resets the screen, shows the sibling PlayGame and hides this object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StartShow : MonoBehaviour
{
    GameObject finger, hint, ToothTop, ToothDown;
    GameObject player;
    List<GameObject> Bg = new List<GameObject>();
    int Bg_Index = 0;
    float toothTime;//牙齿合上的时间
    /// <summary>
    /// Reset sets IsFinger and FingerMove hands over to IsTooth, so exactly one phase runs at a
    /// time. IsMove only gates the tooth opening.
    /// </summary>
    bool IsMove = true, IsTooth = false, IsFinger = true;//这两个变量用来分开两步动画  一个是手指跳出来 
                                                         //一个是手的动画结束后  牙齿动画运行

    Vector3 fingerSelfPos, toothSelfPos, fingerMoveToPos;
    private float fingerMoveSpeed = 500;
    private float fingerFleeSpeed = 1300;


    private float toothOpenSpeed = 100;
    private float toothCloseSpeed = 1200;

    Button Button_Start;
    // Use this for initialization
    void Awake()
    {

        // The children must be named player01 to player05; a missing one makes Find return null
        // and the .gameObject access throw.
        for (int i = 1; i <= 5; i++)
        {
            player = transform.Find("player0" + i.ToString()).gameObject;
            Bg.Add(player);
        }

        hint = transform.Find("hint").gameObject;
        finger = transform.Find("finger").gameObject;
        Button_Start = transform.Find("Button_Start").GetComponent<Button>();
        Button_Start.onClick.AddListener(PlayGameStart);
        ToothTop = transform.Find("Tooth_Top").gameObject;
        ToothDown = transform.Find("Tooth_Down").gameObject;
        PlayGame = transform.parent.Find("PlayGame").gameObject;


        // Start positions are captured here, before any movement, so Reset can restore them.
        fingerSelfPos = finger.transform.localPosition;
        toothSelfPos = ToothDown.transform.localPosition;
        fingerMoveToPos = new Vector3(84, -530, 0);
    }


    void Start()
    {
        SetBg();
        Reset();
    }

    /// <summary>
    /// Num counts seconds in the button cycle, Value counts seconds since the last wobble, and
    /// index picks the next entry of Rota.
    /// </summary>
    float Num, Value;
    int index;
    // Update is called once per frame
    void Update()
    {
        Num += Time.deltaTime;
        if (Num >= 0.5)
        {
            Value += Time.deltaTime;
            PlayButtonRotate();
        }



        if (IsFinger)
        {
            FingerMove();
        }
        if (IsTooth)
        {
            ToothMove();
        }
    }

    int[] Rota = new int[2] { 15, -15 };
    /// <summary>
    /// From Num 0.5 the button is scaled to 0.8 and rotates +15° and then -15° about every 0.2 s.
    /// Once Num reaches 1.5 after an even number of turns, so the button is back at its start
    /// angle, it returns to scale 1 and Num restarts. It then stays still for 0.5 s.
    /// </summary>
    void PlayButtonRotate()//开始按钮的动画
    {
        Button_Start.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        if (Num >= 1.5 && index % 2 == 0)
        {
            Num = 0;
            Button_Start.transform.localScale = new Vector3(1f, 1f, 1f);
        }

        // The Num != 0 check skips rotating on the frame Num was just reset.
        if (Value > 0.2 && Num != 0)
        {
            switch (index)
            {
                case 0:
                case 1:
                    Button_Start.transform.Rotate(Vector3.forward * Rota[index]);
                    break;

            }
            index++;
            index = index % 2;
            Value = 0;
        }
    }

    GameObject PlayGame;
    void PlayGameStart()
    {
        Reset();
        PlayGame.SetActive(true);
        this.gameObject.SetActive(false);
    }


    void FingerMove()//手指动画
    {
        // The direction is fixed from the start and target positions, so the finger moves in a
        // straight line at 500 units per second.
        Vector3 V = fingerMoveToPos - fingerSelfPos;

        if (Vector3.Distance(fingerMoveToPos, finger.transform.localPosition) > 30)
        {
            finger.transform.Translate(V.normalized * fingerMoveSpeed * Time.deltaTime);
        }
        // Within 30 units of the target, the hint hides and control passes to ToothMove.
        if (Vector3.Distance(fingerMoveToPos, finger.transform.localPosition) < 30)
        {
            hint.SetActive(false);
            IsTooth = true;
            IsFinger = false;


        }

    }

    void ToothMove()
    {

        // The lower tooth opens downward at 100 units per second until y passes -680, and is then
        // held open while toothTime counts to 1 s.
        if (ToothDown.transform.localPosition.y > -680 && IsMove)
            ToothDown.transform.Translate(Vector3.down * toothOpenSpeed * Time.deltaTime);
        if (ToothDown.transform.localPosition.y < -680 && toothTime < 1)//牙齿完全打开后保留的时间
        {
            toothTime += Time.deltaTime;
        }
        if (toothTime > 1)
        {
            IsMove = false;
        }

        // After the hold, the tooth snaps shut upward at 1200 units per second toward -460 while
        // the finger flees back to its start at 1300 units per second.
        if (toothTime > 1)
        {
            if (ToothDown.transform.localPosition.y < -460)
            {
                ToothDown.transform.Translate(Vector3.up * toothCloseSpeed * Time.deltaTime);
                if (Vector3.Distance(finger.transform.localPosition, fingerSelfPos) > 5)
                {
                    finger.transform.Translate((fingerSelfPos - finger.transform.localPosition).normalized * fingerFleeSpeed * Time.deltaTime);
                }
            }
        }
        // Once closed, the tooth is pinned at (0, -460, 0) while toothTime counts from 1 to 2 s.
        // Reset then restarts the loop.
        if (ToothDown.transform.localPosition.y >= -460 && toothTime > 1 && toothTime < 2)
        {
            toothTime += Time.deltaTime;
            ToothDown.transform.localPosition = new Vector3(0, -460, 0);
        }
        if (toothTime > 2)
        {

            Reset();
        }
    }



    void SetBg()
    {

        Bg[Bg_Index].SetActive(false);
        // The integer Range excludes its upper bound, so this picks 0 to 4; it may pick the same
        // background again.
        Bg_Index = UnityEngine.Random.Range(0, 5);
        Bg[Bg_Index].SetActive(true);
    }

    void Reset()
    {
        ToothDown.transform.localPosition = toothSelfPos;
        toothTime = 0;
        finger.transform.localPosition = fingerSelfPos;
        IsMove = true;
        IsTooth = false;
        IsFinger = true;
        hint.SetActive(true);
        SetBg();
    }
}
