/*
 * Holds one enchant row parsed from JSON: a price multiplier, an increment range, material and
 * item multipliers, a success rate and a list of fail rates. GetEnchantPrice and the count helpers
 * in WeaponEnchantTable scale a base amount by these multipliers and round down.
 */
using UnityEngine;
using System.Globalization;

public class WeaponEnchantData : RHEntity
{
    public WeaponEnchantData (JSONObject data = null) : base(null)
    {
        Init(data);
    }

    public float Price { get; protected set; }
    public float MinIncrement { get; protected set; }
    public float MaxIncrement { get; protected set; }
    public float Material1 { get; protected set; }
    public float Material2 { get; protected set; }
    public float Material3 { get; protected set; }
    public float Item1 { get; protected set; }
    public int EnchantTicketPrice { get; protected set; }
    public float EnchantRate { get; protected set; }
    public float[] EnchantFailRate { get; protected set; }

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
        MinIncrement = data.GetFloat("MinIncrement");
        MaxIncrement = data.GetFloat("MaxIncrement");
        Price = data.GetFloat("Price");
        Material1 = data.GetFloat("Material1");
        Material2 = data.GetFloat("Material2");
        Material3 = data.GetFloat("Material3");
        Item1 = data.GetFloat("Item1");
        EnchantRate = data.GetFloat("EnchantRate");
        // Unlike the other list parsers, this split is not guarded by a length check. An empty
        // string gives one empty piece, which float.Parse rejects with a FormatException.
        string[] list = data.GetString("EnchantFailRate").Split('/');
        EnchantFailRate = new float[list.Length];
        for (int i = 0; i < list.Length; i++) { EnchantFailRate[i] = float.Parse(list[i], CultureInfo.InvariantCulture); }
        EnchantTicketPrice = data.GetInt("EnchantTicketPrice");
    }

    /// <summary>
    /// Floors the scaled price: a multiplier of 1.5 on 101 gives 151.5, which becomes 151.
    /// </summary>
    public int GetEnchantPrice(int price)
    {
        return Mathf.FloorToInt(Price * price);
    }
}
