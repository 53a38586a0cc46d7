/*
 * Persists a shop ID, plus a reference to an ItemData saved as that item's gameDataStr, both under
 * keys built from this object's prefix. ShopID reads storage on every get. ShopItemData returns
 * only the field set through its setter. GetItemSaveString reads back the saved prefix string.
 */
using System.Collections.Generic;

public class SpaceShopData : BaseData
{
    #region 私有变量
    int m_nShopID;
    ItemData m_shopItemData;
    #endregion 
	
	public SpaceShopData(string str) : base(str) {}

	/// <summary>
	/// Removes the held item's keys first, then the shop's ID and item-reference keys; nothing
	/// happens when the prefix is empty.
	/// </summary>
	public override void deleteKey()
	{
		if (string.IsNullOrEmpty (gameDataStr)) {
			//数据块名称为空
			return ; 
		}
        if (m_shopItemData != null)
        {
            m_shopItemData.deleteKey();
        }

        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_SPACESHOP_ID);
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_SPACESHOP_ITEMDATA);
	}
	

	#region 属性访问函数
	/// <summary>
	/// 商店ID
	/// </summary>
	public int ShopID
	{
		get {
			m_nShopID = GameDataManager.GetIntData (gameDataStr + GameDataString.GAMEDATA_MYDATA_SPACESHOP_ID, true);
			return m_nShopID;
		}
		set {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_SPACESHOP_ID, value, true, false);
            m_nShopID = value;
		}
	}
	/// <summary>
	/// 商店物品
	/// </summary>
	public ItemData ShopItemData
	{
		get {
			return m_shopItemData;
		}
		set {
			m_shopItemData = value;
			SaveItem (value);
		}
	}

	/// <summary>
	/// A null item saves an empty string, which overwrites any prefix stored earlier.
	/// </summary>
	public void SaveItem(ItemData data)
	{
		if (data != null)
		{
			GameDataManager.SaveData(gameDataStr+GameDataString.GAMEDATA_MYDATA_SPACESHOP_ITEMDATA, data.gameDataStr, false);
		}
		else
		{
			GameDataManager.SaveData(gameDataStr+GameDataString.GAMEDATA_MYDATA_SPACESHOP_ITEMDATA, string.Empty,false);
		}
	}

	public string GetItemSaveString()
	{
		return GameDataManager.GetStringData(gameDataStr+GameDataString.GAMEDATA_MYDATA_SPACESHOP_ITEMDATA);
	}
	#endregion
    /// <summary>
    /// Item entries come from the item's own UpLoad, so only an item held in memory adds them.
    /// </summary>
    public override void UpLoad(ref List<UploadData> dict)
    {
        this.AddUploadData(ref dict, gameDataStr + GameDataString.GAMEDATA_MYDATA_SPACESHOP_ID, eUploadType.TInt);
        if (m_shopItemData != null)
        {
            m_shopItemData.UpLoad(ref dict);
        }
    }
}
