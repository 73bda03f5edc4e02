/*
 * Keeps this object at its starting depth and turns trigger contacts with objects tagged
 * LeftBorder, RightBorder, UpBorder or DownBorder into static flags that MapController reads
 * before panning. Entering a border also stops mainCam's Rigidbody at once; leaving it clears the
 * flag.
 */
using UnityEngine;

public class ScreenControl : MonoBehaviour {

    public GameObject mainCam;

    /// <summary>
    /// These flags are static, so all instances share one set, and an exit on any instance clears a
    /// flag for all of them.
    /// </summary>
    public static bool isHitLeftBorder = false;
    public static bool isHitRightBorder = false;
    public static bool isHitUpBorder = false;
    public static bool isHitDownBorder = false;
    float zValue;

    // Use this for initialization
    void Start()
    { 
        zValue = transform.position.z;
    }

    // Update is called once per frame
    void Update()
    {
        // Any change to z is undone every frame, so only x and y can move.
        if (transform.position.z != zValue)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, zValue);
        }
    }

    //检测碰撞
    void OnTriggerEnter(Collider coll)
    {
        if (coll.gameObject.tag == "LeftBorder")
        {
            isHitLeftBorder = true;
            mainCam.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
        }
        else if (coll.gameObject.tag == "RightBorder")
        {
            isHitRightBorder = true;
            mainCam.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
        }
        else if (coll.gameObject.tag == "UpBorder")
        {
            isHitUpBorder = true;
            mainCam.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
        }
        else if (coll.gameObject.tag == "DownBorder")
        {
            isHitDownBorder = true;
            mainCam.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
        }
    }

    void OnTriggerExit(Collider coll)
    {
        if (coll.gameObject.tag == "LeftBorder")
        {
            isHitLeftBorder = false;
        }
        else if (coll.gameObject.tag == "RightBorder")
        {
            isHitRightBorder = false;
        }
        else if (coll.gameObject.tag == "UpBorder")
        {
            isHitUpBorder = false;
        }
        else if (coll.gameObject.tag == "DownBorder")
        {
            isHitDownBorder = false;
        }

    }
}
