/*
 * Holds one collected item's ID and quality, each stored under gameDataStr plus its own suffix and
 * accessed through GameDataManager. The ID is cached after its first non-zero read, while quality
 * is read again on every get. UpLoad lists both keys as ints.
 */
using System.Collections.Generic;

public class CollectData : BaseData
{
    private int nCollectID;
    private int nQuality;

    public CollectData(string str):base(str)
    {
    }
    

    public int CollectID
    {
        get
        {
            // A stored ID of 0 looks like "not loaded", so it triggers a store read on each get.
            if (nCollectID == 0)
            {
                nCollectID = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_COLLECT_ID,false);
            }

            return nCollectID;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_COLLECT_ID, value,false);
            nCollectID = value;
        }
    }

    public int Quality
    {
        get
        {
            nQuality = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_COLLECT_QUALITY);
            return nQuality;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_COLLECT_QUALITY, value);
            nQuality = value;
        }
    }

    public override void deleteKey()
    {
    }

    public override void UpLoad(ref List<UploadData> dict)
    {
        AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_COLLECT_ID, eUploadType.TInt);
        AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_COLLECT_QUALITY, eUploadType.TInt);
    }
}
