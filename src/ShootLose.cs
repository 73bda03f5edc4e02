/*
 * Animates a failure panel: the fail image bobs up and down and the again button wiggles, and
 * pressing the button hides this panel and activates the sibling ShootStart. Awake needs children
 * named fail and again and a sibling named ShootStart.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShootLose : MonoBehaviour
{
    //射击失败界面
    Button Again;
    Image fail;
    float failSpeed = 200f;
    bool isMove = true;

    float time;
    int num;
    int unit = 1;
    GameObject shootstart;
    void Awake()
    {
        fail = transform.Find("fail").GetComponent<Image>();
        Again = transform.Find("again").GetComponent<Button>();
        Again.onClick.AddListener(PlayResetGame);
        shootstart = transform.parent.Find("ShootStart").gameObject;
    }

    void Update()
    {
        FailMove();
        ButtonStartRotate();
    }
    void FailMove()
    {
        // The image rises at 200 units a second until it is above y -336, then falls until it is
        // below -474, and so on; isMove records the current direction.
        if (fail.transform.localPosition.y < -336f && isMove)
        {
            fail.transform.Translate(Vector3.up * failSpeed * Time.deltaTime);
        }
        if (fail.transform.localPosition.y > -336f)
        {
            isMove = false;
        }
        if (fail.transform.localPosition.y > -474f && !isMove)
        {
            fail.transform.Translate(Vector3.down * failSpeed * Time.deltaTime);
        }
        if (fail.transform.localPosition.y < -474f)
        {
            isMove = true;
        }
    }

    void PlayResetGame()
    {
        this.gameObject.SetActive(false);
        shootstart.SetActive(true);
    }
    void ButtonStartRotate()//失败界面按键的旋转动作
    {
        // Two 10-degree turns 0.2 s apart in opposite directions return the button to where it
        // started, and it then rests for 2 s before the next pair.
        time += Time.deltaTime;
        if (num < 2 && time > 0.2)
        {
            Again.transform.Rotate(Vector3.forward * unit * 10);
            num++;
            unit = -unit;
            time = 0f;
        }
        if (num == 2 && time > 2f)
        {
            time = 0;
            num = 0;
        }
    }
}
