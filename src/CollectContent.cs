/*
 * Reads two collection tables. CollectContent reads a monster entry with its item, boss flag,
 * seven per-colour attribute values and two camera positions. CollectLockContent reads per-race
 * display art. Both run base.Init before reading columns by fixed index, and each has an empty
 * holder that relies on BaseHolder for lookup.
 */
using UnityEngine;

/// <summary>
/// 收集系统
/// </summary>
[System.Serializable]
public class CollectContent : BaseContent
{
    public byte Race;          //种族
    public int MonsterID;       //怪物ID
    public int ItemID;          //道具ID
    public bool IsBoss;         //是否为boss
    public int WhiteAttr;       //白色属性
    public int GreenAttr;       //绿色属性
    public int BlueAttr;        //蓝色属性
    public int PurpleAttr;      //紫色属性
    public int GoldAttr;        //金色属性
    public int OrangeAttr;      //橙色属性
    public int RedAttr;         //红色属性
    public Vector3 CameraPos;   //摄像机坐标
    public Vector3 InfoCameraPos;   //详细属性摄像机坐标
    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        Race = element.byteList[0];
        MonsterID = element.intList[1];
        ItemID = element.intList[2];
        IsBoss = element.boolList[0];
        // The seven colour attributes take consecutive intList slots 3 to 9 in white-to-red order,
        // so inserting a colour column shifts every later int index.
        WhiteAttr = element.intList[3];
        GreenAttr = element.intList[4];
        BlueAttr = element.intList[5];
        PurpleAttr = element.intList[6];
        GoldAttr = element.intList[7];
        OrangeAttr = element.intList[8];
        RedAttr = element.intList[9];
        // CameraPos and InfoCameraPos are vector3List[0] and [1]; swapping those columns swaps the
        // two positions.
        CameraPos = element.vector3List[0];
        InfoCameraPos = element.vector3List[1];
    }
}

//Holder
public class CollectHolder : BaseHolder<CollectContent>
{
}

/// <summary>
/// 收集系统
/// </summary>
[System.Serializable]
public class CollectLockContent : BaseContent
{
    public byte Race;          //种族
    public string PhypleSign;   //种族标志（小图标）
    public string Racebg;       //种族界面背景
    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        // This row reads no int column at all, so byteList[0] and stringList[0] and [1] are its
        // only reads after base.Init.
        Race = element.byteList[0];
        PhypleSign = element.stringList[0];
        Racebg = element.stringList[1];
    }
}

//Holder
public class CollectLockHolder : BaseHolder<CollectLockContent>
{

}
