/*
 * Auto-hunt with map items (SingletonObject). The player puts map items from the bag into the 16
 * trusteeship slots (GetIn, GetOut; kept in ForverData.MapTrusteeshipList) and starts it: each
 * run takes one map from the lowest slot whose map the hero's level allows (as the bag does),
 * pays COST_PER_MAP red diamonds and enters that map's battle with the map's attributes; after a
 * win the next run starts the same way until no such map is left (-1), the red diamonds run out
 * (-2) or the player stops it. The counters (runs, red diamonds paid, relives, space events) are
 * shown on the battle HUD, which redraws them when Changed is set.
 */
using UnityEngine;

public class MapTrusteeshipManager : SingletonObject<MapTrusteeshipManager>
{
    public const int MAX_POS = 16;
    public const int COST_PER_MAP = 1;

    private bool m_bTrusteeship = false;

    public bool Changed = false;
    public int TrusteeshipNum = 0;
    public int TrusteeshipTotalCost = 0;
    public int ReviveNum = 0;
    public int SpaceEventNum = 0;

    public bool IsTrusteeship
    {
        get { return m_bTrusteeship; }
        set
        {
            m_bTrusteeship = value;
            Changed = true;
        }
    }

    public void StartTrusteeship()
    {
        TrusteeshipNum = 0;
        TrusteeshipTotalCost = 0;
        ReviveNum = 0;
        SpaceEventNum = 0;
        Changed = true;
    }

    /// <summary>
    /// Starts the next run: 0 when it entered a battle, -1 when no map is left, -2 when the red
    /// diamonds do not cover it (trusteeship stops then), -3 when trusteeship is off.
    /// </summary>
    public int ContinueTrusteeship()
    {
        if (!m_bTrusteeship)
        {
            return -3;
        }
        AvatarDataManager dataManager = SingletonObject<AvatarDataManager>.GetInst();
        ItemData map = null;
        ChallengeContent challenge = null;
        foreach (ItemData data in dataManager.ForverData.MapTrusteeshipList)
        {
            ChallengeContent content = GetMapChallenge(data);
            if (content != null && HolderManager.m_ItemHolder.GetStaticInfo(data.ItemID).Level <= dataManager.MyAvatarData.Level && (map == null || data.Pos < map.Pos))
            {
                map = data;
                challenge = content;
            }
        }
        if (map == null)
        {
            IsTrusteeship = false;
            return -1;
        }
        if (dataManager.ForverData.RedDiamond < COST_PER_MAP)
        {
            IsTrusteeship = false;
            return -2;
        }
        dataManager.AddRedDiamond(-COST_PER_MAP);
        dataManager.SetCurrMapAttr(map);
        if (map.Num > 1)
        {
            map.Num--;
            dataManager.ForverData.SaveMapTrusteeship();
        }
        else
        {
            dataManager.ForverData.RemoveMapTrusteeship(map.Pos);
            map.deleteKey();
        }
        TrusteeshipNum++;
        TrusteeshipTotalCost += COST_PER_MAP;
        Changed = true;

        eGameState state = SingletonBehaviour<ClientMain>.GetInst().GetCurrentState();
        if (state == eGameState.Home)
        {
            SingletonObject<HomeScene>.GetInst().RecordPlayerPosition();
        }
        SingletonObject<CLoadingManager>.GetInst().JumpTo(state, eGameState.Battle, delegate()
        {
            SingletonObject<CBattleSceneLoading>.GetInst().EnterScene((uint)challenge.MapID, true);
        }, true, "0");
        dataManager.CurrChallengeID = challenge.Key;
        return 0;
    }

    /// <summary>The red diamonds the maps in the slots cost to run.</summary>
    public int GetTotalCost()
    {
        int cost = 0;
        foreach (ItemData data in SingletonObject<AvatarDataManager>.GetInst().ForverData.MapTrusteeshipList)
        {
            cost += data.Num * COST_PER_MAP;
        }
        return cost;
    }

    /// <summary>The slot a map of that id goes to (a stack of the same map, else the first empty one); -1 when full.</summary>
    public int GetEmptyPos(int itemID)
    {
        ForverData forverData = SingletonObject<AvatarDataManager>.GetInst().ForverData;
        ItemContent content = HolderManager.m_ItemHolder.GetStaticInfo(itemID);
        int result = -1;
        for (int i = 0; i < MAX_POS; i++)
        {
            ItemData data = forverData.GetMapTrusteeshipItem(i);
            if (data == null)
            {
                if (result == -1)
                {
                    result = i;
                }
            }
            else if (data.ItemID == itemID && content != null && content.Sort != 10 && content.MaxPileNum > 1)
            {
                return i;
            }
        }
        return result;
    }

    /// <summary>Moves num of a bag item into slot pos.</summary>
    public void GetIn(ItemData data, int num, int pos)
    {
        if (data == null || num <= 0 || pos < 0 || pos >= MAX_POS)
        {
            return;
        }
        ForverData forverData = SingletonObject<AvatarDataManager>.GetInst().ForverData;
        ItemManager itemManager = SingletonObject<ItemManager>.GetInst();
        ItemData slot = forverData.GetMapTrusteeshipItem(pos);
        if (slot != null)
        {
            slot.Num += Mathf.Min(num, data.Num);
            if (num >= data.Num)
            {
                itemManager.RemoveItem(data);
            }
            else
            {
                data.Num -= num;
            }
            forverData.SaveMapTrusteeship();
        }
        else if (num >= data.Num)
        {
            itemManager.RemoveItem(data, true, false);
            data.Pos = pos;
            forverData.AddMapTrusteeship(data, true);
        }
        else
        {
            data.Num -= num;
            ItemData part = new ItemData(AvatarDataManager.GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.gameDataStr, eGameDataType.Item));
            part.ItemID = data.ItemID;
            part.Num = num;
            part.Pos = pos;
            forverData.AddMapTrusteeship(part, true);
        }
        RefreshMediator();
    }

    /// <summary>Moves num of a slot's map back into the bag.</summary>
    public void GetOut(ItemData data, int num)
    {
        if (data == null || num <= 0)
        {
            return;
        }
        ForverData forverData = SingletonObject<AvatarDataManager>.GetInst().ForverData;
        ItemManager itemManager = SingletonObject<ItemManager>.GetInst();
        if (num >= data.Num)
        {
            forverData.RemoveMapTrusteeship(data.Pos);
            data.Pos = 0;
            itemManager.AddItem(data);
        }
        else
        {
            data.Num -= num;
            forverData.SaveMapTrusteeship();
            itemManager.AddItem(data.ItemID, num);
        }
        RefreshMediator();
    }

    private ChallengeContent GetMapChallenge(ItemData data)
    {
        ItemContent content = HolderManager.m_ItemHolder.GetStaticInfo(data.ItemID);
        if (content == null || string.IsNullOrEmpty(content.ScriptArg))
        {
            return null;
        }
        return HolderManager.m_ChallengeHolder.GetStaticInfo(MyConvert_Convert.ToInt32(content.ScriptArg));
    }

    private void RefreshMediator()
    {
        MapTrusteeshipMediator mediator = SingletonObject<MapTrusteeshipMediator>.GetInst();
        if (mediator.IsOpen && mediator.MapPanel != null)
        {
            mediator.MapPanel.UpdatePanel();
            mediator.RefreshPage();
        }
    }
}
