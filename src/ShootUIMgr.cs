/*
 * Inst finds the Canvas, attaches the game, start, lose and ranking behaviours to their panels,
 * and loads digit sprites 0 to 9 from Resources/shoot into allNum, where each sprite's list index
 * equals its digit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShootUIMgr : MonoBehaviour
{
    private GameObject canvas;
    //得分的图片的加载
    private Sprite sprite;
    public List<Sprite> allNum = new List<Sprite>();
   
    public void Inst()
    {
        canvas = GameObject.Find("Canvas").gameObject;
        canvas.transform.Find("PlayGame").gameObject.AddComponent<ShootPlayGame>();
        canvas.transform.Find("ShootStart").gameObject.AddComponent<ShootStart>();
        canvas.transform.Find("Lose").gameObject.AddComponent<ShootLose>();
        canvas.transform.Find("Ranking").gameObject.AddComponent<Shootrank>();    
        GetAllNum();
    }

    /// <summary>
    /// 得分的图片的加载
    /// </summary>
    void GetAllNum()
    {
        //遍历得分图片
        for (int i = 0; i < 10; i++)
        {
            //小括号()内写的是Resource下的图片路径，小括号得转String型
            sprite = Resources.Load("shoot/" + i, typeof(Sprite)) as Sprite;

            // Resources.Load gives null for a missing file and that null is still added, keeping
            // list index equal to digit.
            allNum.Add(sprite); //Add to list
        }
    }
}
