/*
 * Downloads story JSON when started and writes it to DialogueTalk.json in persistent data. It then
 * reads that file back and parses it with JsonUtility into ModelJson, reading each entry's content
 * in turn. The nested serializable classes mirror the JSON shape, because JsonUtility fills public
 * fields whose names match the keys.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Object = UnityEngine.Object;
using System.Text;
using LitJson;

public class ResolutionJson : MonoBehaviour
{
		string TalkXML;
		//规定文件的url  
		private string url = "http://api.example/v2/story/find/all";
		public void Start ()
		{
				StartCoroutine (GetData ());
				
		}
		
		IEnumerator GetData ()
		{
				WWW www = new WWW (url);
				// Yields once per frame until the request completes. A failed request leaves the
				// saved file as it was.
				while (!www.isDone) {
						yield return 0;
				}
				if (www.error != null) {
						yield break;
				}
				// LitJson wraps the response as a string value, and ToString gives back the raw
				// text that is written to the file.
				JsonData jd = www.text;
				File.WriteAllText (Application.persistentDataPath + "/DialogueTalk.json", jd.ToString (), Encoding.UTF8);


				// Reads back the file just written, so the parse below sees the same text.
				FileInfo info = new FileInfo (Application.persistentDataPath + "/DialogueTalk.json");
				StreamReader reader = new StreamReader (info.OpenRead (), Encoding.UTF8);

				string dataR = reader.ReadToEnd ();
				reader.Close ();
				// Keys are matched case-sensitively, so the JSON array named data fills the list,
				// while Data is a separate string field.
				ModelJson tempModel = JsonUtility.FromJson<ModelJson>(dataR);
				for (int i = 0; i < tempModel.data.Count; i++) {
						string talkText = tempModel.data [i].content;
				}


		}


		[System.Serializable]
		public class SkillScript {
			public string content;
		}
		
		[System.Serializable]
		public class Content {
			public string Index;
			public string Name;
			public string Talk;
			public string Character_pose;
			public string Character_face;
			public string Character_extra;
			/// <summary>
			/// These lists start empty rather than null.
			/// </summary>
			public List<Content_Child> talk = new List<Content_Child> ();
			public List<Content_Child> character_pose = new List<Content_Child> ();
			public List<Content_Child> character_face = new List<Content_Child> ();
			public List<Content_Child> character_extra = new List<Content_Child> ();
			public string Vol;
			public string Bgm;
			public string cG;
			public string Background;
			public string Item;
			public List<Content_Child> vol = new List<Content_Child> ();
			public List<Content_Child> bgm = new List<Content_Child> ();
			public List<Content_Child> CG = new List<Content_Child> ();
			public List<Content_Child> background = new List<Content_Child> ();
			public List<Content_Child> item = new List<Content_Child> ();
		}
		
		[System.Serializable]
		public class Content_Child {
			public string text;
			public string effect;
	
		}
	
		[System.Serializable]
		public class ModelJson {
			public string Data;
			public List<SkillScript> data = new List<SkillScript> ();
	
		}
}
