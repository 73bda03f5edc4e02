/*
 * Sets a static flag on a pointer press over this object; ShootPlayGame and ShootStart read it and
 * clear it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ShootPlayShoot : MonoBehaviour,IPointerDownHandler
{
    public static bool IsPlayAni = false;

    public void OnPointerDown(PointerEventData eventData)
    {
        IsPlayAni = true;
    }
}
