/*
 * Parses one crafting recipe row: slash-separated lists of material ids and counts and of item ids
 * and counts, plus gold and cash prices, a recipe type and a production id. Init and Update both
 * run the base entity first and then setDatas. setDatas assigns only the columns present, so on
 * Update a missing column leaves the earlier value in place.
 */
using UnityEngine;

public class RecipeData : RHEntity
{
    /// <summary>
    /// Each stays null when its column is absent or empty. Each is parsed on its own, so nothing
    /// here ties the length of an id array to its value array.
    /// </summary>
    public int[] MaterialIDs;
    public int[] MaterialValues;
    public int[] ItemIDs;
    public int[] ItemValues;

    public RecipeData(JSONObject data = null) : base(null)
    {
        Init(data);
    }

    public int PriceGold { get; protected set; }
    public int PriceCash { get; protected set; }
    public RecipeType Type { get; protected set; }
    public int ProductionID { get; protected set; }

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
        // A value such as "101/205" becomes {101, 205}. Every piece must be an integer, so an
        // empty piece from a doubled or trailing slash makes int.Parse throw.
        if (data.Get("MaterialIDs") != null && data.GetString("MaterialIDs").Length > 0)
        {
            string[] materialIdString = data.GetString("MaterialIDs").Split(new char[] { '/' }); ;
            if (materialIdString.Length > 0)
            {
                MaterialIDs = new int[materialIdString.Length];
                for (int i = 0; i < materialIdString.Length; i++)
                {
                    MaterialIDs[i] = int.Parse(materialIdString[i]);
                }
            }
        }

        // The key is read exactly as "MatertialValues", so a column named any other way is not
        // picked up.
        if (data.Get("MatertialValues") != null && data.GetString("MatertialValues").Length > 0)
        {
            string[] materialValueString = data.GetString("MatertialValues").Split(new char[] { '/' });
            if (materialValueString.Length > 0)
            {
                MaterialValues = new int[materialValueString.Length];
                for (int i = 0; i < materialValueString.Length; i++)
                {
                    MaterialValues[i] = int.Parse(materialValueString[i]);
                }
            }
        }

        // Scalar columns are assigned only when present, so a new record keeps 0, or the enum's
        // zero value, for a missing one.
        if (data.Get("PriceGold") != null)
        {
            PriceGold = data.GetInt("PriceGold");
        }

        if (data.Get("PriceCash") != null)
        {
            PriceCash = data.GetInt("PriceCash");
        }

        if (data.Get("RecipeType") != null)
        {
            Type = Util.Parse<RecipeType>(data.GetString("RecipeType"));
        }

        if (data.Get("ProductionID") != null)
        {
            ProductionID = data.GetInt("ProductionID");
        }

        // Item lists follow the same rule as the material lists: skipped when absent or empty,
        // otherwise every slash piece is parsed as an integer.
        if (data.Get("ItemIDs") != null && data.GetString("ItemIDs").Length > 0)
        {
            string[] itemidString = data.GetString("ItemIDs").Split(new char[] { '/' }); ;
            if (itemidString.Length > 0)
            {
                ItemIDs = new int[itemidString.Length];
                for (int i = 0; i < itemidString.Length; i++)
                {
                    ItemIDs[i] = int.Parse(itemidString[i]);
                }
            }
        }

        if (data.Get("ItemValues") != null && data.GetString("ItemValues").Length > 0)
        {
            string[] valueString = data.GetString("ItemValues").Split(new char[] { '/' });
            if (valueString.Length > 0)
            {
                ItemValues = new int[valueString.Length];
                for (int i = 0; i < valueString.Length; i++)
                {
                    ItemValues[i] = int.Parse(valueString[i]);
                }
            }
        }
    }
}
