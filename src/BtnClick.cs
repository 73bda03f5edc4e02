/*
 * Public, parameterless button handlers that pass fixed strings to a native plugin. The building
 * handlers send a route string and a title to toNativeView. Other handlers send an id to the
 * personal or bag view, load a scene by build index, or call changeButtonState with no data. Start
 * fills IconDic with every prefab under the Resources folder "Prafeb", keyed by prefab name, and
 * fills Pos with seven named local coordinates. MapOrGalag then spawns one of those prefabs under
 * MapBack at a named coordinate, so it only works once Start has run.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public class BtnClick : MonoBehaviour {
	private int index;
    /// <summary>
    /// Named spots on the map, in MapBack's local space; its keys are the only pos strings
    /// MapOrGalag accepts.
    /// </summary>
    Dictionary<string,Vector2> Pos = new Dictionary<string, Vector2>();
    /// <summary>
    /// Prefab name to prefab, filled by SetIcon; its keys are the only icon strings MapOrGalag
    /// accepts.
    /// </summary>
    Dictionary<string,GameObject> IconDic=new Dictionary<string, GameObject>();
	/// <summary>
	/// Hidden from the Inspector because SetIcon replaces the array with the loaded prefabs at
	/// Start.
	/// </summary>
	[HideInInspector]public GameObject[] IconName;
	/// <summary>
	/// These externs bind to the native plugin when first called; where that library cannot be
	/// loaded, a call throws DllNotFoundException.
	/// </summary>
	[DllImport("kira",EntryPoint = "toNativeView")]
	static extern void toNativeView(string str,string str1);
	[DllImport ("kira", EntryPoint="changeButtonState")]
	static extern void changeButtonState();
	[DllImport ("kira", EntryPoint="toPersonalFromUnity")]
	static extern void toPersonalFromUnity(string id);
	[DllImport ("kira", EntryPoint="toBagFromUnity")]
	static extern void toBagFromUnity(string id);

	/// <summary>
	/// Parent for spawned icons; the Pos values only mean something relative to this transform.
	/// </summary>
	public Transform MapBack;
	
	/// <summary>
	/// Each building handler passes two strings: a route, and the title given as the second
	/// argument.
	/// </summary>
	public void TowerClick_btn()//迷之塔
	{
		toNativeView ("dratetra://com.obvetor.lalala/url_inner_1.0?http://dratetra.cyvovio.me/","迷の塔");
	}

	public void Baojian_btn()//保健室
	{
		toNativeView ("dratetra://com.obvetor.lalala/department_1.0?uuid=10f8433e-5f80-11e6-b42a-d0a637eac7d7&name=保健室","保健室");
	}

	public void Gal_btn()//茶话部
	{
		toNativeView ("dratetra://com.obvetor.lalala/department_1.0?uuid=cfda0aa2-5f7f-11e6-b844-d0a637eac7d7&name=茶话部","茶话部");
	}

	public void IT_btn()//IT部
	{
		toNativeView ("dratetra://com.obvetor.lalala/department_1.0?uuid=8eb517a4-6093-11e7-ae7a-525400761152&name=IT部","IT部");
	}

	public void Meitubu_btn()//美图部
	{
		toNativeView ("dratetra://com.obvetor.lalala/department_1.0?uuid=be39718c-5f7f-11e6-81f9-d0a637eac7d7&name=美图部","美图部");
	}

	public void Nvxing_btn()//恋爱讲座
	{
		toNativeView ("dratetra://com.obvetor.lalala/empty","恋爱讲座");
	}

	public void Tiyu_btn()//体育馆
	{
		toNativeView ("dratetra://com.obvetor.lalala/department_1.0?uuid=393341d4-5f7f-11e6-a5af-d0a637eac7d7&name=体育馆","体育馆");
	}

	public void Cangku_btn()//仓库
	{
		toNativeView ("dratetra://com.obvetor.lalala/department_1.0?uuid=0c6ebca2-e0aa-44ac-8845-849aed63d6d1&name=仓库","仓库");
	}

	public void Tushu_btn()//图书馆
	{
		toNativeView ("dratetra://com.obvetor.lalala/department_1.0?uuid=393341d4-5f7f-11e6-a5af-d0a637eac7d7&name=体育馆","图书馆");
	}

	public void Xiaomaibu_btn()//小卖部
	{
		toNativeView ("dratetra://com.obvetor.lalala/department_1.0?uuid=1dd2dba6-5f80-11e6-ad3c-d0a637eac7d7&name=小卖部","小卖部");
	}

	public void Xingwenbu_btn()//新闻部
	{
		toNativeView ("dratetra://com.obvetor.lalala/department_1.0?uuid=26f9831a-5f7f-11e6-8f94-d0a637eac7d7&name=新闻部","新闻部");
	}

	public void Yingyinbu_btn()//影音部
	{
		toNativeView ("dratetra://com.obvetor.lalala/department_1.0?uuid=a77f9006-5f7f-11e6-ae2c-d0a637eac7d7&name=影音部","影音部");
	}

	public void Youxibu_btn()//游戏部
	{
		toNativeView ("dratetra://com.obvetor.lalala/department_1.0?uuid=e255f9d4-5f7f-11e6-8a65-d0a637eac7d7&name=游戏部","游戏部");
	}
//===============================================================================个人==============================================================================

	public void xiaolian()
	{
		toPersonalFromUnity ("497dcccf-d9fd-473c-b8eb-6381ea4a3e5e");
	}

	public void shuangshu()
	{
		toPersonalFromUnity ("ccbb5c05-3835-43f3-bf4a-a5dde3e05fbe");
	}

	public void shalier()
	{
		toPersonalFromUnity ("96522243-8b0a-4399-92cd-41e3be9dcf3f");
	}
//=============================================================================有背包的==============================================================================================
	public void qinqin()
	{
		toBagFromUnity ("6993e3ab-293c-4d3e-bb71-e3d6773c15e1");
	}

	public void lingling()
	{
		toBagFromUnity ("bbb41f19-2f86-4f2e-9bad-236a71f5d992");
	}

	public void shuqianqian()
	{
		toBagFromUnity ("f7f48733-c7fd-402c-9223-c5084936b986");
	}

	public void nainai()
	{
		toBagFromUnity ("1b26bfe9-bc5d-4357-8788-f5bea56cc00b");
	}

	public void SNH()
	{
		toBagFromUnity ("36c12019-80ce-4b02-a53d-74fce0e37e93");
	}

	public void jiamianqishi()
	{
		toBagFromUnity ("b583b00e-0491-47f8-8199-e00d897190d6");
	}

	public void fuzi()
	{
		toBagFromUnity ("7164cbc0-3974-404a-8188-23019bc84977");
	}

	public void hualaishi()
	{
		toBagFromUnity ("f29ce4f8-4223-4836-9bde-97921e2e0d99");
	}

	public void xiya()
	{
		toBagFromUnity ("541a8eab-5f40-4a4b-a5cb-129fea3ad163");
	}

	public void henshidebaoku()
	{
		toBagFromUnity ("cc25c2ac-acff-11e6-b75d-525400761152");
	}

	public void guoneibaituan()
	{
		toBagFromUnity ("54c7d80f-6c6c-41f2-990e-36d99d71e919");
	}

	public void yaodaowuyueyu()
	{
		toBagFromUnity ("ce957671-3a57-4676-b235-e4ae59a11c74");
	}

	public void wei()
	{
		toBagFromUnity ("a0e11d73-9df5-4a21-a958-fbb772d6f50d");
	}

	public void moumeikong()
	{
		toBagFromUnity ("c201a850-03c0-4bcb-934a-c29fb6599f36");
	}

	public void xiaomao()
	{
		toBagFromUnity ("41b085f9-0b5a-4bca-a418-e5fa41556517");
	}

	public void chuixuejiyifanjian()
	{
		toBagFromUnity ("7ee8e820-73d5-40f9-b1c9-09b741f2d81a");
	}

	public void kt()
	{
		toBagFromUnity ("354433f2-7e75-4f58-a3a6-c74d491d5c4a");
	}

	public void zaizaixinwen()
	{
		toBagFromUnity ("7fe8c9c2-d43e-459d-a084-9c561a588130");
	}

	public void acgdoge()
	{
		toBagFromUnity ("04ca0044-f80f-43ae-afcb-ee6622856011");
	}

	public void dongman()
	{
		toBagFromUnity ("ff49848c-c0c4-445d-a355-379a747b733b");
	}

	public void bitekezhan()
	{
		toBagFromUnity ("ee603794-249f-4884-bb6e-4bc483f39c42");
	}

	public void shuziweiba()
	{
		toBagFromUnity ("6ce1426f-ef7a-4409-be0a-0b89d0102fc1");
	}

	public void moca()
	{
		toBagFromUnity ("4273aacf-bc88-4dfe-a4ad-d604352f04eb");
	}

	public void acgpiping()
	{
		toBagFromUnity ("d0548968-05b5-4515-be85-3a2aa478f0a1");
	}

	public void kaiyou()
	{
		toBagFromUnity ("6e1660d2-a964-4057-8662-15ecd5c5e043");
	}

	public void times()
	{
		toBagFromUnity ("681d301c-3754-4e3c-b04a-07294676a28e");
	}
		
	public void news()
	{
		toBagFromUnity ("6c25a971-e6dc-4c56-aa09-99498dd3a389");
	}

	public void huayuan()
	{
		toBagFromUnity ("ab2011ff-1f7d-4c69-a69f-244a0d623668");
	}

	public void hexieshe()
	{
		toBagFromUnity ("5f7ac114-03ac-4ef2-bee6-a940398ccbf7");
	}

	public void jpb()
	{
		toBagFromUnity ("c3746404-a00f-4877-a7fd-ef77305e2faa");
	}

	public void feiyue()
	{
		toBagFromUnity ("c0dc38b7-669d-4a8c-a80d-74c26df5ae95");
	}

	public void cnbeta()
	{
		toBagFromUnity ("4a1c1918-dc88-408b-90d2-7a24dffd0112");
	}
//=======================================跳转场景=======================================================================================
	public void yaoshouzhi()
	{
		SceneManager.LoadScene (4);
	}

	public void niunai()
	{
		SceneManager.LoadScene (3);
	}
//=======================================Map背景=================================================================================
	public void AnyMap()
	{
		changeButtonState ();
	}
		
	/// <summary>
	/// Empty or null arguments return without spawning anything. A key missing from either
	/// dictionary throws KeyNotFoundException. Every call makes a new instance, so repeating the
	/// same arguments stacks duplicate icons.
	/// </summary>
	public void MapOrGalag(string icon,string pos)
	{
		if (string.IsNullOrEmpty(icon) || string.IsNullOrEmpty(pos))
			return;
		GameObject g=GameObject.Instantiate(IconDic[icon]);
		// Assigning parent keeps the world position, so localPosition has to be set after this
		// line to place the icon relative to MapBack.
		g.transform.parent=MapBack;
        // The Vector2 converts to a Vector3 with z set to 0.
        g.transform.localPosition = Pos[pos];
	}

    void SetIcon()
    {
		// LoadAll returns every GameObject asset in that Resources folder. Add throws
		// ArgumentException if two prefabs share a name, or if SetIcon runs a second time.
		IconName=Resources.LoadAll<GameObject> ("Prafeb");
		for (int i = 0; i < IconName.Length; i++) 
		{
			IconDic.Add (IconName[i].name, IconName[i]);
		}
    }

	// Use this for initialization
	void Start () {
        // Nothing else fills the two dictionaries, so MapOrGalag cannot succeed before this runs.
        SetIcon();
        setpos();
	}

	void setpos()
	{
		// Add throws if setpos is called again, because the keys already exist.
		Pos.Add("activityroom",new Vector2(-12.44f,7.08f));
        Pos.Add("classroom", new Vector2(-0.92f, 6.28f));
        Pos.Add("rooftop", new Vector2(-3.21f, 7.7f));
        Pos.Add("mainroad", new Vector2(14.19f, -2.8f));
        Pos.Add("corridor", new Vector2(0.99f, 3.38f));
        Pos.Add("tree", new Vector2(-11.64f, -6.77f));
        Pos.Add("canteen", new Vector2(-6.45f, -4.29f));
	}
}
