// Stand-ins for the ad, billing and cloud-save services the game calls: AdvertisementManager
// (no ad network: a rewarded video or interstitial plays to its end; a rewarded one is closed
// early where test code sets Closed), BillingManager (no store: every purchase answers unpaid
// unless test code sets Paid), CloudManager and GooglePlaySavedGamesManager (cloud save kept in
// local files). Own code, members that src/ calls.
using System;
using System.IO;
using SA.Common.Pattern;
using UnityEngine;

/// <summary>Ad network: no ads here; a requested video is watched to its end, unless the player
/// closes it early (Closed).</summary>
public class AdvertisementManager : Singleton<AdvertisementManager>
{
    public static DateTime LastShopGoldTime;
    public static DateTime LastOpenAdBoxTime;
    public static bool Closed;

    public void ShowRewardBasedVideo(Action<bool> callback) { if (callback != null) callback(!Closed); }
    public void ShowInterstitial(Action<bool> callback) { if (callback != null) callback(true); }
}

public class GooglePurchaseTemplate { public string OrderId, Token; }
public class IOSStoreKitResponse { public string Receipt; }

public class UM_PurchaseResult
{
    public bool isSuccess;
    public GooglePurchaseTemplate Google_PurchaseInfo = new GooglePurchaseTemplate();
    public IOSStoreKitResponse IOS_PurchaseInfo = new IOSStoreKitResponse();
}

/// <summary>In-app billing: no store here, so a purchase answers unpaid; only test code sets Paid.</summary>
public static class BillingManager
{
    public static bool Paid;

    public class ProductDetailInfo
    {
        public string priceCurrencyCode = "KRW";
        public double price;
    }

    public static ProductDetailInfo GetProductDetailInfo(string id) { return new ProductDetailInfo(); }

    public static void Purchase(string id, Action<UM_PurchaseResult> callback)
    {
        var result = new UM_PurchaseResult { isSuccess = Paid };
        if (Paid) { result.Google_PurchaseInfo.OrderId = Guid.NewGuid().ToString(); result.Google_PurchaseInfo.Token = result.Google_PurchaseInfo.OrderId; }
        if (callback != null) callback(result);
    }

    /// <summary>Purchases answer at once, so no callback is ever left pending.</summary>
    public static void ResetCallback() { }
}

/// <summary>Cloud save: each snapshot is a file under persistentDataPath/cloud.</summary>
public class GooglePlaySavedGamesManager : Singleton<GooglePlaySavedGamesManager>
{
    public static string PathOf(string name)
    {
        string dir = Path.Combine(Application.persistentDataPath, "cloud");
        Directory.CreateDirectory(dir);
        return Path.Combine(dir, name);
    }

    public void DeleteSpanshotByName(string name) { File.Delete(PathOf(name)); }
}

public class CloudManager : Singleton<CloudManager>
{
    public enum DataType { Coupon }

    public void SaveData(DataType type, string data, Action<bool, string> callback)
    {
        File.WriteAllText(GooglePlaySavedGamesManager.PathOf(type.ToString()), data);
        callback(true, data);
    }

    public void LoadData(DataType type, Action<bool, string> callback)
    {
        string path = GooglePlaySavedGamesManager.PathOf(type.ToString());
        if (File.Exists(path)) callback(true, File.ReadAllText(path));
        else callback(false, "loadData_NotFound");
    }
}
