/*
 * Sends score requests over HttpWebRequest and shows server errors in a ranking tips panel.
 * HttpPost copies the static platform, version, token and type fields into request headers, so
 * callers set them first; httpGet sends no headers. Both calls block until the whole reply body is
 * read. Start posts one save and fetches the day rank once, then logs the raw replies.
 * URLResponseMessage parses a JSON reply, collects string ranks, and on a non-200 state shows the
 * server message for one second.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Net;
using System.Text;
using System.IO;
using LitJson;
using System;
using System.Collections.Generic;

//接口数据的处理
public class DateMessage : MonoBehaviour
{
    /// <summary>
    /// Static, so one setting serves every caller of the static HttpPost, including PlayerRank.
    /// </summary>
    public static string platform;
    public static string version;
    public static string token;
    public static string type;

    private GameObject tips;
    private Text message;

    List<string> rank = new List<string>();
    List<int> score = new List<int>();
    List<string> userName = new List<string>();

    void Awake()
    {
        // Found by path once in Awake; without Canvas/Ranking/Tips in the scene, the .gameObject
        // access throws here.
        tips = GameObject.Find("Canvas").transform.Find("Ranking/Tips").gameObject;
        message = tips.transform.Find("yuanyin").GetComponent<Text>();
        tips.SetActive(false);
    }

    void Start()
    {
        Debug.Log(HttpPost("http://203.0.113.10:8080/v2/game/{code}/save/{score}", 100));
        Debug.Log(httpGet("http://203.0.113.10:8080/v2/game/{code}/get/day/rank"));
    }

    private void GetDayRank()
    {

    }

    private static CookieContainer cookie = new CookieContainer();
    public static string HttpPost(string Url, int postData)
    {
        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Url);
        request.Method = "POST";
        request.Headers["X-APP-PLATFORM"] = platform;
        request.Headers["X-APP-VERSION"] = version;
        request.Headers["X-ACCESS-TOKEN"] = token;
        request.Headers["X-APP-TYPE"] = type;

        Stream newStream = request.GetRequestStream();
        StreamWriter sw = new StreamWriter(newStream, new UTF8Encoding(false));
        // The int is written as decimal text, so 100 becomes the three bytes of "100";
        // UTF8Encoding(false) keeps a byte-order mark out of the body.
        sw.Write(postData);
        // Closing the writer flushes and closes the request stream, which has to happen before
        // GetResponse is called.
        sw.Close();

        HttpWebResponse response = (HttpWebResponse)request.GetResponse();
        response.Cookies = cookie.GetCookies(response.ResponseUri);

        Stream s = response.GetResponseStream();
        StreamReader sr = new StreamReader(s, Encoding.GetEncoding("utf-8"));
        String all = sr.ReadToEnd();
        sr.Close();
        s.Close();
        return all;
    }

    private static string httpGet(string url)
    {
        // Any failure, including the WebException GetResponse throws on a non-success status,
        // returns an empty string instead of throwing.
        try
        {
            HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
            request.Method = "GET";
            HttpWebResponse response = request.GetResponse() as HttpWebResponse;
            Stream s = response.GetResponseStream();
            StreamReader sr = new StreamReader(s, Encoding.GetEncoding("utf-8"));
            string all = sr.ReadToEnd();
            sr.Close();
            s.Close();
            response.Close();

            return all;
        }
        catch
        {
            return string.Empty;
        }
    }
    void URLResponseMessage(string str)
    {
        JsonData jd = JsonMapper.ToObject(str);
        int resultCode = (int)jd["state"];
        string serverPrompt = (string)jd["message"];

        // Only an array-valued data field is read; each element is cast to string and appended to
        // rank, which nothing here clears, so repeated replies accumulate.
        if (jd["data"].IsArray)
        {
            for (int i = 0; i < jd["data"].Count; i++)
            {
                rank.Add((string)jd["data"][i]);
            }
        }
        if (resultCode != 200)
        {
            tips.SetActive(true);
            message.text = serverPrompt;
            // Invoke finds SetTips by its name string, so renaming that method stops the panel
            // from hiding.
            Invoke("SetTips", 1.0f);
        }
    }

    void RankDataGet(List<string> data)
    {
    }

    void SetTips()
    {
        tips.SetActive(false);
    }
}
