/*
 * Two static events share one parameterless delegate; each Raise method invokes its event only
 * when it has subscribers, so raising one with none does nothing.
 */
using UnityEngine;

public class MessageEventSystem : MonoBehaviour
{

    public delegate void SendScore();
    public static event SendScore sendscore;
    public static event SendScore sendcurscore;
    public static void RaiseSendScore()
    {
        if (sendscore != null)
        {
            sendscore();
        }
    }
    public static void RaiseSendCurScore()
    {
        if (sendcurscore != null)
        {
            sendcurscore();
        }
    }
}
