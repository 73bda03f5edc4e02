// Stand-in for the EasyTouch plug-in (Asset Store): a component whose Update turns the frame's
// touches into drag and pinch gestures, with the members that the scripts call.
using System;
using UnityEngine;

public class Gesture
{
    public Vector2 position;
    public Vector2 startPosition;
    /// <summary>The change of the distance between two fingers, in pixels.</summary>
    public float deltaPinch;
    /// <summary>The first object under the touch.</summary>
    public GameObject pickObject;

    public Vector3 GetTouchToWordlPoint(float z)
    {
        return Camera.main.ScreenToWorldPoint(new Vector3(position.x, position.y, z));
    }

    /// <summary>The move's angle in degrees.</summary>
    public float GetSwipeOrDragAngle()
    {
        Vector2 d = position - startPosition;
        return (float)(Math.Atan2(d.y, d.x) * 180 / Math.PI);
    }
}

public class EasyTouch : MonoBehaviour
{
    public delegate void DragStartHandler(Gesture gesture);
    public delegate void DragHandler(Gesture gesture);
    public delegate void PinchInHandler(Gesture gesture);
    public delegate void PinchOutHandler(Gesture gesture);

    public static event DragStartHandler On_DragStart;
    public static event DragHandler On_Drag;
    public static event PinchInHandler On_PinchIn;
    public static event PinchOutHandler On_PinchOut;

    Vector2 start;
    bool dragging;

    void Update()
    {
        if (Input.touchCount == 1)
        {
            Touch t = Input.GetTouch(0);
            if (t.phase == TouchPhase.Began)
            {
                start = t.position;
                dragging = false;
            }
            else if (t.phase == TouchPhase.Moved)
            {
                Gesture g = Make(t.position);
                // This stub raises drag events for any single-finger move, whatever lies under the
                // finger. EasyTouch itself reports a move that does not begin on a pickable object
                // as a swipe, not a drag.
                if (!dragging && On_DragStart != null)
                    On_DragStart(g);
                dragging = true;
                if (On_Drag != null)
                    On_Drag(g);
            }
        }
        else if (Input.touchCount == 2)
        {
            Touch a = Input.GetTouch(0), b = Input.GetTouch(1);
            float now = Vector2.Distance(a.position, b.position);
            float before = Vector2.Distance(a.position - a.deltaPosition, b.position - b.deltaPosition);
            Gesture g = Make((a.position + b.position) * 0.5f);
            g.deltaPinch = Math.Abs(now - before);
            if (now > before && On_PinchOut != null)
                On_PinchOut(g);
            else if (now < before && On_PinchIn != null)
                On_PinchIn(g);
        }
    }

    Gesture Make(Vector2 position)
    {
        var g = new Gesture { position = position, startPosition = start };
        RaycastHit hit;
        if (Camera.main != null && Physics.Raycast(Camera.main.ScreenPointToRay(position), out hit))
            g.pickObject = hit.collider.gameObject;
        return g;
    }
}
