/*
 * Holds a shop ID in the game data store and an ItemData kept in memory; for the item, only its
 * gameDataStr prefix is saved, as a string. ShopID reads storage on every get. ShopItemData
 * returns only the in-memory reference, so on a new instance it is null until assigned.
 * GetItemSaveString returns the saved prefix string.
 */
using System.Collections.Generic;

/// <summary>
/// 密商消费券
/// </summary>
public class SecretShopData : BaseData
{
    int m_nShopID;
    ItemData m_shopItemData;

    public SecretShopData(string str) : base(str) { }


    /// <summary>
    /// Deletes the held item's own keys before this object's ID and item-reference keys. When no
    /// item is held in memory, that step is skipped and the item's keys stay in storage.
    /// </summary>
    public override void deleteKey()
    {
        if (string.IsNullOrEmpty(gameDataStr))
        {
            //数据块名称为空
            return;
        }
        if (m_shopItemData != null)
        {
            m_shopItemData.deleteKey();
        }

        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_SRCRETSHOP_ID);
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_SRCRETSHOP_ITEMDATA);
    }


    #region 属性访问函数
    /// <summary>
    /// 商店ID
    /// </summary>
    public int ShopID
    {
        get
        {
            m_nShopID = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_SRCRETSHOP_ID, true);
            return m_nShopID;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_SRCRETSHOP_ID, value, true, false);
            m_nShopID = value;
        }
    }
    /// <summary>
    /// 商店物品
    /// </summary>
    public ItemData ShopItemData
    {
        get
        {
            return m_shopItemData;
        }
        set
        {
            m_shopItemData = value;
            SaveItem(value);
        }
    }

    /// <summary>
    /// Stores the item's gameDataStr, not its field values. Null writes an empty string, so a later
    /// GetItemSaveString returns empty rather than an older prefix.
    /// </summary>
    public void SaveItem(ItemData data)
    {
        if (data != null)
        {
            GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_MYDATA_SRCRETSHOP_ITEMDATA, data.gameDataStr, false);
        }
        else
        {
            GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_MYDATA_SRCRETSHOP_ITEMDATA, string.Empty, false);
        }
    }

    public string GetItemSaveString()
    {
        return GameDataManager.GetStringData(gameDataStr + GameDataString.GAMEDATA_MYDATA_SRCRETSHOP_ITEMDATA);
    }
    #endregion

    /// <summary>
    /// The item adds its own entries only when one is held in memory; the saved item-prefix string
    /// is not itself added.
    /// </summary>
    public override void UpLoad(ref List<UploadData> dict)
    {
        this.AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_MYDATA_SRCRETSHOP_ID, eUploadType.TInt);
        if (m_shopItemData != null)
        {
            m_shopItemData.UpLoad(ref dict);
        }
    }
}
