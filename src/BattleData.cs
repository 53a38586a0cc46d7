/*
 * Wraps one battle record's four stored fields, each kept under a key made of gameDataStr plus a
 * field-specific suffix. Getters read through GameDataManager and setters write the store first,
 * then the local field. UpLoad lists the same four keys with their types.
 */
using System.Collections.Generic;

public class BattleData : BaseData
{
    //挑战ID
    private int nChallengeID;
    //波数
    private int nWave;

    //上锁
    private byte  byLock;
    //首次通关
    private byte  byFirst;



    public BattleData(string str):base(str)
    {

    }

    public override void deleteKey()
    {
        
    }

    public int ChallengeID
    {
        get
        {
            // Zero doubles as "not loaded yet", so a stored ID of 0 is re-read on every get, while
            // a non-zero ID is read once and then served from the field.
            if (nChallengeID == 0)
            {
                nChallengeID = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_BATTLEDATA_ID,false);
            }

            return nChallengeID;
        }
        set
        {

            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_BATTLEDATA_ID, value,false);
            nChallengeID = value;
        }
    }

    public int Wave
    {
        get
        {
            // The store is read on every get, so the field only holds a copy of the last read.
            nWave = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_BATTLEDATA_WAVE);

			// Values above 50 come back as 0, so a stored 51 is returned as 0 while the store
			// still holds 51.
			if(nWave > 50)
			{
				nWave = 0;
			}

            return nWave;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_BATTLEDATA_WAVE, value);
            nWave = value;
        }
    }

    public byte  Lock
    {
        get
        {
            // Like First, this is re-read on every get rather than cached.
            byLock = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_BATTLEDATA_LOCK);
            return byLock;
        }
        set
        {
            GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_BATTLEDATA_LOCK, value);
            byLock = value;
        }
    }

    public byte First
    {
        get
        {
            byFirst = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_BATTLEDATA_FIRST);
            return byFirst;
        }
        set
        {
            GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_BATTLEDATA_FIRST, value);
            byFirst = value;
        }
    }

    /// <summary>
    /// Appends four entries in the fixed order ID, wave, lock, first. Each key string must match
    /// the one the matching property uses, or the entry names a different stored value.
    /// </summary>
    public override void UpLoad(ref List<UploadData> dict)
    {
        AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_BATTLEDATA_ID, eUploadType.TInt);
        AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_BATTLEDATA_WAVE, eUploadType.TInt);
        AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_BATTLEDATA_LOCK, eUploadType.TByte);
        AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_BATTLEDATA_FIRST, eUploadType.TByte);
    }
}
