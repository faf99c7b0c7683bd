/*
 * Tests touch gestures and screenshots. Tried loads one frame; a tap at the centre then selects
 * it, which sends STransformObject. The start x of a one-finger drag picks the gesture: 540 moves
 * the glasses and 100 tilts them. Capture tests read the written file back, check that it is a
 * JPEG, and delete it.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class TouchAndPhotoTests
{
    static readonly string url = new Uri(App.Bundle()).AbsoluteUri;
    static GlassesListManager List { get { return GlassesListManager._instance; } }

    static App Tried() { return new App().Do("CSharpManager GetModel " + url + "+1", "frames 8"); }

    /// <summary>
    /// Starts at y 960, repeats a move to y 1000 with delta (0, dy) the given number of times, then
    /// releases.
    /// </summary>
    static App Drag(App app, float x, float dy, int frames)
    {
        app.Do("touch began " + x + " 960");
        for (int i = 0; i < frames; i++) app.Do("touch moved " + x + " 1000 0 " + dy);
        return app.Do("touch ended " + x + " 1000");
    }

    [Fact]
    public void ATapSelectsTheGlassesAndAMiddleDragMovesThemWithinTheirLimit()
    {
        var app = Tried().Do("tap 540 960");
        Assert.Single(App.Args("STransformObject"));
        Drag(app, 540, 40, 30);
        // Thirty 40-pixel moves stop at the slot's upper limit of about 0.0011. Five moves back
        // bring it to between 0.0005 and 0.0007.
        Assert.InRange(App.Find("ParentAddChild01").transform.localPosition.y, 0.001f, 0.0011f + 1e-6f);
        Drag(app, 540, -40, 5);
        Assert.InRange(App.Find("ParentAddChild01").transform.localPosition.y, 0.0005f, 0.0007f);
    }

    [Fact]
    public void ASideDragTiltsAndTheReleaseSnapsTheTilt()
    {
        var app = Drag(Tried().Do("tap 540 960"), 100, 40, 10);
        // Ten moves give 10 × 0.5 × 40 / 30 ≈ 6.67 degrees. Thirty more moves and a release leave
        // exactly 10.
        Assert.Equal(10 * 0.5f * 40 / 30, List.OriginalTry.transform.localEulerAngles.x, 2);
        Drag(app, 100, 40, 30);
        Assert.Equal(10, List.OriginalTry.transform.localEulerAngles.x, 3);
    }

    [Fact]
    public void APinchScalesWithinAFifthOfTheOriginal()
    {
        var app = Tried().Do("tap 540 960");
        // One finger holds at 400 while the other starts at 680, 280 pixels apart. Spreading to
        // 480 apart scales to 11, and spreading to 680 apart keeps 11, so 11 is the cap.
        app.Do("touch stationary 400 960; began 680 960", "touch moved 300 960; moved 780 960");
        Assert.Equal(11, List.OriginalTry.transform.localScale.x, 3);
        app.Do("touch moved 200 960; moved 880 960");
        Assert.Equal(11, List.OriginalTry.transform.localScale.x, 3);
    }

    [Fact]
    public void FiveIdleSecondsReleaseTheGlassesAndClearTouchRemovesAllFrames()
    {
        var app = Tried().Do("tap 540 960");
        int released = App.Args("DTransformObject").Length;
        // After 148 idle frames there is no release yet; the 150th frame brings exactly one
        // DTransformObject.
        app.Do("frames 148");
        Assert.Equal(released, App.Args("DTransformObject").Length);
        app.Do("frames 2");
        Assert.Equal(released + 1, App.Args("DTransformObject").Length);
        var frame = List.OriginalTry;
        app.Do("CSharpManager ClearTouch");
        // Unity's overloaded == reports a destroyed object as null, which is why this compares
        // with == and doesn't use Assert.Null.
        Assert.True(frame == null);
        Assert.Empty(List.OriginalGlassesList);
    }

    /// <summary>
    /// The Guid's "N" form is 32 hex digits with no hyphens, so every run writes to its own folder.
    /// </summary>
    static string Folder() { return "tryon-test-" + Guid.NewGuid().ToString("N"); }

    static void AssertJpeg(string path, string folder)
    {
        Assert.StartsWith("/mnt/sdcard/" + folder + "/ralvotec_snap", path);
        byte[] data = File.ReadAllBytes(path);
        // A JPEG starts with the bytes FF D8. The whole folder is removed afterwards.
        Assert.Equal(new byte[] { 0xFF, 0xD8 }, data.Take(2));
        Directory.Delete(Path.GetDirectoryName(path), true);
    }

    [Fact]
    public void GoTryCaptureWritesAJpegOfTheMainCameraAndSendsItsPath()
    {
        string folder = Folder();
        new App().Do("CSharpManager GoTryCapture " + folder, "frames 1");
        AssertJpeg(Assert.Single(App.Args("TryCapture")), folder);
        // No screen-sized Texture2D remains, so the capture texture has been released.
        Assert.DoesNotContain(Resources.FindObjectsOfTypeAll<Texture2D>(), t => t.width == Screen.width && t.height == Screen.height);
    }

    [Fact]
    public void GoContrastCaptureHidesTheCountersAndWritesTheScreenLater()
    {
        string folder = Folder();
        var app = new App().Do("CSharpManager GoContrastTry " + url + "+1+" + url + "+1", "frames 10", "CSharpManager GoContrastCapture " + folder);
        Assert.Null(App.Find("ContrastNum_Container"));
        // The counters are hidden at once. Nothing is written within 7 frames, but one file exists
        // after 10, and then the counters come back.
        app.Do("frames 7");
        Assert.Empty(App.Args("ContrastCapture"));
        app.Do("frames 3");
        AssertJpeg(Assert.Single(App.Args("ContrastCapture")), folder);
        Assert.NotNull(App.Find("ContrastNum_Container"));
    }

    [Fact]
    public void AnEmptyFolderNameUsesUnity()
    {
        // With no folder argument the file goes to "unity". Only the file is deleted, not that
        // shared folder.
        new App().Do("CSharpManager GoTryCapture");
        string path = Assert.Single(App.Args("TryCapture"));
        Assert.StartsWith("/mnt/sdcard/unity/", path);
        File.Delete(path);
    }
}
