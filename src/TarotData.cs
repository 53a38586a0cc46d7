/*
 * Records one tarot card's ID, type, key, base value, open flag and multiple in the game data
 * store, under keys formed from gameDataStr plus a suffix. TarotID and TarotType read storage only
 * while their field is 0 and then serve the field; the other four read storage on every get.
 * Setters write storage first, then the field. deleteKey removes all six keys, and UpLoad lists
 * them with the open flag as a byte and the rest as ints.
 */
using System.Collections.Generic;

/// <summary>
/// 塔罗牌数据
/// </summary>
public class TarotData : BaseData
{
    //使用偷懒模式记录数据的方法，在需要数据时从本地文件中读取
    #region 私有变量
    private int nTarotID = 0;
    private int nType = 0;
    private int nKey = 0;
    private int nValue = 0;
    private byte byOpen;
    private int nMultiple;
    #endregion

    public TarotData(string str) : base(str) { }

    /// <summary>
    /// Returns early on an empty prefix; otherwise the six keys are deleted in the same order
    /// UpLoad lists them.
    /// </summary>
    public override void deleteKey()
    {
        if (string.IsNullOrEmpty(gameDataStr))
        {
            //数据块名称为空
            return;
        }

        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TAROT_ID);
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TAROT_TYPE);
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TAROT_KEY);
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TAROT_VALUE);
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TAROT_OPEN);
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TAROT_MULTI);
    }

    #region 访问和修改函数
    public int TarotID
    {
        get
        {
            // 0 doubles as "not loaded", so an ID of 0 is fetched from storage on every get.
            if (nTarotID == 0)
            {
                nTarotID = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TAROT_ID, false);
            }
            return nTarotID;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TAROT_ID, value, false, false);
            nTarotID = value;
        }
    }
    /// <summary>
    /// 大牌类型
    /// 0为数值类
    /// 1为选择类
    /// </summary>
    public int TarotType
    {
        get
        {
            // Type 0 is the numeric kind, so a numeric card keeps nType at 0 and re-reads storage
            // on every get. A selection card (1) is read once and then served from nType.
            if (nType == 0)
            {
                nType = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TAROT_TYPE, false);
            }
            return nType;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TAROT_TYPE, value, false, false);
            nType = value;
        }
    }

    /// <summary>
    /// 大牌数据
    /// 如果是选择类大牌，分别代表更多选择次数、奖励次数，为特殊使用数据
    /// </summary>
    public int TarotKey
    {
        get
        {
            // Read from storage on every get, with no 0 sentinel.
            nKey = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TAROT_KEY, false);
            return nKey;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TAROT_KEY, value, false, false);
            nKey = value;
        }
    }
    /// <summary>
    /// 大牌基础值
    /// </summary>
    public int TarotValue
    {
        get
        {
            // TarotValue is read and saved with the true flag, while the other five fields pass
            // false.
            nValue = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TAROT_VALUE, true);
            return nValue;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TAROT_VALUE, value, true, false);
            nValue = value;
        }
    }
    /// <summary>
    /// 0表示锁定1表示开启
    /// </summary>
    public byte IsOpen
    {
        get
        {
            // Returned as a raw byte, not a bool: 0 means locked, 1 means open, and any other
            // stored value is passed through unchanged.
            byOpen = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TAROT_OPEN, false);
            return byOpen;
        }
        set
        {
            GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TAROT_OPEN, value, false, false);
            byOpen = value;
        }
    }
    /// <summary>
    /// 当大牌类型为非0时使用，为选择类大牌记录选择的倍数
    /// </summary>
    public int Multiple
    {
        get
        {
            nMultiple = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TAROT_MULTI, false);
            return nMultiple;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TAROT_MULTI, value, false, false);
            nMultiple = value;
        }
    }
    #endregion
    /// <summary>
    /// Six entries; the open flag is sent as TByte because it is saved with SaveByteData, and the
    /// others as TInt.
    /// </summary>
    public override void UpLoad(ref List<UploadData> list)
    {
        this.AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TAROT_ID, eUploadType.TInt);
        this.AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TAROT_TYPE, eUploadType.TInt);
        this.AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TAROT_KEY, eUploadType.TInt);
        this.AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TAROT_VALUE, eUploadType.TInt);
        this.AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TAROT_OPEN, eUploadType.TByte);
        this.AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TAROT_MULTI, eUploadType.TInt);
    }
}
