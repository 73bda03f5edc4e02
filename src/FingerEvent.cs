/*
 * Tracks presses and releases on its UI element through pointer callbacks, and GameInterface polls
 * the flags every frame. Each press draws a fresh countdown of 2.5 to 5 seconds into Value_Close.
 */
using UnityEngine;
using UnityEngine.EventSystems;

//按钮事件
public class FingerEvent : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public bool IsDown;
    public bool IsUp;
    public float Value_Close = 1f;

    GameObject finger;

    void Awake()
    {
        finger = transform.parent.Find("finger").gameObject;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        IsDown = true;
        Value_Close = UnityEngine.Random.Range(2.5f, 5f);
        IsUp = false;
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        IsDown = false;
        IsUp = true;
    }
}
