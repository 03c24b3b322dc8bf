/*
 * Parses one shop offer row: its Type, how rewards are provided, a price type and amount, a USD
 * price, two in-app purchase ids, an icon name, reward and tag text, an ExtraType, Limit and Index
 * values, and slash-separated reward lists. Init and Update both run the base entity first and
 * then setDatas. setDatas overwrites most fields each time, but keeps the earlier value of a
 * provide type or list whose column is too short.
 */
using UnityEngine;
using System.Globalization;

public class ShopData : RHEntity
{
    public ShopData(JSONObject data = null) : base(null)
    {
        Init(data);
    }

    public enum Type
    {
        Item,
        Tower,
        Diamond,
        Package,
        Gold,
        None
    }
    public enum RewardProvideType
    {
        Random,
        Normal,
        None
    }
    public enum ExtraType
    {
        Noads,
        AttackSpeed,
        None
    }

    public Type type { get; protected set; }
    public RewardProvideType rewardProvideType { get; protected set; }
    public PriceType priceType { get; protected set; }
    public int Price { get; protected set; }
    public string inappID { get; protected set; }
    public string oneInappID { get; protected set; }
    public string IconFileName { get; protected set; }
    public float priceUsd { get; protected set; }
    public string RewardText { get; protected set; }
    public string TagText { get; protected set; }
    public ExtraType extraType { get; protected set; }
    public int Limit { get; protected set; }
    public int Index { get; protected set; }

    /// <summary>
    /// Reward lists line up only by position within their columns. Each stays null when its column
    /// is too short to be read.
    /// </summary>
    public RewardType[] rewardTypes { get; protected set; }
    public int[] RewardIds;
    public int[] RewardValues;
    public float[] RewardRates;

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
        type = Util.Parse<Type>(data.GetString("Type"));
        // A value needs at least two characters to be parsed, so a one-character entry keeps the
        // previous or default provide type.
        if (data.Get("RewardProvideType") != null && data.GetString("RewardProvideType").Length > 1)
        { rewardProvideType = Util.Parse<RewardProvideType>(data.GetString("RewardProvideType")); }
        // These three lists are read without a presence check, only when their text is non-empty;
        // a value with one slash gives a two-entry array.
        if (data.GetString("RewardTypes").Length > 0)
        {
            string[] splittedrt = data.GetString("RewardTypes").Split(new char[] { '/' });
            rewardTypes = new RewardType[splittedrt.Length];
            for (int i = 0; i < splittedrt.Length; i++)
            {
                rewardTypes[i] = Util.Parse<RewardType>(splittedrt[i]);
            }
        }

        // The column is read as "RewardIDs" while the property is RewardIds.
        if (data.GetString("RewardIDs").Length > 0)
        {
            string[] splitteds = data.GetString("RewardIDs").Split(new char[] { '/' });
            RewardIds = new int[splitteds.Length];
            for (int i = 0; i < splitteds.Length; i++)
            {
                RewardIds[i] = int.Parse(splitteds[i]);
            }
        }

        if (data.GetString("RewardValues").Length > 0)
        {
            string[] splittedv = data.GetString("RewardValues").Split(new char[] { '/' });
            RewardValues = new int[splittedv.Length];
            for (int i = 0; i < splittedv.Length; i++)
            {
                RewardValues[i] = int.Parse(splittedv[i]);
            }
        }

        // Price, purchase ids, USD price and icon name are overwritten on every call whether or
        // not the column holds a value.
        priceType = Util.Parse<PriceType>(data.GetString("PriceType"));
        Price = data.GetInt("Price");
        inappID = data.GetString("InappID");
        oneInappID = data.GetString("oneInappID");
        priceUsd = data.GetFloat("Price_usd");
        IconFileName = data.GetString("IconFileName");

        // Rates also need more than one character, so a lone digit such as "1" is ignored and
        // RewardRates keeps its earlier value.
        if (data.Get("RewardRates") != null && data.GetString("RewardRates").Length > 1)
        {
            string[] splittedRates = data.GetString("RewardRates").Split(new char[] { '/' });
            RewardRates = new float[splittedRates.Length];
            for (int i = 0; i < splittedRates.Length; i++)
            {
                RewardRates[i] = float.Parse(splittedRates[i], CultureInfo.InvariantCulture);
            }
        }

        RewardText = data.GetString("RewardText");
        TagText = data.GetString("TagText");
        extraType = Util.Parse<ExtraType>(data.GetString("ExtraType"));
        Limit = data.GetInt("Limit");
        Index = data.GetInt("Index");
    }
}
