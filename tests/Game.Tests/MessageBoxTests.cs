/*
 * Drives the single-OK message box through the test harness. OpenBox resets the game, initialises
 * the UI manager and opens a box whose callback adds each click type to the caller's list, so the
 * tests can count how often the callback ran. The tests step the player loop so the box can finish
 * opening before a click counts. They then check the shown label, which buttons are present and
 * whether the box is still open.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MessageBoxTests
{
    /// <summary>
    /// Each call begins with TestHarness.Fresh, so any box opened earlier is gone. UIManager must
    /// be initialised before the box is fetched and filled.
    /// </summary>
    static PopFrameMediator OpenBox(string text, List<PopFrameMediator.ClickType> clicks)
    {
        TestHarness.Fresh();
        SingletonObject<UIManager>.GetInst().Init();
        PopFrameMediator box = SingletonObject<PopFrameMediator>.GetInst();
        box.SetPopFrameText(PopFrameType.singleOkButton, text, delegate(PopFrameMediator.ClickType type)
        {
            clicks.Add(type);
        });
        return box;
    }

    [Fact]
    public void OkClosesTheBoxAndRunsTheCallback()
    {
        List<PopFrameMediator.ClickType> clicks = new List<PopFrameMediator.ClickType>();
        PopFrameMediator box = OpenBox("Saved to the cloud.", clicks);
        // Fifteen frames let the box finish opening; a click sent before then is ignored, as the
        // second test shows.
        PlayerLoop.Step(15);

        Assert.True(box.IsOpen);
        Assert.Equal("Saved to the cloud.", TestHarness.Text("(Label)msg_text"));
        // A single-OK box shows no cancel button.
        Assert.Null(TestHarness.FindActive("(Button)msg_cancel"));

        TestHarness.Click("(Button)msg_ok");
        Assert.Equal(new[] { PopFrameMediator.ClickType.clickOk }, clicks);
        Assert.False(box.IsOpen);
        Assert.Null(TestHarness.FindActive("panel_ui_messagebox"));
    }

    [Fact]
    public void OkIsIgnoredWhileTheBoxOpensAndQueuedMessagesFollowInTurn()
    {
        List<PopFrameMediator.ClickType> clicks = new List<PopFrameMediator.ClickType>();
        PopFrameMediator box = OpenBox("first", clicks);
        box.SetPopFrameText(PopFrameType.singleOkButton, "second", delegate(PopFrameMediator.ClickType type)
        {
            clicks.Add(type);
        });
        box.SetPopFrameText(PopFrameType.singleOkButton, "first", null); // the same text again is dropped
        // Only one frame runs, so the box is still opening and the click below must leave the list
        // empty.
        PlayerLoop.Step();

        TestHarness.Click("(Button)msg_ok");
        Assert.Empty(clicks);
        Assert.Equal("first", TestHarness.Text("(Label)msg_text"));

        PlayerLoop.Step(15);
        TestHarness.Click("(Button)msg_ok");
        Assert.Equal(new[] { PopFrameMediator.ClickType.clickOk }, clicks);
        // The box stays open because the queued second message replaces the first once the first
        // is dismissed.
        Assert.True(box.IsOpen);
        Assert.Equal("second", TestHarness.Text("(Label)msg_text"));

        PlayerLoop.Step(15);
        TestHarness.Click("(Button)msg_ok");
        Assert.Equal(new[] { PopFrameMediator.ClickType.clickOk, PopFrameMediator.ClickType.clickOk }, clicks);
        Assert.False(box.IsOpen);
    }
}
