// Stand-in for the NGUI plug-in (Asset Store): UISlider's value and UICamera's main camera,
// the members that the scripts call.
using System.Linq;
using UnityEngine;

public class UISlider : MonoBehaviour
{
    float current;

    /// <summary>Held between 0 and 1.</summary>
    public float value
    {
        get { return current; }
        set { current = Mathf.Clamp01(value); }
    }
}

public class UICamera : MonoBehaviour
{
    /// <summary>The Camera of the first UICamera in the scene.</summary>
    public static Camera mainCamera
    {
        get
        {
            UICamera first = Engine.Roots().SelectMany(g => g.GetComponentsInChildren<UICamera>()).FirstOrDefault();
            return first != null ? first.GetComponent<Camera>() : null;
        }
    }
}
