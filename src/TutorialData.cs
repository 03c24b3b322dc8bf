/*
 * Parses one tutorial step row: a Type, a Mode, main and sub text, a save id, an arrow flag and a
 * vertical text position. Init and Update both run the base entity first and then overwrite every
 * field from the row.
 */
using UnityEngine;

public class TutorialData : RHEntity
{
    public enum Mode
    {
        Regular,
        Spare,
        WaitClicked,
        None
    }

    public TutorialData(JSONObject data = null) : base(null)
    {
        Init(data);
    }

    public enum Type
    {
        Finger,
        UnitDeath,
        ButtonTutorial,
        None
    }

    public Type type { get; protected set; }

    public Mode mode { get; protected set; }

    public string text { get; protected set; }

    public string SubText { get; protected set; }

    public int SaveID { get; protected set; }

    public bool arrow { get; protected set; }

    public float TextPositionY { get; protected set; }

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

        mode = Util.Parse<Mode>(data.GetString("Mode"));
        text = data.GetString("Text");
        SubText = data.GetString("SubText");
        SaveID = data.GetInt("SaveID");
        // Only the value 1 turns the arrow on; 0, 2 or any other number gives false.
        arrow = data.GetInt("Arrow") == 1;

        // Read with GetInt and then widened to float, so the position holds whole numbers only.
        TextPositionY = data.GetInt("TextPositionY");
    }
}
