/*
 * Reads one guide row after base.Init: NextID, a guide type byte, an argument string, an effect
 * element name, an effect id with a Vector3 offset, and a tip id. GuideHolder serves lookup.
 */
using UnityEngine;

/// <summary>
/// 游戏引导表
/// </summary>
[System.Serializable]
public class GuideContent : BaseContent
{
    public int NextID;
    public byte GuideType;
    public string GudeiArg;
    public string EffectElement;
    public int EffectID;
    public Vector3 Effectoffset;
    public int Tip;

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        NextID = element.intList[1];
        GuideType = element.byteList[0];
        GudeiArg = element.stringList[0];
        EffectElement = element.stringList[1];
        EffectID = element.intList[2];
        // Effectoffset is the first entry of vector3List, so the element must supply at least one
        // Vector3 for this row.
        Effectoffset = element.vector3List[0];
        Tip = element.intList[3];
    }
}

//Holder
public class GuideHolder : BaseHolder<GuideContent>
{
}
