/*
 * On Start, advances ra by x and shifts the object sideways by cos(ra) × B; with ra starting at 0
 * and the defaults, that is about 0.955 × 0.08 ≈ 0.076.
 */
using UnityEngine;

public class ShakeBG : MonoBehaviour
{
    public float x = 0.3f;
    public float B = 0.08f;
    public float ra;
    private Vector3 oldPos;

    void Awake()
    {
        oldPos = transform.position;
    }

    void Start()
    {

        Shake(true);
    }

    bool Shake(bool _ture)
    {
        ra += x;
        var s = (Mathf.Cos(ra)) * B;
        transform.position = transform.position + new Vector3(s, 0, 0);
        return true;
    }
}
