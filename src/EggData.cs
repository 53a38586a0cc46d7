/*
 * Stores a single int, the home NPC ID, under gameDataStr plus a fixed suffix. The getter reads
 * the store every time, the setter writes the store before the field, and UpLoad lists that one
 * key as an int.
 */
using System.Collections.Generic;

public class EggData : BaseData
{

    private int homeNpcID;

    public EggData(string str):base(str)
    {
    }

    public override void deleteKey()
    {
        
    }

    public int HomeNpcID
    {
        get
        {
            homeNpcID = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_EGG_HOMENPCID);
            return homeNpcID;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_EGG_HOMENPCID, value);
            homeNpcID = value;
        }
    }

    public override void UpLoad(ref List<UploadData> dict)
    {
        AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_EGG_HOMENPCID, eUploadType.TInt);
    }
}
