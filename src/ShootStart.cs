/*
 * Drives the start screen: the start button turns 10 degrees each way at 0.2 s steps, then rests 2
 * s. A mouse press while ShootPlayShoot's flag is set shrinks the button, and the following
 * release clears the flag, restores the scale, shows PlayGame and hides this screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShootStart : MonoBehaviour
{

    private Button Button_Start;
    private GameObject PlayGame;
    bool IsUp = false;

    float time;
    int num;
    int unit = 1;
    void Awake()
    {
        PlayGame = transform.parent.Find("PlayGame").gameObject;
        Button_Start = transform.Find("Button_Start").GetComponent<Button>();
    }

    void Update()
    {
        //Key mouse up 
        if(Input.GetMouseButtonDown(0))
        {
            MouseCurrentEvent();

        }

        //mouse tokening button ,mouse up to change the ui
        if(Input.GetMouseButtonUp(0) && IsUp == true)
        {
            IsUp = false;
            ShootPlayShoot.IsPlayAni = false;
            Button_Start.transform.localScale = new Vector3(1, 1, 1);
            PlayGame.SetActive(true);
            this.gameObject.SetActive(false);
            
        }
        ButtonStartRotate();
    }

    void ButtonStartRotate()
    {
        time += Time.deltaTime;
        // Two turns, +10 then -10 degrees, bring the button back to its start angle before the
        // pause.
        if(time > 0.2 && num < 2)
        {
            Button_Start.transform.Rotate(Vector3.forward * unit * 10);
            num += 1;
            unit = -unit;
            time = 0;
        }
        if(time > 2 && num == 2)
        {
            time = 0;
            num = 0;
           
        }
    }

    void MouseCurrentEvent()
    {
        if (ShootPlayShoot.IsPlayAni)
        {
            //mouse tokening the button,Button_Start reduce
            Button_Start.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);

            // IsUp ties the release to a press that began while the flag was set.
            IsUp = true;
        }
    }
}
