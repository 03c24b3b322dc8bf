// Stand-ins for outside plug-ins the game calls: SA.Common (Singleton, SA_iTween), the game
// services (UM_*: sign-in, leaderboard and restore; no account here, sign-in succeeds locally), CodeStage
// obscured types (plain values), DarkTonic.MasterAudio (no sound device: it records what plays),
// IGAWorks (analytics: records the calls), OneStore billing (answers unpaid unless a test sets
// Paid), and UnityEngine.JsonUtility. Own code, members that src/ calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SA.Common.Pattern
{
    /// <summary>A component singleton living on its own object that survives scene loads.</summary>
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T s_instance;
        public static T Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = UnityEngine.Object.FindObjectOfType<T>();
                    if (s_instance == null)
                    {
                        var go = new GameObject(typeof(T).Name);
                        DontDestroyOnLoad(go);
                        s_instance = go.AddComponent<T>();
                    }
                }
                return s_instance;
            }
        }
        public static bool HasInstance { get { return s_instance != null; } }
    }
}

namespace SA.Common.Animation
{
    /// <summary>Shakes an object's position for a while, then puts it back.</summary>
    public class SA_iTween : MonoBehaviour
    {
        Vector3 m_origin, m_amount;
        float m_left;
        public static void ShakePosition(GameObject target, Vector3 amount, float time)
        {
            var s = target.GetComponent<SA_iTween>() ?? target.AddComponent<SA_iTween>();
            if (s.m_left <= 0) s.m_origin = target.transform.localPosition;
            s.m_amount = amount;
            s.m_left = time;
        }
        void Update()
        {
            if (m_left <= 0) return;
            m_left -= Time.deltaTime;
            transform.localPosition = m_left > 0
                ? m_origin + new Vector3(UnityEngine.Random.Range(-1f, 1f) * m_amount.x, UnityEngine.Random.Range(-1f, 1f) * m_amount.y, 0)
                : m_origin;
        }
    }
}

public class UM_BaseResult
{
    public bool IsSucceeded;
    public UM_BaseResult(bool ok) { IsSucceeded = ok; }
}

/// <summary>Game services sign-in: no account service here; connecting succeeds locally.</summary>
public class UM_GameServiceManager : SA.Common.Pattern.Singleton<UM_GameServiceManager>
{
    public static event Action OnPlayerConnected, OnPlayerDisconnected;
    public bool IsConnected { get; private set; }
    /// <summary>Signs in; as with the real service, the connected event comes a frame later.</summary>
    public void Connect() { IsConnected = true; UnityEngine.Engine.After(0f, () => OnPlayerConnected?.Invoke()); }
    public void Disconnect() { IsConnected = false; OnPlayerDisconnected?.Invoke(); }
    /// <summary>Leaderboards kept here: every score submitted to a board; a submit needs a connection.</summary>
    public static readonly Dictionary<string, List<long>> Leaderboards = new Dictionary<string, List<long>>();
    public void SubmitScore(string board, long score, Action<bool> callback)
    {
        if (!IsConnected) Connect();
        if (!Leaderboards.ContainsKey(board)) Leaderboards[board] = new List<long>();
        Leaderboards[board].Add(score);
        if (callback != null) callback(true);
    }
    /// <summary>The service's board screen over the game: a label per score, highest first.</summary>
    public void ShowLeaderBoardUI(string board)
    {
        var screen = new GameObject("LeaderboardUI");
        screen.AddComponent<UM_LeaderboardScreen>();
        List<long> scores;
        if (!Leaderboards.TryGetValue(board, out scores)) return;
        int rank = 1;
        foreach (long score in scores.OrderByDescending(s => s))
        {
            var row = new GameObject("rank" + rank);
            row.transform.SetParent(screen.transform, false);
            row.AddComponent<UILabel>().text = string.Format("{0}. {1}", rank++, score);
        }
    }
}

/// <summary>The board screen closes at a touch, as the service's screen does at its back button.</summary>
public class UM_LeaderboardScreen : MonoBehaviour
{
    void Update() { if (Input.GetMouseButtonDown(0)) Destroy(gameObject); }
}

/// <summary>Store restore: nothing was ever bought here, so a restore ends with nothing.</summary>
public static class UM_InAppPurchaseManager
{
    public class UM_Client
    {
        public event Action<UM_BaseResult> OnRestoreFinished;
        public void RestorePurchases() { OnRestoreFinished?.Invoke(new UM_BaseResult(false)); }
    }
    public static readonly UM_Client Client = new UM_Client();
}

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>Anti-cheat wrapper: a plain value here.</summary>
    public struct ObscuredInt
    {
        int m_value;
        public static implicit operator ObscuredInt(int v) { return new ObscuredInt { m_value = v }; }
        public static implicit operator int(ObscuredInt v) { return v.m_value; }
        public override string ToString() { return m_value.ToString(); }
    }
}

namespace DarkTonic.MasterAudio
{
    /// <summary>No sound device: remembers what was asked to play.</summary>
    public class MasterAudio : MonoBehaviour
    {
        public static readonly List<string> Played = new List<string>();
        public static string PlaylistClip;
        public static bool Muted;
        public static void PlaySound(string name) { Played.Add(name); }
        public static void StopAllOfSound(string name) { }
        public static void StartPlaylist(string name) { PlaylistClip = name; }
        public static void ChangePlaylistByName(string name) { PlaylistClip = name; }
        public static void StopPlaylist() { PlaylistClip = null; }
        public static void MuteEverything() { Muted = true; }
        public static void UnmuteEverything() { Muted = false; }
    }
}

namespace IgaworksUnityAOS
{
    /// <summary>Analytics plug-in: records the events it is given.</summary>
    public static class IgaworksUnityPluginAOS
    {
        public static readonly List<string> Events = new List<string>();
        public static class Common
        {
            public static void startSession() { Events.Add("startSession"); }
            public static void endSession() { Events.Add("endSession"); }
        }
        public static class Adbrix
        {
            public enum Currency { KR_KRW, US_USD }
            public static void retention(string name) { Events.Add("retention " + name); }
            public static void firstTimeExperience(string name) { Events.Add("fte " + name); }
            public static void purchase(string orderId, string productId, string productName, double price, int quantity, Currency currency, string category)
            { Events.Add("purchase " + productId); }
        }
    }
}

/// <summary>Analytics plug-in for iOS: records the events it is given.</summary>
public static class AdBrixPluginIOS
{
    public enum Currency { KR_KRW = 1, US_USD }
    public static string AdBrixCurrencyName(int currency) { return ((Currency)currency).ToString(); }
    public static void AdBrixPurchase(string orderId, string productId, string productName, double price, int quantity, string currency, string category)
    { IgaworksUnityAOS.IgaworksUnityPluginAOS.Events.Add("purchase " + productId); }
    public static void FirstTimeExperience(string name) { IgaworksUnityAOS.IgaworksUnityPluginAOS.Events.Add("fte " + name); }
    public static void Retention(string name) { IgaworksUnityAOS.IgaworksUnityPluginAOS.Events.Add("retention " + name); }
}

namespace OneStore
{
    public class ProductDetail
    {
        public string productId, type, price, title;
    }

    public class PurchaseData
    {
        public string orderId, packageName, productId, purchaseId, developerPayload, purchaseToken;
        public long purchaseTime;
        public int purchaseState;
    }

    /// <summary>The store's billing service: no store here, so every purchase answers unpaid.
    /// Only test code sets Paid; then a purchase is made and consumed. Results go back to the
    /// object named OneStoreIapManger by message, as the store's callbacks do.</summary>
    public static class Onestore_IapCallManager
    {
        public static bool isServiceCreated { get; private set; }
        public static bool Paid;
        static void Reply(string method, object arg)
        {
            var go = GameObject.Find("OneStoreIapManger");
            if (go != null) go.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
        }
        public static void connectService(string key) { isServiceCreated = true; Reply("ServiceConnectionResult", null); }
        public static void login() { Reply("LoginResult", null); }
        public static void destroy() { isServiceCreated = false; }
        public static void isBillingSupported() { }
        public static void getProductDetails(string[] products, string type) { }
        public static void getPurchases() { Reply("ResultGetPurchases", null); }
        public static void buyProduct(string productId, string type, string payload)
        {
            Reply("ResultBuyProduct", Paid ? new PurchaseData { productId = productId, purchaseId = Guid.NewGuid().ToString() } : null);
        }
        public static void consume(string purchaseJson)
        {
            var data = Paid ? System.Text.Json.JsonSerializer.Deserialize<PurchaseData>(purchaseJson, new System.Text.Json.JsonSerializerOptions { IncludeFields = true }) : null;
            Reply("ResultConsume", data);
        }
    }
}

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly System.Text.Json.JsonSerializerOptions s_options = new System.Text.Json.JsonSerializerOptions { IncludeFields = true };
        public static string ToJson(object o) { return System.Text.Json.JsonSerializer.Serialize(o, o.GetType(), s_options); }
        public static T FromJson<T>(string json) { return System.Text.Json.JsonSerializer.Deserialize<T>(json, s_options); }
    }
}
