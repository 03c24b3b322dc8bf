/*
 * Parses one reward pool row into slash-separated lists of reward types, ids, rates and values,
 * plus a RewardOperationType. Construction and Update both run the base entity first and then
 * setDatas. setDatas fills a list only when its column is present and non-empty, so on Update a
 * missing list keeps its earlier contents.
 */
using UnityEngine;
using System;
using System.Globalization;

public class RewardPoolData : RHEntity
{
    public RewardPoolData(JSONObject data = null) : base(null)
    {
        Init(data);
    }

    /// <summary>
    /// Each array stays null when its column is absent or empty. Each is split independently, so
    /// their lengths are never checked against each other.
    /// </summary>
    public RewardType[] RewardTypes { get; protected set; }
    public int[] RewardIds { get; protected set; }
    public float[] RewardRates { get; protected set; }
    public int[] RewardValues { get; protected set; }
    public RewardOperationType RewardOperationType { get; protected set; }


    public override void Init(JSONObject data)
    {
        base.Init(data);

        setDatas(data);
    }

    public override void Update(JSONObject data)
    {
        base.Update(data);

        setDatas(data);
    }

    void setDatas(JSONObject data)
    {
        if (data.Get("RewardTypes") != null && data.GetString("RewardTypes").Length > 0)
        {
            string[] rtype_array = null;
            // Each piece is handed to Util.Parse as a RewardType name, in column order.
            rtype_array = data.GetString("RewardTypes").Split(new char[] { '/' });
            if (rtype_array.Length > 0)
            {
                RewardTypes = new RewardType[rtype_array.Length];
                for (int i = 0; i < rtype_array.Length; i++)
                {
                    RewardTypes[i] = Util.Parse<RewardType>(rtype_array[i]);
                }
            }
        }

        // An empty piece, as from "3//4", makes int.Parse throw.
        if (data.Get("RewardIds") != null && data.GetString("RewardIds").Length > 0)
        {
            string[] rid_array = data.GetString("RewardIds").Split(new char[] { '/' });

            if (rid_array.Length > 0)
            {
                RewardIds = new int[rid_array.Length];
                for (int i = 0; i < rid_array.Length; i++)
                {
                    RewardIds[i] = int.Parse(rid_array[i]);
                }
            }
        }

        // Rates are written with a dot whatever the device's locale: "0.5/0.25" gives {0.5, 0.25}.
        if (data.Get("RewardRates") != null && data.GetString("RewardRates").Length > 0)
        {
            string[] rrate_array = data.GetString("RewardRates").Split(new char[] { '/' });

            if (rrate_array.Length > 0)
            {
                RewardRates = new float[rrate_array.Length];
                for (int i = 0; i < rrate_array.Length; i++)
                {
                    RewardRates[i] = float.Parse(rrate_array[i], CultureInfo.InvariantCulture);
                }
            }
        }

        if (data.Get("RewardValues") != null && data.GetString("RewardValues").Length > 0)
        {
            string[] rvalue_array = data.GetString("RewardValues").Split(new char[] { '/' });

            if (rvalue_array.Length > 0)
            {
                RewardValues = new int[rvalue_array.Length];
                for (int i = 0; i < rvalue_array.Length; i++)
                {
                    RewardValues[i] = int.Parse(rvalue_array[i]);
                }
            }
        }

        // Unlike the lists, this column is parsed on every call whether present or not, so each
        // Update overwrites it.
        RewardOperationType = Util.Parse<RewardOperationType>(data.GetString("RewardOperationType"));

    }

}
