/*
 * Drives frame loading and comparison end to end: each test starts a fresh App, sends messages to
 * CSharpManager or the test object as the platform would, advances frames so the loads can finish,
 * then inspects the scene and the calls recorded on AndroidJavaObject. Frames are passed as
 * url+number pairs joined by plus signs. GlassesListManager keeps one list of copies per
 * ParentAddChild slot, plus OriginalTry and ContrastTry for the frames on show. App turns off
 * parallel test runs, so the static singleton and the static call log are read by one test at a
 * time.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

public class GlassesTests
{
    /// <summary>
    /// Built once, when the class is first used. If the script exits non-zero, the Assert inside
    /// Bundle throws during static initialisation, and every test in the class fails with a type
    /// initialisation error.
    /// </summary>
    static readonly string bundle = App.Bundle();
    static readonly string url = new Uri(bundle).AbsoluteUri;
    static GlassesListManager List { get { return GlassesListManager._instance; } }

    /// <summary>
    /// Single throws unless exactly one renderer has that name. A bundle with a missing or
    /// duplicated part therefore fails here instead of comparing the wrong material.
    /// </summary>
    static Material Part(GameObject frame, string part)
    {
        return frame.GetComponentsInChildren<MeshRenderer>().Single(r => r.name == part).material;
    }

    [Fact]
    public void GetModelLoadsFourCopiesAndShowsTheFirstInTheFirstMaterial()
    {
        // Eight frames give the load and the instantiation time to finish. The "+1" is the number
        // paired with the url.
        var app = new App().Do("CSharpManager GetModel " + url + "+1", "frames 8");
        Assert.Equal(new[] { "YES", "NO" }, App.Args("DealLoadEvent"));
        // Assert.Single on each list checks that one GetModel puts exactly one copy into each of
        // the four lists.
        var copies = new[] { List.OriginalGlassesList, List.ContrastGlassesList, List.BAContrastGlassesList, List.BBContrastGlassesList }.Select(l => Assert.Single(l)).ToArray();
        // The parents follow the list order, slot 01 to 04, and only the copy in the first slot is
        // active.
        Assert.Equal(new[] { "ParentAddChild01", "ParentAddChild02", "ParentAddChild03", "ParentAddChild04" }, copies.Select(c => c.transform.parent.name));
        Assert.Equal(new[] { true, false, false, false }, copies.Select(c => c.activeSelf));
        Assert.Same(copies[0], List.OriginalTry);
        var rim = Part(copies[0], "Rim");
        Assert.Equal("Standard", rim.shader.name);
        Assert.Equal(new Color(0.05f, 0.05f, 0.05f, 1), rim.GetColor("_Color"));
        var lens = Part(copies[0], "Lens");
        // In Unity, 3000 is the Transparent render queue. Together with _ALPHAPREMULTIPLY_ON, this
        // checks that the lens was given a premultiplied transparent material.
        Assert.Equal(3000, lens.renderQueue);
        Assert.True(lens.IsKeywordEnabled("_ALPHAPREMULTIPLY_ON"));
    }

    [Fact]
    public void GetModelServedOverHttpLoadsTheFrame()
    {
        using var server = new HttpListener();
        // Gives a port from 18000 to 18999, taken from the process id, so that test processes
        // running side by side are unlikely to clash. For example, pid 4321 gives 18321.
        int port = 18000 + Environment.ProcessId % 1000;
        server.Prefixes.Add("http://127.0.0.1:" + port + "/");
        server.Start();
        // Answers a single request with the bundle's bytes. Join below returns only after the host
        // has fetched the file.
        var serving = new Thread(() =>
        {
            var context = server.GetContext();
            byte[] data = File.ReadAllBytes(bundle);
            context.Response.OutputStream.Write(data, 0, data.Length);
            context.Response.Close();
        });
        serving.Start();
        new App().Do("CSharpManager GetModel http://127.0.0.1:" + port + "/frame.bundle+1", "frames 8");
        serving.Join();
        Assert.Equal(new[] { "YES", "NO" }, App.Args("DealLoadEvent"));
        Assert.NotNull(List.OriginalTry);
    }

    [Fact]
    public void GetModelReportsAFailedUrlAndAMalformedParameter()
    {
        // A url that can't be read, three frames for the failure to surface, then a parameter
        // whose extra "+2" breaks the url/number pairing.
        new App().Do("CSharpManager GetModel file:///nowhere/frame.bundle+1", "frames 3", "CSharpManager GetModel " + url + "+1+2");
        // Expected in order: YES as the first load starts, NULL for the failed load, then the
        // message for the malformed parameter. Nothing loads, so OriginalTry stays null.
        Assert.Equal(new[] { "YES", "NULL", "参数传递出错啦！" }, App.Args("DealLoadEvent"));
        Assert.Null(List.OriginalTry);
    }

    [Fact]
    public void GetMaterialAppliesThatMaterialSet()
    {
        var app = new App();
        // The bundle's colours are written with a point, whatever the device's locale.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        app.Do("CSharpManager GetModel " + url + "+1", "frames 8", "CSharpManager GetMaterial Gold", "frames 2");
        var rim = Part(List.OriginalTry, "Rim");
        Assert.Equal("Standard (Specular setup)", rim.shader.name);
        Assert.Equal(new Color(1, 0.86f, 0.57f, 1), rim.GetColor("_SpecColor"));
    }

    [Theory]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    public void GoContrastTrySplitsTheScreenWithACounterForEachFrame(int frames)
    {
        // For frames = 3 the parameter is "url+1+url+1+url+1".
        var app = new App().Do("CSharpManager GoContrastTry " + string.Join("+", Enumerable.Repeat(url + "+1", frames)), "frames 10");
        Assert.Equal(new[] { "YES", "NO" }, App.Args("DealLoadEvent"));
        // A viewport at (0.5, 0.5) with size 0.5 is one quarter of the screen.
        Assert.Equal(new Rect(0.5f, 0.5f, 0.5f, 0.5f), App.Get<Camera>("Main Camera 02").rect);
        var labels = new[] { "A", "B", "C", "D" }.Select(n => App.Get<UILabel>(n + "_Label").text).ToArray();
        // Only the quarters in use are checked. With three frames, labels A to C must read 1/3 and
        // D is ignored.
        Assert.Equal(Enumerable.Repeat("1/3", frames), labels.Take(frames));
    }

    [Fact]
    public void ASwipeStepsItsQuarterAndADoubleTapPicksItsFrame()
    {
        var app = new App().Do("CSharpManager GoContrastTry " + url + "+1+" + url + "+2", "frames 10");
        // A 20-pixel leftward swipe at (800, 1500) falls in quarter B. It steps B's counter from
        // 1/3 to 2/3, leaves A at 1/3, and gives the second frame's rim the specular material.
        app.Do("touch began 800 1500", "touch moved 780 1500 -20 0", "touch ended 780 1500");
        Assert.Equal("2/3", App.Get<UILabel>("B_Label").text);
        Assert.Equal("1/3", App.Get<UILabel>("A_Label").text);
        Assert.Equal("Standard (Specular setup)", Part(List.ContrastTry, "Rim").shader.name);
        // The last argument is the tap count. Args joins the call's arguments with "|", so the
        // call carries the frame's name with its number and then the material name. The split view
        // then closes, and the original shows the chosen material.
        app.Do("tap 800 1500 2");
        Assert.Equal(new[] { "frame+2|Gold" }, App.Args("GCGoTryPage"));
        Assert.Null(App.Find("Main Camera 02"));
        Assert.Equal("Standard (Specular setup)", Part(List.OriginalTry, "Rim").shader.name);
    }

    [Fact]
    public void GlassesContrastEndsTheComparisonAndAWrongCountIsAnError()
    {
        string pair = "CSharpManager GoContrastTry " + url + "+1+" + url + "+1";
        var app = new App().Do(pair, "frames 10", pair, "tap 200 1500 2");
        // A double tap while the frames load again is ignored.
        Assert.Empty(Engine.Exceptions);
        Assert.Empty(App.Args("GCGoTryPage"));
        // Once the second load is done, GlassesContrast removes the second camera and the counters
        // and hides OriginalTry.
        app.Do("frames 10", "CSharpManager GlassesContrast");
        Assert.Null(App.Find("Main Camera 02"));
        Assert.Null(App.Find("ContrastNum_Container"));
        Assert.False(List.OriginalTry.activeSelf);
        // This parameter ends with a bare url, so it has an odd number of parts and is rejected.
        // Last is used because the earlier loads already sent YES and NO.
        app.Do("CSharpManager GoContrastTry " + url + "+1+" + url);
        Assert.Equal("参数传递出错啦！", App.Args("DealLoadEvent").Last());
    }

    [Fact]
    public void GoMaterialContrastShowsTheFrameInBothHalvesAndADoubleTapPicksTheMaterial()
    {
        // The same loaded frame appears in both halves. Only the contrast copy's rim gets the
        // tortoise texture; the original stays untextured.
        var app = new App().Do("CSharpManager GetModel " + url + "+1", "frames 8", "CSharpManager GoMaterialContrast Tortoise", "frames 2");
        Assert.NotNull(App.Find("Main Camera 02"));
        Assert.True(List.OriginalTry.activeSelf && List.ContrastTry.activeSelf);
        Assert.Equal("tortoise", Part(List.ContrastTry, "Rim").GetTexture("_MainTex").name);
        Assert.Null(Part(List.OriginalTry, "Rim").GetTexture("_MainTex"));
        app.Do("tap 800 1500 2");
        // Unlike GCGoTryPage, this call carries only the material name.
        Assert.Equal(new[] { "Tortoise" }, App.Args("MCGoTryPage"));

        // A second comparison, then MaterialContrast: the second camera goes, the original stays
        // visible and the contrast copy is hidden.
        app.Do("CSharpManager GoMaterialContrast Gold", "frames 2", "CSharpManager MaterialContrast");
        Assert.Null(App.Find("Main Camera 02"));
        Assert.True(List.OriginalTry.activeSelf);
        Assert.False(List.ContrastTry.activeSelf);
    }
}

public class TestObjectTests
{
    [Fact]
    public void TestGetModelLoadsAFrameThroughTestModelIntoTheFirstTwoSlots()
    {
        // Built with --key, then loaded through the test object rather than CSharpManager.
        string url = new Uri(App.Bundle("YOUR_BUNDLE_DECRYPTION_KEY")).AbsoluteUri;
        var app = new App();
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        // With "+1+3", only slots 1 and 2 receive copies and slot 3 stays empty.
        app.Do("test GetModel " + url + "+1+3", "frames 8");
        // No AssetBundle is still loaded afterwards, so this path unloads the bundle after
        // instantiating from it.
        Assert.Empty(Resources.FindObjectsOfTypeAll<AssetBundle>());
        var copies = new[] { 1, 2, 3 }.Select(i => App.Find("ParentAddChild0" + i).transform.children).ToArray();
        var first = Assert.Single(copies[0]).gameObject;
        Assert.True(first.activeSelf);
        // The GlassesJsonManager on the copy carries the name stored in the bundle.
        Assert.Equal("Sample frame", first.GetComponent<GlassesJsonManager>().glassesName);
        Assert.False(Assert.Single(copies[1]).gameObject.activeSelf);
        Assert.Empty(copies[2]);
        var rim = first.GetComponentsInChildren<MeshRenderer>().Single(r => r.name == "Rim").material;
        Assert.Equal(new Color(0.05f, 0.05f, 0.05f, 1), rim.GetColor("_Color"));
    }
}
