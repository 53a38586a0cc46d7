/*
 * Persists one item's fields as separate key-value entries under the prefix gameDataStr; each
 * property reads storage on get and writes it on set, and the backing fields hold the last value
 * seen. Attributes are child ItemAttr objects whose own prefixes are joined with '$' into one
 * stored string, which is loaded lazily into ItemAttrList and rewritten by SaveItemAttr. SaveAs
 * moves the whole item and its attributes to a new prefix by writing the cached fields there,
 * UpLoad lists the same keys for upload, and deleteKey removes them. A group of ten fields is
 * saved and uploaded only when ItemID divided by 10000000 is 3.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 道具数据
/// </summary>
public class ItemData : BaseData
{
    /// <summary>
    /// Once nItemID is nonzero it is cached: the ItemID getter reads storage only while it is 0,
    /// unlike most properties here.
    /// </summary>
    private int nItemID;
    private int nNum;
    private byte byQuality;
    private int nExtraSkill;
    private int nExtraSkill2;
    private int nExtraSkill3;
    private int pos;
    private string sChongzhuStr;
    private int equipLevel;
    private int nChongzhuNum;
    private byte byHasHole;
    private int nJewelID;
    private byte byFumo;
    private byte isLocked;
    private byte isSpecial;
    private int exp;

    /// <summary>
    /// An empty prefix gives an in-memory item; the stored attribute list is read at once, so
    /// attributes saved under str are in ItemAttrList before any other call.
    /// </summary>
    public ItemData(string str = "")
        : base(str)
    {
        AddItemAttr(gameDataStr);
    }

    /// <summary>
    /// CD and IsNew have no storage key, so they are not restored from storage, moved by SaveAs or
    /// sent by UpLoad.
    /// </summary>
    public float CD { get; set; }
    public bool IsNew { get; set; }

    public int ItemID
    {
        get
        {
            // Only the first nonzero read sticks; after that, later gets skip storage, so a value
            // written to the same key through another ItemData instance is not seen here.
            if (nItemID == 0 && !string.IsNullOrEmpty(gameDataStr))
            {
                nItemID = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_ITEMID, true);
            }
            return nItemID;
        }
        set
        {
            if (!string.IsNullOrEmpty(gameDataStr))
            {
                GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_ITEMID, value, true, false);
            }
            nItemID = value;
        }
    }

    public int Num
    {
        get
        {
            if (!string.IsNullOrEmpty(gameDataStr))
            {
                nNum = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_NUM, true);
            }
            return nNum;
        }
        set
        {
            if (!string.IsNullOrEmpty(gameDataStr))
            {
                GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_NUM, value, true, false);
            }
            nNum = value;
        }
    }
    public byte Quality
    {
        get
        {
            // This uses the same caching as ItemID: storage is read only while byQuality is 0, so
            // a stored quality of 0 is looked up again on every get.
            if (byQuality == 0 && !string.IsNullOrEmpty(gameDataStr))
            {
                byQuality = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_QUALITY, false);
            }
            return byQuality;
        }
        set
        {
            if (!string.IsNullOrEmpty(gameDataStr))
            {
                GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_QUALITY, value, false, false);
            }
            byQuality = value;
        }
    }

    #region ItemAttr

    /// <summary>
    /// This holds the ItemAttr children in stored order; the persisted form is only their prefixes,
    /// each followed by '$', under this item's ITEMATTR key.
    /// </summary>
    private List<ItemAttr> ItemAttrList = new List<ItemAttr>();

    /// <summary>
    /// Appends one ItemAttr per nonempty '$' piece without clearing the list. For "A$B$", the split
    /// gives "A", "B" and a trailing empty piece, which is skipped. Callers here run it only while
    /// the list is empty, so entries are not doubled.
    /// </summary>
    private void AddItemAttr(string itemDataStr)
    {
        string attr = GameDataManager.GetStringData(itemDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_ITEMATTR);

        string[] attrs = attr.Split('$');
        foreach (string s in attrs)
        {
            if (string.IsNullOrEmpty(s))
            {
                continue;
            }
            ItemAttr ia = new ItemAttr(s);
            // save is false because the entries come from storage; saving inside the loop would
            // write a partial list on each step.
            AddItemAttr(ia, false);
        }
    }

    public int ItemAttrCount
    {
        get
        {
            // An empty list triggers a reload, so an item with no attributes rereads its list
            // string from storage on every call.
            if (ItemAttrList.Count == 0)
            {
                AddItemAttr(gameDataStr);
            }
            return ItemAttrList.Count;
        }
    }

    /// <summary>
    /// After the lazy load, any index outside 0..Count-1 returns null; for example, index 2 with
    /// two attributes.
    /// </summary>
    public ItemAttr GetItemAttr(int index)
    {
        if (ItemAttrList.Count == 0)
        {
            AddItemAttr(gameDataStr);
        }
        if (index < 0 || index >= ItemAttrList.Count)
        {
            return null;
        }
        return ItemAttrList[index];
    }

    /// <summary>
    /// This matches the child's own prefix, not its attribute key, and it searches only the list as
    /// already loaded. With an empty list it returns null without reading storage.
    /// </summary>
    public ItemAttr GetItemAttr(string saveStr)
    {
        foreach (ItemAttr attr in ItemAttrList)
        {
            if (attr.gameDataStr.Equals(saveStr))
            {
                return attr;
            }
        }
        return null;
    }

    /// <summary>
    /// Only the list of prefixes is written here; the attribute's key and value go under its own
    /// prefix through its setters. With save true, the whole '$' string is rewritten, so pass false
    /// when adding several and call SaveItemAttr after the last.
    /// </summary>
    public void AddItemAttr(ItemAttr attr, bool save = true)
    {
        ItemAttrList.Add(attr);
        if (save)
        {
            SaveItemAttr();
        }
    }

    public void SaveItemAttr()
    {
        // With no prefix the item is in memory only, so nothing is written.
        if (string.IsNullOrEmpty(gameDataStr))
        {
            return;
        }

        // Children with prefixes "A" and "B" give "A$B$". An empty list gives an empty string,
        // which AddItemAttr(string) reads back as no attributes.
        string str = string.Empty;
        for (int i = 0; i < ItemAttrList.Count; i++)
        {
            ItemAttr attr = ItemAttrList[i];
            str += attr.gameDataStr;
            str += "$";
        }
        GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_ITEMATTR, str, false);
    }

    /// <summary>
    /// Only the list string changes; each child's own key and value entries stay in storage until
    /// that child's deleteKey runs.
    /// </summary>
    public void ClearItemAttr()
    {
        ItemAttrList.Clear();
        SaveItemAttr();
    }

    /// <summary>
    /// The list is loaded first if empty and then sorted in memory only; the stored order changes
    /// when SaveItemAttr runs afterward.
    /// </summary>
    public void SortItemAttr(System.Comparison<ItemAttr> comparison)
    {
        if (ItemAttrList.Count == 0)
        {
            AddItemAttr(gameDataStr);
        }
        ItemAttrList.Sort(comparison);
    }
    #endregion

    /// <summary>
    /// Unlike ItemID and Quality, this property and the ones below reread storage on every get when
    /// a prefix is set, so the backing field holds the last value read or written.
    /// </summary>
    public int ExtraSkill
    {
        get
        {
            if (!string.IsNullOrEmpty(gameDataStr))
            {
                nExtraSkill = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_EXTRASKILL, false);
            }
            return nExtraSkill;
        }
        set
        {
            if (!string.IsNullOrEmpty(gameDataStr))
            {
                GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_EXTRASKILL, value, false, false);
            }
            nExtraSkill = value;
        }
    }
    public int ExtraSkill2
    {
        get
        {
            if (!string.IsNullOrEmpty(gameDataStr))
            {
                nExtraSkill2 = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_EXTRASKILL2, false);
            }
            return nExtraSkill2;
        }
        set
        {
            if (!string.IsNullOrEmpty(gameDataStr))
            {
                GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_EXTRASKILL2, value, false, false);
            }
            nExtraSkill2 = value;
        }
    }
    public int ExtraSkill3
    {
        get
        {
            if (!string.IsNullOrEmpty(gameDataStr))
            {
                nExtraSkill3 = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_EXTRASKILL3, false);
            }
            return nExtraSkill3;
        }
        set
        {
            if (!string.IsNullOrEmpty(gameDataStr))
            {
                GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_EXTRASKILL3, value, false, false);
            }
            nExtraSkill3 = value;
        }
    }

    public int Pos
    {
        get
        {
            if (!string.IsNullOrEmpty(gameDataStr))
            {
                pos = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_POS, false);
            }
            return pos;
        }
        set
        {
            if (!string.IsNullOrEmpty(gameDataStr))
            {
                GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_POS, value, false, false);
            }
            pos = value;
        }
    }

    public string ChongzhuStr
    {
        get
        {
            if (!string.IsNullOrEmpty(gameDataStr))
            {
                sChongzhuStr = GameDataManager.GetStringData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_CHONGZHU);
            }
            return sChongzhuStr;
        }
        set
        {
            if (!string.IsNullOrEmpty(gameDataStr))
            {
                GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_CHONGZHU, value, false);
            }
            sChongzhuStr = value;
        }
    }

    public int EquipLevel
    {
        get
        {
            if (!string.IsNullOrEmpty(gameDataStr))
            {
                equipLevel = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_EQUIP_LEVEL, true);
            }
            return equipLevel;
        }
        set
        {
            if (!string.IsNullOrEmpty(gameDataStr))
            {
                GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_EQUIP_LEVEL, value, true, false);
            }
            equipLevel = value;
        }
    }

    public int ChongzhuNum
    {
        get
        {
            if (!string.IsNullOrEmpty(gameDataStr))
            {
                nChongzhuNum = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_CHONGZHU_NUM, true);
            }
            return nChongzhuNum;
        }
        set
        {
            if (!string.IsNullOrEmpty(gameDataStr))
            {
                GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_CHONGZHU_NUM, value, true, false);
            }
            nChongzhuNum = value;
        }
    }

    public byte HasHole
    {
        get
        {
            if (!string.IsNullOrEmpty(gameDataStr))
            {
                byHasHole = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_HAS_HOLE, true);
            }
            return byHasHole;
        }
        set
        {
            if (!string.IsNullOrEmpty(gameDataStr))
            {
                GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_HAS_HOLE, value, true, false);
            }
            byHasHole = value;
        }
    }

    public int JewelID
    {
        get
        {
            if (!string.IsNullOrEmpty(gameDataStr))
            {
                nJewelID = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_JEWEL, true);
            }
            return nJewelID;
        }
        set
        {
            if (!string.IsNullOrEmpty(gameDataStr))
            {
                GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_JEWEL, value, true, false);
            }
            nJewelID = value;
        }
    }

    public byte FumoNum
    {
        get
        {
            if (!string.IsNullOrEmpty(gameDataStr))
            {
                // deleteKey and UpLoad use the same HAS_FUMO suffix; changing it here alone would
                // leave the stored value under a key the other two no longer touch.
                byFumo = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_HAS_FUMO, true);
            }
            return byFumo;
        }
        set
        {
            if (!string.IsNullOrEmpty(gameDataStr))
            {
                GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_HAS_FUMO, value, true, false);
            }
            byFumo = value;
        }
    }

    public byte IsLocked
    {
        get
        {
            if (!string.IsNullOrEmpty(gameDataStr))
            {
                isLocked = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_HAS_LOCKED, true);
            }
            return isLocked;
        }
        set
        {
            if (!string.IsNullOrEmpty(gameDataStr))
            {
                GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_HAS_LOCKED, value, true, false);
            }
            isLocked = value;
        }
    }
    public byte IsSpecial
    {
        get
        {
            if (!string.IsNullOrEmpty(gameDataStr))
            {
                isSpecial = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_IS_SPECIAL, true);
            }
            return isSpecial;
        }
        set
        {
            if (!string.IsNullOrEmpty(gameDataStr))
            {
                GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_IS_SPECIAL, value, true, false);
            }
            isSpecial = value;
        }
    }
    public int Exp
    {
        get
        {
            if (!string.IsNullOrEmpty(gameDataStr))
            {
                exp = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_EXP, true);
            }
            return exp;
        }
        set
        {
            if (!string.IsNullOrEmpty(gameDataStr))
            {
                GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_EXP, value, true, false);
            }
            exp = value;
        }
    }

    /// <summary>
    /// Removes every stored key of this item and of each loaded attribute, then clears the prefix
    /// so later gets and sets use only the backing fields. ItemAttrList itself is kept in memory.
    /// </summary>
    public override void deleteKey()
    {
        // Without a prefix there are no stored entries to delete.
        if (string.IsNullOrEmpty(gameDataStr))
        {
            return;
        }

        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_ITEMID);
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_NUM);
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_QUALITY);
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_EXTRASKILL);
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_EXTRASKILL2);
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_EXTRASKILL3);
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_POS);
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_CHONGZHU);
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_EQUIP_LEVEL);
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_CHONGZHU_NUM);
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_JEWEL);
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_HAS_HOLE);
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_HAS_FUMO);
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_ITEMATTR);
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_HAS_LOCKED);
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_EXP);
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_IS_SPECIAL);

        // Only children already in ItemAttrList are deleted, each under its own prefix rather than
        // this item's.
        for (int i = 0, max = ItemAttrList.Count; i < max; i++)
        {
            ItemAttrList[i].deleteKey();
        }

        // With the prefix cleared, the object is in memory again and can be stored elsewhere with
        // SaveAs.
        gameDataStr = string.Empty;
    }

    /// <summary>
    /// Each setter writes its backing field under gds, so gds must be assigned first. The value
    /// copied is whatever the field last held from a get or set, so a field untouched since
    /// construction is written as its default.
    /// </summary>
    public void SaveAs(string gds)
    {
        gameDataStr = gds;
        ItemID = nItemID;
        // Integer division picks the ten-field group: ItemID 30000001 gives 3 and those fields are
        // written, while 20000001 gives 2 and they are skipped, so their keys stay absent at the
        // new prefix. UpLoad uses the same test and group, so change both together.
        if (ItemID / 10000000 == 3)
        {
            ExtraSkill = nExtraSkill;
            ExtraSkill2 = nExtraSkill2;
            ExtraSkill3 = nExtraSkill3;
            ChongzhuStr = sChongzhuStr;
            EquipLevel = equipLevel;
            ChongzhuNum = nChongzhuNum;
            HasHole = byHasHole;
            JewelID = nJewelID;
            FumoNum = byFumo;
            Exp = exp;
        }
        Num = nNum;
        Quality = byQuality;
        Pos = pos;
        IsLocked = isLocked;
        IsSpecial = isSpecial;
        // Each attribute is moved to a prefix from AvatarDataManager.GetGameDataString, and then
        // the list string is rewritten with those new prefixes. Entries at the old prefixes are
        // not removed.
        if (ItemAttrList.Count > 0)
        {
            for (int i = 0; i < ItemAttrList.Count; i++)
            {
                ItemAttrList[i].SaveAs(AvatarDataManager.GetGameDataString(gameDataStr, eGameDataType.ItemAttr));
            }
            SaveItemAttr();
        }
    }

    /// <summary>
    /// Appends one key and value type for each stored entry, with the ten-field group gated by the
    /// same ItemID test as SaveAs.
    /// </summary>
    public override void UpLoad(ref List<UploadData> dict)
    {
        AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_ITEMID, eUploadType.TInt);
        if (ItemID / 10000000 == 3)
        {
            AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_EXTRASKILL, eUploadType.TInt);
            AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_EXTRASKILL2, eUploadType.TInt);
            AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_EXTRASKILL3, eUploadType.TInt);
            AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_CHONGZHU, eUploadType.TString);
            AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_EQUIP_LEVEL, eUploadType.TInt);
            AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_CHONGZHU_NUM, eUploadType.TInt);
            AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_HAS_HOLE, eUploadType.TByte);
            AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_JEWEL, eUploadType.TInt);
            AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_HAS_FUMO, eUploadType.TByte);
            AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_EXP, eUploadType.TInt);
        }
        AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_IS_SPECIAL, eUploadType.TByte);
        AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_NUM, eUploadType.TInt);
        AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_QUALITY, eUploadType.TByte);
        AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_POS, eUploadType.TInt);
        AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_HAS_LOCKED, eUploadType.TByte);
        // Attributes are listed only when loaded. Each child's entries are added through
        // AddUploadList, followed by the '$' list string that names them.
        if (ItemAttrList.Count > 0)
        {
            AddUploadList<ItemAttr>(ref dict, ItemAttrList);
            AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_ITEMATTR, eUploadType.TString);
        }
    }
}
