using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class FightTests
{
    /// <summary>Boots ClientMain to the home town, then enters the challenge through the GM command, as the game does.</summary>
    static BattleScene EnterChallenge(int challengeID)
    {
        TestHarness.EnterHome();
        TestHarness.OpenGM();
        TestHarness.SendGM("/challenge " + challengeID);
        PlayerLoop.Step(10);
        Assert.Equal(eGameState.Battle, ClientMain.GetInst().GetCurrentState());

        // The level's trigger brings its monsters in.
        BattleScene scene = SingletonObject<BattleScene>.GetInst();
        for (int i = 0; i < 300 && EvilMonsters(scene).Count == 0; i++)
            PlayerLoop.Step();
        return scene;
    }

    static List<Monster> EvilMonsters(BattleScene scene)
    {
        List<Monster> monsters = new List<Monster>();
        foreach (KeyValuePair<uint, CBaseNpc> kv in scene.GetNpcDict())
        {
            Monster monster = kv.Value as Monster;
            if (monster != null && monster.NpcGroup == eNpcGroup.Evil && monster.NpcSort == eNpcSort.Monster && !monster.IsDead())
                monsters.Add(monster);
        }
        return monsters;
    }

    [Fact]
    public void AvatarHitsAMonsterByTheDamageRuleUntilItDiesAndTheKillCounts()
    {
        BattleScene scene = EnterChallenge(1001);

        // The avatar the scene made at its born point, and a monster the level's trigger brought.
        Avatar avatar = SingletonObject<Avatar>.GetInst();
        Assert.Same(avatar, scene.GetNpc(avatar.Index));
        Assert.Equal(eNpcGroup.Justice, avatar.NpcGroup);
        List<Monster> monsters = EvilMonsters(scene);
        Monster monster = monsters[0];
        int aliveBefore = scene.GetMonsterNum();
        Assert.Equal(monsters.Count, aliveBefore);

        // Its numbers come from its monster row at its level.
        MonsterContent row = HolderManager.m_MonsterHolder.GetStaticInfo(monster.NpcType);
        int grow = monster.Level > 1 ? monster.Level - 1 : 0;
        Assert.Equal(row.Hp + (long)row.HpGrow * grow, monster.GetMaxHp());
        Assert.Equal(monster.GetMaxHp(), monster.GetHp());

        long normal = CBaseNpc.CountDamage(avatar.CharacterCard, monster.CharacterCard, false);
        long crit = CBaseNpc.CountDamage(avatar.CharacterCard, monster.CharacterCard, true);
        Assert.True(normal > CBaseNpc.MIN_DAMAGE && normal < monster.GetMaxHp(), "damage " + normal);
        Assert.True(crit > normal);
        int killsBefore = SingletonObject<TriggerManager>.GetInst().KillMonsterNum();

        UnityEngine.Random.InitState(10);
        int hits = 0;
        for (int frame = 0; frame < 600 && !monster.IsDead(); frame++)
        {
            long hp = monster.GetHp();
            eCommandReply reply = avatar.Command(eCommandType.UseSkill, new UseSkillCommandArg(avatar.DefaultSkillID, new List<CBaseNpc> { monster }));
            if (reply == eCommandReply.YesSir)
            {
                hits++;
                long taken = hp - monster.GetHp();
                // A hit takes the rule's damage (a crit or not), the last one what hp was left.
                if (monster.GetHp() > 0)
                    Assert.True(taken == normal || taken == crit, "hit " + hits + " took " + taken + ", rule gives " + normal + " or " + crit);
                else
                    Assert.True(taken == hp && hp <= crit, "last hit on " + hp + " hp");
            }
            else
            {
                // Busy with the skill before: nothing lands.
                Assert.Equal(hp, monster.GetHp());
            }
            PlayerLoop.Step();
        }

        Assert.True(monster.IsDead(), "the monster outlived 600 frames of hits");
        Assert.True(hits >= (monster.GetMaxHp() + crit - 1) / crit && hits <= (monster.GetMaxHp() + normal - 1) / normal, hits + " hits");

        // The death reaches the scene: one more kill, one monster fewer, and the body leaves.
        Assert.Equal(killsBefore + 1, SingletonObject<TriggerManager>.GetInst().KillMonsterNum());
        Assert.Equal(aliveBefore - 1, scene.GetMonsterNum());
        PlayerLoop.Step((int)(Monster.DEAD_REMOVE_TIME * 30) + 10);
        Assert.Null(scene.GetNpc(monster.Index));
        Assert.False(avatar.IsDead());
    }

    [Fact]
    public void ALearnedSkillCastFromTheBarSpendsItsMpAndCoolsDown()
    {
        BattleScene scene = EnterChallenge(1001);
        TestHarness.SendGM("/lv 3");
        Avatar avatar = SingletonObject<Avatar>.GetInst();
        // Not learned yet: the bar shows the skill but does not take the tap.
        Assert.False(UICamera.Click(TestHarness.FindActive("(Button)joystick_skill1")));

        // The hero screen's skill tab spends the level-up points on the active skills.
        TestHarness.Click("(Button)playerinfo");
        TestHarness.Click("(Toggle)skills");
        foreach (GameObject addLevel in TestHarness.FindAllActive("(Button)addlevel"))
            UICamera.Click(addLevel);
        TestHarness.Click("(Button)back");
        PlayerLoop.Step();

        long mp = avatar.GetMp();
        TestHarness.Click("(Button)joystick_skill1");
        CInitiativeSkill cast = avatar.SkillList.Find(s => s.CD > 0);
        Assert.Equal(mp - cast.GetSkillUpInfo().GetCostValue(), avatar.GetMp());
        Assert.Equal(((int)cast.GetSkillInfo().CD).ToString(), TestHarness.Text("(Label)joystick_cdtime1"));

        // Cooling down: a second tap spends nothing and the cooldown runs on.
        PlayerLoop.Step(30);
        mp = avatar.GetMp();
        TestHarness.Click("(Button)joystick_skill1");
        Assert.True(avatar.GetMp() >= mp);
        Assert.True(cast.CD < cast.GetSkillInfo().CD - 1f);

        // Cooled down but short of mp: refused (SkillManager.IsMpEnough), nothing spent.
        cast.CD = 0;
        avatar.SetMp(cast.GetSkillUpInfo().GetCostValue() - 1);
        Assert.False(avatar.UseSkillManully(cast.GetSkillID()));
        Assert.Equal(cast.GetSkillUpInfo().GetCostValue() - 1, avatar.GetMp());
    }

    [Fact]
    public void PotionsOnTheHudRestoreHpAndMpByTheirRowsShare()
    {
        EnterChallenge(1001);
        Avatar avatar = SingletonObject<Avatar>.GetInst();
        avatar.SetHp(100);
        avatar.SetMp(0);
        List<GameObject> potions = TestHarness.FindAllActive("(Button)item");
        Assert.Equal(2, potions.Count);

        // The first holds the hp potion (48000007), the second the mp potion (48000008): each adds
        // its ScriptArg in 1/10000 of the maximum and is used up.
        Assert.True(UICamera.Click(potions[0]));
        Assert.True(UICamera.Click(potions[1]));
        Assert.Equal(100 + avatar.GetMaxHp() * 3000 / 10000, avatar.GetHp());
        Assert.Equal(avatar.GetMaxMp() * 3000 / 10000, avatar.GetMp());
        Assert.Equal(0, SingletonObject<ItemManager>.GetInst().GetItemNum(DEFINE.ITEM_HP));
        Assert.Equal(0, SingletonObject<ItemManager>.GetInst().GetItemNum(DEFINE.ITEM_MP));
    }

    [Fact]
    public void AWonTowerFloorOpensTheNextOneAndItsChiefCountsForTheBossMission()
    {
        EnterChallenge(2001);
        ForverData data = TestHarness.Forver;
        int tries = data.TowerNum;
        MissionData bossMission = data.MissionList.Find(m => m.MissionID == 2);
        Assert.Equal(0, bossMission.Process);

        // The floor is won by killing its chief (the scene's KillNpc condition).
        TestHarness.Click("(Button)auto");
        Assert.True(TestHarness.StepUntil("panel_ui_battleresult_win", 6000), "floor 1 not won");
        Assert.Equal(1, data.TowerFloor);
        Assert.Equal(tries - 1, data.TowerNum);
        Assert.Equal(1, bossMission.Process);

        // Next: the second floor, its own row and map.
        TestHarness.Click("(Button)next");
        Assert.True(TestHarness.StepUntil("panel_ui_battle", 300), "no second floor");
        Assert.Equal(2002, SingletonObject<AvatarDataManager>.GetInst().CurrChallengeID);
        Assert.Equal(20002, SingletonObject<BattleScene>.GetInst().SceneContent.Key);
        Assert.True(TestHarness.StepUntil("panel_ui_battleresult_win", 6000), "floor 2 not won");
        Assert.Equal(2, data.TowerFloor);
    }

    [Fact]
    public void EndlessFloorsFollowOneAnotherAsTheirMonstersFall()
    {
        BattleScene scene = EnterChallenge(3001);
        ForverData data = TestHarness.Forver;
        Assert.Equal(0, data.ForverFloor);
        // Floor 1 takes its monsters from the first endless row, at the floor's level (floor + 50).
        List<Monster> monsters = EvilMonsters(scene);
        Assert.All(monsters, m => Assert.Contains((int)m.NpcType, HolderManager.m_ForverFightHolder.GetStaticInfo(1).MonsterList));
        Assert.All(monsters, m => Assert.Equal(50, m.Level));

        TestHarness.Click("(Button)auto");
        for (int i = 0; i < 3000 && data.ForverFloor < 2; i++)
            PlayerLoop.Step();
        Assert.True(data.ForverFloor >= 2, "floor " + data.ForverFloor);
        Assert.False(SingletonObject<Avatar>.GetInst().IsDead());
    }

    [Fact]
    public void MonstersOfALevelWithExtraSkillsShowThemOnTheHud()
    {
        BattleScene scene = EnterChallenge(2002);
        // The floor's trigger gives its monsters the Tower Lord skill: a passive skill on each and
        // the HUD's special-skill button, which lists it.
        Assert.All(EvilMonsters(scene), m => Assert.Contains(m.UnActiveSkillList, s => s.GetSkillUpID() == 7502501));
        TestHarness.Click("(Button)viewspecial");
        List<string> titles = TestHarness.FindAllActive("(Label)title").ConvertAll(go => go.GetComponent<UILabel>().text);
        Assert.Contains(Common.GetText(HolderManager.m_SkillUpHolder.GetStaticInfo(7502501).SkillName), titles);
    }

    [Fact]
    public void DropsPickedUpInBattleCountOnTheCollectMission()
    {
        // From level 5 the mission screen's refresh offers the collect mission (48000007).
        TestHarness.EnterHome("/lv 5", "/diamond 50");
        TestHarness.Click("(Button)mission");
        PlayerLoop.Step(10);
        TestHarness.Click("(Button)refresh");
        ForverData data = TestHarness.Forver;
        MissionData pickUps = data.MissionList.Find(m => m.MissionID == 4);
        Assert.Equal(0, pickUps.Process);

        ItemManager items = SingletonObject<ItemManager>.GetInst();
        int loot = items.GetItemNum(DEFINE.ITEM_HP);
        UnityEngine.Random.InitState(5);
        TestHarness.SendGM("/challenge 1001");
        PlayerLoop.Step(10);
        TestHarness.Click("(Button)auto");
        Assert.True(TestHarness.StepUntil("panel_ui_battleresult_win", 6000), "no win screen");
        TestHarness.Click("(Button)exit");
        int picked = items.GetItemNum(DEFINE.ITEM_HP) - loot;
        Assert.True(picked > 0, "nothing dropped");
        Assert.Equal(System.Math.Min(picked, HolderManager.m_MissionHolder.GetStaticInfo(4).CompleteArg[1] * pickUps.Quality), pickUps.Process);
    }
}
