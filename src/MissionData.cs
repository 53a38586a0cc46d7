/*
 * Keeps one mission's record in the game data store, with each field under a key made of this
 * object's gameDataStr followed by a fixed suffix. Getters read those keys through
 * GameDataManager: MissionID and Quality read only while their cached field is still 0, and the
 * others read on every call. Setters write both the store and the field. deleteKey removes all
 * four keys, and UpLoad lists the same four with matching int or byte types.
 */
using System.Collections.Generic;

public class MissionData : BaseData
{
    #region 私有变量
    //使用偷懒模式记录数据的方法，在需要数据时从本地文件中读取
    private int nMissionID = 0;
    private int nProcess = 0;
    private byte isGetAward = 0;
    private byte byQuality = 0;
    #endregion 
	
	public MissionData(string str) : base(str) {}

	/// <summary>
	/// Returns without touching storage when the prefix is null or empty, because every key would
	/// then be the bare suffix alone. Clearing nMissionID and byQuality makes the next MissionID
	/// and Quality get read storage again instead of returning the old cached value.
	/// </summary>
	public override void deleteKey()
	{
		if (string.IsNullOrEmpty (gameDataStr)) {
			//数据块名称为空
			return ; 
		}
		GameDataManager.DeleteKey (gameDataStr + GameDataString.GAMEDATA_FORVERDATA_MISSION_ID);
		GameDataManager.DeleteKey (gameDataStr + GameDataString.GAMEDATA_FORVERDATA_MISSION_PROCESS);
		GameDataManager.DeleteKey (gameDataStr + GameDataString.GAMEDATA_FORVERDATA_MISSION_GETAWARD);
        GameDataManager.DeleteKey (gameDataStr + GameDataString.GAMEDATA_FORVERDATA_MISSION_QUALITY);
		nMissionID = 0;
		byQuality = 0;
	}
	#region 访问和修改函数

    public int MissionID
    {
        get
        {
            // 0 doubles as "not loaded", so a mission whose stored ID is 0 goes to storage on
            // every get. Any nonzero ID is returned from the field without another read.
            if (nMissionID == 0)
            {
                nMissionID = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_MISSION_ID, false);
            }
            return nMissionID;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_MISSION_ID, value, false, false);
            nMissionID = value;
        }
    }
	/// <summary>
	/// 进度
	/// </summary>
    public int Process
    {
        get
        {
            nProcess = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_MISSION_PROCESS, true);
            return nProcess;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_MISSION_PROCESS, value, true, true);
            nProcess = value;
        }
    }

	public bool IsGetAward
	{
		get {
			isGetAward = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_MISSION_GETAWARD, true);
			// Any nonzero stored byte counts as true; the setter only ever writes 1 or 0.
			return isGetAward == 0 ? false : true;
		}
		set {
			isGetAward = (byte)(value ? 1 : 0);
			GameDataManager.SaveByteData (gameDataStr + GameDataString.GAMEDATA_FORVERDATA_MISSION_GETAWARD, isGetAward, true, false);
		}
	}


    public byte Quality
	{
		get {
            if (byQuality == 0)
            {
                byQuality = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_MISSION_QUALITY, true);
			}
            return byQuality;
		}
		set {
            byQuality = value;
            GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_MISSION_QUALITY, value, true, false);
		}
	}

	#endregion

    /// <summary>
    /// Adds one entry per stored key, and each type must match how the value was saved: int for ID
    /// and progress, byte for the award flag and quality.
    /// </summary>
    public override void UpLoad(ref List<UploadData> dict)
    {
        this.AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_MISSION_ID, eUploadType.TInt);
        this.AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_MISSION_PROCESS, eUploadType.TInt);
        this.AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_MISSION_GETAWARD, eUploadType.TByte);
        this.AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_MISSION_QUALITY, eUploadType.TByte);
    }
}
