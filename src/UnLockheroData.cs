/*
 * Keeps an unlocked hero's level, player ID, new-player flag and a stored data string under
 * gameDataStr-prefixed keys. Every getter reads storage, and every setter writes the field and
 * then storage, passing the false flag for the int and byte values. The string goes through
 * SaveData and GetStringData and is uploaded as TString; the other three upload as int or byte.
 * deleteKey has an empty body, so none of these keys are removed.
 */
using System.Collections.Generic;

/// <summary>
/// 解锁英雄数据
/// </summary>
public class UnLockheroData : BaseData
{
    #region 私有变量
    //使用偷懒模式记录数据的方法，在需要数据时从本地文件中读取
    private int nHeroLevel = 0;
    private int nPlayerID = 0;
    private string heroGameDataString;
    private byte byNewPlayer = 0;
    #endregion

    public UnLockheroData(string str)
        : base(str)
    {

    }

    public override void deleteKey()
    {
        
    }

    #region 访问和修改函数
    public int HeroLevel
    {
        get
        {
            // Level is re-read from storage on each get, so the field only holds the most recent
            // read or write.
            nHeroLevel = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_UNLOCKHERO_LEVEL, false);
            return nHeroLevel;
        }
        set
        {
            nHeroLevel = value;
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_UNLOCKHERO_LEVEL, value, false, false);
        }
    }

    public int PlayerID
    {
        get
        {
            nPlayerID = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_UNLOCKHERO_PLAYERID, false);
            return nPlayerID;
        }
        set
        {
            nPlayerID = value;
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_UNLOCKHERO_PLAYERID, value, false, false);
        }
    }

    /// <summary>
    /// A raw byte rather than a bool, so whatever value is stored is returned unchanged.
    /// </summary>
    public byte IsNewPlayer
    {
        get
        {
            byNewPlayer = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_UNLOCKHERO_ISNEWPLAYER, false);
            return byNewPlayer;
        }
        set
        {
            byNewPlayer = value;
            GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_UNLOCKHERO_ISNEWPLAYER, value, false, false);
        }
    }

    public string HeroGameDataString
    {
        get
        {
            // Read with GetStringData to match the SaveData call in the setter; each get replaces
            // the cached field.
            heroGameDataString = GameDataManager.GetStringData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_UNLOCKHERO_GAMEDATA_STRING);
            return heroGameDataString;
        }
        set
        {
            GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_UNLOCKHERO_GAMEDATA_STRING, value, false);
            heroGameDataString = value;
        }
    }
    #endregion
    /// <summary>
    /// Four entries, each typed to match how its value is saved: TInt for level and player ID,
    /// TByte for the flag, and TString for the stored string.
    /// </summary>
    public override void UpLoad(ref List<UploadData> dict)
    {
        this.AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_UNLOCKHERO_LEVEL, eUploadType.TInt);
        this.AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_UNLOCKHERO_PLAYERID, eUploadType.TInt);
        this.AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_UNLOCKHERO_ISNEWPLAYER, eUploadType.TByte);
        this.AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_UNLOCKHERO_GAMEDATA_STRING, eUploadType.TString);
    }
}
