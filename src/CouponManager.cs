/*
 * Redeems coupon codes once per coupon type, with a cloud save as the record of used types. Use
 * checks the code and its date window against server time, then loads the record from the cloud.
 * It marks the type and saves the record back, granting the reward only after the save succeeds;
 * each outcome is reported as a CouponResult. LoadCloud and SaveCloud connect to the game service
 * first if needed. Each keeps its caller's callback in a field, so a second call before the first
 * finishes replaces the earlier callback.
 */
using UnityEngine;
using System;
using MiniJSON;
using System.Collections.Generic;
using SA.Common.Pattern;

public class CouponManager : DH_Singleton<CouponManager>
{
    /// <summary>
    /// Stored in fields because the connection events that lead to the cloud call fire later,
    /// outside the calling method.
    /// </summary>
    Action<bool> m_saveFinishedCallback;
    Action<bool> m_loadFinishedCallback;

    /// <summary>
    /// Keyed by coupon Type, not by code: two codes of one type count as a single redemption.
    /// </summary>
    Dictionary<int, bool> m_couponDict = new Dictionary<int, bool>();

    //쿠폰사용
    public void Use(string s, Action<CouponResult> resultCallback)
    {
        var data = CouponTable.GetData(s);

        if(data)
        {
            System.DateTime serverTime = SMWWW.instance.GetServerTime();
            // Both bounds are exclusive: a server time exactly at StartDate or EndDate is
            // rejected.
            if (data.StartDate < serverTime && serverTime < data.EndDate)
            {
                CommonIndicatorManager.Show();
                // The record is loaded first so that redemptions saved from another device are
                // known before this one is marked.
                LoadCloud((bool isLoadSuccess) =>
                    {
                        CommonIndicatorManager.Hide();
                        if(isLoadSuccess)
                        {
                            if(m_couponDict.ContainsKey(data.Type) && m_couponDict[data.Type])
                            {
                                //이미 입력한 쿠폰이다.
                                if (resultCallback != null)
                                {
                                    resultCallback(CouponResult.CouponSuccessAlready);
                                }
                            }
                            else
                            {
                                // The type is marked before saving so the uploaded record already
                                // includes it.
                                if(m_couponDict.ContainsKey(data.Type))
                                {
                                    m_couponDict[data.Type] = true;
                                }
                                else
                                {
                                    m_couponDict.Add(data.Type, true);
                                }
                                
                                CommonIndicatorManager.Show();
                                // The reward is granted only inside the save callback, once the
                                // cloud confirms the save.
                                SaveCloud((bool isSaveSuccess) =>
                                    {
                                        CommonIndicatorManager.Hide();
                                        if (isSaveSuccess)
                                        {
                                            var rewardPoolData = RewardPoolTable.GetData(data.RewardID);
                                            if (rewardPoolData)
                                            {
                                                SMUser.Instance.GainReward(rewardPoolData);
                                            }

                                            if (resultCallback != null)
                                            {
                                                resultCallback(CouponResult.CouponSuccess);
                                            }
                                        }
                                        else
                                        {
                                            if (resultCallback != null)
                                            {
                                                resultCallback(CouponResult.PleaseCheckInternet);
                                            }
                                        }
                                    });
                            }
                        }
                        else
                        {
                            if (resultCallback != null)
                            {
                                resultCallback(CouponResult.PleaseCheckInternet);
                            }
                        }
                    });
            }
            else
            {
                if (resultCallback != null)
                {
                    resultCallback(CouponResult.CouponErrorDate);
                }
            }
        }
        else
        {
            if(resultCallback != null)
            {
                resultCallback(CouponResult.CouponErrorNumber);
            }
        }
    }

    /// <summary>
    /// Saves at once when connected. Otherwise, off iOS it starts a connection and saves from
    /// onSaveConnected; on iOS it shows a Game Center error popup and does not invoke
    /// finishedCallback in that branch.
    /// </summary>
    public void SaveCloud(Action<bool> finishedCallback)
    {
        m_saveFinishedCallback = finishedCallback;

        Debug.Log("onClickSave");
        // Each branch hides the indicator again; on the connect path, onSaveConnected or the
        // disconnect handler hides it.
        CommonIndicatorManager.Show();
        if (Singleton<UM_GameServiceManager>.Instance.IsConnected)
        {
            CommonIndicatorManager.Hide();
            SaveData();
        }
        else if(Application.platform != RuntimePlatform.IPhonePlayer)
        {
            Singleton<UM_GameServiceManager>.Instance.Connect();
            UM_GameServiceManager.OnPlayerConnected += onSaveConnected;
            UM_GameServiceManager.OnPlayerDisconnected += UM_GameServiceManager_OnPlayerDisconnected;
        }
        else
        {
            CommonIndicatorManager.Hide();
            var data = new CommonMessagePopupData("Notice", LangPack.Get("IosGameCenterConnectError"));
            PopupUI.ShowPopup(PopupType.CommonMessagePopup, data);
        }
    }

    void onSaveConnected()
    {
        CommonIndicatorManager.Hide();

        // Unsubscribed so a later connection does not trigger another save.
        UM_GameServiceManager.OnPlayerConnected -= onSaveConnected;

        SaveData();
    }

    void SaveData()
    {
        CommonIndicatorManager.Show();
        // SaveCouponData serializes m_couponDict as it stands when the save starts.
        Singleton<CloudManager>.Instance.SaveData(CloudManager.DataType.Coupon, SaveCouponData(),
            (bool isSuccess, string d) =>
            {
                CommonIndicatorManager.Hide();

                if(m_saveFinishedCallback != null)
                {
                    m_saveFinishedCallback(isSuccess);
                }
            });
    }

    /// <summary>
    /// Mirrors SaveCloud with onLoadConnected and LoadData; on iOS without a connection it shows
    /// the same popup and does not invoke finishedCallback.
    /// </summary>
    public void LoadCloud(Action<bool> finishedCallback)
    {
        m_loadFinishedCallback = finishedCallback;

        Debug.Log("onClickLoad");
        CommonIndicatorManager.Show();
        if (Singleton<UM_GameServiceManager>.Instance.IsConnected)
        {
            CommonIndicatorManager.Hide();
            LoadData();
        }
        else if (Application.platform != RuntimePlatform.IPhonePlayer)
        {
            Singleton<UM_GameServiceManager>.Instance.Connect();

            UM_GameServiceManager.OnPlayerConnected += onLoadConnected;
            UM_GameServiceManager.OnPlayerDisconnected += UM_GameServiceManager_OnPlayerDisconnected;
        }
        else
        {
            CommonIndicatorManager.Hide();
            var data = new CommonMessagePopupData("Notice", LangPack.Get("IosGameCenterConnectError"));
            PopupUI.ShowPopup(PopupType.CommonMessagePopup, data);
        }
    }

    void UM_GameServiceManager_OnPlayerDisconnected()
    {
        CommonIndicatorManager.Hide();
    }

    void onLoadConnected()
    {
        CommonIndicatorManager.Hide();

        UM_GameServiceManager.OnPlayerConnected -= onLoadConnected;

        LoadData();
    }

    void LoadData()
    {
        CommonIndicatorManager.Show();
        Singleton<CloudManager>.Instance.LoadData(CloudManager.DataType.Coupon,
            (bool isSuccess, string str) =>
            {
                CommonIndicatorManager.Hide();
                // Cleared before parsing, so a failed load leaves an empty record.
                m_couponDict.Clear();

                if (isSuccess)
                {
                    LoadCouponData(str);
                }

                // The not-found reply means no snapshot exists yet; it counts as success with an
                // empty record, so a first coupon can be redeemed.
                if(str.Equals("loadData_NotFound"))
                {
                    if (m_loadFinishedCallback != null)
                    {
                        m_loadFinishedCallback(true);
                    }
                }
                else if(m_loadFinishedCallback != null)
                {
                    m_loadFinishedCallback(isSuccess);
                }
            });
    }

    public void Delete()
    {
        // Removes the cloud snapshot named after DataType.Coupon; m_couponDict is left as is.
        Singleton<GooglePlaySavedGamesManager>.Instance.DeleteSpanshotByName(CloudManager.DataType.Coupon.ToString());
    }

    public void LoadCouponData(string json)
    {
        m_couponDict.Clear();

        // A string of length 0 or 1 is treated as an empty record.
        if(1 < json.Length)
        {
            json = Util.Decrypt(json);
            var data = Json.Deserialize(json) as List<object>;
            if(data != null)
            {
                foreach (Dictionary<string, object> dict in data)
                {
                    // MiniJSON yields integers as long, hence the double cast.
                    int type = (int)(long)dict["ID"];
                    bool value = (bool)dict["Value"];
                    m_couponDict.Add(type, value);
                }
            }
        }
    }

    /// <summary>
    /// The inverse of LoadCouponData: returns the encrypted ID/Value list that is handed to
    /// CloudManager.
    /// </summary>
    public string SaveCouponData()
    {
        List<Dictionary<string, object>> datas = new List<Dictionary<string, object>>();
        foreach (var pair in m_couponDict)
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("ID", pair.Key);
            dict.Add("Value", pair.Value);
            datas.Add(dict);
        }

        string json = Json.Serialize(datas);
        return Util.Encrypt(json);
    }
}
