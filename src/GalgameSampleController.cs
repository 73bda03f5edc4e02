/*
 * Downloads a screenplay, turns it into per-node sprites and text, and plays it as a visual-novel
 * scene in Unity. Start sizes the UI to the screen and starts the GetScreenplayXML coroutine. That
 * coroutine fetches a JSON payload, takes the XML screenplay from it, and downloads each
 * referenced image through DownAndAddKey into the persistent data folder. It loads each image back
 * as a Sprite and stores it in the AllFile entry for its node index, then raises SendShow(0). Show
 * is subscribed to that event in Awake, so node 0 is displayed first. After that, each click on
 * the conversation button calls Show with the NextPlay index that the previous node stored.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using LitJson;
using System.Collections;
using System.IO;
using System.Xml;
using System.Collections.Generic;

public class GalgameSampleController : MonoBehaviour
{
    
    public Text nameText;
    public Text chatText;
    private SpriteRenderer spriteRenderer;

    public GameObject[] CG_Objs;
    /// <summary>
    /// Count of CG_Objs, taken in Start; the CG loops only cover indices below this, so it stays 0
    /// and they do nothing until Start runs.
    /// </summary>
    private int numOfCGObj;
    public GameObject UI_parent;
    public GameObject UI_Option1;
    public GameObject UI_Option2;
    public Text option1Text;
    public Text option2Text;
    public GameObject convUI;
    public GameObject nameUI;
    /// <summary>
    /// Distance in UI units that the conversation and name panels move on each pull-up or pull-down
    /// call.
    /// </summary>
    private const int SPEED_OF_UI = 20;
    public bool isUIPullingDown = false;
    public bool isUIPullingUp = false;
    public GameObject skipUI;
    public GameObject talkOverUI;
    public GameObject CGTouchUI;
    public GameObject BG;
    public GameObject propObj;
    public Sprite[] propSprites;
    private int numOfPropSprites;
    public GameObject rightTachie;
    public GameObject leftTachie;
    public Sprite[] tachieSprites;
    public AudioSource[] BGMs;
    /// <summary>
    /// These four defaults are replaced in Start by SetTalkUI with values proportional to the
    /// screen height.
    /// </summary>
    private float shownConv_Y = -250.0f;
    private float hiddenConv_Y = -430.0f;
    private float shownName_Y = -170.0f;
    private float hiddenName_Y = -350.0f;
    private bool isBGMFadingOut = false;
    /// <summary>
    /// Index into BGMs of the source whose volume is being lowered, or -1 when no fade is in
    /// progress.
    /// </summary>
    private int currFadingOutBGM = -1;

    //task node parameters
    //v new load and show model
    private List<string> AllSprite = new List<string>();

    private int taskNodeCount;

    private int currTaskNode;

    /// <summary>
    /// Parsed nodes in screenplay order, one per task element; FindTaskNodeByIndex searches it by
    /// each node's index field.
    /// </summary>
    private List<TaskNode> listOfTaskNodes = new List<TaskNode>();

    private Dictionary<string, string> AllSpritePath = new Dictionary<string, string>();
    /// <summary>
    /// Display data for each node index, filled while the screenplay is parsed and read by Show.
    /// </summary>
    private Dictionary<int, TaskNum> AllFile = new Dictionary<int, TaskNum>();
    private Dictionary<string, Sprite> NameOrTextureDic = new Dictionary<string, Sprite>();


    private bool isTriggerFirstTask = false;
    /// <summary>
    /// Node index that the next talk-button click will display; Show sets it from the current
    /// node's allNextNode.
    /// </summary>
    private int NextPlay;
    private SpriteRenderer pose;
    private SpriteRenderer face;
    private SpriteRenderer extra;
    private SpriteRenderer Bg;
    private SpriteRenderer Cg;
    private SpriteRenderer item;
    private Button Btn_Talk;
    private Button Skip;
    private GameObject conver;
    private GameObject name_;
    private GameObject option1;
    private GameObject option2;
    /// <summary>
    /// Only ever assigned true in this class, so Update repositions the two panels on every frame.
    /// </summary>
    private bool IsShow = true;
    private string url = " http://2333.story.example/v2/kira/story/find/all";  
    /// <summary>
    /// XML text of the screenplay, taken from the data list of the downloaded JSON.
    /// </summary>
    private string TalkXML;
    /// <summary>
    /// Parsed form of one task element, holding its text, effect keys, options and branching
    /// targets.
    /// </summary>
    private class TaskNode
    {
        public int index;
        public string effect;
        public string file;
        public string text;
        //bgd sprite key
        public string bgdPic;
        //bgd effect key
        public string bgdEffect;
        //cg sprite key
        public string CGPic;
        //cg effect key
        public string CGEffect;
        //chr sprite key
        public string chrPic;
        //chr effect key
        public string chrEffect;
        public string TextureSPR;
        public string undefined;

        //conversation keys
        public string name;
        public string talkText;
        public string talkEffect;
        public string bgm;
        public string item;

        //keys converted after loading
        public Sprite bgnSprite;
        public Sprite character_pose;
        public Sprite character_face;
        public Sprite character_extra;
        public Sprite background;
        public Sprite item_Sprite;

        //this no need to be loaded because it is referrenced by index
        public List<string> optionList = new List<string>();

        /// <summary>
        /// Target node index when the node does not branch; -1 until a nextnode element supplies
        /// one.
        /// </summary>
        public int nextNode;

        /// <summary>
        /// Branch targets, one per option, read by ChooseOption with the chosen option's position.
        /// </summary>
        public List<int> nextNodeList = new List<int>();

        /// <summary>
        /// One of the GalgameGlobal.TASK_STT_* constants; a new node starts as not started.
        /// </summary>
        public int state;

        /// <summary>
        /// Gives the string keys empty values rather than null, so comparing them with strings is
        /// possible before parsing fills them.
        /// </summary>
        public TaskNode()
        {
            index = 0;
            bgdEffect = string.Empty;
            CGPic = string.Empty;
            CGEffect = string.Empty;
            chrPic = string.Empty;
            chrEffect = string.Empty;
            name = string.Empty;
            talkText = string.Empty;
            talkEffect = string.Empty;
            bgm = string.Empty;
            item = string.Empty;
            state = GalgameGlobal.TASK_STT_NOT_STARTED;
            nextNode = -1;
            effect = string.Empty;
            file = string.Empty;
            text = string.Empty;
            undefined = string.Empty;
            
        }
    }
    //store
    public class TaskNum
    {
        /// <summary>
        /// Node index this entry belongs to; it matches the key it is stored under in AllFile.
        /// </summary>
        public int index;

        public string allName;
        public string allText;

        public Sprite allPose;
        public Sprite allFace;
        public Sprite allExtra;

        public Sprite allBackground;
        public Sprite allCg;
        public Sprite allItem;

        public int allNextNode;
    }

    /// <summary>
    /// Serializable so that JsonUtility can fill it from one element of the response's data array;
    /// JsonUtility matches field names to JSON keys.
    /// </summary>
    [System.Serializable]
    public class SkillScript
    {
        public string xml;
        public string extra;
        public int level;
        public string storyId;
    }

    /// <summary>
    /// Shape of the whole downloaded JSON for JsonUtility; only the data list is read afterwards.
    /// </summary>
    [System.Serializable]
    public class ModelJson
    {
        public string Data;
        public  List<SkillScript> data;

        /// <summary>
        /// Starts with an empty list so code reading data sees no entries rather than null when the
        /// list is not filled.
        /// </summary>
        public ModelJson()
        {
            data = new List<SkillScript>();
        }
    }
    //v new out data
    void Show(int index)
    {
        // Copies every field of the node's AllFile entry to the scene. A missing index makes the
        // dictionary lookup throw KeyNotFoundException. NextPlay takes the node's allNextNode,
        // which stays 0 when the node had no nextnode element. For example, if node 0 names node
        // 3, Show(0) displays node 0 and the next click displays node 3.
        pose.sprite = AllFile[index].allPose;
        face.sprite = AllFile[index].allFace;
        extra.sprite = AllFile[index].allExtra;
        chatText.text = AllFile[index].allText;
        nameText.text = AllFile[index].allName;
        Bg.sprite = AllFile[index].allBackground;
        Cg.sprite = AllFile[index].allCg;
        item.sprite = AllFile[index].allItem;
        NextPlay = AllFile[index].allNextNode;
    }

    /// <summary>
    /// Reads the state directly, so the node passed in must not be null.
    /// </summary>
    private int GetTaskNodeState(TaskNode taskNode)
    {
        return taskNode.state;
    }

    /// <summary>
    /// A null node is ignored rather than throwing.
    /// </summary>
    private void SetTaskNodeState(TaskNode taskNode, int state)
    {
        if (taskNode != null)
        {
            taskNode.state = state;
        }
    }

    /// <summary>
    /// Linear search in list order; if two nodes share an index the earlier one is returned, and
    /// null is returned when none match.
    /// </summary>
    private TaskNode FindTaskNodeByIndex(int index)
    {
        for (int i = 0; i < listOfTaskNodes.Count; i++)
        {
            if (listOfTaskNodes[i].index == index)
            {
                return listOfTaskNodes[i];
            }
        }
        return null;
    }
    //v end

    private void EndDrama()
    {
        // Starts the panel slide-down, removes any CG and restores the right character, then
        // starts a volume fade on the playing music.
        HideAllUI();
        HideAllCG();
        FadeOutBGM();
    }

    /// <summary>
    /// Writes msg to the Unity console with a fixed prefix.
    /// </summary>
    private void DratetraDebug(string msg)
    {
        Debug.Log("Dratetra: " + msg);
    }
    //v awake
    void OnDestroy()
    {
        // Removes the handler added in Awake so the static event no longer calls Show on a
        // destroyed controller.
        EventSystem.SendShow -= Show;
    }

    /// <summary>
    /// GameObject.Find only returns active objects, so each named object must be active when Awake
    /// runs or GetComponent is called on null. The Canvas lookups use Transform.Find, which also
    /// reaches inactive children.
    /// </summary>
    void Awake()
    {
       //绑定数据读取事件
        EventSystem.SendShow += Show;
        //Btn_Talk
        Btn_Talk = GameObject.Find("conversation1").GetComponent<Button>();
        // The button on the object named conversation1 advances the story by one node per click.
        Btn_Talk.onClick.AddListener(PlayBtn_Talk);
        //Skip
        Skip = GameObject.Find("Canvas").transform.Find("UI/skip").GetComponent<Button>();
        // The skip button leaves the story by loading the first scene in the build.
        Skip.onClick.AddListener(PlaySkip);

        // These three renderers receive the allPose, allFace and allExtra sprites in Show.
        pose = GameObject.Find("men").GetComponent<SpriteRenderer>();
        face = GameObject.Find("lian").GetComponent<SpriteRenderer>();
        extra = GameObject.Find("yan").GetComponent<SpriteRenderer>();

        // Background, CG and item renderers receive allBackground, allCg and allItem in Show.
        Bg = GameObject.Find("background").GetComponent<SpriteRenderer>();
        Cg = GameObject.Find("cg").GetComponent<SpriteRenderer>();

        item = GameObject.Find("item").GetComponent<SpriteRenderer>();

        conver = GameObject.Find("Canvas").transform.Find("UI/conversation1").gameObject;
        // These world positions only hold until the first Update, which overwrites the local
        // positions while IsShow is true.
        conver.transform.position = new Vector3(0f,-139,0f) ;
        name_ = GameObject.Find("Canvas").transform.Find("UI/name1").gameObject;
        name_.transform.position = new Vector3(0f, -216f, 0f);
        Debug.Log(name_.transform.position);
        option1 = GameObject.Find("Canvas").transform.Find("UI/Option1").gameObject;
        option2 = GameObject.Find("Canvas").transform.Find("UI/Option2").gameObject;
        // The dictionary already exists from the field initialiser; this replaces it with a new
        // empty one.
        NameOrTextureDic = new Dictionary<string, Sprite>();
        NameOrTextureDic.Clear();
    }

    /// <summary>
    /// Pins the conversation panel at local y -300 and the name panel at (-100, -139) on every
    /// frame, which overrides any other movement of these two objects.
    /// </summary>
    void Update()
    {
        if (IsShow == true)
        {
            conver.transform.localPosition = new Vector3(0f, -300f, 0f);
            name_.transform.localPosition = new Vector3(-100f, -139f, 0f);
        }
    }
    /// <summary>
    /// Build index 0 replaces the current scene, so this controller is destroyed and OnDestroy
    /// unsubscribes Show.
    /// </summary>
    private void PlaySkip()
    {
        SceneManager.LoadScene(0);
    }
    /// <summary>
    /// Shows the node recorded by the last Show call; before the first Show it is 0.
    /// </summary>
    private void PlayBtn_Talk()
    {
        Show(NextPlay);
    }

    private void SpriteOrName()
    {
        for (int i = 0; i < listOfTaskNodes.Count; i++ )
        {
        }
    }

    //v end
    // Use this for initialization
    void Start()
    {
        
        // UI sizing comes first, and the talk positions computed next reuse the same screen-height
        // ratios.
        ResetUISize();
        SetTalkUI();
        // The download and parsing continue across frames while the rest of Start runs.
        StartCoroutine(GetScreenplayXML());
        //设置CG键的数量
        numOfCGObj = CG_Objs == null ? 0 : CG_Objs.Length;
        // Also activates the right character and turns off the full-screen CG touch panel.
        HideAllCG();
        EnableCGTouchScreen(false);
        numOfPropSprites = propSprites == null ? 0 : propSprites.Length;
        HideOptionsUI();
    }

    /// <summary>
    /// Places and sizes each UI element as a fraction of the current screen size, so the layout
    /// scales with resolution.
    /// </summary>
    private void ResetUISize()
    {
        int width = Screen.width;
        int height = Screen.height;


        RectTransform rt = UI_Option1.GetComponent<RectTransform>();
        // Float divisors keep fractions. For example, with a 1080x1920 screen option 1 sits at y =
        // -1920/17.24 ≈ -111.4 and is 1080/2.56 ≈ 421.9 wide.
        rt.localPosition = new Vector3(0, -height / 17.24f, 0);
        rt.sizeDelta = new Vector2(width / 2.56f, height / 15.95f);


        RectTransform rt2 = UI_Option2.GetComponent<RectTransform>();
        rt2.localPosition = new Vector3(0, -height / 6.71f, 0);
        rt2.sizeDelta = rt.sizeDelta;


        RectTransform rt3 = convUI.GetComponent<RectTransform>();
        // This y equals hiddenConv_Y from SetTalkUI (-height/1.48), so the conversation panel
        // starts in its hidden position. The name panel below likewise matches hiddenName_Y.
        rt3.localPosition = new Vector3(0, -height / 1.48f, 0);
        rt3.sizeDelta = new Vector2(width / 1.07f, height / 6.71f);

        RectTransform rt4 = nameUI.GetComponent<RectTransform>();
        rt4.localPosition = new Vector3(-width / 3.18f, -height / 1.82f, 0);
        rt4.sizeDelta = new Vector2(width / 3.25f, height / 19.94f);


        RectTransform rt5 = skipUI.GetComponent<RectTransform>();
        rt5.localPosition = new Vector3(width / 3.15f, height / 2.28f, 0);
        // height / 20 is integer division. For example, with a height of 1930 the result is 96,
        // not 96.5.
        rt5.sizeDelta = new Vector2(width / 4.22f, height / 20);


        RectTransform rt6 = talkOverUI.GetComponent<RectTransform>();
        rt6.localPosition = new Vector3(width / 2.32f, -height / 16.36f);
        // Integer division again. For example, with a height of 1920 the indicator is 1920/91 = 21
        // units square.
        rt6.sizeDelta = new Vector2(height / 91, height / 91);

        RectTransform rt7 = chatText.GetComponent<RectTransform>();
        // Insets the chat text from the panel edges by a twentieth to a twenty-fourth of the
        // screen width.
        rt7.offsetMin = new Vector2(width / 24, 0.0f);
        rt7.offsetMax = new Vector2(width / 20, -width / 20);
        // Integer division gives the font size in points; with a width of 1080 both texts use 45.
        chatText.fontSize = width / 24;
        nameText.fontSize = chatText.fontSize;

        RectTransform rt8 = nameText.GetComponent<RectTransform>();
        rt8.offsetMin = new Vector2(width / 24, 0.0f);


        // The CG touch panel covers the whole screen so that a tap anywhere is caught while a CG
        // is shown.
        RectTransform rt9 = CGTouchUI.GetComponent<RectTransform>();
        rt9.localPosition = new Vector3(0, 0);
        rt9.sizeDelta = new Vector2(width, height);
    }

    /// <summary>
    /// Moves both panels down by SPEED_OF_UI on each call until the conversation panel reaches
    /// hiddenConv_Y. It then snaps both panels to their hidden y values and clears isUIPullingDown.
    /// The name panel moves with the conversation panel but is snapped by its own target.
    /// </summary>
    private void PullDownConversationUI()
    {
        if (convUI != null && nameUI != null)
        {
            RectTransform rt = convUI.GetComponent<RectTransform>();
            RectTransform nameRT = nameUI.GetComponent<RectTransform>();
            // The snap covers overshoot: when the distance is not a multiple of 20, the last step
            // passes the target and the else branch sets the exact value.
            if (rt.localPosition.y > hiddenConv_Y)
            {
                rt.localPosition -= new Vector3(0, SPEED_OF_UI, 0);
                nameRT.localPosition -= new Vector3(0, SPEED_OF_UI, 0);
            }
            else
            {
                rt.localPosition = new Vector3(rt.localPosition.x, hiddenConv_Y, 0);
                nameRT.localPosition = new Vector3(nameRT.localPosition.x, hiddenName_Y, 0);
                isUIPullingDown = false;
            }
        }
    }

    /// <summary>
    /// Mirrors the pull-down: steps both panels up by SPEED_OF_UI until the conversation panel
    /// reaches shownConv_Y, then snaps both and clears isUIPullingUp.
    /// </summary>
    private void PullUpConversationUI()
    {
        if (convUI != null && nameUI != null)
        {
            RectTransform rt = convUI.GetComponent<RectTransform>();
            RectTransform nameRT = nameUI.GetComponent<RectTransform>();
            if (rt.localPosition.y < shownConv_Y)
            {
                rt.localPosition += new Vector3(0, SPEED_OF_UI, 0);
                nameRT.localPosition += new Vector3(0, SPEED_OF_UI, 0);
            }
            else
            {
                rt.localPosition = new Vector3(rt.localPosition.x, shownConv_Y, 0);
                nameRT.localPosition = new Vector3(nameRT.localPosition.x, shownName_Y, 0);
                isUIPullingUp = false;
            }
        }
    }

    /// <summary>
    /// Sets the slide targets as fractions of screen height. For example, a height of 1920 gives
    /// conversation y -755.9 shown and -1297.3 hidden, and name y -539.3 shown and -1054.9 hidden.
    /// </summary>
    private void SetTalkUI()
    {
        float height = Screen.height;
        shownConv_Y = -height / 2.54f;
        hiddenConv_Y = -height / 1.48f;
        shownName_Y = -height / 3.56f;
        hiddenName_Y = -height / 1.82f;
    }

    private void ShowBG()
    {
        BG.SetActive(true);
    }

    private void HideBG()
    {
        BG.SetActive(false);
    }

    /// <summary>
    /// Only the right character is dimmed; objects without a SpriteRenderer are left unchanged.
    /// </summary>
    private void DarkenCharacter()
    {
        SpriteRenderer sr = rightTachie.GetComponent<SpriteRenderer>();
        if (sr == null)
        {
            return;
        }
        // Multiplies the sprite's colours by half, with alpha left at the default 1.
        sr.color = new Color(0.5f, 0.5f, 0.5f);
    }

    private void DarkenEnvironment()
    {
        DarkenCharacter();
    }

    /// <summary>
    /// Pure white with full alpha shows the sprite's own colours again.
    /// </summary>
    private void ResetCharacterBrightness()
    {
        SpriteRenderer sr = rightTachie.GetComponent<SpriteRenderer>();
        if (sr == null)
        {
            return;
        }
        sr.color = new Color32(255, 255, 255, 255);
    }

    private void ResetEnvironmentBrightness()
    {
        ResetCharacterBrightness();
    }

    /// <summary>
    /// Does nothing without UI_parent. Otherwise it shows the skip button and sets isUIPullingUp so
    /// that PullUpConversationUI has work to do.
    /// </summary>
    private void ShowUI()
    {
        if (UI_parent != null)
        {
            skipUI.SetActive(true);
            isUIPullingUp = true;
        }
    }

    /// <summary>
    /// Acts only when UI_parent is assigned and active in the hierarchy. It hides the skip button
    /// and flags the panels to slide down.
    /// </summary>
    private void HideAllUI()
    {
        if (UI_parent != null && UI_parent.activeInHierarchy)
        {
            skipUI.SetActive(false);
            isUIPullingDown = true;
        }

    }

    /// <summary>
    /// Makes the conversation, name and skip buttons ignore clicks while options are shown. Objects
    /// without a Button are skipped.
    /// </summary>
    private void DisableNonOptionsUIEffects()
    {
        Button convUIButton = convUI.GetComponent<Button>();
        if (convUIButton != null)
        {
            convUIButton.interactable = false;
        }

        Button nameUIButton = nameUI.GetComponent<Button>();
        if (nameUIButton != null)
        {
            nameUIButton.interactable = false;
        }

        Button skipUIButton = skipUI.GetComponent<Button>();
        if (skipUIButton != null)
        {
            skipUIButton.interactable = false;
        }
    }

    /// <summary>
    /// Reverses DisableNonOptionsUIEffects on the same three objects.
    /// </summary>
    private void EnableNonOptionsUIEffects()
    {
        Button convUIButton = convUI.GetComponent<Button>();
        if (convUIButton != null)
        {
            convUIButton.interactable = true;
        }

        Button nameUIButton = nameUI.GetComponent<Button>();
        if (nameUIButton != null)
        {
            nameUIButton.interactable = true;
        }

        Button skipUIButton = skipUI.GetComponent<Button>();
        if (skipUIButton != null)
        {
            skipUIButton.interactable = true;
        }
    }

    /// <summary>
    /// Activates or deactivates the full-screen panel used while a CG is displayed.
    /// </summary>
    private void EnableCGTouchScreen(bool isEnable)
    {
        CGTouchUI.SetActive(isEnable);
    }

    /// <summary>
    /// Both option objects must be assigned, or neither is touched.
    /// </summary>
    private void ShowOptionsUI()
    {
        if (UI_Option1 != null && UI_Option2 != null)
        {
            UI_Option1.SetActive(true);
            UI_Option2.SetActive(true);
        }
    }

    private void HideOptionsUI()
    {
        if (UI_Option1 != null && UI_Option2 != null)
        {
            UI_Option1.SetActive(false);
            UI_Option2.SetActive(false);
        }
    }


    /// <summary>
    /// Stores the chosen branch as the node's next target, then restores the normal screen.
    /// optionIndex must be a valid position in nextNodeList, or the list indexer throws
    /// ArgumentOutOfRangeException. For example, option 1 with nextNodeList [4, 9] sets nextNode to
    /// 9.
    /// </summary>
    private void ChooseOption(TaskNode taskNode, int optionIndex)
    {
        taskNode.nextNode = taskNode.nextNodeList[optionIndex];
        // The finished state marks the node as having had its choice made.
        SetTaskNodeState(taskNode, GalgameGlobal.TASK_STT_FINISHED);
        // Hides the options, undims the character and re-enables the other buttons, undoing what
        // happens when options are shown.
        HideOptionsUI();
        ResetEnvironmentBrightness();
        EnableNonOptionsUIEffects();
    }

    /// <summary>
    /// Shows one CG and enables the touch panel. The index must be below numOfCGObj, and null
    /// entries are ignored.
    /// </summary>
    private void ShowCG(int indexOfCG)
    {
        if (CG_Objs != null)
        {
            if (indexOfCG < numOfCGObj)
            {
                if (CG_Objs[indexOfCG] != null)
                {
                    CG_Objs[indexOfCG].SetActive(true);
                    EnableCGTouchScreen(true);
                }
            }
        }
    }

    /// <summary>
    /// Returns true as soon as any assigned CG object is active in the hierarchy; the result is
    /// false when none are active or there are no CG objects.
    /// </summary>
    private bool IsPlayingCG()
    {
        if (CG_Objs != null)
        {
            for (int i = 0; i < numOfCGObj; i++)
            {
                if (CG_Objs[i] != null)
                {
                    if (CG_Objs[i].activeInHierarchy)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Deactivates every active CG object. Only when CG_Objs is assigned does it then show the
    /// right character and disable the touch panel.
    /// </summary>
    private void HideAllCG()
    {
        if (CG_Objs != null)
        {
            for (int i = 0; i < numOfCGObj; i++)
            {
                if (CG_Objs[i] != null)
                {
                    if (CG_Objs[i].activeInHierarchy)
                    {
                        CG_Objs[i].SetActive(false);
                    }
                }
            }

            // Runs even when no CG was active, so the right character is always reactivated here.
            ShowTachie();
            EnableCGTouchScreen(false);
        }
    }

    /// <summary>
    /// Hides one CG by index and restores the character and touch state. Null or out-of-range
    /// entries leave everything unchanged.
    /// </summary>
    private void HideCG(int index)
    {
        if (CG_Objs != null)
        {
            if (index < numOfCGObj)
            {
                if (CG_Objs[index] != null)
                {
                    CG_Objs[index].SetActive(false);
                    ShowTachie();
                    EnableCGTouchScreen(false);
                }
            }
        }
    }

    /// <summary>
    /// Activates the right character object.
    /// </summary>
    private void ShowTachie()
    {
        rightTachie.SetActive(true);
    }

    /// <summary>
    /// Changes the prop's sprite only for an in-range index with an assigned sprite; visibility is
    /// handled separately by ShowProp and HideProp.
    /// </summary>
    private void SetProp(int index)
    {
        if (propSprites != null && index < numOfPropSprites && propSprites[index] != null)
        {
            SpriteRenderer bgdSR = propObj.GetComponent<SpriteRenderer>();
            bgdSR.sprite = propSprites[index];
        }
    }

    private void ShowProp()
    {
        if (propObj != null)
        {
            propObj.SetActive(true);
        }
    }

    private void HideProp()
    {
        if (propObj != null)
        {
            propObj.SetActive(false);
        }
    }

    /// <summary>
    /// Stops each BGMs source that is playing; every element is expected to be assigned.
    /// </summary>
    private void StopAllBGM()
    {
        if (BGMs != null)
        {
            for (int i = 0; i < BGMs.Length; i++)
            {
                if (BGMs[i].isPlaying)
                {
                    BGMs[i].Stop();
                }
            }
        }
    }

    /// <summary>
    /// Each playing source calls FadeOutBGMByIndex in turn, but only one index is stored, so the
    /// highest playing index is the one that fades. For example, with sources 0 and 2 playing, only
    /// 2 fades.
    /// </summary>
    private void FadeOutBGM()
    {
        if (BGMs != null)
        {
            for (int i = 0; i < BGMs.Length; i++)
            {
                if (BGMs[i].isPlaying)
                {
                    FadeOutBGMByIndex(i);
                }
            }
        }
    }

    /// <summary>
    /// Records the index and sets the fading flag; UpdateBGM does the volume change on later calls.
    /// </summary>
    private void FadeOutBGMByIndex(int index)
    {
        if (index > -1 && currFadingOutBGM < BGMs.Length)
        {
            isBGMFadingOut = true;
            currFadingOutBGM = index;
        }
    }

    /// <summary>
    /// Lowers the recorded source's volume by BGM_FADE_OUT_SPEED on each call. Once the volume
    /// reaches 0 it clears the flag and resets the index to -1. The source keeps playing at zero
    /// volume because it is not stopped.
    /// </summary>
    private void UpdateBGM()
    {
        if (currFadingOutBGM > -1 && currFadingOutBGM < BGMs.Length)
        {
            if (isBGMFadingOut)
            {
                BGMs[currFadingOutBGM].volume -= GalgameSampleGlobal.BGM_FADE_OUT_SPEED;
                if (BGMs[currFadingOutBGM].volume <= 0)
                {
                    isBGMFadingOut = false;
                    currFadingOutBGM = -1;
                }
            }
        }

    }

    /// <summary>
    /// Writes the downloaded bytes under the persistent data folder at the same relative path as
    /// name, creating folders first.
    /// </summary>
    private void SaveWWW(string name, WWW fileWWW)
    {
        // Splits at the last slash. For example, "chr/a/face.png" gives fileName "face.png" and
        // path "chr/a/". A name without a slash gives LastIndexOf -1, so fileName is the whole
        // name and path is empty.
        string fileName = name.Substring(name.LastIndexOf("/") + 1);
        string path = name.Substring(0, name.Length - fileName.Length);
        if (!System.IO.Directory.Exists(Application.persistentDataPath + Path.DirectorySeparatorChar + path))
        {
            Directory.CreateDirectory(Application.persistentDataPath + Path.DirectorySeparatorChar + path);
        }

        // File.Create replaces any existing file of the same name.
        FileStream file = File.Create(Application.persistentDataPath + Path.DirectorySeparatorChar + name);
        byte[] data = fileWWW.bytes;
        file.Write(data, 0, data.Length);
        file.Close();
    }
    /// <summary>
    /// Reports whether name, joined to the persistent data folder, still resolves inside that
    /// folder.
    /// </summary>
    private static bool IsInsideDataPath(string name)
    {
        // The root gets exactly one trailing separator, so a sibling folder whose name merely
        // starts with the same text does not count as inside.
        string root = Path.GetFullPath(Application.persistentDataPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        // GetFullPath resolves ".." segments. For example, "../x.png" resolves to the parent
        // folder and fails the prefix test.
        string full = Path.GetFullPath(Application.persistentDataPath + Path.DirectorySeparatorChar + name);
        return full.StartsWith(root, System.StringComparison.Ordinal);
    }

    //DownAndAddKey
    private void DownAndAddKey(string fileName)
    {


        // Names already in AllSpritePath are skipped, so an image used by several nodes is
        // downloaded once per run.
        if (!AllSpritePath.ContainsKey(fileName))
        {
            // Rejects names that would escape the data folder before any request or file write
            // happens.
            if (!IsInsideDataPath(fileName))
            {
                throw new System.ArgumentException("File name is outside the data folder: " + fileName);
            }
            string url = "http://s.story.example/" + fileName;
            WWW oTextureFile = new WWW(url);
            
            // The loop does not yield, so the calling frame waits here until the request
            // completes.
            while (!oTextureFile.isDone)
            {
            }
            // The file is saved before the key is added, so every key in AllSpritePath names a
            // file already on disk.
            SaveWWW(fileName, oTextureFile);

            // WWW reads a local file by its file:// URL.
            string filePath = "file://" + Application.persistentDataPath + Path.DirectorySeparatorChar + fileName;
            AllSpritePath.Add(fileName, filePath);
        }
    }

    /// <summary>
    /// Coroutine that downloads and parses the screenplay. After the loop it raises SendShow(0),
    /// which calls Show(0) through the handler added in Awake. Node index 0 must therefore exist in
    /// AllFile by then.
    /// </summary>
    private IEnumerator GetScreenplayXML()
    {
        // Yields one frame at a time until the request finishes.
        WWW www = new WWW(url);
        while (!www.isDone)
            yield return 0;
        // A failed request loads no story.
        if (www.error != null)
            yield break;

        string tempdata = www.text;
        // The raw response is wrapped in JsonData only to re-serialise it into DayRank.json; parsing
        // for playback uses JsonUtility on the same text below.
        JsonData jd = tempdata;
        // Saves the whole response as DayRank.json in the persistent data folder.
        File.WriteAllText(Application.persistentDataPath + "/DayRank.json", jd.ToString(), System.Text.Encoding.UTF8);
        // Each pass overwrites TalkXML, so only the last entry's xml is used.
        ModelJson tempModel = JsonUtility.FromJson<ModelJson>(tempdata);
        for (int i = 0; i < tempModel.data.Count; i++)
        {
            TalkXML = tempModel.data[i].xml;
        }

        XmlDocument Talkxmldoc = new XmlDocument();
        // A null XmlResolver stops the parser from fetching external DTDs or entities named in the
        // downloaded text.
        Talkxmldoc.XmlResolver = null;
        XmlReaderSettings setting1 = new XmlReaderSettings();
        setting1.IgnoreComments = true;
        // setting1 is not used here; it applies when the saved file is read back below.
        Talkxmldoc.LoadXml(TalkXML);
        // The script is written to the persistent data folder, which is writable on every
        // platform, and read back from there without its comments.
        Talkxmldoc.Save(Application.persistentDataPath + "//TakeXml.xml");
        
        XmlDocument xmldoc = new XmlDocument();
        xmldoc.XmlResolver = null;
        using (XmlReader reader = XmlReader.Create(Application.persistentDataPath + "/TakeXml.xml", setting1))
        {
            xmldoc.Load(reader);
        }
        // The screenplay element must be the document's root or a top-level node, or
        // SelectSingleNode returns null.
        XmlNodeList xmlNodeList = xmldoc.SelectSingleNode("screenplay").ChildNodes;
        // Comments are skipped at the load, so every child here is an element.
        foreach (XmlElement xl1 in xmlNodeList)
        {
            // Only children whose type attribute is "task" become nodes; other children are passed
            // over.
            if (xl1.GetAttribute("type") == "task")
            {
                TaskNode taskNode = new TaskNode();
                foreach (XmlElement xl2 in xl1.ChildNodes)
                {
                    if (xl2.GetAttribute("type") == "index")
                    {
                        // The index child must come before the other children. They all write to
                        // AllFile[taskNode.index], and before this line the index is still 0.
                        taskNode.index = int.Parse(xl2.InnerText);
                        // A repeated index reuses the existing entry, so a later task with the
                        // same index overwrites its fields.
                        if (!AllFile.ContainsKey(taskNode.index))
                        {
                          TaskNum bi = new TaskNum();
                          AllFile.Add(taskNode.index, bi);
                          AllFile[taskNode.index].index = taskNode.index;
                        }

                    }
                    else if (xl2.GetAttribute("type") == "name")
                    {
                        // A name child placed before the index child would write into node 0's
                        // entry, or throw if node 0 has no entry yet.
                        taskNode.name = xl2.InnerText;
                        AllFile[taskNode.index].allName = taskNode.name;

                    }
                    else if (xl2.GetAttribute("type") == "talk")
                    {
                        foreach (XmlElement xl3 in xl2.ChildNodes)
                        {
                            if (xl3.GetAttribute("type") == "text")
                            {
                                taskNode.talkText = xl3.InnerText;
                                AllFile[taskNode.index].allText = taskNode.talkText;
                            }
                            else if (xl3.GetAttribute("type") == "effect")
                            {
                                taskNode.effect = xl3.InnerText;
                            }
                        }
                    }
                    else if (xl2.GetAttribute("type") == "character_pose")
                    {
                        // Each image category follows the same steps: download and cache the file,
                        // load the local copy through WWW, wrap the texture in a Sprite, and wait
                        // one frame.
                        foreach (XmlElement xl3 in xl2.ChildNodes)
                        {
                            if (xl3.GetAttribute("type") == "effect")
                            {
                                taskNode.talkEffect = xl3.InnerText;
                            }
                            else if (xl3.GetAttribute("type") == "file")
                            {
                                DownAndAddKey(xl3.InnerText);
                                // DownAndAddKey has just guaranteed the key exists, so this lookup
                                // cannot miss; the URL is the local file's, which WWW loads from
                                // disk.
                                WWW www2 = new WWW(AllSpritePath[xl3.InnerText]);
                                do
                                {
                                }
                                while (!www2.isDone);
                                // Waits without yielding until the local load completes.
                                Texture2D t2 = www2.texture;
                                // The Sprite covers the whole texture, and its pivot (1, 1) is the
                                // top-right corner, which is where the sprite's transform position
                                // falls.
                                AllFile[taskNode.index].allPose =  (Sprite.Create(t2, new Rect(0f, 0f, t2.width, t2.height), new Vector2(1f, 1f)));
                                // Yielding after each image spreads the loading over frames, one
                                // image per frame.
                                yield return 0;
                            }
                        }
                    }
                    else if (xl2.GetAttribute("type") == "character_face")
                    {
                        foreach (XmlElement xl3 in xl2.ChildNodes)
                        {
                            if (xl3.GetAttribute("type") == "effect")
                            {
                                taskNode.talkEffect = xl3.InnerText;
                            }
                            else if (xl3.GetAttribute("type") == "file")
                            {
                                DownAndAddKey(xl3.InnerText);
                                WWW www2 = new WWW(AllSpritePath[xl3.InnerText]);
                                do
                                {
                                }
                                while (!www2.isDone);
                                Texture2D t2 = www2.texture;
                                AllFile[taskNode.index].allFace = ( Sprite.Create(t2, new Rect(0f, 0f, t2.width, t2.height), new Vector2(1f, 1f)));
                                yield return 0;

                            }
                        }
                    }
                    else if (xl2.GetAttribute("type") == "character_extra")
                    {
                        foreach (XmlElement xl3 in xl2.ChildNodes)
                        {
                            if (xl3.GetAttribute("type") == "effect")
                            {
                                taskNode.effect = xl3.InnerText;
                            }
                            else if (xl3.GetAttribute("type") == "file")
                            {
                                DownAndAddKey(xl3.InnerText);
                                WWW www2 = new WWW(AllSpritePath[xl3.InnerText]);
                                do
                                {
                                }
                                while (!www2.isDone);
                                Texture2D t2 = www2.texture;
                                AllFile[taskNode.index].allExtra = (Sprite.Create(t2, new Rect(0f, 0f, t2.width, t2.height), new Vector2(1f, 1f)));
                                yield return 0;
                            }
                        }
                    }
                    else if (xl2.GetAttribute("type") == "vol")
                    {
                        // Voice and music files are only downloaded and recorded in AllSpritePath.
                        // No sprite or TaskNum field is set for them.
                        foreach (XmlElement xl3 in xl2.ChildNodes)
                        {
                            if (xl3.GetAttribute("type") == "file")
                            {
                                DownAndAddKey(xl3.InnerText);
                                yield return 0;
                            }
                        }
                    }
                    else if (xl2.GetAttribute("type") == "bgm")
                    {
                        foreach (XmlElement xl3 in xl2.ChildNodes)
                        {
                            if (xl3.GetAttribute("type") == "file")
                            {
                                DownAndAddKey(xl3.InnerText);
                                yield return 0;
                            }
                        }
                    }
                    else if (xl2.GetAttribute("type") == "CG")
                    {
                        foreach (XmlElement xl3 in xl2.ChildNodes)
                        {
                            if (xl3.GetAttribute("type") == "effect")
                            {
                                taskNode.effect = xl3.InnerText;
                            }
                            else if (xl3.GetAttribute("type") == "file")
                            {
                                DownAndAddKey(xl3.InnerText);
                                WWW www2 = new WWW(AllSpritePath[xl3.InnerText]);
                                do
                                {
                                }
                                while (!www2.isDone);
                                Texture2D t2 = www2.texture;
                                AllFile[taskNode.index].allCg = (Sprite.Create(t2, new Rect(0f, 0f, t2.width, t2.height), new Vector2(1f, 1f)));
                                yield return 0;
                            }
                        }
                    }
                    else if (xl2.GetAttribute("type") == "background")
                    {
                        foreach (XmlElement xl3 in xl2.ChildNodes)
                        {
                            if (xl3.GetAttribute("type") == "file")
                            {
                                DownAndAddKey(xl3.InnerText);
                                WWW www2 = new WWW(AllSpritePath[xl3.InnerText]);
                                do
                                {
                                }
                                while (!www2.isDone);
                                Texture2D t2 = www2.texture;
                                AllFile[taskNode.index].allBackground = (Sprite.Create(t2, new Rect(0f, 0f, t2.width, t2.height), new Vector2(1f, 1f)));
                                yield return 0;
                            }
                            else if (xl3.GetAttribute("type") == "effect")
                            {
                                taskNode.effect = xl3.InnerText;
                            }
                        }                  
                    }
                    else if (xl2.GetAttribute("type") == "item")
                    {
                        foreach (XmlElement xl3 in xl2.ChildNodes)
                        {
                            if (xl3.GetAttribute("type") == "file")
                            {
                                DownAndAddKey(xl3.InnerText);
                                WWW www2 = new WWW(AllSpritePath[xl3.InnerText]);
                                do
                                {
                                }
                                while (!www2.isDone);
                                Texture2D t2 = www2.texture;
                                AllFile[taskNode.index].allItem = (Sprite.Create(t2, new Rect(0f, 0f, t2.width, t2.height), new Vector2(1f, 1f)));
                                yield return 0;
                            }
                            else if (xl3.GetAttribute("type") == "effect")
                            {
                                taskNode.effect = xl3.InnerText;
                            }
                        }
                    }
                    else if (xl2.GetAttribute("type") == "undefined")
                    {
                        foreach (XmlElement xl3 in xl2.ChildNodes)
                        {
                            if (xl3.GetAttribute("type") == "undefined")
                            {
                                taskNode.undefined = xl3.InnerText;
                            }
                        }
                    }
                    else if (xl2.GetAttribute("type") == "option")
                    {
                        foreach (XmlElement xl3 in xl2.ChildNodes)
                        {
                            // Each option's text goes into the option list in turn.
                            if (xl3.GetAttribute("type") == "0")
                            {
                                taskNode.optionList.Add(xl3.InnerText);
                            }
                            if (xl3.GetAttribute("type") == "1")
                            {
                                taskNode.optionList.Add(xl3.InnerText);
                            }
                        }
                    }
                    else if (xl2.GetAttribute("type") == "nextnode")
                    {
                        // Children typed "0" and "1" both overwrite nextNode, so the last one in
                        // document order wins. For example, 0 = 5 followed by 1 = 7 gives
                        // allNextNode 7.
                        foreach (XmlElement xl3 in xl2.ChildNodes)
                        {
                            if (xl3.GetAttribute("type") == "0")
                            {
                                taskNode.nextNode = int.Parse(xl3.InnerText);
                                AllFile[taskNode.index].allNextNode = taskNode.nextNode;
                            }
                            else if (xl3.GetAttribute("type") == "1")
                            {
                                // Only this value reaches AllFile, and Show follows it;
                                // nextNodeList is not filled here.
                                taskNode.nextNode = int.Parse(xl3.InnerText);
                                AllFile[taskNode.index].allNextNode = taskNode.nextNode;
                            }
                        }
                    }
                }

                // Each task node is appended once, after all its children are read.
                if (listOfTaskNodes.Count <= 0)
                {
                    listOfTaskNodes = new List<TaskNode>();
                }
                listOfTaskNodes.Add(taskNode);
            }
            // Set after each child of the screenplay, whether or not it was a task.
            isTriggerFirstTask = true;
        }
        //v Start()后sendshow开始执行
        EventSystem.RaiseSendShow(0);
    }


    /// <summary>
    /// Starts the entering animation on the right character's TachieModel, if it has one; the
    /// character argument does not choose the target.
    /// </summary>
    private void EnterCharacter(string character)
    {
        TachieModel tachieModel = rightTachie.GetComponent<TachieModel>();
        if (tachieModel != null)
        {
            tachieModel.StartEntering();
        }
    }

    /// <summary>
    /// Starts the exiting animation on the right character's TachieModel, if it has one.
    /// </summary>
    private void ExitCharacter(string character)
    {
        TachieModel tachieModel = rightTachie.GetComponent<TachieModel>();
        if (tachieModel != null)
        {
            tachieModel.StartExiting();
        }
    }
}
