/*
 * Shared integer codes: portrait appearance types read by TachieModel, step behaviors and states
 * used by the screenplay runner, and PLOT_CHOICE, which is compared with a selection node.
 */
using UnityEngine;

public class GalgameGlobal {

	public const string BUTTON_SKIP = "skip";

	public const int TRANSLATION_VERTICAL = 1;
	public const int TRANSLATION_HORIZONTAL = 2;
	public const int FADE_IN_OR_OUT = 3;

	// Task Controlling Behaviors
	public const int TASK_BHV_ENTER					= 1;
	public const int TASK_BHV_CHAT					= 2;
	public const int TASK_BHV_NAME					= 3;
	public const int TASK_BHV_EXIT					= 4;
	public const int TASK_BHV_OPTION				= 5;
	public const int TASK_BHV_CG_SHOW				= 6;
	public const int TASK_BHV_CG_HIDE				= 7;
	public const int TASK_BHV_END					= 8;

	// Task State
	public const int TASK_STT_NOT_STARTED			= 1;
	public const int TASK_STT_RUNNING				= 2;
	public const int TASK_STT_FINISHED				= 3;

	public const int PLOT_CHOICE					= 1;
}
