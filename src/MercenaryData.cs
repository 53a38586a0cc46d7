/*
 * Persists one mercenary's ID, level, experience, stats, rates, position and two skill records as
 * key-value entries under the prefix gameDataStr. Unlike ItemData, every property reads storage on
 * get and writes on set with no empty-prefix check, so the m_ fields are only copies of the last
 * value. Inactive skills are a '$'-joined string of IDs mirrored in m_unActiveSkill, and upgrade
 * levels are a '$'-joined string of id~level pairs that is parsed into a dictionary and rewritten
 * by UpUnactiveSkill. deleteKey and UpLoad cover the same twelve keys.
 */
using UnityEngine;
using System.Collections.Generic;

// 雇佣兵数据
public class MercenaryData : BaseData
{
    public MercenaryData(string str) : base(str) 
    { }

    /// <summary>
    /// Removes all twelve stored entries but, unlike ItemData, keeps gameDataStr, so later sets
    /// write keys back under the same prefix.
    /// </summary>
    public override void deleteKey()
    {
        if (string.IsNullOrEmpty(gameDataStr))
        {
            return;
        }

        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_ID);
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_LEVEL);
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_EXP);

        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_UNACTIVE_SKILL);
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_UNACTIVE_UP);
        
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_HP);
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_ATTACK);
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_DEFENCE);

        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_HP_RATE);
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_ATTACK_RATE);
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_DEFENCE_RATE);

        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_POS);
    }

    /// <summary>
    /// Like the other m_ fields here, this is overwritten from storage on every get and is not read
    /// anywhere else in the class.
    /// </summary>
    private int m_mercenaryID;
    public int MercenaryID
    {
        get
        {
            m_mercenaryID = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_ID, false);
            return m_mercenaryID;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_ID, value, false, false);
            m_mercenaryID = value;
        }
    }

    private int m_level;
    public int Level
    {
        get
        {
            m_level = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_LEVEL, true);
            return m_level;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_LEVEL, value, true, false);
            m_level = value;
        }
    }

    private int m_exp;
    public int Exp
    {
        get
        {
            m_exp = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_EXP, true);
            return m_exp;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_EXP, value, true, true);
            m_exp = value;
        }
    }

    #region 未激活技能
    /// <summary>
    /// 未激活技能
    /// </summary>
    private List<int> m_unActiveSkill = new List<int>();
    /// <summary>
    /// 清除未激活技能
    /// </summary>
    public void ClearUnActiveSkill()
    {
        // This clears memory only; the stored string keeps its IDs until SaveUnActiveSkill runs.
        m_unActiveSkill.Clear();
    }
    /// <summary>
    /// 添加未激活技能
    /// </summary>
    public void AddUnActiveSkill(int skillupID, bool bSave = true)
    {
        // Appends to the in-memory list as it stands, so call UnActiveSkill() first. Otherwise a
        // save writes only the IDs added since construction or the last clear, and these replace
        // the stored ones.
        m_unActiveSkill.Add(skillupID);
        // With bSave false, several IDs can be added before one SaveUnActiveSkill call rewrites
        // the string.
        if (bSave)
        {
            SaveUnActiveSkill();
        }
    }
    /// <summary>
    /// 读取未激活技能
    /// </summary>
    public List<int> UnActiveSkill()
    {
        // Rebuilds the list from storage, dropping unsaved additions, and returns the list object
        // itself, so a caller's changes to it are what the next SaveUnActiveSkill writes.
        m_unActiveSkill.Clear();
        string str = GameDataManager.GetStringData(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_UNACTIVE_SKILL);

        // "101$205$" splits into "101", "205" and a trailing empty piece, which is skipped, giving
        // [101, 205].
        string[] strs = str.Split('$');
        foreach (string s in strs)
        {
            if (string.IsNullOrEmpty(s))
            {
                continue;
            }
            m_unActiveSkill.Add(MyConvert_Convert.ToInt32(s));
        }
        return m_unActiveSkill;
    }
    /// <summary>
    /// 保存未激活技能
    /// </summary>
    public void SaveUnActiveSkill()
    {
        // Each ID is written followed by '$': [101, 205] becomes "101$205$", and an empty list
        // becomes an empty string, which reads back as no IDs.
        string str = string.Empty;

        foreach (int i in m_unActiveSkill)
        {
            str += i;
            str += "$";
        }
        GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_UNACTIVE_SKILL, str, false);
    }

    #endregion

    private int m_maxhp;
    /// <summary>
    /// 宠物HP
    /// </summary>
    public int MaxHp
    {
        get
        {
            m_maxhp = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_HP, true);
            return m_maxhp;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_HP, value, true, false);
            m_maxhp = value;
        }
    }

    private int m_attack;
    /// <summary>
    /// 宠物Attack
    /// </summary>
    public int Attack
    {
        get
        {
            m_attack = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_ATTACK, true);
            return m_attack;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_ATTACK, value, true, false);
            m_attack = value;
        }
    }

    private int m_defence;
    /// <summary>
    /// 宠物Defence
    /// </summary>
    public int Defence
    {
        get
        {
            m_defence = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_DEFENCE, true);
            return m_defence;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_DEFENCE, value, true, false);
            m_defence = value;
        }
    }

    private double m_hpRate;
    /// <summary>
    /// 宠物hpRate
    /// </summary>
    public double HpRate
    {
        get
        {
            m_hpRate = GameDataManager.GetDoubleData(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_HP_RATE, false);
            return m_hpRate;
        }
        set
        {
            GameDataManager.SaveDoubleData(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_HP_RATE, value, false, false);
            m_hpRate = value;
        }
    }

    private double m_attackRate;
    /// <summary>
    /// 宠物attackRate
    /// </summary>
    public double AttackRate
    {
        get
        {
            m_attackRate = GameDataManager.GetDoubleData(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_ATTACK_RATE, false);
            return m_attackRate;
        }
        set
        {
            GameDataManager.SaveDoubleData(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_ATTACK_RATE, value, false, false);
            m_attackRate = value;
        }
    }

    private double m_defenceRate;
    /// <summary>
    /// 宠物defenceRate
    /// </summary>
    public double DefenceRate
    {
        get
        {
            m_defenceRate = GameDataManager.GetDoubleData(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_DEFENCE_RATE, true);
            return m_defenceRate;
        }
        set
        {
            GameDataManager.SaveDoubleData(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_DEFENCE_RATE, value, true, false);
            m_defenceRate = value;
        }
    }

    private byte m_byPos;
    /// <summary>
    /// 宠物Pos
    /// </summary>
    public byte Pos
    {
        get
        {
            m_byPos = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_POS, true);
            return m_byPos;
        }
        set
        {
            GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_POS, value, true, false);
            m_byPos = value;
        }
    }

    #region 宠物普通技能升级
    
    /// <summary>
    /// This is the raw form of the upgrade table; UnActiveUpDict parses it and UpUnactiveSkill
    /// rewrites it.
    /// </summary>
    private string m_unActiveUp;
    /// <summary>
    /// 未激活技能的升级
    /// string = xxx~xx(xxx~0)$
    /// </summary>
    public string UnActiveUp
    {
        get
        {
            m_unActiveUp = GameDataManager.GetStringData(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_UNACTIVE_UP);
            return m_unActiveUp;
        }
        set
        {
            GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_UNACTIVE_UP, value, true);
            m_unActiveUp = value;
        }
    }
    
    public Dictionary<int, int> UnActiveUpDict
    {
        get
        {
            // The string is parsed fresh from storage on each get, so edits to the returned
            // dictionary are not kept unless the string is rebuilt and assigned to UnActiveUp, as
            // UpUnactiveSkill does.
            string str = UnActiveUp;

            string[] strs = str.Split('$');
            Dictionary<int, int> dict = new Dictionary<int, int>();
            for (int i = 0, max = strs.Length; i < max; i++)
            {
                // Pieces without a '~', including the empty one after the last '$', are skipped,
                // and only the first two parts of a piece are used. For example, "101~3$205~9$"
                // gives {101: 3, 205: 7}.
                string[] strs1 = strs[i].Split('~');
                if (strs1.Length >= 2)
                {
                    int mlv = MyConvert_Convert.ToInt32(strs1[1]);
                    // The cap applies on read only; a stored 9 stays in storage until the string
                    // is rewritten.
                    if (mlv >= 7)
                    {
                        mlv = 7;   // 现在技能不会超过7级
                    }
                    // Dictionary.Add throws ArgumentException if one skill ID appears twice in the
                    // stored string.
                    dict.Add(MyConvert_Convert.ToInt32(strs1[0]), mlv);
                }
            }
            return dict;
        }
    }

    /// <summary>
    /// Raises one skill's upgrade level by one, starting unseen IDs at 1, and saves the whole
    /// table.
    /// </summary>
    public void UpUnactiveSkill(int skillID)
    {
        Dictionary<int, int> dict = UnActiveUpDict;
        if (dict.ContainsKey(skillID))
        {
            // At 7 the method returns before writing, so upgrading a capped skill leaves storage
            // unchanged.
            if (dict[skillID] >= 7)
            {
                return;
            }
            else
            {
                dict[skillID]++;
            }
        }
        else
        {
            dict.Add(skillID, 1);
        }

        // The string is rebuilt in the dictionary's enumeration order, so {101: 4, 205: 1} becomes
        // "101~4$205~1$". Levels capped on read are written back as 7.
        string str = string.Empty;
        foreach (KeyValuePair<int, int> pair in dict)
        {
            str += pair.Key + "~" + pair.Value;
            str += "$";
        }

        UnActiveUp = str;
    }

    #endregion

    /// <summary>
    /// Lists the same twelve keys that deleteKey removes, each with the value type its property
    /// stores; both skill strings are sent as TString.
    /// </summary>
    public override void UpLoad(ref List<UploadData> dict)
    {
        AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_ID, eUploadType.TInt);
        AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_LEVEL, eUploadType.TInt);
        AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_EXP, eUploadType.TInt);

        AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_HP, eUploadType.TInt);
        AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_ATTACK, eUploadType.TInt);
        AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_DEFENCE, eUploadType.TInt);

        AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_HP_RATE, eUploadType.TDouble);
        AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_ATTACK_RATE, eUploadType.TDouble);
        AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_DEFENCE_RATE, eUploadType.TDouble);

        AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_POS, eUploadType.TByte);
        AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_UNACTIVE_UP, eUploadType.TString);
        AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_UNACTIVE_SKILL, eUploadType.TString);
    }
}
