using UnityEngine;

/// <summary>
/// 用于挂在Model[建筑物]预制体上，并处理相应的触发事件
/// </summary>
public class ArchitectureModel : Model 
{

	public GameObject icon;
	// Use this for initialization

	void Start () 
	{
		// The tag must be defined in the project's tag list, or Unity throws on assignment.
		gameObject.tag = "Architecture";
	}
	
	// Update is called once per frame
	void Update () {
		
	}


	/// <summary>
	/// 触发Icon[图标]中对应的事件
	/// </summary>
	public void TriggerIconEvent()
	{
		// Dispatch is by GameObject name, so renaming an instance changes which case runs.
		switch (gameObject.name) 
		{
		case "xxx":
			break;
		case "yyy":
			break;
		default:
			break;
		}
	}



	public void TriggerArchitectureEvent()
	{
	}
}
