/*
 * One extra attribute of the hero (an eTechAttr key and its summed value), saved under its own
 * record string; AvatarData keeps them by key.
 */
using System.Collections.Generic;

/// <summary>
/// The key is cached once it has been read as non-zero, while the value is re-read from the save on
/// every get. Both are stored under the record string plus fixed suffixes.
/// </summary>
public class AttrData : BaseData
{
    private byte byKey = 0;
    private int nValue = 0;

    public AttrData(string str) : base(str) { }

    public override void deleteKey()
    {
        // An empty record string has no keys to delete, and the cached fields are left as they
        // are.
        if (string.IsNullOrEmpty(gameDataStr))
        {
            return;
        }
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_ATTRDATA_KEY);
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_ATTRDATA_VALUE);
    }

    public byte Key
    {
        get
        {
            // 0 is treated as unread, so a stored key of 0 is looked up again on every get.
            if (byKey == 0)
            {
                byKey = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ATTRDATA_KEY, false);
            }
            return byKey;
        }
        set
        {
            GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ATTRDATA_KEY, value, false, false);
            byKey = value;
        }
    }

    public int Value
    {
        get
        {
            // The value always comes from the save; nValue only keeps the last value seen.
            nValue = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ATTRDATA_VALUE, true);
            return nValue;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ATTRDATA_VALUE, value, true, true);
            nValue = value;
        }
    }

    /// <summary>
    /// Queues both keys that deleteKey removes: the key as a byte and the value as an int.
    /// </summary>
    public override void UpLoad(ref List<UploadData> dict)
    {
        this.AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_MYDATA_ATTRDATA_KEY, eUploadType.TByte);
        this.AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_MYDATA_ATTRDATA_VALUE, eUploadType.TInt);
    }
}
