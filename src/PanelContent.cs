/*
 * Reads one panel row after base.Init: a panel name, a UI type, an anchor code, a depth and five
 * flags. PanelHolder serves lookup.
 */
using UnityEngine;

/// <summary>
/// 面板类型表
/// </summary>
[System.Serializable]
public class PanelContent : BaseContent
{
    public string PanelName;
    public byte UIType;
    public byte AnchorDot;
    public bool IsFixed;
    public bool IsConflict;
    public int Depth;
    public bool PopWindow;
    public bool AddCollider;
    public bool IsFade;

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        PanelName = element.stringList[0];
        UIType = element.byteList[0];
        AnchorDot = element.byteList[1];
        // The five flags are boolList 0 to 4 in the order IsFixed, IsConflict, PopWindow,
        // AddCollider, IsFade. Depth is read from intList[1] between them.
        IsFixed = element.boolList[0];
        IsConflict = element.boolList[1];
        Depth = element.intList[1];
        PopWindow = element.boolList[2];
        AddCollider = element.boolList[3];
        IsFade = element.boolList[4];
    }
}

public class PanelHolder : BaseHolder<PanelContent>
{
}
