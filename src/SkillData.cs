/*
 * Stores a skill's upgrade ID, level and position in the game data store under keys prefixed by
 * gameDataStr, and keeps a new-skill flag only in memory. SkillUpID and Level read storage on
 * every get, while Pos reads only while its field is 0. deleteKey and UpLoad cover the same three
 * stored keys; the new-skill flag is never deleted, stored or uploaded.
 */
using System.Collections.Generic;

/// <summary>
/// 技能数据
/// </summary>
public class SkillData : BaseData
{
    //使用偷懒模式记录数据的方法，在需要数据时从本地文件中读取
    #region 私有变量
    private int nSkillUpID = 0;
	private int nLevel = 0;
	private int pos = 0;
	private byte isNewSkill = 0;
    #endregion


    public SkillData(string str) : base(str) { }

	/// <summary>
	/// Does nothing when the prefix is null or empty, so no key made of the suffix alone is
	/// deleted.
	/// </summary>
	public override void deleteKey()
	{
		if (string.IsNullOrEmpty (gameDataStr)) {
			//数据块名称为空
			return ; 
		}
		GameDataManager.DeleteKey (gameDataStr+GameDataString.GAMEDATA_MYDATA_SKILLDATA_ID);
		GameDataManager.DeleteKey (gameDataStr+GameDataString.GAMEDATA_MYDATA_SKILLDATA_LEVEL);
		GameDataManager.DeleteKey (gameDataStr+GameDataString.GAMEDATA_MYDATA_SKILLDATA_POS);
    }

    #region 访问和修改函数
    /// <summary>
    /// 技能等级
    /// </summary>
    public int SkillUpID
    {
        get
        {
            nSkillUpID = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_SKILLDATA_ID, false);
            return nSkillUpID;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_SKILLDATA_ID, value, false, false);
            nSkillUpID = value;
        }
    }

    public int Level
    {
        get
        {
            nLevel = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_SKILLDATA_LEVEL, true);
            return nLevel;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_SKILLDATA_LEVEL, value, true, false);
            nLevel = value;
        }
    }

    public int Pos
    {
		get {
			// 0 marks "not loaded", so a stored position of 0 is re-read on each get. A nonzero
			// position is served from the field until the setter changes it.
			if(pos == 0)
			{
				pos = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_SKILLDATA_POS, false);
			}
			return pos;
		}
        set
        {
			GameDataManager.SaveIntData (gameDataStr + GameDataString.GAMEDATA_MYDATA_SKILLDATA_POS, value, false, false);
			pos = value;
        }
    }

    public bool IsNewSkill
    {
		// Lives only in this instance, so a new SkillData built for the same prefix starts at
		// false.
		get { return isNewSkill == 0 ? false : true; }
		set { isNewSkill = (byte)(value ? 1 : 0); }
    }
    #endregion
    /// <summary>
    /// Uploads all three stored values as ints, the same type they are saved with.
    /// </summary>
    public override void UpLoad(ref List<UploadData> dict)
    {
        this.AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_MYDATA_SKILLDATA_ID, eUploadType.TInt);
        this.AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_MYDATA_SKILLDATA_LEVEL, eUploadType.TInt);
        this.AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_MYDATA_SKILLDATA_POS, eUploadType.TInt);
    }
}
