/*
 * Checks that GM commands typed into the panel reach the game's data. Each test enters the home
 * hub and reads its baseline values first. It then sends commands and compares the new values
 * against that baseline.
 */
using UnityEngine;
using Xunit;

public class GMCommandTests
{
    [Fact]
    public void TypedCommandsReachTheGameAndMissingArgumentsChangeNothing()
    {
        TestHarness.EnterHome();
        // The panel is closed until its toggle is clicked.
        Assert.False(GUI.Type("GMCommand", "/gold 1000"));
        TestHarness.OpenGM();

        ItemManager items = SingletonObject<ItemManager>.GetInst();
        ForverData forver = TestHarness.Forver;
        // Counts are read before any command, so the checks below hold whatever the save already
        // holds.
        int potions = items.GetItemNum(DEFINE.ITEM_HP);
        int gold = forver.Gold;

        TestHarness.SendGM("/item 48000007 5");
        Assert.Equal(potions + 5, items.GetItemNum(DEFINE.ITEM_HP));

        TestHarness.SendGM("/gold 1000");
        Assert.Equal(gold + 1000, forver.Gold);

        // With no amount given, gold must stay at the total after the first grant.
        TestHarness.SendGM("/gold");
        Assert.Equal(gold + 1000, forver.Gold);
    }

    [Fact]
    public void LevelUpRaisesMaxHpByTheStrengthTheLevelRowsGrow()
    {
        TestHarness.EnterHome();
        AvatarDataManager manager = SingletonObject<AvatarDataManager>.GetInst();
        PlayerContent row = HolderManager.m_PlayerHolder.GetStaticInfo(manager.MyAvatarData.PlayerID);
        // At the start, max HP is the row's Hp plus four times the row's base strength,
        // Strength[0].
        Assert.Equal(row.Hp + row.Strength[0] * 4, manager.CurrCharacterCard.GetAttr(EnumAttr.ATTR_MAXHP));

        // Level 6: strength grows by a fraction a level; the card keeps its whole part.
        TestHarness.OpenGM();
        TestHarness.SendGM("/lv 6");
        // Level 6 is five levels past 1. For example, Strength 10 and 1.5 give 17.5, which the
        // cast cuts to 17, so max HP is Hp + 68.
        int strength = (int)(row.Strength[0] + row.Strength[1] * 5);
        Assert.Equal(strength, manager.CurrCharacterCard.GetAttr(EnumAttr.ATTR_STRENGTH));
        Assert.Equal(row.Hp + strength * 4, manager.CurrCharacterCard.GetAttr(EnumAttr.ATTR_MAXHP));
    }
}
