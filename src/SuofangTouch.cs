/*
 * Moves this object with a one-finger drag and scales it uniformly with a two-finger pinch,
 * reading touch input directly each frame. The pinch keeps the previous gap between the fingers in
 * lastDist and adds the change, scaled by frame time, to every axis.
 */
using UnityEngine;

public class SuofangTouch : MonoBehaviour {
    Vector2 m_ScreenPos = new Vector2();

    private float distance;
    private float lastDist;
    private float curDist;
    private int t;

    void Start() {
        // Enables multi-touch so a second finger is reported for the pinch.
        Input.multiTouchEnabled = true;
    }

    void Update() {
            if (Input.touchCount > 0)
            { //如果你有只一个手指放在屏幕上
                if (Input.touchCount == 1)
                {
                    if (Input.touches[0].phase == TouchPhase.Began)
                    {
                        m_ScreenPos = Input.touches[0].position;
                    }
                    if (Input.touches[0].phase == TouchPhase.Moved)
                    {
                        // The move is the finger's pixel delta times frame time, e.g. 60 pixels in
                        // a 1/60 s frame moves the object one unit.
                        transform.Translate(new Vector3(Input.touches[0].deltaPosition.x * Time.deltaTime, Input.touches[0].deltaPosition.y * Time.deltaTime, 0));
                    }
                }
                if (Input.touchCount > 1)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
                    {

                        Touch t0 = Input.GetTouch(0);
                        Touch t1 = Input.GetTouch(1);
                        curDist = Vector2.Distance(t0.position, t1.position);
                        // t latches for the pinch and is reset when it ends, so each pinch
                        // begins with its own gap.
                        if (t == 0)
                        {
                            lastDist = curDist;
                            t = 1;
                        }
                        // A gap that grows by 20 pixels in a 0.02 s frame adds 20 × 0.02 / 100 =
                        // 0.004 to each axis; a shrinking gap subtracts.
                        distance = curDist - lastDist;
                        this.gameObject.transform.localScale += Vector3.one * distance * Time.deltaTime / 100;
                        lastDist = curDist;
                    }
                    else if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(1).phase == TouchPhase.Ended)
                    {
                        t = 0;
                    }
                }


                //如果你有两个手指放在屏幕上
            }
        }
}
