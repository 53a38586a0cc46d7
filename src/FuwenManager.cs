/*
 * Runs the rune-like "fuwen" features on the player's data held by AvatarDataManager: a paid
 * three-slot shop refresh, cycling through owned fuwen items of one quality, activating a fuwen by
 * spending its red, green and blue items, and clearing it back into those items for diamonds.
 * Static definitions come from HolderManager's item and fuwen holders. ItemManager holds counts
 * and AvatarData holds the active list. CheckFuwenEffect totals the active fuwen effects of one
 * type. RefreshShop uses it to raise its level cap, and GetFuwenDescribe turns one fuwen's effect
 * into display text.
 */
using System.Collections.Generic;

public class FuwenManager : SingletonObject<FuwenManager>
{
	/// <summary>
	/// Fixed diamond price of one shop refresh, read by RefreshShop before it charges.
	/// </summary>
	public int GetRefreshCost()
	{
		return 50;
	}
	

	/// <summary>
	/// Returns true only when all three slots rolled the same quality; the shop is still refreshed
	/// and charged when it returns false. A false return before the charge means too few diamonds
	/// or no avatar data.
	/// </summary>
	public bool RefreshShop()
	{
		int costDiamond = SingletonObject<FuwenManager>.GetInst().GetRefreshCost();
		if (SingletonObject<AvatarDataManager>.GetInst().ForverData.Diamond < costDiamond)
		{
			return false;
		}
		AvatarData avatarData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
		if (avatarData == null)
		{
			return false;
		}
		// The diamonds are taken and the old stock is cleared before any slot is rolled, so a
		// refresh that fills no slot still costs the full price.
		SingletonObject<AvatarDataManager>.GetInst().AddDiamond(-costDiamond, true);
		avatarData.ClearFuwenShopItem();
		// Level cap for candidates is 6 plus the summed FuwenShopLevel bonus. With one active
		// fuwen of argument 2, items of level 3 through 8 qualify.
		int startQua = 6;
		startQua += CheckFuwenEffect(eFuwenType.FuwenShopLevel);
		
		List<ItemContent> tempList = new List<ItemContent>();
		Dictionary<int, ItemContent> itemCont = HolderManager.m_ItemHolder.GetDict();
		foreach (KeyValuePair<int, ItemContent> k in itemCont)
		{
			if (k.Value.Sort == 5)
			{
				if (k.Value.Level <= startQua && k.Value.Level >= 3)
				{
					tempList.Add(k.Value);
				}
			}
		}

		// Sorts by level, highest first, so each slot takes the highest-level match that passes
		// its roll.
		tempList.Sort(delegate(ItemContent a, ItemContent b)
			{
				return -a.Level.CompareTo(b.Level);
			});

		int startIdx = -1;
		bool allSame = true;
		// Each of the three slots rolls a quality of 1 to 3, since the integer Range excludes 3,
		// and a number from 0 to 9999. The first candidate of that quality whose ExtraArg is at
		// least the number fills slot i. If no candidate passes, that slot stays empty. For
		// example, quality 2 and number 4000 pick the first quality-2 item with ExtraArg of 4000
		// or more.
		for (int i = 0; i < 3; ++i)
		{			
			int randomQua = UnityEngine.Random.Range(0, 3) + 1;
			// Compares each roll with the previous one, so allSame survives only if rolls like 3,
			// 3, 3 repeat across all slots.
			if (startIdx != -1 && randomQua != startIdx)
			{
				allSame = false;
			}
			int randomNum = UnityEngine.Random.Range(0, 10000);

			for (int j = 0; j < tempList.Count; ++j)
			{
				if (tempList[j].Quality != randomQua)
				{
					continue;
				}
				if (tempList[j].ExtraArg >= randomNum)
				{
					ItemData data = new ItemData(AvatarDataManager.GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.gameDataStr, eGameDataType.Item));
					data.ItemID = tempList[j].Key;
					data.Num = 1;
					data.Pos = i;
					data.IsNew = true;
					avatarData.AddFuwenShopItem(data, true);
					break;
				}
			}
			startIdx = randomQua;
		}

		// When all three rolls match, every item now in the shop list goes straight into the
		// inventory and is announced on the HUD, and the method returns true.
		if (allSame)
		{
            List<ItemData> awardData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.FuwenShopData;
			for (int i = 0, cnt = awardData.Count; i < cnt; ++i)
			{
				SingletonObject<ItemManager>.GetInst().AddItem(awardData[i]);
				SingletonObject<HUDAwardMediator>.GetInst().ShowAward(awardData[i].ItemID, 1, 1L);
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Finds the owned item that follows currItemID among the owned sort-5 items whose Quality
	/// equals fuwenType. IDs are compared in ascending order and the search wraps around. With
	/// owned IDs 101, 105 and 110, current 105 gives 110 and current 110 gives 101. The result is 0
	/// when nothing of that quality is owned.
	/// </summary>
	public int GetNextFuwen(byte fuwenType, int currItemID)
	{
		List<ItemData> itemData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ItemData;
		Dictionary<byte, List<ItemData>> data = new Dictionary<byte, List<ItemData>>();

		int itemID = 0;
		for (int i = 0, cnt = itemData.Count; i < cnt; ++i)
		{
            itemID = itemData[i].ItemID;
            // Any item ID whose integer division by 10,000,000 equals 3 is skipped before its
            // static data is looked up.
            if (itemID / 10000000 == 3)
            {
                continue;
            }
            ItemContent itemContent = HolderManager.m_ItemHolder.GetStaticInfo(itemID);
			if (itemContent != null && itemContent.Sort == 5)
			{
				// Groups items by Quality, so only the list for the requested quality is used
				// below.
				if (data.ContainsKey(itemContent.Quality))
				{
					data[itemContent.Quality].Add(itemData[i]);
				}
				else
				{
					List<ItemData> tempData = new List<ItemData>();
					tempData.Add(itemData[i]);
					data.Add(itemContent.Quality, tempData);
				}
			}
		}
		if (!data.ContainsKey(fuwenType))
		{
			return 0;
		}
		List<ItemData> tempData2 = data[fuwenType];
		tempData2.Sort(delegate(ItemData a, ItemData b)
			{
				return a.ItemID.CompareTo(b.ItemID);
			});
		itemID = 0;
		for (int i = 0, cnt = tempData2.Count; i < cnt; ++i)
		{
			itemID = tempData2[i].ItemID;
			if (itemID > currItemID)
			{
				return itemID;
			}
		}
		if (tempData2.Count > 0)
		{
			return tempData2[0].ItemID;
		}

		return currItemID;
	}

	/// <summary>
	/// Every one of the three required item counts is checked before any change is made, so a
	/// failure leaves the inventory and active list untouched. On success the fuwen is marked
	/// active, one of each item is consumed, and the avatar card is updated.
	/// </summary>
	public bool ActiveFuwen(int fuwenID)
	{
		FuwenContent fuwenCont = HolderManager.m_FuwenHolder.GetStaticInfo(fuwenID);
		if (fuwenCont == null)
		{
			return false;
		}
		if (SingletonObject<ItemManager>.GetInst().GetItemNum(fuwenCont.RedItemID) <= 0)
		{
			return false;
		}
		if (SingletonObject<ItemManager>.GetInst().GetItemNum(fuwenCont.GreenItemID) <= 0)
		{
			return false;
		}
		if (SingletonObject<ItemManager>.GetInst().GetItemNum(fuwenCont.BlueItemID) <= 0)
		{
			return false;
		}

		SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.AddActiveFuwen(fuwenID, true);
		SingletonObject<ItemManager>.GetInst().CostItem(fuwenCont.RedItemID, 1, true);
		SingletonObject<ItemManager>.GetInst().CostItem(fuwenCont.GreenItemID, 1, true);
		SingletonObject<ItemManager>.GetInst().CostItem(fuwenCont.BlueItemID, 1, true);
	
		SingletonObject<AvatarDataManager>.GetInst().UpdateAvatarCard();
		return true;
	}

	/// <summary>
	/// Marks every fuwen definition with EffectType 2 as active without consuming any items.
	/// </summary>
	public void ForceActiveEquipFuwen ()
	{
        Dictionary<int, FuwenContent> cont = HolderManager.m_FuwenHolder.GetDict();
		foreach (KeyValuePair<int,FuwenContent> kp in cont)
		{
			if (kp.Value.EffectType == 2)
			{
				SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.AddActiveFuwen(kp.Key, true);
			}
		}
	}

	/// <summary>
	/// Scans the definitions for one whose red, green and blue item IDs all appear in itemList and
	/// stops at the first such definition. It returns -1 if that fuwen is already active, and 0
	/// after writing its key to fuwenKey. It returns -2 when no definition matches. The caller
	/// should pass fuwenKey as 0, since any nonzero value already in it makes the method return 0
	/// even without a match.
	/// </summary>
	public int CheckActive(List<int> itemList, ref int fuwenKey)
	{
        Dictionary<int, FuwenContent> cont = HolderManager.m_FuwenHolder.GetDict();
		List<int> all = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.FuwenList;
		foreach (KeyValuePair<int,FuwenContent> kp in cont)
		{
			if (itemList.Contains(kp.Value.RedItemID) && itemList.Contains(kp.Value.GreenItemID) && itemList.Contains(kp.Value.BlueItemID))
			{
                if (all.Contains(kp.Key))
				{
					return -1;
				}
                fuwenKey = kp.Key;
				break;
			}
		}
		if (fuwenKey != 0)
		{
			return 0;
		}
		return -2;
	}

	/// <summary>
	/// Builds localized text from the fuwen's effect type and argument. Percentage types divide the
	/// argument by 100, so 250 reads as "2.5%". LotteryMoneyCost shows the absolute value after " -
	/// ". Types not listed give an empty string.
	/// </summary>
	public string GetFuwenDescribe(int fuwenID)
	{
        FuwenContent fuwen = HolderManager.m_FuwenHolder.GetStaticInfo(fuwenID);
		eFuwenType type = (eFuwenType)fuwen.EffectType;
		int tempI = 0;
		switch (type)
		{
			case eFuwenType.SkilLevel:
				return Common.GetTextS(5600001u, " + " + fuwen.EffectArg);
			case eFuwenType.EquipAttrAdd:
				tempI = MyConvert_Convert.ToInt32(fuwen.EffectArg);
				return Common.GetTextS(5600002u, " + " + tempI / 100.0f + "%");
			case eFuwenType.LotteryMoneyCost:
				tempI = MyConvert_Convert.ToInt32(fuwen.EffectArg);
				return Common.GetTextS(5600003u, " - " + UnityEngine.Mathf.Abs(tempI));
			case eFuwenType.MissionExpAdd:
				tempI = MyConvert_Convert.ToInt32(fuwen.EffectArg);
				return Common.GetTextS(5600004u, " + " + tempI / 100.0f + "%");
			case eFuwenType.TowerItemNum:
				return Common.GetTextS(5600005u, " + " + fuwen.EffectArg / 100.0f + "%");

			case eFuwenType.ChallengeNum:
				return Common.GetTextS(5600006u, " + " + fuwen.EffectArg);

			case eFuwenType.MercenaryMaxStar:
				return Common.GetTextS(5600007u, " + " + fuwen.EffectArg);
				
			case eFuwenType.MissionLotteryMoneyAdd:
				return Common.GetTextS(5600008u, " + " + fuwen.EffectArg);
				
			case eFuwenType.FuwenShopLevel:
				return Common.GetTextS(5600009u, " + " + fuwen.EffectArg);
				
			case eFuwenType.RenzuExtraDrop:
				return Common.GetText(5600010);
				
			case eFuwenType.JinglingExtraDrop:
				return Common.GetText(5600011);
				
			case eFuwenType.ShouzuExtraDrop:
				return Common.GetText(5600012);
				
			case eFuwenType.AirenExtraDrop:
				return Common.GetText(5600013);
				
			case eFuwenType.WanglingExtraDrop: 
				return Common.GetText(5600014);
				
			case eFuwenType.ChongzuExtraDrop:
				return Common.GetText(5600015);
				
			case eFuwenType.LongzuExtraDrop:
				return Common.GetText(5600016);
				
			case eFuwenType.EmoExtraDrop:
				return Common.GetText(5600017);
				
			case eFuwenType.TianshiExtraDrop:
				return Common.GetText(5600018);
				
			case eFuwenType.BianyiExtraDrop:
				return Common.GetText(5600019);
				
			case eFuwenType.KuileiExtraDrop:
				return Common.GetText(5600020);
				
			case eFuwenType.ExtraDenstyEquip:
				return Common.GetTextS(5600021u, " + " + fuwen.EffectArg);

			case eFuwenType.SignAwardAdd:
				tempI = MyConvert_Convert.ToInt32(fuwen.EffectArg);
				return Common.GetTextS(5600022u, " + " + tempI / 100.0f + "%");
				
			case eFuwenType.EquipRemakeCost:
				tempI = MyConvert_Convert.ToInt32(fuwen.EffectArg);
				return Common.GetTextS(5600023u, (tempI / 100.0f) + "%");
			
			case eFuwenType.JewelOddsAdd:
				tempI = MyConvert_Convert.ToInt32(fuwen.EffectArg);
				return Common.GetTextS(5600024u, " + " + (tempI / 100.0f) + "%");

			case eFuwenType.MercenaryShopLegend:
				return Common.GetText(5600025);
			case eFuwenType.MaxBagNum:
				return Common.GetTextS(5600026u, " + " + fuwen.EffectArg);
			case eFuwenType.SnowJoke:
				return Common.GetText(5600027);
			case eFuwenType.ItemDropRate:
				tempI = MyConvert_Convert.ToInt32(fuwen.EffectArg);
				return Common.GetTextS(5600028u, " + " + (tempI / 100.0f) + "%");
			case eFuwenType.SecretShopRefreshNum:
				return Common.GetTextS(5600029u, " + " + fuwen.EffectArg);
			case eFuwenType.RedMonster:
				return Common.GetTextS(5600030u);
			case eFuwenType.WeaponSoulAdd:
				return Common.GetTextS(5600031u, " + " + fuwen.EffectArg);
			case eFuwenType.EquipMaxAttr:
				return Common.GetTextS(5600032u);
			case eFuwenType.GrowAttr:
				return Common.GetTextS(5600033u, fuwen.EffectArg / 100f + "%");
			case eFuwenType.MaxLevel:
				return Common.GetTextS(5600034u, fuwen.EffectArg);
			case eFuwenType.ForverChallengeNum:
				return Common.GetTextS(5600035u, fuwen.EffectArg);
			case eFuwenType.NewUnactiveGrid:
				return Common.GetTextS(5600036u, fuwen.EffectArg);
			case eFuwenType.EquipAttrNum:
				return Common.GetTextS(5600037u, fuwen.EffectArg);
		}
		return string.Empty;
	}

	/// <summary>
	/// 返回效果参数
	/// </summary>
	public int CheckFuwenEffect(eFuwenType type)
	{
		if (SingletonObject<AvatarDataManager>.GetInst().MyAvatarData == null)
		{
			return 0;
		}
		List<int> fuwenList = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.FuwenList;
		FuwenContent fuwen = null;
		int arg = 0;
		for (int i = 0; i < fuwenList.Count; ++i)
		{
            fuwen = HolderManager.m_FuwenHolder.GetStaticInfo(fuwenList[i]);
			if (fuwen != null && fuwen.EffectType == (byte)type)
			{
				// Most types add the argument of every matching active fuwen. The ExtraDrop types
				// and EquipMaxAttr instead keep the value of the last match in list order.
				// SnowJoke and RedMonster return 1 as a presence flag.
				switch (type)
				{
					case eFuwenType.SkilLevel:
						arg += fuwen.EffectArg;
						break;
					case eFuwenType.EquipAttrAdd:
						arg += fuwen.EffectArg;
						break;
					case eFuwenType.LotteryMoneyCost:
						arg += fuwen.EffectArg;
						break;
					case eFuwenType.MissionExpAdd:
						arg += fuwen.EffectArg;
						break;
					case eFuwenType.TowerItemNum:
						arg += fuwen.EffectArg;
						break;
					case eFuwenType.ChallengeNum:
						arg += fuwen.EffectArg;
						break;
					case eFuwenType.MercenaryMaxStar:
						arg += fuwen.EffectArg;
						break;
					case eFuwenType.MissionLotteryMoneyAdd:
						arg += fuwen.EffectArg;
						break;
					case eFuwenType.FuwenShopLevel:
						arg += fuwen.EffectArg;
						break;
					case eFuwenType.RenzuExtraDrop:
						arg = fuwen.EffectArg;
						break;
					case eFuwenType.JinglingExtraDrop:
						arg = fuwen.EffectArg;
						break;
					case eFuwenType.ShouzuExtraDrop:
						arg = fuwen.EffectArg;
						break;
					case eFuwenType.AirenExtraDrop:
						arg = fuwen.EffectArg;
						break;
					case eFuwenType.WanglingExtraDrop:
						arg = fuwen.EffectArg;
						break;
					case eFuwenType.ChongzuExtraDrop:
						arg = fuwen.EffectArg;
						break;
					case eFuwenType.LongzuExtraDrop:
						arg = fuwen.EffectArg;
						break;
					case eFuwenType.EmoExtraDrop:
						arg = fuwen.EffectArg;
						break;
					case eFuwenType.TianshiExtraDrop:
						arg = fuwen.EffectArg;
						break;
					case eFuwenType.BianyiExtraDrop:
						arg = fuwen.EffectArg;
						break;
					case eFuwenType.KuileiExtraDrop:
						arg = fuwen.EffectArg;
						break;
					case eFuwenType.ExtraDenstyEquip:
						arg += fuwen.EffectArg;
						break;
					case eFuwenType.SignAwardAdd:
						arg += fuwen.EffectArg;
						break;
					case eFuwenType.EquipRemakeCost:
						arg += fuwen.EffectArg;
						break;
					case eFuwenType.JewelOddsAdd:
						arg += fuwen.EffectArg;
						break;
					case eFuwenType.MercenaryShopLegend:
						arg += fuwen.EffectArg;
						break;
					case eFuwenType.MaxBagNum:
						arg += fuwen.EffectArg;
						break;
					case eFuwenType.SnowJoke:
						arg = 1;
						break;
					case eFuwenType.ItemDropRate:
						arg += fuwen.EffectArg;
						break;
					case eFuwenType.SecretShopRefreshNum:
						arg += fuwen.EffectArg;
						break;
					case eFuwenType.RedMonster:
						arg = 1;
						break;
					case eFuwenType.WeaponSoulAdd:
						arg += fuwen.EffectArg;
						break;
					case eFuwenType.EquipMaxAttr:
						arg = fuwen.EffectArg;
						break;
					case eFuwenType.GrowAttr:
						arg += fuwen.EffectArg;
						break;
					case eFuwenType.MaxLevel:
						arg += fuwen.EffectArg;
						break;
					case eFuwenType.ForverChallengeNum:
						arg += fuwen.EffectArg;
						break;
					case eFuwenType.NewUnactiveGrid:
						arg += fuwen.EffectArg;
						break; 
					case eFuwenType.EquipAttrNum:
						arg += fuwen.EffectArg;
						break;
 
					default:
						break;
				}
			}
		}
		return arg;
	}


	/// <summary>
	/// Averages 2 raised to the last two decimal digits of each of the three item IDs, truncates
	/// the result and adds 80. For IDs ending in 03, 04 and 05 this gives (8 + 16 + 32) / 3 =
	/// 18.67, which truncates to 18, for a cost of 98. A missing definition costs 0.
	/// </summary>
	public int GetClearCost(int fuwenID)
	{
        FuwenContent fuwen = HolderManager.m_FuwenHolder.GetStaticInfo(fuwenID);
		if (fuwen == null)
		{
			return 0;
		}
		int cost = (int)((UnityEngine.Mathf.Pow(2f, (float)(fuwen.RedItemID % 100)) + UnityEngine.Mathf.Pow(2f, (float)(fuwen.GreenItemID % 100)) + UnityEngine.Mathf.Pow(2f, (float)(fuwen.BlueItemID % 100))) / 3f) + 80;
		return cost;
	}

	/// <summary>
	/// Returns 0 on success, -1 when the player has too few diamonds, and -2 when the definition is
	/// missing or the fuwen could not be removed from the active list.
	/// </summary>
	public int ClearFuwen(int fuwenID)
	{
        FuwenContent fuwen = HolderManager.m_FuwenHolder.GetStaticInfo(fuwenID);
		if (fuwen == null)
		{
			return -2;// 符文不符合
		}
		int diamond = GetClearCost(fuwenID);
		if (SingletonObject<AvatarDataManager>.GetInst().ForverData.Diamond < diamond)
		{
			return -1;// 钻石不足
		}
		// The removal comes first, and the three items are returned and the diamonds charged only
		// when it succeeds. A failed removal therefore costs nothing.
		bool ret = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.RemoveFuwen(fuwenID);
		if (ret)
		{
			SingletonObject<ItemManager>.GetInst().AddItem(fuwen.RedItemID, 1, string.Empty, false);
			SingletonObject<ItemManager>.GetInst().AddItem(fuwen.GreenItemID, 1, string.Empty, false);
			SingletonObject<ItemManager>.GetInst().AddItem(fuwen.BlueItemID, 1, string.Empty, false);
			SingletonObject<AvatarDataManager>.GetInst().AddDiamond(-diamond, false);
			SingletonObject<AvatarDataManager>.GetInst().UpdateAvatarCard();
		}
		else
		{
			return -2;// 符文不符合
		}
		return 0;
	}
}
