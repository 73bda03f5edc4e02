/*
 * Awake records this object as the shared instance, adds a ShootUIMgr component and calls its
 * Inst; the last object to wake becomes Instance.
 */
using UnityEngine;

public class ShootGameMgr : MonoBehaviour
{
    private static ShootGameMgr inst;

    public static ShootGameMgr Instance
    {
        get
        {
            return inst;
        }
    }
    public ShootUIMgr ShootUIMgr { get; private set; }
    void Awake()
    {
        inst = this;
        this.ShootUIMgr = this.gameObject.AddComponent<ShootUIMgr>();
        this.ShootUIMgr.Inst();
    }
}
