/*
 * Gathers string keys for one background, four character poses, move and soak transitions, two CG
 * images, three music tracks and one item, each equal to its field name, plus a touch key
 * "CGTouch" and a music fade rate of 0.01.
 */
using UnityEngine;

public class GalgameSampleGlobal {

	public const string bgd_1_1 = "bgd_1_1";

	public const string mei_1_1_1 = "mei_1_1_1";
	public const string mei_1_1_2 = "mei_1_1_2";
	public const string mei_1_1_3 = "mei_1_1_3";
	public const string mei_1_1_4 = "mei_1_1_4";

	public const string movein = "movein";
	public const string moveout = "moveout";

	public const string soakin = "soakin";
	public const string soakout = "soakout";

	public const string cg_1_1_1 = "cg_1_1_1";
	public const string cg_1_1_2 = "cg_1_1_2";

	public const string bgm_1_1 = "bgm_1_1";
	public const string bgm_1_2 = "bgm_1_2";
	public const string bgm_1_3 = "bgm_1_3";

	public const string item_1_1_1 = "item_1_1_1";

	public const string CG_TOUCH_SCREEN = "CGTouch";

	public const float BGM_FADE_OUT_SPEED = 0.01f;
}
