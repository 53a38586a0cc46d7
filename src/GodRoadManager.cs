/*
 * Manages the player's learned talent nodes, which are stored as a map from node ID to an active
 * flag in the avatar data. Learning and forgetting both read that map, check it against the static
 * node table, spend or refund items and diamonds, then write the map back with SaveGodRoadData and
 * refresh the avatar card, so every edit must be followed by that save. IsRoadConditionCan checks
 * prerequisites before a node is learned. ForgetRoad applies the same rules to every other active
 * node so none loses its prerequisites, and GetExtraArg combines bonuses from active nodes.
 */
using System.Collections.Generic;

public class GodRoadManager : SingletonObject<GodRoadManager>
{
    /// <summary>
    /// A node counts as active only if it is in the map with a true value; forgotten nodes stay in
    /// the map with false.
    /// </summary>
    public bool IsRoadActive(int roadID)
    {
        Dictionary<int, bool> roadData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.GetGodRoadData();
        if (roadData.ContainsKey(roadID))
        {
            return roadData[roadID];
        }
        return false;
    }

    /// <summary>
    /// Each entry in Conditions is a group of node IDs. A group with more than one ID passes if any
    /// of them is active, a group with exactly one ID needs that node active, and all groups must
    /// pass. For example, groups [[10],[20,30]] pass when 10 is active and either 20 or 30 is. An
    /// empty group passes, a node with no groups always passes, and a missing node fails.
    /// </summary>
    public bool IsRoadConditionCan(int roadID)
    {
        GodRoadContent content = HolderManager.m_GodRoadHolder.GetStaticInfo(roadID);
        if (content == null)
            return false;

        bool isAnd = false;
        bool conditionCan = true;
        for (int i = 0, imax = content.Conditions.Count; i < imax; i++)
        {
            // Stops at the first failing group, since one failure already decides the result.
            if (conditionCan == false)
                break;
            if (content.Conditions[i].list.Count > 1)
            {
                isAnd = false;
            }
            else
            {
                isAnd = true;
            }
            bool roadActive = false;
            for (int j = 0, jmax = content.Conditions[i].list.Count; j < jmax; j++)
            {
                bool unLock = IsRoadActive(content.Conditions[i].list[j]);
                if (unLock == false && isAnd == true)
                {
                    conditionCan = false;
                    break;
                }
                else if (isAnd == false && unLock == true)
                {
                    roadActive = true;
                }
            }
            // An any-of group fails when none of its IDs were active.
            if (isAnd == false && roadActive == false)
            {
                conditionCan = false;
            }
        }
        return conditionCan;
    }

    //0正常，-1：找不到天纹天赋，-2：道具不足，-3：前置天纹天赋无法解锁，-4：拥有同类未遗忘天纹天赋
    public int LearnNewRoad(int roadID)
    {
        // Checks run in the order -1, -4, -2, -3, so the first failing rule decides the code, and
        // nothing is changed until all of them pass.
        GodRoadContent content = HolderManager.m_GodRoadHolder.GetStaticInfo(roadID);
        if (content == null)
        {
            return -1;
        }

        Dictionary<int, bool> roadData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.GetGodRoadData();
        // Only one Sort 3 node may be active at a time; any active Sort 3 node, even the requested
        // one, blocks with -4.
        if (content.Sort == 3)
        {
            foreach (KeyValuePair<int,bool> kvp in roadData)
            {
                if (kvp.Value == true)
                {
                    GodRoadContent road = HolderManager.m_GodRoadHolder.GetStaticInfo(kvp.Key);
                    if (road != null && road.Sort == 3)
                    {
                        return -4;
                    }
                }
            }

        }

        // The cost is paid in item 49000007 and compared against CostItemNUm; the same amount is
        // cast to int when it is deducted below.
        if (SingletonObject<ItemManager>.GetInst().GetItemNum(49000007) < content.CostItemNUm)
        {
            return -2;
        }


        if (!IsRoadConditionCan(roadID))
        {
            return -3;
        }

        // Marks the node active, adding it if it was never learned or flipping a forgotten entry
        // back to true.
        if (roadData.ContainsKey(roadID))
        {
            roadData[roadID] = true;
        }
        else
        {
            roadData.Add(roadID, true);
        }

        SingletonObject<ItemManager>.GetInst().CostItem(49000007, (int)content.CostItemNUm, true);

        SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SaveGodRoadData(roadData);
        SingletonObject<AvatarDataManager>.GetInst().UpdateAvatarCard();

        // A Sort 3 node with Extra 6 carries a relic ID in ExtraArgs; learning it rebases the
        // three relic tech levels onto that relic and reloads the relic on the player.
        if (content.Sort == 3 && content.Extra == 6)
        {
            ReliceContent relice = HolderManager.m_ReliceHolder.GetStaticInfo(content.ExtraArgs);
            if(relice!=null)
            {
				var nRedTechID = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ReliceRedLevel;
				// A positive level keeps its last two decimal digits as an offset from the new
				// base: with a current value of 305 and nFirstTechID 401, the result is 401 + 5 -
				// 1 = 405. A value of zero or less resets to the base itself.
				if(nRedTechID > 0)
				{
					SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ReliceRedLevel = relice.nFirstTechID + (nRedTechID%100) -1;
				}
				else
				{
					SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ReliceRedLevel = relice.nFirstTechID;
				}
				
				// Green and yellow follow the same rebasing against nSecondTechID and
				// nThirdTechID.
				var nGreenTechID = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ReliceGreenLevel;
				if(nGreenTechID > 0)
				{
					SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ReliceGreenLevel = relice.nSecondTechID + (nGreenTechID%100) - 1;
				}
				else
				{
					SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ReliceGreenLevel = relice.nSecondTechID;
				}

				var nYellowTechID = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ReliceYellowLevel;
				if(nYellowTechID > 0)
				{
					SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ReliceYellowLevel = relice.nThirdTechID + (nYellowTechID%100) -1;
				}
				else
				{
					SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ReliceYellowLevel = relice.nThirdTechID;
				}
                
            }

            // The relic is reloaded even when its record was not found, and the card is refreshed
            // again afterwards.
            SingletonObject<CPlayer>.GetInst().ReloadRelice(content.ExtraArgs);
            SingletonObject<AvatarDataManager>.GetInst().UpdateAvatarCard();

        }

        return 0;
    }

    //0正常，-1：找不到天纹天赋，-2：有依赖（遗忘ID2需要先遗忘ID1）-3：钻石不足
    public int ForgetRoad(int roadID)
    {
        // Node 1001 can never be forgotten and always returns -2.
        if(roadID == 1001)
        {
            return -2;
        }
        GodRoadContent content = HolderManager.m_GodRoadHolder.GetStaticInfo(roadID);
        if (content == null)
        {
            return -1;
        }

        List<bool> roadActive = new List<bool>();

        Dictionary<int, bool> roadData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.GetGodRoadData();

        //判定当前学习的是否是其他技能的遗忘条件
        foreach (KeyValuePair<int, bool> kvp in roadData)
        {
            if (kvp.Key == roadID)
            {
                continue;
            }

            if (kvp.Value == true)
            {
                GodRoadContent other = HolderManager.m_GodRoadHolder.GetStaticInfo(kvp.Key);
                if (other == null)
                {
                    continue;
                }
                bool isAnd = false;
                bool conditionCan = true;
                for (int i = 0, imax = other.Conditions.Count; i < imax; i++)
                {
                    if (conditionCan == false)
                        break;
                    if (other.Conditions[i].list.Count > 1)
                    {
                        isAnd = false;
                    }
                    else
                    {
                        isAnd = true;
                    }
                    roadActive.Clear();

                    for (int j = 0, jmax = other.Conditions[i].list.Count; j < jmax; j++)
                    {
                        // Zero IDs are skipped. A single-ID group holding 0 therefore passes, and
                        // an any-of group made only of zeros adds no flags and also passes.
                        if(other.Conditions[i].list[j] == 0)
                        {
                            continue;
                        }
                        bool unLock = false;
                        // roadID itself always counts as inactive here, which is how forgetting it
                        // is simulated; IDs missing from the map are inactive too.
                        if(other.Conditions[i].list[j] != roadID && roadData.ContainsKey(other.Conditions[i].list[j]))
                        {
                            unLock = roadData[other.Conditions[i].list[j]];
                        }
                        if (isAnd == true)
                        {
                            if (unLock == false)
                            {
                                conditionCan = false;
                                break;
                            }
                        }
                        else // 或，对其中一个条件做判断
                        {
                            roadActive.Add(unLock);
                        }
                    }
                    // roadActive collects the flags of an any-of group, and the group passes if
                    // any flag is true: for example, [false, true] passes while [false, false]
                    // fails.
                    if (isAnd == false && roadActive.Count > 0)
                    {
                        conditionCan = false;
                        for (int j = 0; j < roadActive.Count; j++)
                        {
                            if (roadActive[j] == true)
                            {
                                conditionCan = true;
                                break;
                            }
                        }

                    }

                }

                if (conditionCan == false)
                {
                    return -2;
                }
            }
        }

        // The diamond price comes from the node's Sort via ForgetCost. The item spent on learning
        // is refunded in full before the diamonds are deducted.
        int price = ForgetCost(content);
        if (SingletonObject<AvatarDataManager>.GetInst().ForverData.Diamond < price)
        {
            return -3;
        }

        SingletonObject<ItemManager>.GetInst().AddItem(49000007, (int)content.CostItemNUm, string.Empty, false);

        SingletonObject<AvatarDataManager>.GetInst().AddDiamond(-price, false);

        // Forgetting keeps the entry with a false value instead of removing it, so learning the
        // node again flips it back.
        if (roadData.ContainsKey(roadID))
        {
            roadData[roadID] = false;
        }

        SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SaveGodRoadData(roadData);
        SingletonObject<AvatarDataManager>.GetInst().UpdateAvatarCard();
        return 0;
    }

    /// <summary>
    /// Price by Sort: 1 costs 20, 2 costs 50 and any other value costs 200; a null node costs 0.
    /// </summary>
    public int ForgetCost(GodRoadContent content)
    {
        if(content == null)
        {
            return 0;
        }
        int price = 0;
        if(content.Sort == 1)
        {
            price = 20;
        }
        else if (content.Sort == 2)
        {
            price = 50;
        }
        else
        {
            price = 200;
        }
        return price;
    }

    /// <summary>
    /// Combines the bonus of all active nodes whose Extra matches the type. Relice returns the
    /// ExtraArgs of the last matching node in map enumeration order, DoubleMiss returns 1 as a flag
    /// if any node matches, and other types sum ExtraArgs, so matches with 3 and 5 give 8. No
    /// avatar data or no match gives 0.
    /// </summary>
    public int GetExtraArg(eGodRoadExtraType type)
    {
        AvatarData data = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
        if (data == null)
        {
            return 0;
        }
        int Num = 0;
        Dictionary<int, bool> roadData = data.GetGodRoadData();
        foreach (KeyValuePair<int, bool> kvp in roadData)
        {
            if (kvp.Value == true)
            {
                GodRoadContent content = HolderManager.m_GodRoadHolder.GetStaticInfo(kvp.Key);
                if (content == null)
                {
                    continue;
                }
                if (content.Extra == (byte)type)
                {
					
                    if(type == eGodRoadExtraType.Relice )
                    {
                        Num = content.ExtraArgs;
                    }
					else if(type == eGodRoadExtraType.DoubleMiss)
					{
                        Num = 1;
					}
                    else
                    {
                        Num += content.ExtraArgs;
                    }
                }
            }
        }
        return Num;
    }

}
