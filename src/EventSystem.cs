/*
 * Keeps a static event that other code can subscribe to; RaiseSendShow passes an index to the
 * subscribers and does nothing when there are none.
 */
using UnityEngine;  
// 事件管理  
public class EventSystem : MonoBehaviour
{  
       
        public delegate void SendRank (int index);  
        public static event SendRank SendShow; // 排行榜  
    
        public static void RaiseSendShow (int index)  
        {  
                if (SendShow != null)  
                        SendShow (index);  
        }  
    
}
