/*
 * Holds one static, parameterless event, raised by GameInterface after the third round so that
 * listeners can fill the ranking.
 */
using UnityEngine.UI;
using UnityEngine;

/******************事件消息系统*******************/
public class EventMessageSystem
{
    //排行
    public static event SendRank sendrank;
    public delegate void SendRank();
    public static void RaiseSendRank() { if (sendrank != null)sendrank(); }
}
