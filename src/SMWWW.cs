/*
 * Scene-persistent singleton for network work: form posts returning text, a server time read from
 * an HTTP Date header and cached, receipt checks posted as JSON, and reading the Android device
 * id. The instance is loaded from a prefab the first time it is asked for. Send and SendReceipt
 * run as coroutines and report through a callback with a success flag and the response text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.Globalization;
using System;


/// <summary>
/// 連線用的工具
/// </summary>
public class SMWWW : MonoBehaviour {
    private bool isInit = false;
    private static SMWWW s_instance;
    /// <summary>
    /// First access creates the instance through CreateInstance.
    /// </summary>
    public static SMWWW instance {
        get {
            if(s_instance == null) {
                CreateInstance();
            }
            return s_instance;
        }
    }

    public static void CreateInstance() {
        if(s_instance == null) {
            GameObject f = ResourcesManager.LoadAsset<GameObject>(AssetManager.AssetBundleType.None, "SM/SMWWW");
            GameObject obj = Instantiate(f) as GameObject;
            s_instance = obj.GetComponent<SMWWW>();
        }
    }

    void Awake() {
        // Keeps the singleton alive across scene loads.
        DontDestroyOnLoad(this.gameObject) ;
    }

    private System.Action<bool, string> m_finishedCallback = null;
    /// <summary>
    /// Seconds a fetched server time stays valid before GetServerTime asks the server again.
    /// </summary>
    private const int UPDATE_SERVER_TIME = 300;
    private DateTime m_serverTime = DateTime.MinValue;
    private DateTime m_lastUpdateTime = DateTime.MinValue;

    // The time and receipt servers come from a setting (SMWWW_TIME_URL, SMWWW_RECEIPT_URL).
    public static string TimeServerUrl = Environment.GetEnvironmentVariable("SMWWW_TIME_URL") ?? "http://www.google.com";
    public static string ReceiptServerUrl = Environment.GetEnvironmentVariable("SMWWW_RECEIPT_URL") ?? "http://203.0.113.2:8080";

    public void init() {
        if(!this.isInit) {
            this.isInit = true;
        }
    }

	/// <summary>
	/// Reads the Android secure setting android_id through JNI by passing the current activity's
	/// content resolver to Settings.Secure.getString. It depends on Android Java classes, so it
	/// works only on Android.
	/// </summary>
	public string GetDeviceID() {
		AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");

		AndroidJavaClass secure = new AndroidJavaClass("android.provider.Settings$Secure");
		return secure.CallStatic<string>("getString", contentResolver, "android_id");
	}

    /// <summary>
    /// Posts the form to url; the callback gets (true, body) on success or (false, null) on error.
    /// </summary>
    public void Send (string url, WWWForm form, System.Action<bool, string> finishedCallback) {
        StartCoroutine (GetText (url, form, finishedCallback));
    }

    IEnumerator GetText (string url, WWWForm form, System.Action<bool, string> callback) {
        WWW web = new WWW (url, form);
        // Polls once per frame until the request completes.
        do {
            yield return null;
        } while(!web.isDone);

        if(web.error != null) {
            Debug.LogError("web.error=" + web.error);
            // The request is disposed on both paths before the callback runs.
            web.Dispose();
            if(callback != null)
                callback(false, null);
            yield break;
        }

        string text = web.text;
        web.Dispose();
        if(callback != null)
            callback(true, text);
    }

    #region Google

    /// <summary>
    /// 取得Google時間
    /// </summary>
    /// <returns>The google UT.</returns>
    public DateTime GetServerTime() {
        // No network gives DateTime.MinValue, so callers must treat that value as no time.
        if(Application.internetReachability == NetworkReachability.NotReachable) {
            return DateTime.MinValue;
        }
        // Within 300 seconds of the last fetch, the cached server time plus local elapsed time is
        // returned, e.g. a fetch 120 s ago returns that time plus 120 s. The first call always
        // fetches, because the last update time starts at DateTime.MinValue.
        TimeSpan gap = DateTime.Now - m_lastUpdateTime;
        if(UPDATE_SERVER_TIME > gap.TotalSeconds) {
            return m_serverTime.AddSeconds(gap.TotalSeconds);
        }

        HttpWebRequest webRequest = (HttpWebRequest)HttpWebRequest.Create(TimeServerUrl);
        if(webRequest == null) {
            webRequest = (HttpWebRequest)HttpWebRequest.Create("http://203.0.113.1:8080");
        }
        if(null != webRequest) {
            // The timeout is in milliseconds, so 5 seconds, and GetResponse blocks the calling
            // thread until the reply comes.
            webRequest.Timeout = 5000;
            
            HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse();
            if(webResponse.StatusCode == HttpStatusCode.OK) {
                // The HTTP Date header is parsed with the invariant culture, so device locale does
                // not affect it.
                DateTime webServerTime = Convert.ToDateTime(webResponse.Headers.Get("Date"), CultureInfo.InvariantCulture);

                m_serverTime = webServerTime;
                m_lastUpdateTime = DateTime.Now;

                webResponse.Close();
                webResponse = null;
                webRequest.Abort();
                webRequest = null;
                return webServerTime;
            } else {
                webResponse.Close();
                webResponse = null;
                webRequest.Abort();
                webRequest = null;
            }
        }

        // Reached when the status is not OK.
        return DateTime.MinValue;
    }

    #endregion

    #region Receipt JSON

    /// <summary>
    /// Starts the receipt check; the callback gets the success flag and the raw response text.
    /// </summary>
    public void SendReceipt (string productId, string token, System.Action<bool, string> callback) {
        StartCoroutine (GetTextReceipt (productId, token, callback));
    }

    /// <summary>
    /// 發送購物收據
    /// </summary>
    IEnumerator GetTextReceipt (string productId, string token, System.Action<bool, string> callback) {
        WWWForm form = new WWWForm ();
        
        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict.Add("packageName", "com.example.app.google");
        dict.Add("productId", productId);
        dict.Add("token", token);

        // The body is a JSON object with packageName, productId and token, encoded as UTF-8.
        byte[] data = System.Text.Encoding.UTF8.GetBytes(MiniJSON.Json.Serialize(dict));

        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers = form.headers;
        // Marks the body as JSON for the receipt server.
        headers["Content-Type"] = "application/json";

        // Passing raw bytes with headers sends the JSON as the request body.
        WWW web = new WWW (ReceiptServerUrl + "/checkreceipt/checkReceipt", data, headers);
        do {
            yield return null;
        } while(!web.isDone);
        
        if(web.error != null) {
            Debug.LogError("web.error=" + web.error);
            // On a network error the callback still receives whatever text came back.
            if(callback != null) callback(false, web.text);
            yield break;
        }

        JSONObject json = new JSONObject(web.text);
        if(null != json && null != json.Get("result")) {
            JSONObject js = json.GetJSONObject("result");
            if(js != null && callback != null) {
                // Success needs a result object whose success field is 1, e.g.
                // {"result":{"success":1}}; any other shape reports false with the body.
                callback(1 == js.GetInt("success"), web.text);
            }else if(callback != null) {
                callback(false, web.text);
            }
        }else if(callback != null) {
            callback(false, web.text);
        }
    }
    #endregion
}
