/*
 * Checks behaviour from start-up onwards: the order of the first calls to the activity, when the
 * background disappears, key forwarding, the counter flag, the loading animation, the equipment
 * demo, the test object's start output, and two checks triggered by messages. Every test builds
 * App. With qrScan false, the QRScan message is skipped and only Init and two frames run.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstStartAsksForTheDetectionIntroductionAndHidesTheBackgroundAfterPointEightSeconds()
    {
        var app = new App(qrScan: false);
        Assert.Equal(new[] { "isScanQR", "ShowDetectionIntroduce" }, App.Calls.Select(c => c.method).Take(2));
        Assert.True(App.Find("BG").activeSelf);
        // With the constructor's two frames, that is 24 frames, and BG is still active. After 26
        // it has been destroyed.
        app.Do("frames 22");
        Assert.True(App.Find("BG").activeSelf);
        app.Do("frames 2");
        Assert.Null(App.Find("BG"));
    }

    [Fact]
    public void QrScanBeforeMainShowsTheTryUi()
    {
        new App();
        Assert.Equal(new[] { "isScanQR", "showTryUI" }, App.Calls.Select(c => c.method).Take(2));
    }

    [Fact]
    public void KeysReachTheActivity()
    {
        new App().Do("key Backspace", "key 10", "key Escape", "key Return");
        var keys = new[] { "BackspceEvent", "EnterEvent", "ClickEscape" };
        // Four key inputs produce exactly these three calls, in this order. Where filters out
        // other calls so they don't affect the comparison.
        Assert.Equal(keys, App.Calls.Select(c => c.method).Where(keys.Contains));
    }

    [Fact]
    public void SetActiveGlassesNumberSetsWhetherTheCountersShow()
    {
        var app = new App();
        var list = App.Get<GlassesListManager>("CSharpManager");
        // Only 1 turns the counters on; 0 and 2 both leave them off.
        app.Do("CSharpManager setActiveGlassesNumber 0");
        Assert.False(list.isShowContrastNum);
        app.Do("CSharpManager setActiveGlassesNumber 2");
        Assert.False(list.isShowContrastNum);
        app.Do("CSharpManager setActiveGlassesNumber 1");
        Assert.True(list.isShowContrastNum);
    }

    [Fact]
    public void LoadingAnimationFlipsItsSpriteAndShowsADotASecond()
    {
        var app = new App();
        var cat = App.Get<UISprite>("CatBody");
        string before = cat.spriteName;
        app.Do("frames 6");
        Assert.NotEqual(before, cat.spriteName);
        // Counts how many of Point01 to Point03 exist.
        int Dots() { return Enumerable.Range(1, 3).Count(i => App.Find("Point0" + i) != null); }
        int now = Dots();
        app.Do("frames 30");
        // Thirty frames add one dot and wrap from 3 back to 0. For example, 2 becomes 3, and 3
        // becomes 0.
        Assert.Equal((now + 1) % 4, Dots());
    }

    [Fact]
    public void EquipItemsEquipsAtStartAndTheButtonEquipsARandomItem()
    {
        var app = new App();
        var worn = App.Get<InvEquipment>("Equipment").equippedItems;
        Assert.Equal(new[] { "Sword", "Shield", "Helmet" }, worn.Select(i => i.baseItem.name));
        // The EquipItems component is no longer on Equipment once it has equipped the three items.
        Assert.Null(App.Get<EquipItems>("Equipment"));
        app.Do("RandomItemButton OnClick");
        // worn is the live list, so the button's new item shows up as a fourth entry.
        Assert.Equal(4, worn.Count);
        Assert.InRange(worn[3].itemLevel, 1, 10);
    }

    [Fact]
    public void TestObjectPrintsItsDesLinesAtStart()
    {
        var output = new StringWriter();
        var console = Console.Out;
        // Console output is captured for the start-up only and restored in finally, so a failing
        // start doesn't leave output redirected for later tests.
        Console.SetOut(output);
        try { new App(); }
        finally { Console.SetOut(console); }
        Assert.Contains(test.EncryptDES("11816", "PLACEHLD") + Environment.NewLine, output.ToString());
    }

    [Fact]
    public void TestToastAndTheTextureFormatCheckRunByMessage()
    {
        // Everything after the method name, including the space, reaches TestToast as one
        // argument. checkSupportTextureFormat must not throw.
        new App().Do("CSharpManager TestToast hello there", "CSharpManager checkSupportTextureFormat");
        Assert.Equal(new[] { "hello there" }, App.Args("Toast"));
        Assert.Empty(Engine.Exceptions);
    }
}
