/*
 * One achievement's saved state under its own record string: the achievement id, its progress
 * and whether its award was taken. Values are read from the save on each get, like MissionData.
 */
using System.Collections.Generic;

/// <summary>
/// Each property's save key is the record string plus a fixed suffix, so two AchieveData share keys
/// only when their record strings match.
/// </summary>
public class AchieveData : BaseData
{
    /// <summary>
    /// Cache of the id, where 0 means not read yet.
    /// </summary>
    private int nAchieveID = 0;
    private int nProcess = 0;
    private byte isGetAward = 0;

    public AchieveData(string str) : base(str) { }

    /// <summary>
    /// With an empty record string there are no keys to remove. Otherwise the three keys the
    /// setters write are deleted, and the cached fields keep their values.
    /// </summary>
    public override void deleteKey()
    {
        if (string.IsNullOrEmpty(gameDataStr))
        {
            return;
        }
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_ACHIEVE_ID);
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_ACHIEVE_PROCESS);
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_ACHIEVE_GETAWARD);
    }

    public int AchieveID
    {
        get
        {
            // Zero counts as unread, so an id that is really 0 is fetched from the save again on
            // every get.
            if (nAchieveID == 0)
            {
                nAchieveID = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_ACHIEVE_ID, false);
            }
            return nAchieveID;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_ACHIEVE_ID, value, false, false);
            nAchieveID = value;
        }
    }

    public int Process
    {
        get
        {
            // Progress is re-read from the save on every get, so nProcess only mirrors the last
            // read or write.
            nProcess = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_ACHIEVE_PROCESS, true);
            return nProcess;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_ACHIEVE_PROCESS, value, true, true);
            nProcess = value;
        }
    }

    public bool IsGetAward
    {
        get
        {
            isGetAward = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_ACHIEVE_GETAWARD, true);
            // Any non-zero stored byte counts as taken.
            return isGetAward != 0;
        }
        set
        {
            // Stored as 1 or 0 and cached before the save.
            isGetAward = (byte)(value ? 1 : 0);
            GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_ACHIEVE_GETAWARD, isGetAward, true, false);
        }
    }

    /// <summary>
    /// Queues the same three keys that deleteKey removes: id and progress as ints, and the award
    /// flag as a byte.
    /// </summary>
    public override void UpLoad(ref List<UploadData> dict)
    {
        this.AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_ACHIEVE_ID, eUploadType.TInt);
        this.AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_ACHIEVE_PROCESS, eUploadType.TInt);
        this.AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_ACHIEVE_GETAWARD, eUploadType.TByte);
    }
}
