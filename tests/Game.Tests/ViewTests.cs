/*
 * Opens every screen reachable from the town's npcs and menu buttons, and collects what goes wrong
 * instead of stopping at the first failure. Screens come from two sources: mediators UIManager
 * looks up by panel name, and the button screens' singletons. For each screen the test opens it,
 * runs three frames, and checks that it reports open and that its panel is active. It then closes
 * the screen and runs two more frames. Logged exceptions and view lookup errors are added to the
 * same list, and the test asserts once at the end that the list is empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ViewTests
{
    // The panels UIManager.GetMediator names (the shops' and npcs' ways in).
    static readonly string[] ManagerPanels =
    {
        "panel_ui_shop", "panel_ui_skill", "panel_ui_challenge", "panel_ui_protectup", "panel_ui_depot",
        "panel_ui_lottery", "panel_ui_equipstrength", "panel_ui_mercenaryshop", "panel_ui_secretshop",
        "panel_ui_fuwenshop", "panel_ui_transform", "panel_ui_spaceshop", "panel_ui_maptrusteeship",
    };

    // The screens the home hub's buttons (HomeMainMediator, its role bar) and the battle HUD's (BattleInfoMediator) open.
    static IEnumerable<BaseMediator> ButtonScreens()
    {
        yield return SingletonObject<PauseGameMediator>.GetInst();
        yield return SingletonObject<AchieveMediator>.GetInst();
        yield return SingletonObject<MissionMediator>.GetInst();
        yield return SingletonObject<TarotMediator>.GetInst();
        yield return SingletonObject<MercenaryMediator>.GetInst();
        yield return SingletonObject<GodRoadMediator>.GetInst();
        yield return SingletonObject<RelicsMediator>.GetInst();
        yield return SingletonObject<TanxianMediator>.GetInst();
        yield return SingletonObject<RechargeMediator>.GetInst();
        yield return SingletonObject<SignInMediator>.GetInst();
        yield return SingletonObject<SponsorShopMediator>.GetInst();
        yield return SingletonObject<CollectMediator>.GetInst();
        yield return SingletonObject<OfflineMediator>.GetInst();
        yield return SingletonObject<WenshenMediator>.GetInst();
        yield return SingletonObject<PlayerInfoMediator>.GetInst();
        yield return SingletonObject<ViewSpecialMediator>.GetInst();
        yield return SingletonObject<EatSpecialMediator>.GetInst();
    }

    [Fact]
    public void EveryScreenTheMenusReachOpensWithItsView()
    {
        TestHarness.EnterHome();
        List<string> faults = new List<string>();
        string current = null;
        // The handler tags each logged fault with the screen open at the time. current is set
        // before each Open, so a message names the screen that caused it.
        Application.logMessageReceived += (text, stack, type) =>
        {
            if (type == LogType.Exception || text.Contains("Can't find elementBase") || text.Contains("PanelContent"))
                faults.Add(current + ": " + text);
        };

        // The fighter shop shows its own view once the fighter is bought (else it offers the gift instead).
        TestHarness.Hero.IsBuyMercenary = 1;

        List<BaseMediator> screens = new List<BaseMediator>();
        foreach (string name in ManagerPanels)
            screens.Add(SingletonObject<UIManager>.GetInst().GetMediator(name));
        screens.AddRange(ButtonScreens());

        foreach (BaseMediator screen in screens)
        {
            current = screen.GetType().Name;
            // Catching here turns a throwing screen into one entry, and the loop goes on to the
            // rest.
            try
            {
                screen.Open();
                PlayerLoop.Step(3);
                // A screen counts as shown only if it reports open and its panel object is also
                // active in the scene.
                if (!screen.IsOpen || TestHarness.FindActive(screen.PanelName) == null)
                    faults.Add(current + ": not shown");
                // Only a screen that reports open is closed, so a failed open is not followed by a
                // Close.
                if (screen.IsOpen)
                    screen.Close();
                PlayerLoop.Step(2);
            }
            catch (Exception e)
            {
                faults.Add(current + ": " + e);
            }
        }

        // Asserting on the whole list reports every failing screen together.
        Assert.Empty(faults);
    }
}
