/*
 * Keeps a three-slot shop filled by weighted random draws. RefreshSpaceShop clears the avatar's
 * shop list, sets the countdown to 3600, rolls each slot from the shop table and saves.
 * BuySpaceItem charges for the item in one slot and moves it into the bag. Prices are paid with
 * item 49000108, and red diamonds can make up a shortfall at half the difference.
 */
using System;
using System.Collections.Generic;

public class SpaceShopManager : SingletonObject<SpaceShopManager>
{
    public void RefreshSpaceShop()
    {
        AvatarData avatar = AvatarDataManager.GetInst().MyAvatarData;
        avatar.ClearSpaceShopItem();
        // The countdown is set both in the timer manager and on the avatar data.
        CTimerManager.GetInst().SetSpaceShopLeftTime(3600);
        AvatarDataManager.GetInst().MyAvatarData.LeftSpaceShopTime = 3600;
        Dictionary<int, SpaceShopContent> spaceShopInfo = HolderManager.m_SpaceShopHolder.GetDict();
        int randomIndex = 0;

        // Each slot rolls on its own over cumulative Odds ranges in 0..9999. The same table entry
        // can fill several slots, and a roll at or above the sum of Odds leaves that slot empty.
        for (int i = 0; i < 3; ++i)
        {
            randomIndex = 0;
            int lotteryNum = UnityEngine.Random.Range(0, 10000);
            foreach(var shop in spaceShopInfo)
            {
                if (lotteryNum >= randomIndex & lotteryNum < (randomIndex + shop.Value.Odds))
                {
                    SpaceShopData shopItemData = new SpaceShopData(AvatarDataManager.GetGameDataString(AvatarDataManager.GetInst().MyAvatarData.gameDataStr, eGameDataType.SpaceShopData));
                    shopItemData.ShopID = shop.Key;
                    ItemData itemData = ItemManager.GetInst().CreateEquip(1, shop.Value.EquipID, 1, false, 0, null, true);
                    // BuySpaceItem finds the item by this slot number, 0 to 2.
                    itemData.Pos = i;
                    shopItemData.ShopItemData = itemData;
                    avatar.AddSpaceShopItem(shopItemData);
                    break;
                }
                randomIndex += shop.Value.Odds;
            }
        }
        avatar.SaveSpaceShopItem();
    }

    public int GetSpacePrice(SpaceShopContent content)
    {
        if (content == null)
        {
            return 0;
        }

        return content.EquipPrice;
    }

    //价格差值折算成红钻数量
    public int GetPriceDifference(int needPrice, int currPrice)
    {
        if (needPrice > currPrice)
        {
            // Integer division: a shortfall of 7 needs 3 red diamonds.
            return (needPrice - currPrice) / 2;
        }
        return 0;
    }

    public int BuySpaceItem(int pos, bool useRedDiamond)
    {
        // Return codes: -3 when the bag is full, -2 when red diamonds are short, -1 when item
        // 49000108 is short. All other cases return 0, including a slot that matches nothing or
        // whose ShopID is missing from the table.
        if (ItemManager.GetInst().IsBagFull(0))
        {
            return -3;//道具栏已满
        }

        int redDiamond = AvatarDataManager.GetInst().ForverData.RedDiamond;
        List<SpaceShopData> list = AvatarDataManager.GetInst().MyAvatarData.SpaceShopData;
        for (int i = 0, j = list.Count; i < j; ++i)
        {
            if (list[i].ShopItemData.Pos == pos)
            {
                SpaceShopContent spaceShopItem = HolderManager.m_SpaceShopHolder.GetStaticInfo(list[i].ShopID);
                if (spaceShopItem != null)
                {
                    ItemData item = list[i].ShopItemData;
                    int price = SpaceShopManager.GetInst().GetSpacePrice(spaceShopItem);
                    int r_price = ItemManager.GetInst().GetItemNum(49000108);
                    if (useRedDiamond)
                    {
                        int diff = GetPriceDifference(price, r_price);
                        if (redDiamond < diff)
                        {
                            return -2; //剩余红钻不足
                        }

                        // Here every held 49000108 item is spent, not only the price. With price
                        // 100 and 60 held, all 60 go and 20 red diamonds are charged.
                        ItemManager.GetInst().CostItem(49000108, r_price);
                        AvatarDataManager.GetInst().AddRedDiamond(-diff);
                    }
                    else
                    {
                        if (price > r_price)
                        {
                            return -1; //钻石不足
                        }

                        ItemManager.GetInst().CostItem(49000108, price);
                    }
                    
                    // The method returns right after this removal, so the loop never continues
                    // over the changed list.
                    AvatarDataManager.GetInst().MyAvatarData.RemoveSpaceShopItem(list[i]);
                    ItemManager.GetInst().AddItem(item);

                    return 0;
                }
                break;
            }
        }

        return 0;
    }
}
