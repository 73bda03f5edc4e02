/*
 * Runs a visual-novel screenplay as an array of steps loaded from XML in StreamingAssets. Start
 * lays out the UI from the screen size, loads the steps, hides CGs, props and options, hooks the
 * click handlers and fires the first step. Update then moves on by one step in each frame where
 * the current step is finished, and it stops at the empty slot after the last step. Dialogue lines
 * and choices stay unfinished until the conversation box or an option button is clicked. Steps
 * drive shared scene objects: text fields, CG objects, the background tint and the right
 * portrait's TachieModel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml;
using System.Collections;
using System.Collections.Generic;

public class GalgameController : MonoBehaviour
{
	/// <summary>
	/// NAME steps write to nameText and CHAT steps write to chatText.
	/// </summary>
	public Text nameText;
	public Text chatText;

	/// <summary>
	/// CGshow steps pick entries here by index. numOfCGObj caches the length in Start and bounds
	/// every CG loop and index check.
	/// </summary>
	public GameObject[] CG_Objs;
	private int numOfCGObj;

	public GameObject UI_parent;
	public GameObject UI_Option1;
	public GameObject UI_Option2;
	public Text option1Text;
	public Text option2Text;

	public GameObject convUI;
	public GameObject nameUI;
	/// <summary>
	/// Y positions of the conversation box and the name box, shown and hidden. Both pairs are 80
	/// apart, so the name box stays 80 above the box while the two slide together by SPEED_OF_UI
	/// units per call.
	/// </summary>
	private const int shownConv_Y = -250;
	private const int hiddenConv_Y = -430;
	private const int shownName_Y = -170;
	private const int hiddenName_Y = -350;
	private const int SPEED_OF_UI = 5;

	public GameObject skipUI;
	public GameObject talkOverUI;

	public GameObject BG;

	public GameObject propObj;
	public Sprite[] propSprites;
	private int numOfPropSprites;

	// Tachie
	public GameObject rightTachie;
	public GameObject leftTachie;

	/// <summary>
	/// One screenplay step. behaviorIndex picks the action in TriggerTask and argument carries its
	/// text. Option steps use arg1, arg2 and selectionNode instead and leave argument empty.
	/// </summary>
	public class Task
	{
		/// <summary>
		/// Update marks a step as running before it triggers it. The step itself or a click then
		/// marks it finished.
		/// </summary>
		public int currState = GalgameGlobal.TASK_STT_NOT_STARTED;
		public int behaviorIndex;
		public string argument;
		
		public string arg1;
		public string arg2;
		public int selectionNode = 0;

		public Task()
		{
			behaviorIndex = 0;
			argument = string.Empty;
		}

		public Task(int behavior, string msg)
		{
			behaviorIndex = behavior;
			argument = msg;
		}
		
		public Task(int behavior, string msg1, string msg2, int node)
		{
			behaviorIndex = behavior;
			argument = string.Empty;
			
			arg1 = msg1;
			arg2 = msg2;
			selectionNode = node;
		}
	}
	/// <summary>
	/// Loading sizes this array to the scene's elements and one empty slot after the last step,
	/// where Update stops.
	/// </summary>
	private Task[] listOfTasks = new Task[20];
	/// <summary>
	/// taskCount is the next free slot while loading and ends as the number of steps. currTask
	/// indexes the step that is current now.
	/// </summary>
	private int taskCount;
	private int currTask;

	/// <summary>
	/// When true, NetaDebug writes its messages to the Unity log.
	/// </summary>
	private bool isDEBUG = true;

	/// <summary>
	/// Name, enter, exit, CG and end steps finish as soon as they fire, so Update moves on in the
	/// next frame. Enter and exit only start the portrait animation, so later steps run while it
	/// plays. A step with an unknown behavior code is never finished, which halts the screenplay
	/// there. A null step does nothing.
	/// </summary>
	private void TriggerTask(Task task)
	{
		if (task == null)
		{
			return;
		}

		switch (task.behaviorIndex)
		{			
		case GalgameGlobal.TASK_BHV_ENTER:
			EnterCharacter(task.argument);
			SetTaskState(task, GalgameGlobal.TASK_STT_FINISHED);
			break;
			
		case GalgameGlobal.TASK_BHV_CHAT:
			chatText.text = task.argument;
			break;
			
		case GalgameGlobal.TASK_BHV_CG_SHOW:
			// The argument must be an integer CG index; non-numeric text throws FormatException
			// here.
			ShowCG(int.Parse(task.argument));
			SetTaskState(task, GalgameGlobal.TASK_STT_FINISHED);
			break;
			
		case GalgameGlobal.TASK_BHV_CG_HIDE:
			HideAllCG();
			SetTaskState(task, GalgameGlobal.TASK_STT_FINISHED);
			break;
			
		case GalgameGlobal.TASK_BHV_END:
			// Deactivates UI_parent and then finishes, so Update steps onto the next slot,
			// normally the empty terminator, and stops.
			HideAllUI();
			SetTaskState(task, GalgameGlobal.TASK_STT_FINISHED);
			break;
			
		case GalgameGlobal.TASK_BHV_NAME:
			nameText.text = task.argument;
			SetTaskState(task, GalgameGlobal.TASK_STT_FINISHED);
			break;
			
		case GalgameGlobal.TASK_BHV_EXIT:
			ExitCharacter(task.argument);
			SetTaskState(task, GalgameGlobal.TASK_STT_FINISHED);
			break;
			
		case GalgameGlobal.TASK_BHV_OPTION:
			// Darkens the background and shows both buttons. ChooseOption later finishes this
			// step, hides the buttons and restores the brightness.
			DarkenBG();
			ShowOptionsUI();
			option1Text.text = task.arg1;
			option2Text.text = task.arg2;
			break;
			
		default:
			break;
		}
	}

	private int GetTaskState(Task task)
	{
		return task.currState;
	}
	
	/// <summary>
	/// Ignores null, so Update can call it on the empty slot past the last step.
	/// </summary>
	private void SetTaskState(Task task, int state)
	{
		if (task != null)
		{
			task.currState = state;
		}
	}

	private void NetaDebug(string msg)
	{
		if (isDEBUG)
		{
			Debug.Log("Neta: " + msg);
		}
	}

	/// <summary>
	/// Order matters: the CG count must be cached before HideAllCG, whose loop it bounds, and the
	/// steps must be loaded before the first one is triggered. If nothing is loaded, slot 0 is
	/// empty and no step runs.
	/// </summary>
	void Start()
    {
		ResetUISize();

		// XML: init screenplay from xml
		LoadScreenplay("Screenplay.xml");

		numOfCGObj = (CG_Objs == null) ? 0 : CG_Objs.Length;
		// This also shows the right portrait, because HideAllCG always does.
		HideAllCG();

		HideProp();
		numOfPropSprites = (propSprites == null) ? 0 : propSprites.Length;

		HideOptionsUI();

		// A click on the conversation box finishes a line; a click on an option makes the choice.
		convUI.GetComponent<Button>().onClick.AddListener(() => { if (listOfTasks[currTask].behaviorIndex == GalgameGlobal.TASK_BHV_CHAT) SetTaskState(listOfTasks[currTask], GalgameGlobal.TASK_STT_FINISHED); });
		// The option handlers read currTask when the button is clicked, so they pass the step that
		// is current at that moment, its selection node and index 0 or 1.
		UI_Option1.GetComponent<Button>().onClick.AddListener(() => ChooseOption(listOfTasks[currTask].selectionNode, 0, listOfTasks[currTask]));
		UI_Option2.GetComponent<Button>().onClick.AddListener(() => ChooseOption(listOfTasks[currTask].selectionNode, 1, listOfTasks[currTask]));

		// Initialize and Start running
		TriggerTask(listOfTasks[currTask]);
	}

    /// <summary>
    /// Advances only from a finished step, at most one step per frame; the empty slot after the
    /// last step ends the screenplay.
    /// </summary>
    void Update()
    {
		// Example with the steps name and line: Start fires the name step, which finishes at once.
		// In the next frame Update moves to the line and waits for a click. In the frame after the
		// click it steps onto the empty slot, and the null check here stops any further advance.
		if (null != listOfTasks[currTask] && GetTaskState(listOfTasks[currTask]) == GalgameGlobal.TASK_STT_FINISHED)
		{
			currTask++;
			// The new slot may be the null terminator; SetTaskState and TriggerTask both ignore
			// null.
			SetTaskState(listOfTasks[currTask], GalgameGlobal.TASK_STT_RUNNING);
			TriggerTask(listOfTasks[currTask]);
		}
    }

	/// <summary>
	/// Sizes and places the UI in local units from the screen size, using integer division for most
	/// values. Example at 1920 by 1080: the options are 640 by 72, with the second one 108 above
	/// the first. The conversation box sits at y -405 and is 1600 by 180. The name box sits at
	/// (-480, -270) and is 480 by 54. The skip button sits at (480, 432) and is about 549 by 72.
	/// talkOverUI is 18 by 18 at (640, -72).
	/// </summary>
	private void ResetUISize() {
		int width = Screen.width;
		int height = Screen.height;

		var RTUIOption1 = UI_Option1.GetComponent<RectTransform>();
		RTUIOption1.localPosition = new Vector3(0, 0);
		RTUIOption1.sizeDelta = new Vector2(width/3, height/15);

		var RTUIOption2 = UI_Option2.GetComponent<RectTransform>();
		RTUIOption2.localPosition = new Vector3(0, height/10);
		RTUIOption2.sizeDelta = RTUIOption1.sizeDelta;

		var RTConvUI = convUI.GetComponent<RectTransform>();
		RTConvUI.localPosition = new Vector3(0, -height*9/24);
		RTConvUI.sizeDelta = new Vector2(width*5/6, height/6);

		var RTNameUI = nameUI.GetComponent<RectTransform>();
		RTNameUI.localPosition = new Vector3(-width/4, -height/4);
		RTNameUI.sizeDelta = new Vector2(width/4, height/20);

		var RTSkipUI = skipUI.GetComponent<RectTransform>();
		RTSkipUI.localPosition = new Vector3(width/4, height/2.5f);
		RTSkipUI.sizeDelta = new Vector2(width/3.5f, height/15);

		var RTTalkOver = talkOverUI.GetComponent<RectTransform>();
		RTTalkOver.localPosition = new Vector3(width/3, -height/15);
		RTTalkOver.sizeDelta = new Vector2(height/60, height/60);
	}

	// pull down conversation UI
	private void PullDownConversationUI() {
		// Each call moves both boxes down 5 units until the conversation box is at or below its
		// hidden Y, then snaps both to their hidden positions. Starting from the shown -250, it
		// takes 36 calls to reach -430 and one more to snap, so a caller repeats it across frames.
		if (convUI == null || nameUI == null) {
			return;
		}

		RectTransform rectConvUI = convUI.GetComponent<RectTransform>();
		RectTransform rectNameUI = nameUI.GetComponent<RectTransform>();

		if (rectConvUI.localPosition.y > hiddenConv_Y) {
			rectConvUI.localPosition -= new Vector3(0, SPEED_OF_UI);
			rectNameUI.localPosition -= new Vector3(0, SPEED_OF_UI);
		} else {
			rectConvUI.localPosition = new Vector3(rectConvUI.localPosition.x, hiddenConv_Y);
			rectNameUI.localPosition = new Vector3(rectNameUI.localPosition.x, hiddenName_Y);
		}
	}

	// pull up conversation UI
	private void PullUpConversationUI() {
		// Mirror of the pull-down: 5 units up per call until the box is at or above its shown Y,
		// then a snap. A start off the 5-unit grid, such as -432, passes the target at -247 and is
		// snapped back to -250.
		if (convUI == null || nameUI == null) {
			return;
		}
		
		RectTransform rectConvUI = convUI.GetComponent<RectTransform>();
		RectTransform rectNameUI = nameUI.GetComponent<RectTransform>();
		
		if (rectConvUI.localPosition.y < shownConv_Y) {
			rectConvUI.localPosition += new Vector3(0, SPEED_OF_UI);
			rectNameUI.localPosition += new Vector3(0, SPEED_OF_UI);
		} else {
			rectConvUI.localPosition = new Vector3(rectConvUI.localPosition.x, shownConv_Y);
			rectNameUI.localPosition = new Vector3(rectNameUI.localPosition.x, shownName_Y);
		}
	}

	private void ShowBG() {
		BG.SetActive(true);
	}

	private void HideBG() {
		BG.SetActive(false);
	}

	private void DarkenBG() {
		// rend.material gives this renderer its own material instance, so the half-grey tint
		// darkens only the background. ResetBGBrightness sets the colour back to white, which
		// leaves the texture at full brightness.
		Renderer rend = BG.GetComponent<Renderer>();
		rend.material.shader = Shader.Find("Diffuse");
		rend.material.SetColor("_Color", new Color(0.5f, 0.5f, 0.5f));
	}

	private void ResetBGBrightness() {
		Renderer rend = BG.GetComponent<Renderer>();
		rend.material.shader = Shader.Find("Diffuse");
		rend.material.SetColor("_Color", new Color(1.0f, 1.0f, 1.0f));
	}

	private void ShowUI() {
		if (UI_parent != null) {
			UI_parent.SetActive(true);
		}
	}
	
	private void HideAllUI() {
		if (UI_parent != null) {
			UI_parent.SetActive(false);
		}
	}

	private void ShowOptionsUI() {
		if (UI_Option1 != null && UI_Option2 != null) {
			UI_Option1.SetActive(true);
			UI_Option2.SetActive(true);
		}
	}

	private void HideOptionsUI() {
		if (UI_Option1 != null && UI_Option2 != null) {
			UI_Option1.SetActive(false);
			UI_Option2.SetActive(false);
		}
	}

	/// <summary>
	/// Runs on an option click. Finishing the step lets Update advance in the next frame, and the
	/// buttons are hidden and the background restored here.
	/// </summary>
	private void ChooseOption(int selectionNode, int optionIndex, Task task) {
		if (GalgameGlobal.PLOT_CHOICE == selectionNode) {
			if (0 == optionIndex) {

			} else if (1 == optionIndex) {

			}
		}

		SetTaskState(task, GalgameGlobal.TASK_STT_FINISHED); // task finished
		HideOptionsUI();
		ResetBGBrightness();
	}

	/// <summary>
	/// Activates one CG and hides the portrait. Indices at or past the cached count, and slots
	/// holding null, are ignored.
	/// </summary>
	private void ShowCG(int indexOfCG)
	{
		if (CG_Objs == null) 
		{
			return;
		} 
		
		if (indexOfCG >= numOfCGObj) 
		{
			return;
		}
		
		if (CG_Objs[indexOfCG] != null) 
		{
			CG_Objs [indexOfCG].SetActive (true);
			HideTachie ();
		}
	}
	
	/// <summary>
	/// True as soon as any CG slot is active in the hierarchy; false with no array or no active
	/// slot.
	/// </summary>
	private bool IsPlayingCG()
	{
		if (CG_Objs == null) 
		{
			return false;
		}
		
		for (int i = 0; i < numOfCGObj; i++) 
		{
			if (CG_Objs[i] != null && CG_Objs[i].activeInHierarchy ) 
			{
				return true;
			}
		}

		return false;
	}
	
	/// <summary>
	/// Deactivates every active CG, then shows the portrait even if no CG was showing.
	/// </summary>
	private void HideAllCG()
	{
		if (CG_Objs == null) 
		{
			return;
		}

		for (int i = 0; i < numOfCGObj; i++) {
			if (CG_Objs [i] != null && CG_Objs [i].activeInHierarchy) {
				CG_Objs [i].SetActive (false);
			}
		}
		
		ShowTachie(); // always show tachie after hiding CG
	}
	
	/// <summary>
	/// Hides one CG, and restores the portrait only if that slot holds an object.
	/// </summary>
	private void HideCG(int index)
	{
		if (CG_Objs == null) 
		{
			return;
		}
		
		if (index >= numOfCGObj) 
		{
			return;
		}
		
		if (CG_Objs[index] != null) 
		{
			CG_Objs [index].SetActive (false);
			ShowTachie ();
		}
	}

	/// <summary>
	/// These portrait toggles act on rightTachie alone.
	/// </summary>
	private void ShowTachie()
	{
		rightTachie.SetActive(true);
	}

	private void HideTachie()
	{
		rightTachie.SetActive(false);
	}

	/// <summary>
	/// Swaps the sprite on propObj's SpriteRenderer without changing its visibility. Indices at or
	/// past the count, and null sprites, leave it unchanged.
	/// </summary>
	private void SetProp(int index)
	{
		if (propSprites == null || index >= numOfPropSprites) 
		{
			return;
		}
		
		if (propSprites[index] != null) 
		{
			SpriteRenderer sRenderer = propObj.GetComponent<SpriteRenderer>();
			sRenderer.sprite = propSprites[index];
		}
	}

	private void ShowProp()
	{
		if (propObj != null) 
		{
			propObj.SetActive (true);
		}
	}

	private void HideProp()
	{
		if (propObj != null) 
		{
			propObj.SetActive (false);
		}
	}

	/// <summary>
	/// On Android, streaming assets live inside the package and are reached through
	/// streamingAssetsPath; on other platforms the path is built under dataPath. Yielding the
	/// request waits for it to complete. ParseXml then runs, and the loop ends because the request
	/// is done.
	/// </summary>
	private IEnumerator GetXML()
	{
		string localPath;
		if (Application.platform == RuntimePlatform.Android) {
			localPath = Application.streamingAssetsPath + "/Screenplay.xml";
		} else {
			localPath = Application.dataPath + "/StreamingAssets/Screenplay.xml";
		}

		WWW www = new WWW (localPath);
		while (!www.isDone)
		{
			Debug.Log("Geting XML");
			yield return www;
			ParseXml(www);
		}
	}
	
	// Parse XML machanim.
	private void ParseXml(WWW www)
	{
		// Builds steps from the downloaded text in the same way LoadScreenplay does from a file.
		// With XmlResolver set to null, no external resources named in the document are fetched.
		// Steps are appended from taskCount onward, after any already loaded.
		XmlDocument xmldoc = new XmlDocument();
		xmldoc.XmlResolver = null;
		xmldoc.LoadXml (www.text);
		XmlNodeList nodelist = xmldoc.SelectSingleNode("screenplay").ChildNodes;

		foreach(XmlElement xe in nodelist)
		{
			if (xe.GetAttribute("id") == "1")
			{
				// Makes room for every child plus one empty terminator. With taskCount 0 and 5
				// children, the array gets length 6: slots 0 to 4 are filled and slot 5 stays
				// null. Children of an unknown type add no step and leave extra null slots at the
				// end.
				System.Array.Resize(ref listOfTasks, taskCount + xe.ChildNodes.Count + 1);
				foreach (XmlElement elem in xe.ChildNodes)
				{
					if (elem.GetAttribute("type") == "name")
					{
						Task task = new Task(GalgameGlobal.TASK_BHV_NAME, elem.InnerText);
						listOfTasks[taskCount] = task;
						taskCount++;
					}
					if (elem.GetAttribute("type") == "line")
					{
						Task task = new Task(GalgameGlobal.TASK_BHV_CHAT, elem.InnerText);
						listOfTasks[taskCount] = task;
						taskCount++;
					}
					if (elem.GetAttribute("type") == "enter")
					{
						Task task = new Task(GalgameGlobal.TASK_BHV_ENTER, elem.InnerText);
						listOfTasks[taskCount] = task;
						taskCount++;
					}
					if (elem.GetAttribute("type") == "exit")
					{
						Task task = new Task(GalgameGlobal.TASK_BHV_EXIT, elem.InnerText);
						listOfTasks[taskCount] = task;
						taskCount++;
					}
					// Missing option texts stay empty and a missing node stays 0. A non-numeric
					// node throws FormatException.
					if (elem.GetAttribute("type") == "option")
					{
						string option1 = string.Empty;
						string option2 = string.Empty;
						int node = 0;
						foreach (XmlElement xeOption in elem.ChildNodes)
						{
							if (xeOption.GetAttribute("type") == "numOfOptions")
							{

							}
							else if (xeOption.GetAttribute("type") == "Option1") {
								option1 = xeOption.InnerText;
							}
							else if (xeOption.GetAttribute("type") == "Option2") {
								option2 = xeOption.InnerText;
							}
							else if (xeOption.GetAttribute("type") == "node") {
								node = int.Parse(xeOption.InnerText);
							}
						}
						Task task = new Task(GalgameGlobal.TASK_BHV_OPTION, option1, option2, node);
						listOfTasks[taskCount] = task;
						taskCount++;
					}
					if (elem.GetAttribute("type") == "CGshow")
					{
						Task task = new Task(GalgameGlobal.TASK_BHV_CG_SHOW, elem.InnerText);
						listOfTasks[taskCount] = task;
						taskCount++;
					}
					if (elem.GetAttribute("type") == "CGhide")
					{
						Task task = new Task(GalgameGlobal.TASK_BHV_CG_HIDE, elem.InnerText);
						listOfTasks[taskCount] = task;
						taskCount++;
					}
					if (elem.GetAttribute("type") == "end")
					{
						Task task = new Task(GalgameGlobal.TASK_BHV_END, elem.InnerText);
						listOfTasks[taskCount] = task;
						taskCount++;
					}
				}
			}
		}
	}

	// get script from a file
	// @param script xml file
	public void LoadScreenplay(string file)
	{
		// Reads a file under StreamingAssets. Only children of the screenplay root whose id
		// attribute is 1 become steps; children with other ids are skipped.
		XmlDocument xmldoc = new XmlDocument();
		XmlReaderSettings set = new XmlReaderSettings();
		set.IgnoreComments = true; //忽略文档里面的注释  
		string fullPath = Application.streamingAssetsPath+"/"+file;
		using (XmlReader reader = XmlReader.Create(fullPath, set))
		{
			xmldoc.Load(reader);
		}
		// If the root is not named screenplay, SelectSingleNode returns null and this line throws.
		XmlNodeList nodelist = xmldoc.SelectSingleNode("screenplay").ChildNodes;

		foreach(XmlElement xe in nodelist)
		{
			if (xe.GetAttribute("id") == "1")
			{
				System.Array.Resize(ref listOfTasks, taskCount + xe.ChildNodes.Count + 1);
				// foreach casts each child to XmlElement, so ignoring comments when reading keeps
				// comment nodes from causing a cast error in this loop.
				foreach (XmlElement elem in xe.ChildNodes)
				{
					if (elem.GetAttribute("type") == "name")
					{
						Task task = new Task(GalgameGlobal.TASK_BHV_NAME, elem.InnerText);
						listOfTasks[taskCount] = task;
						taskCount++;
					}
					if (elem.GetAttribute("type") == "line")
					{
						Task task = new Task(GalgameGlobal.TASK_BHV_CHAT, elem.InnerText);
						listOfTasks[taskCount] = task;
						taskCount++;
					}
					if (elem.GetAttribute("type") == "enter")
					{
						Task task = new Task(GalgameGlobal.TASK_BHV_ENTER, elem.InnerText);
						listOfTasks[taskCount] = task;
						taskCount++;
					}
					if (elem.GetAttribute("type") == "exit")
					{
						Task task = new Task(GalgameGlobal.TASK_BHV_EXIT, elem.InnerText);
						listOfTasks[taskCount] = task;
						taskCount++;
					}
					if (elem.GetAttribute("type") == "option")
					{
						int numOfOptions = 0;
						string option1 = string.Empty;
						string option2 = string.Empty;
						int node = 0;
						foreach (XmlElement xeOption in elem.ChildNodes)
						{
							if (xeOption.GetAttribute("type") == "numOfOptions")
							{
								numOfOptions = int.Parse(xeOption.InnerText);
							}
							else if (xeOption.GetAttribute("type") == "Option1") {
								option1 = xeOption.InnerText;
							}
							else if (xeOption.GetAttribute("type") == "Option2") {
								option2 = xeOption.InnerText;
							}
							else if (xeOption.GetAttribute("type") == "node") {
								node = int.Parse(xeOption.InnerText);
							}
						}
						Task task = new Task(GalgameGlobal.TASK_BHV_OPTION, option1, option2, node);
						listOfTasks[taskCount] = task;
						taskCount++;
					}
					if (elem.GetAttribute("type") == "CGshow")
					{
						Task task = new Task(GalgameGlobal.TASK_BHV_CG_SHOW, elem.InnerText);
						listOfTasks[taskCount] = task;
						taskCount++;
					}
					if (elem.GetAttribute("type") == "CGhide")
					{
						Task task = new Task(GalgameGlobal.TASK_BHV_CG_HIDE, elem.InnerText);
						listOfTasks[taskCount] = task;
						taskCount++;
					}
					if (elem.GetAttribute("type") == "end")
					{
						Task task = new Task(GalgameGlobal.TASK_BHV_END, elem.InnerText);
						listOfTasks[taskCount] = task;
						taskCount++;
					}
				}
			}
		}
	}

	/// <summary>
	/// Starts the right portrait's entrance. A portrait without a TachieModel is left alone.
	/// </summary>
	private void EnterCharacter(string character)
	{
		TachieModel tModel = rightTachie.GetComponent<TachieModel>();
		if (tModel != null) 
		{
			tModel.StartEntering();
		}
	}
	
	/// <summary>
	/// Starts the right portrait's exit. A portrait without a TachieModel is left alone.
	/// </summary>
	private void ExitCharacter(string character)
	{
		TachieModel tModel = rightTachie.GetComponent<TachieModel>();
		if (tModel != null) 
		{
			tModel.StartExiting();
		}
	}
}
