/*
 * Stores one item attribute as an integer key and a double value, each under its own storage entry
 * named by gameDataStr plus a fixed suffix; while gameDataStr is empty, both live only in the
 * fields. ItemData names each child by its gameDataStr and drives its SaveAs, UpLoad and
 * deleteKey.
 */
using UnityEngine;
using System.Collections.Generic;

///属性详细数据（颜色、高级、紫色——攻击：10~15）
public class ItemAttr : BaseData
{
    /// <summary>
    /// This caches the stored key and is refreshed by every get while gameDataStr is set, so it
    /// holds the value that SaveAs copies.
    /// </summary>
    private int nKey;
    private double nValue;

    public ItemAttr(string str)
        : base(str)
    {

    }

    public override void deleteKey()
    {
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_ITEMATTR_KEY);
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_ITEMATTR_VALUE);
    }

    public int Key
    {
        get
        {
            if (!string.IsNullOrEmpty(gameDataStr))
            {
                nKey = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_ITEMATTR_KEY, true);
            }
            return nKey;
        }
        set
        {
            if (!string.IsNullOrEmpty(gameDataStr))
            {
                GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_ITEMATTR_KEY, value, true, true);
            }
            nKey = value;
        }
    }

    public double Value
    {
        get
        {
            if (!string.IsNullOrEmpty(gameDataStr))
            {
                nValue = GameDataManager.GetDoubleData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_ITEMATTR_VALUE, true);
            }
            return nValue;
        }
        set
        {
            if (!string.IsNullOrEmpty(gameDataStr))
            {
                GameDataManager.SaveDoubleData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_ITEMATTR_VALUE, value, true, true);
            }
            nValue = value;
        }
    }

    /// <summary>
    /// gameDataStr must change before the setters run, or they would write the cached pair under
    /// the old prefix instead of the new one.
    /// </summary>
    public void SaveAs(string gds)
    {
        gameDataStr = gds;
        Key = nKey;
        Value = nValue;
    }

    public override void UpLoad(ref List<UploadData> dict)
    {
        AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_ITEMATTR_KEY, eUploadType.TInt);
        AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_ITEMATTR_VALUE, eUploadType.TDouble);
    }
}
