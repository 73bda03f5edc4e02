/*
 * Drives a map scene. Each frame it pans a camera by setting its Rigidbody velocity from a
 * one-finger drag or the WASD keys, zooms by scroll wheel, pinch or the Z key, shows NPC bubbles,
 * cycles ad sprites, and opens another scene when an icon is clicked. Panning obeys the static
 * border flags that ScreenControl sets from trigger contacts. Pinch and Z only change the distance
 * field and raise isToChangeZoom; LateUpdate then moves the camera to depth -distance and rescales
 * the screen cube against the baseline that Start records. Named buttons reach OnClick, which
 * toggles the snow particles.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MapController : MonoBehaviour
{
    public Transform mainCam;

    private const int SLIDE_SCREEN_OFFSET_X = 3;
    private const int SLIDE_SCREEN_OFFSET_Y = 1;
    private const int SLIDE_SCREEN_OFFSET_Z = 1;
    private const int SLIDE_SLACK = 2;

    /*// NPCs//*/
    public GameObject[] NPCList;
    /// <summary>
    /// Cached length of NPCList, zero when the array is unassigned, so the per-frame bubble loop
    /// never indexes a null array.
    /// </summary>
    private int numOfNPCs;

    private const int NPC_TALK_INTERVAL = 10;   // Intervals of NPCs talking
    private const int NPC_TALK_ACTIVE_TIME = 10;    // The time NPCs shows up conversation bubble

    private float NPCTimer;

    /*// Ads //*/
    public GameObject AdPosition;
    public Sprite[] AdList;
    private SpriteRenderer adSpriteRenderer;
    private int numOfAds;

    /// <summary>
    /// Seconds since the last ad change; PlayAds adds each frame's delta and resets it to zero once
    /// it reaches AD_TIME_SPAN.
    /// </summary>
    private float adTimeCount;
    private const int AD_TIME_SPAN = 5;
    /// <summary>
    /// Index into AdList of the sprite last shown; it starts at 0, so the first change after five
    /// seconds shows index 1.
    /// </summary>
    private int currAd;

    /*// Particles //*/
    public GameObject SnowParticle;

	public GameObject snowBtn;
	public GameObject clearWeatherBtn;

    public GameObject refForCam;

    /// <summary>
    /// Finger positions from the previous pinch frame; IsEnlarge compares their gap with the
    /// current one.
    /// </summary>
    private Vector2 oldPosition1;
    private Vector2 oldPosition2;

    private Vector3 tmp;

    /// <summary>
    /// Drag direction before normalising; only its direction matters, since Update rescales it to
    /// length 50.
    /// </summary>
    private Vector3 SpeedDir;

    /// <summary>
    /// Set by the pinch or the Z key in Update and cleared in LateUpdate, so the camera and cube
    /// move at most once a frame and only after a change.
    /// </summary>
    bool isToChangeZoom = false;
    public GameObject screenSizeCube;
    /// <summary>
    /// Cube scale computed at startup for a distance equal to std_dist; LateUpdate multiplies it by
    /// distance / std_dist.
    /// </summary>
    Vector3 stdScreenCubeScale;

	void Start () {
        // Each name that GameObject.Find locates gets a listener that hands its object to OnClick,
        // which routes by name; names not found in the scene are skipped.
        List<string> buttonId = new List<string>();
        buttonId.Add("Button1");
        buttonId.Add("Button2");
        buttonId.Add("Button3");
        buttonId.Add("Snow");
        buttonId.Add("ClearWeather");

        foreach (string id in buttonId) {
            GameObject btnObj = GameObject.Find(id);

            if (btnObj != null) {
                Button btn = btnObj.GetComponent<Button>();

                btn.onClick.AddListener(() => { OnClick(btnObj); });
            }
        }

        numOfNPCs = NPCList != null ? NPCList.Length : 0; // Get the number of NPCs
        numOfAds = AdList != null ? AdList.Length : 0;

        if (AdPosition != null)
        {
            adSpriteRenderer = AdPosition.GetComponent<SpriteRenderer>();
        }

        // Snow starts hidden until the Snow button is pressed.
        HideSnow();

		ResizeUI();


        // The starting camera depth, taken as a positive distance; LateUpdate scales the screen
        // cube against it and puts the camera at depth -distance.
        std_dist = -mainCam.position.z;
        // Starting equal to std_dist gives a cube scale ratio of 1 until a zoom changes it.
        distance = std_dist;

        InitScreenResolutionCube2();
    }

	
	void Update () {
        // Scrolling back widens the view by 2 degrees of field of view and 0.5 of orthographic
        // size; because each check runs before the addition, field of view can reach 102 and
        // orthographic size 20.5. Both values change whatever the camera's projection.
        if (Input.GetAxis("Mouse ScrollWheel") < 0)
        {
            if (Camera.main.fieldOfView <= 100)
                Camera.main.fieldOfView += 2;
            if (Camera.main.orthographicSize <= 20)
                Camera.main.orthographicSize += 0.5f;
        }
        // Scrolling forward narrows them again; field of view stops once it is 2 or less, and
        // orthographic size stops once it is below 1, so stepping down from 1 leaves it at 0.5.
        if (Input.GetAxis("Mouse ScrollWheel") > 0)
        {
            if (Camera.main.fieldOfView > 2)
                Camera.main.fieldOfView -= 2;
            if (Camera.main.orthographicSize >= 1)
                Camera.main.orthographicSize -= 0.5f;
        }

        DetectGameObjectSelection();

        // ShowConvBubble only activates a bubble that is not already active, so calling it every
        // frame keeps each NPC's bubble on after PersonModel.Start has hidden it.
        for (int i = 0; i <numOfNPCs; i++)
        {
            PersonModel person = NPCList[i].GetComponent<PersonModel>();
            person.ShowConvBubble();
        }

        PlayAds();

        // Exactly one finger pans the camera; two or more fingers are handled as a pinch below.
        if (Input.touchCount > 0 && Input.touchCount < 2 )
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                Vector2 deltaPos = Input.GetTouch(0).deltaPosition;

                // Finger motion is inverted and then normalised, e.g. a drag of (10, 0) pixels
                // gives (-5, 0, 0) and then a velocity of (-50, 0, 0).
                SpeedDir = new Vector3(-deltaPos.x * 0.5f, -deltaPos.y * 0.5f, 0);

                Vector3 truthSpeedDir;

                // Only the first matching border test applies: a diagonal drag up and left while
                // the left flag is set is dropped entirely, and a blocked drag leaves the velocity
                // as it was.
                truthSpeedDir = SpeedDir.normalized * 50;

                //限制拖动与边墙的碰撞
                if (ScreenControl.isHitLeftBorder && truthSpeedDir.x < 0)
                {
                    Debug.Log("Hit left border.. stop moving left");
                }
                else if (ScreenControl.isHitRightBorder && truthSpeedDir.x > 0)
                {
                    Debug.Log("Hit right border.. stop moving right");
                }
                else if (ScreenControl.isHitUpBorder && truthSpeedDir.y > 0)
                {
                    Debug.Log("Hit up border.. stop moving up");
                }
                else if (ScreenControl.isHitDownBorder && truthSpeedDir.y < 0)
                {
                    Debug.Log("Hit down border.. stop moving down");
                }
                else
                {
                    // The velocity stays set between Moved frames; the Ended branch below or the
                    // no-touch branch of the key block sets it back to zero.
                    mainCam.GetComponent<Rigidbody>().velocity =  truthSpeedDir;
                }
            }
            //当滑动屏幕的手指离开屏幕后，场景停止移动
            else if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                mainCam.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            }
        }
        else if(Input.touchCount > 1 )
        {
            // A new pinch starts from its own fingers, so its first move compares with them.
            if (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began)
            {
                oldPosition1 = Input.GetTouch(0).position;
                oldPosition2 = Input.GetTouch(1).position;
            }
            else if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved )
            {
                Vector3 tempPosition1 = Input.GetTouch(0).position;
                Vector3 tempPosition2 = Input.GetTouch(1).position;

                // Spreading the fingers brings the camera closer by 0.01 per moving frame while
                // distance is above 3; pinching them together moves it back while distance is
                // below 9. A distance outside that range, such as a starting 10, can only move
                // toward the range.
                if (IsEnlarge(oldPosition1,oldPosition2,tempPosition1,tempPosition2))
                {
                    if( distance > 3)
                        distance -= 0.01f;
                }
                else
                {

                    if(distance < 9)
                        distance += 0.01f;

                }
                oldPosition1 = tempPosition1;
                oldPosition2 = tempPosition2;

                isToChangeZoom = true;
            }
        }

        //方向控制
        //向左
        if (Input.GetKey(KeyCode.A))
        {
            // Keys are checked in the order A, D, W, S, and only the first one held moves the
            // camera, at a fixed speed of 1 along one axis.
            if (!ScreenControl.isHitLeftBorder)
            {
                mainCam.GetComponent<Rigidbody>().velocity = new Vector3(-1, 0, 0);
            }
            else
            {
                Debug.Log("Hit left border.. stop moving left");
            }
        }

        //向右
        else if (Input.GetKey(KeyCode.D))
        {
            
            if (!ScreenControl.isHitRightBorder)
            {
                mainCam.GetComponent<Rigidbody>().velocity = new Vector3(1, 0, 0);
            }
            else
            {
                Debug.Log("Hit right border.. stop moving right");
            }
        }

        //向上
        else if (Input.GetKey(KeyCode.W))
        {
            
            if (!ScreenControl.isHitUpBorder )
            {
                mainCam.GetComponent<Rigidbody>().velocity = new Vector3(0, 1, 0);
            }
            else
            {
                Debug.Log("Hit up border.. stop moving up");
            }
        }

        //向下
        else if (Input.GetKey(KeyCode.S))
        {

            if (!ScreenControl.isHitDownBorder)
            {
                mainCam.GetComponent<Rigidbody>().velocity = new Vector3(0, -1, 0);
            }
            else
            {
                Debug.Log("Hit down border.. stop moving down");
            }
        }

        else if (Input.touchCount == 0)
        {
            // With no WASD key held and no finger down the camera stops; a drag's own Ended
            // branch stops it when the finger leaves.
            mainCam.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
        }
        //若不写下面一部分就无法使相机再相机缩近后再远离时与屏幕大小一块变换所以需要将下列代码加上
        if (Input.GetKey(KeyCode.Z))
        {

            // Z grows distance by 0.01 a frame with no bound check, unlike the pinch's 3 to 9
            // range.
            distance += 0.01f;
            isToChangeZoom = true;
        }
        

    }

    public void LateUpdate( ){
        // refForCam only gates the move; while it is unassigned, distance still changes but the
        // flag stays raised and nothing moves.
        if ( refForCam && isToChangeZoom) {
            // The camera stands at depth -distance, so with distance 9.99 z is -9.99.
            mainCam.transform.position = new Vector3(mainCam.transform.position.x, mainCam.transform.position.y, -distance);
            isToChangeZoom = false;
            // The cube scale follows the distance over std_dist: at distance 10 and std_dist 10 the
            // ratio is 1.
            screenSizeCube.transform.localScale = stdScreenCubeScale * distance / std_dist;
        }
    }

    /// <summary>
    /// Sizes the cube so that its RectTransform size times its scale equals the screen in pixels;
    /// e.g. a 1920 by 1080 screen and a 960 by 540 sizeDelta give a scale of (2, 2, 1).
    /// </summary>
    private void InitScreenResolutionCube()
    {
        if (screenSizeCube != null)
        {
            screenSizeCube.transform.localScale = new Vector3(1, 1, 1);
            RectTransform rt = screenSizeCube.GetComponent<RectTransform>();

            float spriteWidth = rt.sizeDelta.x * 1;
            float spriteHeight = rt.sizeDelta.y * 1;

            float screenWidth = Screen.width;

            float screenHeight = Screen.height;
            float adjustRatioX = screenWidth / spriteWidth;
            float adjustRatioY = screenHeight / spriteHeight;

            screenSizeCube.transform.localScale = new Vector3(adjustRatioX, adjustRatioY, 1);
        }

    }

    /// <summary>
    /// Both values are overwritten in Start from the camera depth, so these initial 10s apply only
    /// before Start runs.
    /// </summary>
    private float std_dist = 10;
    private float distance = 10;
    /// <summary>
    /// Scales the cube to the screen's pixel size divided by a fixed 80 on each axis and stores the
    /// result as the baseline for LateUpdate; e.g. 1920 by 1080 gives (24, 13.5, 1).
    /// </summary>
    private void InitScreenResolutionCube2()
    {

        if (screenSizeCube != null) { 

            float PhysicalScreenWidth = 80;
            float PhysicalScreenHeight = 80;

            float screenWidth = Screen.width;   // screen resolution when playing game
            float screenHeight = Screen.height;

            float adjustRatioX = screenWidth / PhysicalScreenWidth;
            float adjustRatioY = screenHeight / PhysicalScreenHeight;

            screenSizeCube.transform.localScale = new Vector3(adjustRatioX, adjustRatioY, 1);

            stdScreenCubeScale = screenSizeCube.transform.localScale;
        }
   

    }

    private void UpdateScreenResolutionCube()
    {
    }

    /// <summary>
    /// Compares the gap between the two fingers before and after the move; equal gaps count as
    /// pinching together. E.g. a gap of 100 growing to 120 returns true.
    /// </summary>
    bool IsEnlarge(Vector2 op1, Vector2 op2, Vector2 np1, Vector2 np2)//传入的是上一次手指的坐标和现在手指的坐標　
    {
        float leng1 = Mathf.Sqrt((op1.x - op2.x) * (op1.x - op2.x) + (op1.y - op2.y) * (op1.y - op2.y));
        float leng2 = Mathf.Sqrt((np1.x - np2.x) * (np1.x - np2.x) + (np1.y - np2.y) * (np1.y - np2.y));
        if (leng1 < leng2)//放大手势 
        {
            return true;


        }
        else//缩小手势　 
        {
            return false;
        }
    }

	/// <summary>
	/// Places the two weather buttons at their parent's horizontal origin, a third and two fifths
	/// of the screen height below it, each a fifth of the screen wide and a fifteenth high.
	/// Screen.height/3 and the sizes use integer division, so a 1000-pixel height gives -333 and
	/// 66.
	/// </summary>
	void ResizeUI(){
		if (snowBtn != null)
		{
			RectTransform snowBtnRect = snowBtn.GetComponent<RectTransform>();

			snowBtnRect.localPosition = new Vector3(0f, -Screen.height/3, 0f);

			snowBtnRect.sizeDelta = new Vector2(Screen.width / 5, Screen.height / 15);
		}

		if (clearWeatherBtn != null)
		{
			RectTransform clearWeatherBtnRect = clearWeatherBtn.GetComponent<RectTransform>();

			clearWeatherBtnRect.localPosition = new Vector3(0f, -Screen.height/2.5f, 0f);

			clearWeatherBtnRect.sizeDelta = new Vector2(Screen.width / 5, Screen.height / 15);
		}
	}

    void DetectGameObjectSelection()
    {
        // Selection acts when the left mouse button is released and uses the closest collider the
        // ray hits; of the tags, only icons trigger anything.
        if( Input.GetMouseButtonUp(0)) // Physical mouse event
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hitInfo;
            
            if( Physics.Raycast( ray, out hitInfo))
            {

                GameObject gameObj = hitInfo.collider.gameObject;

                string tag = gameObj.tag;

                if( tag == MapGlobal.TAG_TERRAIN)
                {

                }
                else if( tag == MapGlobal.TAG_ARCHITECTURE)
                {

                }
                else if( tag == MapGlobal.TAG_NPC)
                {
                }
                else if (tag == MapGlobal.TAG_DECORATION)
                {
                  
                }
                else if(tag == MapGlobal.TAG_ICON)
                {
                    string name = gameObj.name;
                    TriggerIconEvent(name);
                }
                else if (tag == MapGlobal.TAG_DIALOGUE)
                {
                }
            }
        }
    }

    /// <summary>
    /// Any object name containing "GoToGalgame" loads the scene at build index 2.
    /// </summary>
    void TriggerIconEvent( string objName)
    {
        if (objName.Contains("GoToGalgame"))
        {   
            Application.LoadLevel(2);
        }
    }

    /// <summary>
    /// Routes by the sender's name as wired in Start; only Snow and ClearWeather have an effect.
    /// </summary>
    public void OnClick(GameObject sender)
    {
        switch (sender.name)
        {
            case "Button1":
                break;
            case "Button2":
                break;
            case "Button3":
                break;
            case "Snow":
                ShowSnow();
                break;
            case "ClearWeather":
                HideSnow();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Every AD_TIME_SPAN seconds currAd advances and wraps: with three ads it goes 0, 1, 2, 0.
    /// With no ads it stays at 0 and no sprite is set. Resetting the timer to zero drops any time
    /// past the span, so changes come slightly later than every five seconds.
    /// </summary>
    void PlayAds()
    {
        adTimeCount += Time.deltaTime;

        if (adTimeCount >= AD_TIME_SPAN)
        {
            currAd = currAd < numOfAds - 1 ? currAd + 1 : 0; // CurrAd + 1 or 0

            // Change Ad picture
            if (adSpriteRenderer != null && numOfAds > 0)
            {
                adSpriteRenderer.sprite = AdList[currAd];
            }

            adTimeCount = 0;
        }
    }
    
    void ShowSnow()
    {
        if(SnowParticle != null)
        {
            SnowParticle.SetActive(true);
        }
    }

    void HideSnow()
    {
        if (SnowParticle != null)
        {
            SnowParticle.SetActive(false);
        }
    }
}
