/*
 * Parses one skill row into a skill type, an Lorneren Operator, a mode, model, skin, particle and
 * sound names, and an X/Y position. Init and Update both run the base entity first and then
 * setDatas, which overwrites every field from the row each time.
 */
using UnityEngine;

public class SkillData : RHEntity
{
    public SkillData(JSONObject data = null) : base(null)
    {
        Init(data);
    }

    public SkillType skillType { get; protected set; }
    public Lorneren.Operator Operator { get; protected set; }
    public SkillMode skillMode { get; protected set; }
    public string Model { get; protected set; }
    public string Skin { get; protected set; }
    public string Particle { get; protected set; }
    public string Sound { get; protected set; }
    public float PositionX { get; protected set; }
    public float PositionY { get; protected set; }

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
        // Every column is read without a presence check, unlike the recipe and reward parsers.
        skillType = Util.Parse<SkillType>(data.GetString("SkillType"));
        Operator = Util.Parse<Lorneren.Operator>(data.GetString("Operator"));
        skillMode = Util.Parse<SkillMode>(data.GetString("SkillMode"));
        Model = data.GetString("Model");
        Skin = data.GetString("Skin");
        Particle = data.GetString("Particle");
        Sound = data.GetString("Sound");
        PositionX = data.GetFloat("PositionX");
        PositionY = data.GetFloat("PositionY");
    }
}
