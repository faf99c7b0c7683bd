/*
 * Tests face tracking driven by the face file the tracker reads through TRACKER_FACE, which
 * App.Face can rewrite line by line. Covered are the pose of the glasses and camera, start, stop
 * and pause, the recommended-size call, pupil distance measurement and its persistence in the data
 * folder, get_Measure, face coordinates, the offline report, feature lines and face-shape
 * classification.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

public class TrackingTests
{
    /// <summary>
    /// Find returns null unless the object is active, so this reads whether the glasses are on
    /// show.
    /// </summary>
    static bool GlassesShown() { return App.Find("Glasses 01") != null; }

    [Fact]
    public void GlassesFollowTheFaceFilesPoseAndTheCameraFollowsItsFocus()
    {
        var app = new App();
        // Start-up writes the tracker configuration into the data folder.
        Assert.True(File.Exists(Path.Combine(app.Data, "HT - LowPerformance.cfg")));
        var glasses = App.Find("Glasses 01").transform;
        Assert.True((glasses.position - new Vector3(0, 0, 0.5f)).magnitude < 1e-4);
        Assert.True((glasses.eulerAngles - new Vector3(4, 354, 2)).magnitude < 1e-3);
        // 288 / 352 ≈ 0.818, divided by 1.5 ≈ 0.545, atan ≈ 28.6°, doubled ≈ 57.2°.
        double fov = 2 * Math.Atan(288.0 / 352 / 1.5) * 180 / Math.PI;
        Assert.Equal(fov, Camera.main.fieldOfView, 3);
        // -100 × 512 / 352 ≈ -145.45. The negative x scale flips the quad horizontally.
        Assert.Equal(-100f * 512 / 352, App.Find("VideoQuad").transform.localScale.x, 3);

        app.Do("CSharpManager StopTracker");
        Assert.False(GlassesShown());
        app.Do("CSharpManager StartTracker");
        Assert.True(GlassesShown());
        app.Do("pause");
        Assert.False(GlassesShown());
        app.Do("resume");
        Assert.True(GlassesShown());

        // A 480x640 frame in a 512x1024 texture: the quad moves by half the width's padding.
        var tracker = App.Get<Tracker>("Tracker");
        (tracker.ImageWidth, tracker.ImageHeight, tracker.TexWidth, tracker.TexHeight) = (480, 640, 512, 1024);
        app.Do("frames 1");
        // 100 × 512 / 480 ≈ 106.67, times 32 / 512 = 6.67, halved ≈ 3.33.
        Assert.Equal(100f * 512 / 480 * (32f / 512) / 2, App.Find("VideoQuad").transform.position.x, 3);
    }

    [Fact]
    public void WithoutFacePointsTheStatusIsZeroAndTheGlassesStayHidden()
    {
        // Returning null for each line that starts with "point" drops it from the face file.
        var app = new App(App.Face(l => l.StartsWith("point") ? null : l)).Do("frames 3");
        Assert.Equal(0, App.Get<Tracker>("Tracker").TrackerStatus);
        Assert.False(GlassesShown());
    }

    [Fact]
    public void RecommendedSizeIsSentWhenTrackingTurnsGoodAndAgainOnlyAfterItWasLost()
    {
        var app = new App().Do("frames 10");
        Assert.Equal(new[] { "73|25|150|63.5" }, App.Args("RecommendSize"));
        // Losing and regaining tracking sends the size a second time.
        app.Do("CSharpManager StopTracker", "CSharpManager StartTracker", "frames 3");
        Assert.Equal(2, App.Args("RecommendSize").Length);
    }

    [Fact]
    public void PupilDistanceComesFromTheTrackerThenFromTheCardAndIsKeptForTheNextStart()
    {
        var app = new App();
        // Before any measurement, the value comes from the tracker.
        Assert.Equal(63.5f, App.Get<DetectionPD>("CSharpManager").PDFloat);
        app.Do("CSharpManager GoDetectionPD");
        // 0.2 of the 352-pixel frame between the pupils, and a 96-pixel strip for 85.6 mm.
        double pd = Math.Round(0.2 * 352 * 0.0856 / 96 * 1000, 2);
        Assert.Equal(new[] { pd.ToString() }, App.Args("SaveDetectionPD"));
        Assert.Equal("73|25|150|" + pd, App.Args("RecommendSize").Last());

        // A second App on the same data folder starts with the saved value and sends it in its
        // single RecommendSize call.
        new App(data: app.Data).Do("frames 2");
        Assert.Equal((float)pd, App.Get<DetectionPD>("CSharpManager").PDFloat);
        Assert.Equal(new[] { "73|25|150|" + pd }, App.Args("RecommendSize"));
    }

    [Fact]
    public void BackNoDetectionPdStopsAMeasurementThatHasNotFinished()
    {
        // The measurement is started while tracking is stopped and cancelled before tracking
        // returns, so nothing is saved and the flag is cleared.
        var app = new App().Do("CSharpManager StopTracker", "CSharpManager GoDetectionPD", "CSharpManager BackNoDetectionPD");
        app.Do("CSharpManager StartTracker", "frames 3");
        Assert.Empty(App.Args("SaveDetectionPD"));
        Assert.False(App.Get<DetectionPD>("CSharpManager").isGoDetectionPD);
    }

    [Fact]
    public void GetMeasureSendsTheFifteenValuesAfterSamplingAndReportsTheProgressOfA()
    {
        // Six hundred frames aren't enough; three more produce one getMeasure call.
        var app = new App().Do("CSharpManager get_Measure 30+62", "frames 600");
        Assert.Empty(App.Args("getMeasure"));
        app.Do("frames 3");
        var json = JsonMapper.ToObject(Assert.Single(App.Args("getMeasure")));
        // Ordinal sorting gives a fixed order for comparing the fifteen keys.
        Assert.Equal(new[] { "A", "ANPF", "ANPL", "ATL", "B", "DBHC", "DBL", "DBNP", "DBOB", "H3", "H4", "PD", "TL", "TL1", "TL2" }, json.Keys.OrderBy(k => k, StringComparer.Ordinal));
        Assert.Equal(63.0, (double)json["PD"], 3);
        // 12.09 + 0.21235555 × 63 ≈ 25.468.
        Assert.Equal(12.09 + 0.21235555 * 63.0, (double)json["DBNP"], 3);
        // Progress runs 1 to 602, one call per frame, in order.
        Assert.Equal(Enumerable.Range(1, 602).Select(i => i.ToString()), App.Args("AMeasureProgress"));
    }

    [Fact]
    public void CancelMeasureStopsItAndNothingIsSent()
    {
        // Cancelled after ten frames; 650 more frames send nothing and remove the PD object.
        var app = new App().Do("CSharpManager get_Measure 30+62", "frames 10", "CSharpManager cancel_Measure", "frames 650");
        Assert.Empty(App.Args("getMeasure"));
        Assert.Null(App.Find("PD"));
    }

    [Fact]
    public void MeasureParametersAreReadWithAPointInAnyLocaleAndAMissingOneIsReported()
    {
        var app = new App();
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        // Parsed with a decimal point even under a German culture; with these values B is 46.5.
        app.Do("CSharpManager get_Measure 30.5+62.5");
        Assert.Equal(46.5, (double)App.Get<MeasureDataJson>("CSharpManager").data["B"], 3);
        // "30" has one value and is reported once through DealLoadEvent. "a+b" throws a
        // FormatException, which the engine records, and the later TestToast still runs.
        app.Do("CSharpManager get_Measure 30", "CSharpManager get_Measure a+b", "CSharpManager TestToast after");
        Assert.Equal(new[] { "参数传递出错啦！" }, App.Args("DealLoadEvent"));
        Assert.Equal(new[] { typeof(FormatException) }, Engine.Exceptions.Select(e => e.GetType()));
        Assert.Equal(new[] { "after" }, App.Args("Toast"));
    }

    [Fact]
    public void ResetFaceDetectTakesTheCoordinatesOnceTrackingIsGood()
    {
        // ResetFaceDetect while tracking is stopped leaves abs_coord empty.
        var app = new App().Do("CSharpManager StopTracker", "CSharpManager ResetFaceDetect", "frames 2");
        var user = App.Get<UserInfoManager>("CSharpManager");
        Assert.Equal("", App.Field<string>(user, "abs_coord"));
        app.Do("CSharpManager StartTracker");
        Assert.False(user.isDetectionFace);
        string[] relative = App.Field<string>(user, "relat_coord").Split('/');
        // Pupil 3.5 is the fifth point of group 3, after the fourteen points of group 2.
        Assert.Equal("0.0315", relative[18 * 3]);
        // Index 56 is point 18's third value.
        Assert.Equal(0.55f, float.Parse(App.Field<string>(user, "abs_coord").Split('/')[18 * 3 + 2]), 4);
        // td_coord holds two values per point, so index 36 is point 18's x.
        Assert.Equal("0.4", App.Field<string>(user, "td_coord").Split('/')[18 * 2]);
    }

    [Fact]
    public void OfflineWhileDetectingSendsNotNetOnceAnOutage()
    {
        var app = new App().Do("CSharpManager StopTracker", "CSharpManager ResetFaceDetect", "offline", "frames 3");
        // Going offline during detection sends NotNet once; going online and offline again adds
        // one more.
        Assert.Equal(new[] { "NotNet" }, App.Args("DealLoadEvent"));
        app.Do("online", "offline");
        Assert.Equal(2, App.Args("DealLoadEvent").Length);
    }

    [Fact]
    public void FeatureLinesAreDrawnOnTheOtherCamerasOnlyWhileTracking()
    {
        var app = new App();
        // While tracking, only Video Camera 01 gets a line, and the first line ends at (1, 1, 0).
        Assert.Equal(new[] { "Video Camera 01" }, GL.Lines.Select(l => l.camera));
        Assert.Equal(new Vector3(1, 1, 0), GL.Lines[0].to);
        app.Do("CSharpManager StopTracker");
        Assert.Empty(GL.Lines);
    }

    static float[] Points(params (int index, float x, float y)[] points)
    {
        // Twelve points with three values each. The z values and any point not given stay 0.
        var values = new float[36];
        foreach (var p in points) { values[p.index * 3] = p.x; values[p.index * 3 + 1] = p.y; }
        return values;
    }

    public static IEnumerable<object[]> Shapes()
    {
        // Points 0 and 6 give the height, 2 and 10 the width.
        yield return new object[] { FaceShape.Square, Points((0, 0, 0), (6, 0, -3), (2, 0, 0), (10, 1, 0)) };
        yield return new object[] { FaceShape.Round, Points((0, 0, 0), (6, 0, -1), (2, -0.5f, 0), (10, 0.5f, 0), (4, 0.3f, -0.5f)) };
        yield return new object[] { FaceShape.Base_Up_Triangle, Points((0, 0, 0), (6, 0, -1.4f), (2, -0.5f, 0), (10, 0.5f, 0), (4, 0.5f, -1.3f)) };
        yield return new object[] { FaceShape.Oval, Points((0, 0, 0), (6, 0, -1.4f), (2, -0.5f, 0), (10, 0.5f, 0), (4, 0.2f, -0.9f), (5, 0.3f, -1)) };
        yield return new object[] { FaceShape.Base_Down_Triangle, Points((0, 0, 0), (6, 0, -1.4f), (2, -0.5f, 0), (10, 0.5f, 0), (4, 0.2f, -0.9f), (5, 0.05f, -1)) };
    }

    [Theory]
    [MemberData(nameof(Shapes))]
    public void GetFaceShapeClassifiesTwelvePoints(FaceShape shape, float[] points)
    {
        // App runs only so that a Tracker exists; the points are passed straight to GetFaceShape.
        new App();
        Assert.Equal(shape, App.Get<Tracker>("Tracker").GetFaceShape(points));
    }
}
