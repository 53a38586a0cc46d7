using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// Loads every static table the way the game does (ResourceManager.StartDownload → LoadHelp → each
// holder's Init) and checks that each id one table names in another resolves, for the joins the
// Content readers really make.
public class TableTests
{
    static void Load()
    {
        SingletonObject<ResourceManager>.GetInst().StartDownload();
    }

    static void Has<T>(BaseHolder<T> holder, int id, string where) where T : BaseContent, new()
    {
        Assert.True(holder.GetDict().ContainsKey(id), where + " names " + id + ", which " + typeof(T).Name + " lacks");
    }

    static List<string> s_missingTexts = new List<string>();

    static void Text(int id, string where)
    {
        if (id != 0 && !HolderManager.m_GUITextHolder.GetDict().ContainsKey(id))
        {
            s_missingTexts.Add(where + " names text " + id);
        }
    }

    // An id of the item kind: 3xxxxxxx is equipment, the rest are items.
    static void Goods(int id, string where)
    {
        if (id / 10000000 == 3)
        {
            Has(HolderManager.m_EquipHolder, id, where);
        }
        else
        {
            Has(HolderManager.m_ItemHolder, id, where);
        }
    }

    [Fact]
    public void EveryTableLoads()
    {
        Load();
        foreach (KeyValuePair<string, string> pair in HolderManager.AssetDict)
        {
            FieldInfo field = typeof(HolderManager).GetField("m_" + pair.Value);
            Assert.True(field != null, "no holder for " + pair.Key);
            object dict = field.FieldType.GetMethod("GetDict").Invoke(field.GetValue(null), null);
            Assert.True(dict != null, pair.Key + " did not load");
        }
        foreach (string table in new[] { "item", "equip", "mercenary", "skillup", "tarot", "fuwen", "wenshen",
            "wenshenexp", "godroad", "relice", "collect", "mission", "signin", "title", "timegift", "sponsor",
            "sponsorshop", "jewel", "shop", "lottery", "achieve", "offline" })
        {
            FieldInfo field = typeof(HolderManager).GetField("m_" + HolderManager.AssetDict[table]);
            ICollection dict = (ICollection)field.FieldType.GetMethod("GetDict").Invoke(field.GetValue(null), null);
            Assert.True(dict.Count >= 2, table + " has fewer than two rows");
        }
    }

    [Fact]
    public void TextsResolve()
    {
        Load();
        s_missingTexts.Clear();
        foreach (ItemContent c in HolderManager.m_ItemHolder.GetDict().Values) { Text(c.Name, "item " + c.Key); Text(c.DescribeID, "item " + c.Key); }
        foreach (EquipContent c in HolderManager.m_EquipHolder.GetDict().Values) Text(c.Name, "equip " + c.Key);
        foreach (MercenaryContent c in HolderManager.m_MercenaryHolder.GetDict().Values) Text(c.Name, "mercenary " + c.Key);
        foreach (SkillUpContent c in HolderManager.m_SkillUpHolder.GetDict().Values) { Text(c.SkillName, "skillup " + c.Key); Text(c.Des, "skillup " + c.Key); }
        foreach (GodRoadContent c in HolderManager.m_GodRoadHolder.GetDict().Values) { Text(c.Name, "godroad " + c.Key); Text(c.Describe, "godroad " + c.Key); }
        foreach (ReliceContent c in HolderManager.m_ReliceHolder.GetDict().Values) { Text(c.nName, "relice " + c.Key); Text(c.nFullDescribeID, "relice " + c.Key); }
        foreach (ReliceTechContent c in HolderManager.m_ReliceTechHolder.GetDict().Values) Text(c.nDescribeID, "relicetech " + c.Key);
        foreach (MissionContent c in HolderManager.m_MissionHolder.GetDict().Values) Text(c.Describe, "mission " + c.Key);
        foreach (TimeGiftContent c in HolderManager.m_TimeGiftHolder.GetDict().Values) { Text(c.Name, "timegift " + c.Key); Text(c.Describe, "timegift " + c.Key); }
        foreach (JewelContent c in HolderManager.m_JewelHolder.GetDict().Values) Text(c.Describe, "jewel " + c.Key);
        foreach (ShopContent c in HolderManager.m_ShopHolder.GetDict().Values) { Text(c.Name, "shop " + c.Key); Text(c.Describe, "shop " + c.Key); }
        foreach (MonsterContent c in HolderManager.m_MonsterHolder.GetDict().Values) Text(c.NpcName, "monster " + c.Key);
        foreach (SkillContent c in HolderManager.m_SkillHolder.GetDict().Values) Text(c.SkillName, "skill " + c.Key);
        foreach (ChallengeContent c in HolderManager.m_ChallengeHolder.GetDict().Values) Text(c.Name, "challenge " + c.Key);
        foreach (PlayerContent c in HolderManager.m_PlayerHolder.GetDict().Values) Text(c.NpcName, "player " + c.Key);
        foreach (SponsorContent c in HolderManager.m_SponsorHolder.GetDict().Values) { Text(c.Title1, "sponsor " + c.Key); Text(c.Title2, "sponsor " + c.Key); }
        foreach (AchieveContent c in HolderManager.m_AchieveHolder.GetDict().Values) { Text(c.Name, "achieve " + c.Key); Text(c.Describe, "achieve " + c.Key); }
        foreach (TarotContent c in HolderManager.m_TarotHolder.GetDict().Values) Text(c.Name, "tarot " + c.Key);
        Assert.True(s_missingTexts.Count == 0, string.Join("\n", s_missingTexts));
    }

    [Fact]
    public void ShopGoodsResolve()
    {
        Load();
        foreach (ShopContent c in HolderManager.m_ShopHolder.GetDict().Values)
        {
            string where = "shop " + c.Key;
            foreach (BaseIntContent get in c.GetItem)
            {
                if (c.ItemType == 14 && get.list.Count >= 2) Goods(get.list[0], where);
                else if (c.ItemType == 9) Has(HolderManager.m_MercenaryHolder, get.list[0], where);
                else if (c.ItemType == 15) Has(HolderManager.m_TimeGiftHolder, get.list[0], where);
            }
            if (c.ItemType == 1 && c.ExtraItem.Count >= 2) Has(HolderManager.m_ItemHolder, c.ExtraItem[0], where);
        }
        foreach (SponsorShopContent c in HolderManager.m_SponsorShopHolder.GetDict().Values) Goods(c.ItemList[0], "sponsorshop " + c.Key);
        foreach (SponsorContent c in HolderManager.m_SponsorHolder.GetDict().Values)
        {
            // AwardType 2 gives an item, 3 a title.
            if (c.AwardType == 2) Goods(c.AwardList[0], "sponsor " + c.Key);
            else if (c.AwardType == 3) Has(HolderManager.m_TitleHolder, c.AwardList[0], "sponsor " + c.Key);
        }
    }

    [Fact]
    public void ChallengesReachScenesMonstersAndDrops()
    {
        Load();
        foreach (ChallengeContent c in HolderManager.m_ChallengeHolder.GetDict().Values)
        {
            string where = "challenge " + c.Key;
            Has(HolderManager.m_SceneHolder, c.MapID, where);
            foreach (BaseIntContent award in c.FirstAward) Goods(award.list[0], where + " award");
            SceneContent scene = HolderManager.m_SceneHolder.GetStaticInfo(c.MapID);
            Has(HolderManager.m_SceneInfoHolder, scene.MapInfo, "scene " + scene.Key);

            // The battle's trigger table, loaded as TriggerManager loads it.
            FileStreamHolder triggers = null;
            LoadHelp.LoadObject("", "resources/staticdata/" + scene.ConfigName + ".unity3d", ThreadPriority.High,
                (interim, asset) => triggers = asset as FileStreamHolder);
            Assert.True(triggers != null, "scene " + scene.Key + " has no trigger table " + scene.ConfigName);
            TriggerHolder holder = new TriggerHolder();
            holder.Init(triggers.content);
            foreach (TriggerContent t in holder.GetDict().Values)
                foreach (BaseIntContent m in t.CreateMonsterList)
                    Has(HolderManager.m_MonsterHolder, m.list[0], scene.ConfigName + " trigger " + t.Key);
        }
        foreach (MonsterContent m in HolderManager.m_MonsterHolder.GetDict().Values)
        {
            Has(HolderManager.m_MonsterModelHolder, m.ModelID, "monster " + m.Key);
            if (m.NormalSkill != 0) Has(HolderManager.m_SkillHolder, m.NormalSkill, "monster " + m.Key);
        }
        foreach (DropItemContent d in HolderManager.m_DropItemHolder.GetDict().Values)
            foreach (List<BaseIntContent> list in new[] { d.ProtectDrop, d.ForverDrop, d.ChallengeDrop, d.MapDrop })
                foreach (BaseIntContent drop in list)
                    Goods(drop.list[0], "dropitem " + d.Key);
        foreach (OfflineContent o in HolderManager.m_OfflineHolder.GetDict().Values)
            if (o.DorpItem != 0) Goods(o.DorpItem, "offline " + o.Key);
    }

    [Fact]
    public void SkillsAndMercenariesResolve()
    {
        Load();
        foreach (SkillUpContent c in HolderManager.m_SkillUpHolder.GetDict().Values)
        {
            // A main skill names skills; the other sorts name tech (attribute) rows.
            foreach (int s in c.SkillId)
            {
                if (c.SkillType == 1) Has(HolderManager.m_SkillHolder, s, "skillup " + c.Key);
                else Has(HolderManager.m_TechHolder, s, "skillup " + c.Key);
            }
            if (c.SummonSkillID != 0) Has(HolderManager.m_SkillUpHolder, c.SummonSkillID, "skillup " + c.Key);
        }
        foreach (MercenaryContent c in HolderManager.m_MercenaryHolder.GetDict().Values)
        {
            string where = "mercenary " + c.Key;
            Has(HolderManager.m_SkillUpHolder, c.PhyleSkill, where);
            foreach (int s in c.UnActiveSkillList) Has(HolderManager.m_SkillUpHolder, s, where);
            Has(HolderManager.m_SkillHolder, c.NormalAttack, where);
            foreach (int s in c.ActiveSkillList) Has(HolderManager.m_SkillHolder, s, where);
            Has(HolderManager.m_MonsterModelHolder, c.ModelID, where);
        }
        foreach (PlayerContent c in HolderManager.m_PlayerHolder.GetDict().Values)
            Has(HolderManager.m_SkillHolder, c.NormalSkill, "player " + c.Key);
        foreach (EquipContent c in HolderManager.m_EquipHolder.GetDict().Values)
            Has(HolderManager.m_EquipModelHolder, c.ModelLoaderKey, "equip " + c.Key);
    }

    [Fact]
    public void ItemSortsJoinTheirTables()
    {
        Load();
        Dictionary<int, ItemContent> items = HolderManager.m_ItemHolder.GetDict();
        foreach (FuwenContent c in HolderManager.m_FuwenHolder.GetDict().Values)
            foreach (int id in new[] { c.RedItemID, c.GreenItemID, c.BlueItemID })
            {
                Has(HolderManager.m_ItemHolder, id, "fuwen " + c.Key);
                Assert.Equal(5, items[id].Sort);
            }
        foreach (JewelContent c in HolderManager.m_JewelHolder.GetDict().Values)
        {
            foreach (int id in new[] { c.jewel1, c.jewel2, c.jewel3 })
            {
                Has(HolderManager.m_ItemHolder, id, "jewel " + c.Key);
                Assert.Equal((int)ItemType.JEWEL, items[id].Sort);
            }
            Has(HolderManager.m_SkillUpHolder, c.SkillupId, "jewel " + c.Key);
        }
        HashSet<byte> races = new HashSet<byte>();
        foreach (CollectLockContent c in HolderManager.m_CollectLockHolder.GetDict().Values) races.Add(c.Race);
        foreach (CollectContent c in HolderManager.m_CollectHolder.GetDict().Values)
        {
            Has(HolderManager.m_MonsterHolder, c.MonsterID, "collect " + c.Key);
            Has(HolderManager.m_ItemHolder, c.ItemID, "collect " + c.Key);
            Assert.Contains(c.Race, races);
        }
        foreach (MissionContent c in HolderManager.m_MissionHolder.GetDict().Values)
        {
            string where = "mission " + c.Key;
            switch ((eMissionType)c.CompleteCondition)
            {
                case eMissionType.ClearMode: Has(HolderManager.m_ChallengeHolder, c.CompleteArg[0], where); break;
                case eMissionType.KillBoss:
                case eMissionType.KillMonster: Has(HolderManager.m_MonsterHolder, c.CompleteArg[0], where); break;
                case eMissionType.Collect: Has(HolderManager.m_ItemHolder, c.CompleteArg[0], where); break;
            }
        }
        foreach (SignInContent c in HolderManager.m_SignInHolder.GetDict().Values)
        {
            string where = "signin " + c.Key;
            if (c.SignType == (byte)eDailySignType.Hero) Has(HolderManager.m_PlayerHolder, c.FirstAward[0], where);
            else Goods(c.FirstAward[0], where);
        }
    }

    [Fact]
    public void GodRoadAndRelicsResolve()
    {
        Load();
        foreach (GodRoadContent c in HolderManager.m_GodRoadHolder.GetDict().Values)
        {
            string where = "godroad " + c.Key;
            foreach (BaseIntContent group in c.Conditions)
                foreach (int id in group.list)
                    if (id != 0) Has(HolderManager.m_GodRoadHolder, id, where);
            Assert.Equal(c.Conditions.Count, c.Suolians.Count);
            if (c.SkillUpID != 0) Has(HolderManager.m_SkillUpHolder, c.SkillUpID, where);
            if (c.Sort == 3 && (c.Extra == (byte)eGodRoadExtraType.Relice || c.Extra == 6))
                Has(HolderManager.m_ReliceHolder, c.ExtraArgs, where);
        }
        foreach (ReliceContent c in HolderManager.m_ReliceHolder.GetDict().Values)
        {
            string where = "relice " + c.Key;
            foreach (int tech in new[] { c.nFirstTechID, c.nSecondTechID, c.nThirdTechID }) Has(HolderManager.m_ReliceTechHolder, tech, where);
            foreach (int item in new[] { c.nFirstCostItem, c.nSecondCostItem, c.nThirdCostItem }) Has(HolderManager.m_ItemHolder, item, where);
        }
        foreach (ReliceTechContent c in HolderManager.m_ReliceTechHolder.GetDict().Values)
        {
            if (c.nNextID != 0) Has(HolderManager.m_ReliceTechHolder, c.nNextID, "relicetech " + c.Key);
            Has(HolderManager.m_SkillUpHolder, c.nSkillupID, "relicetech " + c.Key);
        }
    }

    static int CountActive(Transform t, string name)
    {
        if (!t.gameObject.activeInHierarchy) return 0;
        int n = t.name == name ? 1 : 0;
        for (int i = 0; i < t.childCount; i++) n += CountActive(t.GetChild(i), name);
        return n;
    }

    static int CountActive(string name)
    {
        int n = 0;
        foreach (GameObject root in PlayerLoop.Roots()) n += CountActive(root.transform, name);
        return n;
    }

    static void Click(string name)
    {
        GameObject found = null;
        foreach (GameObject root in PlayerLoop.Roots())
            foreach (Transform t in root.GetComponentsInChildren<Transform>())
                if (t.name == name && t.gameObject.activeInHierarchy) found = t.gameObject;
        Assert.True(found != null, "no active " + name);
        Assert.True(UICamera.Click(found), "not clickable: " + name);
        PlayerLoop.Step(20);
    }

    // The home screens that list table rows show more than one of them.
    [Fact]
    public void HomeScreensListTheirRows()
    {
        Load();
        GameObject go = new GameObject("ClientMain");
        go.AddComponent<ClientMain>();
        PlayerLoop.Step(300);
        Click("(Button)begin");
        Click("(Button)ok");
        PlayerLoop.Step(10);
        Assert.Equal(eGameState.Home, ClientMain.GetInst().GetCurrentState());

        Click("(Button)sign");
        Assert.True(CountActive("(Button)component_sign") >= 2, "sign-in days");
        Click("(Button)back");
        Click("(Button)mission");
        Assert.True(CountActive("(Label)missioncontent") >= 2, "missions");
        Click("(Button)back");
        Click("(Button)achieve");
        Assert.True(CountActive("(Label)achievetitle") >= 2, "achievements");
        Click("(Button)back");
        Click("(Button)diamondshop");
        Assert.True(CountActive("(Label)rechargegiftbagname") >= 2, "diamond shop goods");
    }
}
