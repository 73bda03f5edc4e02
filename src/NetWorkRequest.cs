using UnityEngine;
using System.Collections;
using LitJson;
using System;
using System.IO;
using System.Text;

/// <summary>
/// Fetches story JSON and writes it to DialogueTalk.json under the persistent data path. This overwrites the
/// same file that ResolutionJson writes.
/// </summary>
public class NetWorkRequest : MonoBehaviour
{
		private string url = "http://api.example/v2/story/find/all";
		void Start ()
		{
				StartCoroutine (GetData ());

		}
		
		IEnumerator GetData ()
		{
				WWW www = new WWW (url);
				while (!www.isDone) {
						yield return 0;
				}
				// A failed request leaves the saved file as it was.
				if (www.error != null) {
						yield break;
				}
				JsonData jd = www.text;
				File.WriteAllText (Application.persistentDataPath + "/DialogueTalk.json", jd.ToString (), Encoding.UTF8);
		}


		/// <summary>
		/// Copies the four header fields from a JSON string. A missing key makes the indexer throw.
		/// </summary>
		private void getHeaderFromAndroid (String str)
		{
				JsonData data = JsonMapper.ToObject (str);
				DateMessage.platform = (String)data ["platform"];
				DateMessage.version = (String)data ["version"];
				DateMessage.token = (String)data ["token"];
				DateMessage.type = (String)data ["type"];
		}	
}
