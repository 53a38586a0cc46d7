/*
 * Keeps TanxianID, Times and Multi as three ints in the game data store, each under gameDataStr
 * plus a suffix. Every get reads storage and overwrites its field, so no field acts as a cache.
 * Every set writes storage before the field. deleteKey removes those same three keys and UpLoad
 * lists them, all as ints.
 */
using System.Collections.Generic;

/// <summary>
/// 探险记录
/// </summary>
public class TanxianData : BaseData
{
    //使用偷懒模式记录数据的方法，在需要数据时从本地文件中读取
    #region 私有变量
	private int m_nID = 0;
	private int m_nTimes = 0;
	private int m_nMulti = 0;
    #endregion

    public TanxianData(string str) : base(str) { }

    /// <summary>
    /// An empty prefix returns early, so no key made of the suffix alone is deleted.
    /// </summary>
    public override void deleteKey()
    {
        if (string.IsNullOrEmpty(gameDataStr))
        {
            return;
        }
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_TANXIAN_ID);
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_TANXIAN_TIMES);
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_TANXIAN_MULTI);
    }

    #region 访问和修改函数
    public int TanxianID
    {
        get
        {
            // Read on every get with no 0 sentinel, so a stored 0 is returned like any other
            // value.
            m_nID = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_TANXIAN_ID, true);
			return m_nID;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_TANXIAN_ID, value, true, false);
			m_nID = value;
        }
    }

    public int Times
    {
        get
        {
			m_nTimes = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_TANXIAN_TIMES, true);
			return m_nTimes;
        }
        set
        {
			GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_TANXIAN_TIMES, value, true, false);
			m_nTimes = value;
        }
    }

	public int Multi
	{
		get
		{
			m_nMulti = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_TANXIAN_MULTI, true);
			return m_nMulti;
		}
		set
		{
			GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_TANXIAN_MULTI, value, true, false);
			m_nMulti = value;
		}
	}
    #endregion
    /// <summary>
    /// Three entries, each typed TInt to match SaveIntData.
    /// </summary>
    public override void UpLoad(ref List<UploadData> dict)
    {
        this.AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_MYDATA_TANXIAN_ID, eUploadType.TInt);
        this.AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_MYDATA_TANXIAN_TIMES, eUploadType.TInt);
		this.AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_MYDATA_TANXIAN_MULTI, eUploadType.TInt);
    }
}
