/*
 * The daily lottery wheel. InitLotteryEveryday puts up to twelve prizes, drawn by weight from the
 * lottery table (LotteryArgs: item id, count, weight), on random slots of the wheel and restarts
 * the daily reset timer. Doit pays one draw with lottery keys (or 50 diamonds when the keys fall
 * short), takes a prize off the wheel at random and returns it; the slots marked X2, X3, X5 and
 * X10 on the wheel multiply their prize. Each draw of the day costs more keys than the one before.
 */
using System.Collections.Generic;

public class LotteryManager : SingletonObject<LotteryManager>
{
    private const int SLOT_NUM = 12;

    /// <summary>
    /// Keys for the first draw of the day; every later draw costs this much more.
    /// </summary>
    private const int BASE_PRICE = 10;

    /// <summary>
    /// The diamond price of a draw when the keys fall short (the screen shows 50).
    /// </summary>
    private const int DIAMOND_PRICE = 50;

    private const int RESET_TIME = 86400;

    /// <summary>
    /// Slot index to multiplier, as the wheel labels them (ratio labels at slots 1, 4, 7, 10).
    /// </summary>
    private static readonly Dictionary<int, int> SLOT_RATIO = new Dictionary<int, int>
    {
        { 1, 2 }, { 4, 3 }, { 7, 5 }, { 10, 10 }
    };

    public void ClearLottery()
    {
        SingletonObject<AvatarDataManager>.GetInst().ForverData.ClearLottery(true);
    }

    public void InitLotteryEveryday()
    {
        ForverData forverData = SingletonObject<AvatarDataManager>.GetInst().ForverData;
        forverData.ClearLottery(false);

        List<LotteryContent> pool = new List<LotteryContent>();
        foreach (KeyValuePair<int, LotteryContent> kvp in HolderManager.m_LotteryHolder.GetDict())
        {
            if (kvp.Value.LotteryArgs != null && kvp.Value.LotteryArgs.Count >= 3 && kvp.Value.LotteryArgs[2] > 0)
            {
                pool.Add(kvp.Value);
            }
        }

        List<int> freePos = new List<int>();
        for (int pos = 0; pos < SLOT_NUM; pos++)
        {
            freePos.Add(pos);
        }
        while (freePos.Count > 0 && pool.Count > 0)
        {
            int total = 0;
            for (int i = 0; i < pool.Count; i++)
            {
                total += pool[i].LotteryArgs[2];
            }
            int rand = UnityEngine.Random.Range(0, total);
            int index = 0;
            for (; index < pool.Count - 1; index++)
            {
                if (rand < pool[index].LotteryArgs[2])
                {
                    break;
                }
                rand -= pool[index].LotteryArgs[2];
            }
            LotteryContent content = pool[index];
            pool.RemoveAt(index);

            ItemData data = new ItemData(AvatarDataManager.GetGameDataString(forverData.gameDataStr, eGameDataType.Item));
            data.ItemID = content.LotteryArgs[0];
            data.Num = content.LotteryArgs[1];
            int posIndex = UnityEngine.Random.Range(0, freePos.Count);
            data.Pos = freePos[posIndex];
            freePos.RemoveAt(posIndex);
            ItemContent itemContent = HolderManager.m_ItemHolder.GetStaticInfo(data.ItemID);
            if (itemContent != null)
            {
                data.Quality = itemContent.Quality;
            }
            forverData.AddLotteryData(data, false);
        }
        forverData.SaveLottery();

        SingletonObject<CTimerManager>.GetInst().SetLotteryTime(RESET_TIME);
    }

    /// <summary>
    /// The key price of the next draw.
    /// </summary>
    public int GetPrice()
    {
        int drawn = SLOT_NUM - SingletonObject<AvatarDataManager>.GetInst().ForverData.LotteryList.Count;
        if (drawn < 0)
        {
            drawn = 0;
        }
        return BASE_PRICE * (drawn + 1);
    }

    /// <summary>
    /// Pays and draws one prize: the returned item carries its slot (Pos) and its count with the
    /// slot's multiplier; it is off the wheel already. Null when the wheel is empty or the draw
    /// can't be paid.
    /// </summary>
    public ItemData Doit()
    {
        AvatarDataManager avatarDataManager = SingletonObject<AvatarDataManager>.GetInst();
        ForverData forverData = avatarDataManager.ForverData;
        List<ItemData> list = forverData.LotteryList;
        if (list.Count == 0)
        {
            return null;
        }

        int price = GetPrice();
        if (forverData.LotteryMoney >= price)
        {
            forverData.LotteryMoney -= price;
        }
        else
        {
            if (!avatarDataManager.AddDiamond(-DIAMOND_PRICE))
            {
                return null;
            }
        }

        ItemData picked = list[UnityEngine.Random.Range(0, list.Count)];
        ItemData result = new ItemData(string.Empty);
        result.ItemID = picked.ItemID;
        result.Quality = picked.Quality;
        result.Pos = picked.Pos;
        int ratio;
        result.Num = SLOT_RATIO.TryGetValue(picked.Pos, out ratio) ? picked.Num * ratio : picked.Num;

        list.Remove(picked);
        picked.deleteKey();
        forverData.SaveLottery();
        return result;
    }
}
