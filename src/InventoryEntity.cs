/*
 * Holds the display and shop fields of an inventory entry, read from a JSON object on Init and
 * again on Update, each time after the base class has read its own part.
 */
using UnityEngine;

public class InventoryEntity : RHEntity
{
    public Color BgColor { get; protected set; }

    public string ImageFileName { get; protected set; }

    public string IconFileName { get; protected set; }

    public int SortIndex { get; protected set; }    

    public int Price { get; protected set;}    	
  
    public bool Important { get; protected set; }

    /// <summary>
    /// The base always receives null. Fields are set only when data is given here or through a
    /// later Init.
    /// </summary>
    public InventoryEntity(JSONObject data = null) : base(null)
    {
        if(data != null)
            Init(data);
    }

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
    /// Color, icon, image and Important keep their previous values when their keys are absent,
    /// which matters on Update, while SortIndex and Price are read every time. Important is true
    /// only for the value 1.
    /// </summary>
    void setDatas(JSONObject data)
    {
        if (data.Get("Color") != null)
            BgColor = Util.hexToColor(data.GetString("Color"));

        if (data.Get("IconFileName") != null)
            IconFileName = data.GetString("IconFileName");

        if (data.Get("ImageFileName") != null)
            ImageFileName = data.GetString("ImageFileName");

        SortIndex = data.GetInt("SortIndex");
        Price = data.GetInt("Price");

        if (data.Get("Important") != null)
            Important = 1 == data.GetInt("Important");
    }

  
}
