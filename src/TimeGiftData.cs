/*
 * Stores a gift's time, ID and remaining count in the game data store under gameDataStr-prefixed
 * keys, and carries a public Timer created with each instance. Getters read storage on every call;
 * setters set the field first, then write storage. UpLoad lists the three keys, with the count as
 * a byte. deleteKey has an empty body, so no keys are removed.
 */
using System.Collections.Generic;

/// <summary>
/// 时空礼包
/// </summary>
public class TimeGiftData : BaseData
{
    //使用偷懒模式记录数据的方法，在需要数据时从本地文件中读取
    #region 私有变量
    private int nTime = 0;
    private int nTimeGiftID = 0;
    private byte byNum = 0;
    #endregion

    /// <summary>
    /// Public and created at construction, so every TimeGiftData has its own non-null Timer.
    /// </summary>
    public Timer m_pTimer = new Timer();
    public TimeGiftData(string str) : base(str) { }

    public override void deleteKey()
    {
        
    }

    #region 访问和修改函数

    public int Time
    {
        get
        {
            nTime = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TIMEGIFT_TIME, true);
            return nTime;
        }
        set
        {
            nTime = value;
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TIMEGIFT_TIME, value, true, false);
        }
    }
    /// <summary>
    /// 礼包ID
    /// </summary>
    public int TimeGiftID
    {
        get
        {
            nTimeGiftID = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TIMEGIFT_ID, true);
            return nTimeGiftID;
        }
        set
        {
            nTimeGiftID = value;
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TIMEGIFT_ID, value, true, false);
        }
    }
    /// <summary>
    /// 剩余次数
    /// </summary>
    public byte Num
    {
        get
        {
            // Num is a byte, so the remaining count stays within 0 to 255. Assigning an int needs
            // an explicit cast, and in the default unchecked context (byte)256 wraps to 0.
            byNum = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TIMEGIFT_NUM, true);
            return byNum;
        }
        set
        {
            byNum = value;
            GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TIMEGIFT_NUM, value, true, false);
        }
    }
    #endregion

    /// <summary>
    /// Three entries; TByte for Num matches its SaveByteData storage.
    /// </summary>
    public override void UpLoad(ref List<UploadData> dict)
    {
        this.AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TIMEGIFT_TIME, eUploadType.TInt);
        this.AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TIMEGIFT_ID, eUploadType.TInt);
        this.AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TIMEGIFT_NUM, eUploadType.TByte);
    }
}
