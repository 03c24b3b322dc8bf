/*
 * Base entity for rows that define box-open drops: material, item and potion id lists, their rate
 * lists, and wealth rates with min and max values. Init and Update call the RHEntity base and then
 * parse these fields, and subclasses such as UnitData run their own parsing afterwards. UnitData
 * uses the material id and rate arrays for its material check and roll.
 */
using UnityEngine;
using System.Globalization;

public class DropEntity : RHEntity
{
    /// <summary>
    /// Passes no data to the base; subclasses such as UnitData supply the row later by calling
    /// Init.
    /// </summary>
    public DropEntity() : base(null)
    {
    }

    /// <summary>
    /// In GetDropMaterialID, BoxOpenMaterials index i is paired with BoxOpenMaterialRate index i.
    /// </summary>
    public int[] BoxOpenMaterials { get; protected set; }
    public int[] BoxOpenItems { get; protected set; }
    public int[] BoxOpenPotions { get; protected set; }

    public float[] BoxOpenMaterialRate { get; protected set; }
    public float[] BoxOpenWealthRates { get; protected set; }
    public float[] BoxOpenItemRates { get; protected set; }
    public float[] BoxOpenPotionRates { get; protected set; }

    public int[] BoxOpenWealthMinValues { get; protected set; }
    public int[] BoxOpenWealthMaxValues { get; protected set; }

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

    /// <summary>
    /// Because this method is private and non-virtual, DropEntity.Init and Update call this one and
    /// never UnitData's method of the same name.
    /// </summary>
    void setDatas(JSONObject data)
    {
        // A non-empty string replaces the array, so "0.1/0.25" becomes {0.1, 0.25}. An empty
        // string keeps the previous array, or null if none was set.
        if (0 < data.GetString("BoxOpenMaterials").Length)
        {
            var list = data.GetString("BoxOpenMaterials").Split('/');
            BoxOpenMaterials = new int[list.Length];
            for (int i = 0; i < list.Length; i++) { BoxOpenMaterials[i] = int.Parse(list[i]); }
        }

        if (0 < data.GetString("BoxOpenItems").Length)
        {
            var list = data.GetString("BoxOpenItems").Split('/');
            BoxOpenItems = new int[list.Length];
            for (int i = 0; i < list.Length; i++) { BoxOpenItems[i] = int.Parse(list[i]); }
        }

        if (0 < data.GetString("BoxOpenPotions").Length)
        {
            var list = data.GetString("BoxOpenPotions").Split('/');
            BoxOpenPotions = new int[list.Length];
            for (int i = 0; i < list.Length; i++) { BoxOpenPotions[i] = int.Parse(list[i]); }
        }

        if (0 < data.GetString("BoxOpenMaterialRate").Length)
        {
            var list = data.GetString("BoxOpenMaterialRate").Split('/');
            BoxOpenMaterialRate = new float[list.Length];
            for (int i = 0; i < list.Length; i++) { BoxOpenMaterialRate[i] = float.Parse(list[i], CultureInfo.InvariantCulture); }
        }

        if (0 < data.GetString("BoxOpenWealthRates").Length)
        {
            var list = data.GetString("BoxOpenWealthRates").Split('/');
            BoxOpenWealthRates = new float[list.Length];
            for (int i = 0; i < list.Length; i++) { BoxOpenWealthRates[i] = float.Parse(list[i], CultureInfo.InvariantCulture); }
        }

        if (0 < data.GetString("BoxOpenItemRates").Length)
        {
            var list = data.GetString("BoxOpenItemRates").Split('/');
            BoxOpenItemRates = new float[list.Length];
            for (int i = 0; i < list.Length; i++) { BoxOpenItemRates[i] = float.Parse(list[i], CultureInfo.InvariantCulture); }
        }

        if (0 < data.GetString("BoxOpenPotionRates").Length)
        {
            var list = data.GetString("BoxOpenPotionRates").Split('/');
            BoxOpenPotionRates = new float[list.Length];
            for (int i = 0; i < list.Length; i++) { BoxOpenPotionRates[i] = float.Parse(list[i], CultureInfo.InvariantCulture); }
        }

        if (0 < data.GetString("BoxOpenWealthMinValues").Length)
        {
            var list = data.GetString("BoxOpenWealthMinValues").Split('/');
            BoxOpenWealthMinValues = new int[list.Length];
            for (int i = 0; i < list.Length; i++) { BoxOpenWealthMinValues[i] = int.Parse(list[i]); }
        }

        if (0 < data.GetString("BoxOpenWealthMaxValues").Length)
        {
            var list = data.GetString("BoxOpenWealthMaxValues").Split('/');
            BoxOpenWealthMaxValues = new int[list.Length];
            for (int i = 0; i < list.Length; i++) { BoxOpenWealthMaxValues[i] = int.Parse(list[i]); }
        }
    }
}
