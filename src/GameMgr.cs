/*
 * Stores itself in a static field in Awake and exposes that through Instance. It also adds a UIMgr
 * component and calls its Inst, and attaches a FingerEvent to Canvas/PlayGame/finger, which
 * GameInterface polls.
 */
using UnityEngine;

public class GameMgr : MonoBehaviour
{
    private GameObject canvas;

    //单例模式
    private static GameMgr inst;

    public static GameMgr Instance
    {
        get
        {
            return inst;
        }
    }
    public UIMgr UIMgr { get; private set; }
    public FingerEvent FingerEvent { get; private set; }

    void Awake()
    {
        inst = this;

        canvas = GameObject.Find("Canvas").gameObject;

        UIMgr = gameObject.AddComponent<UIMgr>();
        UIMgr.Inst();

        FingerEvent = canvas.transform.Find("PlayGame/finger").gameObject.AddComponent<FingerEvent>();
    }
}
