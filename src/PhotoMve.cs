/*
 * Lets a finger drag and pinch-scale this object through EasyTouch events while keeping it within
 * bounds. Each handler acts only when the gesture picked this object. It applies the change, then
 * calls Scope, which sets three shared flags from whether the screen still lies between the two
 * ScopePos markers; a failed check undoes the change and checks again. The pinch handlers are
 * gated by those flags, which start false, so pinching stays off until a drag has run Scope with a
 * passing result.
 */
using UnityEngine;

public class PhotoMve : MonoBehaviour {
    /// <summary>
    /// Offset from the touch's world point to the object at drag start; subtracting it during the
    /// drag keeps the object from jumping to the finger.
    /// </summary>
    private Vector3 deltaPosition;
    private bool isCanPinchIn = false;
    private bool isCanPinchOut = false;
    private bool isCanDrag = false;

    public Transform[] ScopePos;

    /// <summary>
    /// Removing each handler before adding it stops duplicates if OnEnable runs again on the same
    /// object.
    /// </summary>
    void OnEnable(){
        EasyTouch.On_PinchIn -= new EasyTouch.PinchInHandler(On_PinchIn);
        EasyTouch.On_PinchIn += new EasyTouch.PinchInHandler(On_PinchIn);

        EasyTouch.On_PinchOut -= new EasyTouch.PinchOutHandler(On_PinchOut);
        EasyTouch.On_PinchOut += new EasyTouch.PinchOutHandler(On_PinchOut);

        EasyTouch.On_Drag -= new EasyTouch.DragHandler(On_Drag);
        EasyTouch.On_Drag += new EasyTouch.DragHandler(On_Drag);

        EasyTouch.On_DragStart -= new EasyTouch.DragStartHandler(On_DragStart);
        EasyTouch.On_DragStart += new EasyTouch.DragStartHandler(On_DragStart);
    }

    void OnDisable(){
        UnsubscribeEvent();
    }

    void UnsubscribeEvent(){
        EasyTouch.On_PinchIn -= new EasyTouch.PinchInHandler(On_PinchIn);
        EasyTouch.On_PinchOut -= new EasyTouch.PinchOutHandler(On_PinchOut);
        EasyTouch.On_DragStart -= new EasyTouch.DragStartHandler(On_DragStart);
        EasyTouch.On_Drag -= new EasyTouch.DragHandler(On_Drag);
    }

    void On_DragStart(Gesture gesture){
        if(gesture.pickObject == gameObject){
            // On_Drag passes the same argument 5, so both points come from one conversion and the
            // offset stays consistent.
            Vector3 position = gesture.GetTouchToWordlPoint(5);

            deltaPosition = position - transform.position;
        }
    }

    void On_Drag(Gesture gesture) {
        if(gesture.pickObject == gameObject){
            Vector3 bakPosition = transform.position;//备份
            Vector3 position = gesture.GetTouchToWordlPoint(5);
            // Move first, then test; if Scope fails, the backup is restored and Scope runs again
            // so the flags describe the restored position.
            transform.position = position - deltaPosition;

            Scope(true);
            if (isCanDrag == false)
            {
                transform.position = bakPosition;
                Scope(true);
            }

            float  angle = gesture.GetSwipeOrDragAngle();
        }
    }

    void On_PinchIn(Gesture gesture){
        if (gesture.pickObject != null)
        {
            Debug.Log(gesture.pickObject.name);
        }
        // Pinching in is allowed only while the last Scope check passed; an undone move checks the
        // restored state again.
        if(gesture.pickObject == gameObject && isCanPinchIn == true){
            //缩小
            Vector3 bakPos = transform.localScale;

            // deltaMul divided by Time.deltaTime gives back deltaPinch, so each axis shrinks by
            // half of it; e.g. a scale of (3, 3, 3) with deltaPinch 2 becomes (2, 2, 2).
            float deltaMul = Time.deltaTime * gesture.deltaPinch;

            Vector3 scale = transform.localScale;

            transform.localScale = new Vector3(scale.x - ((deltaMul / Time.deltaTime) * 0.5f),
                scale.y - ((deltaMul / Time.deltaTime) * 0.5f), scale.z - ((deltaMul / Time.deltaTime) * 0.5f));

            Scope(true);
            if (isCanPinchIn == false)
            {
                transform.localScale = bakPos;
                Scope(true);
            }
        }
    }

    void On_PinchOut(Gesture gesture){
        // Grows each axis by half of deltaPinch, the mirror of On_PinchIn, with the same undo when
        // Scope fails.
        if(gesture.pickObject == gameObject && isCanPinchOut == true){
            //放大
            Vector3 bakPos = transform.localScale;
            float deltaMul = Time.deltaTime * gesture.deltaPinch;

            Vector3 scale = transform.localScale;
            transform.localScale = new Vector3(scale.x + ((deltaMul / Time.deltaTime) * 0.5f),
                scale.y + ((deltaMul / Time.deltaTime) * 0.5f), scale.z + ((deltaMul / Time.deltaTime) * 0.5f));

            Scope(true);
            if (isCanPinchOut == false)
            {
                transform.localScale = bakPos;
                Scope(true);
            }
        }
    }

    /// <summary>
    /// Projects both markers and the world origin to screen points and passes when a screen-sized
    /// rectangle centred on the origin's projection fits between them, with ScopePos[0] as left and
    /// top and ScopePos[1] as right and bottom. E.g. on an 800 by 600 screen with the origin at
    /// (400, 300), the first marker must be at x 0 or less and y 600 or more, and the second at x
    /// 800 or more and y 0 or less.
    /// </summary>
    bool Scope(bool scopeBool) {
        Vector3 leftNegative = UICamera.mainCamera.WorldToScreenPoint(ScopePos[0].transform.position);
        Vector3 rightPositive = UICamera.mainCamera.WorldToScreenPoint(ScopePos[1].transform.position);
        Vector3 screenVector = UICamera.mainCamera.WorldToScreenPoint(Vector3.zero);

        int screenWidth = Screen.width/2;
        int screenHeight = Screen.height/2;

        if (screenVector.x - screenWidth >= leftNegative.x && screenVector.x + screenWidth <= rightPositive.x 
            && screenVector.y + screenHeight <= leftNegative.y && screenVector.y - screenHeight >= rightPositive.y)
        {
            isCanPinchIn = true;
            isCanPinchOut = true;
            isCanDrag = true;
        }
        else 
        {
            isCanPinchIn = false;
            isCanPinchOut = false;
            isCanDrag = false;
        }

        return true;
    }
}
