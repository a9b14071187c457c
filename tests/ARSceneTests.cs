/*
 * These tests drive the colouring AR app through Host. Each test starts the harness, loads
 * ARScene, and advances frames while it reports image targets found or lost, taps the screen, or
 * swipes. It then checks what was drawn, which events were recorded, which textures the models
 * use, and which objects were loaded under each target. The last tests call the effect and image
 * helpers directly and run an action file through Example.Main.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Marks these tests as part of the xUnit collection "engine", so they never run in parallel with
/// other tests in it; Host keeps its objects, events and settings in static fields that every test
/// shares.
/// </summary>
[Collection("engine")]
public class ARSceneTests
{
    /// <summary>
    /// Looks up a tip's text in the language currently chosen, so the assertions follow whichever
    /// language is set instead of fixing one string.
    /// </summary>
    static string Tip(string id) { return LanguageManager.GetTipsText(id, LanguageManager.m_Nowlanguage); }
    static MainManarge Main(string page) { return Example.Target(page).GetComponent<MainManarge>(); }
    /// <summary>
    /// Searches every renderer of the model, inactive ones included, for the first main texture 256
    /// pixels wide. The cut page is 256 wide, so this finds it; it gives null once the model shows
    /// its own texture.
    /// </summary>
    static Texture MainTex(GameObject model) { return model.GetComponentsInChildren<Renderer>(true).SelectMany(r => r.materials).Select(m => m.GetTexture("_MainTex")).FirstOrDefault(t => t && t.width == 256); }
    /// <summary>
    /// Taps at a point given from the top-left in pixels, then runs 0.6 seconds of 0.02-second
    /// frames so the tap has time to act.
    /// </summary>
    static void Press(float x, float y) { Host.Tap(x, y); Host.RunSeconds(0.6f); }

    /// <summary>
    /// Puts the static settings of the managers into known states before the scene loads, since
    /// statics outlive scenes. MaxINScreenNum 1 means one page at a time, and
    /// MaxINScreenNumLimitsThePagesShownAtOnce relies on it. One frame follows because Host runs
    /// Start only inside a frame.
    /// </summary>
    static void StartAR(string activatedPages = null)
    {
        Harness.Start(activatedPages);
        MainControlManager.MaxINScreenNum = 1;
        MainControlManager.isMagnifying = 0;
        IOSManager.m_isUIShow = true;
        Host.LoadScene("ARScene");
        Host.RunFrames(1);
    }

    [Fact]
    public void AColouredFreePageIsCutOutAndItsModelsLoadPaintedWithSound()
    {
        StartAR();
        Example.Found("spire");
        Assert.Contains("label " + Tip("imageTips"), Host.Drawn);
        Example.InView("spire", "red");
        Texture2D cut = Main("spire").TargetImage();
        Assert.Equal(256, cut.width);
        // Checks every pixel except the one-pixel border, so a rim from cutting does not fail the
        // test.
        Assert.All(cut.GetPixels(1, 1, 254, 254), c => Assert.True(c.r > 0.85f && c.g < 0.15f && c.b < 0.15f));
        GameObject model = Example.Target("spire").transform.Find("spire").gameObject;
        Assert.Same(cut, MainTex(model));
        Assert.True(Harness.Saw("sound ARCamera: play spire"));
        // Empties Host.Events, so the stop sound checked next is one that was recorded after the
        // page was lost.
        Host.TakeEvents();
        Example.Do("lost spire");
        Assert.False(model.activeSelf);
        Assert.True(Harness.Saw("sound ARCamera: stop"));
        Example.Found("spire");
        Assert.True(model.activeSelf && model.GetComponentsInChildren<Renderer>().All(r => r.enabled));
        Assert.Equal(0, Host.ErrorCount);
    }

    [Fact]
    public void TheCutTextureKeepsThePagesLayout()
    {
        StartAR();
        var page = new Texture2D(2, 2);
        // Texture rows start at the bottom, so the pixels go in this order: red bottom-left, green
        // bottom-right, blue top-left, white top-right. On the 256-pixel cut, (60,60), (190,60)
        // and (60,190) fall in the first three of those quarters, which shows the layout is kept.
        page.SetPixels(new[] { Color.red, Color.green, new Color(0, 0, 1), Color.white });
        string file = Path.Combine(Host.PersistentDataPath, "page.png");
        File.WriteAllBytes(file, page.EncodeToPNG());
        Example.Found("spire");
        Example.InView("spire", file);
        Texture2D cut = Main("spire").TargetImage();
        Assert.Equal(Color.red, cut.GetPixel(60, 60));
        Assert.Equal(Color.green, cut.GetPixel(190, 60));
        Assert.Equal(new Color(0, 0, 1), cut.GetPixel(60, 190));
    }

    [Fact]
    public void ThePageMustBeFullyInView()
    {
        StartAR();
        MainManarge main = Main("spire");
        Example.Found("spire");
        Assert.False(main.IsImageAllInScene());
        // Found alone leaves the page partly outside the view. The phone position with 2 brings
        // all of it into view, and the one with 0.9 is too close.
        Example.Do("phone spire 0 2 0");
        Assert.True(main.IsImageAllInScene());
        Example.Do("phone spire 0 0.9 0");
        Assert.False(main.IsImageAllInScene());
    }

    [Fact]
    public void AnUncolouredPageAsksForColourThenItsButtonScansAgain()
    {
        StartAR();
        Harness.Scan("spire", "grey");
        // A grey page gives a dialog with an empty title, the colour tip, and a button that calls
        // ARCamera.FreshBtnCB; no model loads until a coloured page is in view.
        Assert.True(Harness.Saw("dialog:  | " + Tip("caiseTips") + " [ARCamera.FreshBtnCB]"));
        Assert.Null(Example.Target("spire").transform.Find("spire"));
        Example.Do("press");
        Example.InView("spire", "green");
        Assert.NotNull(Example.Target("spire").transform.Find("spire"));
    }

    [Theory]
    [InlineData(3, true)]
    [InlineData(2, false)]
    public void ThePageCountsAsColouredWhenMoreThanTwoCornersAre(int colouredQuarters, bool coloured)
    {
        StartAR();
        var page = new Texture2D(2, 2);
        // With 3, the pixels are red, green, red and white, which makes three coloured quarters
        // and a coloured page. With 2 they are red, green, white and white, which the page does
        // not count as coloured.
        page.SetPixels(new[] { Color.red, Color.green, colouredQuarters > 2 ? Color.red : Color.white, Color.white });
        string file = Path.Combine(Host.PersistentDataPath, "page.png");
        File.WriteAllBytes(file, page.EncodeToPNG());
        Harness.Scan("spire", file);
        Assert.Equal(coloured, Example.Target("spire").transform.Find("spire") != null);
        Assert.Equal(!coloured, Harness.Saw(Tip("caiseTips")));
    }

    [Fact]
    public void ALockedPageEndsAtTheActivationDialog()
    {
        StartAR();
        Harness.Scan("applecat");
        Assert.True(Harness.Saw("dialog: " + Tip("jihuo1") + " | " + Tip("jihuotips") + " [ARCamera.startActivation]"));
        // The locked page loads nothing under its target, and pressing the dialog's button opens
        // the activation page.
        Assert.Equal(0, Example.Target("applecat").transform.childCount);
        Example.Do("press");
        Assert.True(Harness.Saw("activation page opened"));
    }

    [Fact]
    public void AnActivatedPageLoads()
    {
        // Passing "applecat" starts the harness with that page already activated, so the same scan
        // that ends at the dialog above now loads its model.
        StartAR("applecat");
        Harness.Scan("applecat");
        Assert.NotNull(Example.Target("applecat").transform.Find("AppleCat"));
    }

    [Fact]
    public void ColourModeSizeResetPhotoAndBack()
    {
        StartAR();
        Harness.Scan("spire");
        GameObject model = Example.Target("spire").transform.Find("spire").gameObject;
        Texture cut = MainTex(model);
        // The bottom row of buttons sits at y 1066, 70 pixels above the bottom of the 1136-pixel
        // screen. At x 240 each press cycles the texture through the cut page, the model's own
        // texture named "spire", and the cut page again. At x 400 the size goes to twice, then
        // half, then the original. At x 560 a photo is saved.
        Press(240, 1066);
        Assert.Same(cut, MainTex(model));
        Press(240, 1066);
        Assert.Null(MainTex(model));
        Assert.Contains(model.GetComponentsInChildren<Renderer>().SelectMany(r => r.materials), m => m.GetTexture("_MainTex").name == "spire");
        Press(240, 1066);
        Assert.Same(cut, MainTex(model));
        Vector3 size = model.transform.localScale;
        Press(400, 1066);
        Assert.Equal(size.x * 2, model.transform.localScale.x, 3);
        Press(400, 1066);
        Assert.Equal(size.x * 0.5f, model.transform.localScale.x, 3);
        Press(400, 1066);
        Assert.Equal(size.x, model.transform.localScale.x, 3);
        Press(560, 1066);
        Assert.True(File.Exists(Path.Combine(Host.PersistentDataPath, "lanretiaTest.png")));
        Press(80, 1066);
        // The model is destroyed, so the Unity-style null check reports false; the page has to
        // come into view again before it reloads.
        Assert.False(model);
        Example.InView("spire", "red");
        Assert.NotNull(Example.Target("spire").transform.Find("spire"));
        // A tap near the top-right corner leaves for UIScene.
        Press(570, 70);
        Assert.Equal("UIScene", Application.loadedLevelName);
    }

    [Fact]
    public void MaxINScreenNumLimitsThePagesShownAtOnce()
    {
        StartAR();
        Harness.Scan("spire");
        Harness.Scan("Plane");
        // With one page allowed, the second page loads nothing. After it is lost and the limit is
        // raised to 2, scanning it again loads it, and both count as on screen.
        Assert.Null(Example.Target("Plane").transform.Find("Plane"));
        Example.Do("lost Plane");
        GameObject.Find("ARCamera").GetComponent<MainControlManager>().setMaxINScreenNum(2);
        Harness.Scan("Plane");
        Assert.NotNull(Example.Target("Plane").transform.Find("Plane"));
        Assert.Equal(2, MainControlManager.TargetINScreenCount());
    }

    [Fact]
    public void TheGalleryPagesThroughTenImagesAndHidesTheARButtons()
    {
        StartAR();
        Example.Found("gallery");
        Host.RunFrames(1);
        Assert.False(IOSManager.isCanShowUI());
        Assert.Contains("texture 0", Host.Drawn);
        Assert.DoesNotContain("button ResetBtn", Host.Drawn);
        // Twelve swipes of 50 pixels to the left, with ten frames after each, go past the ten
        // images. Seeing texture 9 shows the gallery stops at the last one; the tap at the
        // top-left then leaves the gallery and brings the AR buttons back.
        for (int i = 0; i < 12; i++) { Host.Swipe(-50, 0); Host.RunFrames(10); }
        Assert.Contains("texture 9", Host.Drawn);
        Host.Tap(80, 60);
        Host.RunFrames(1);
        Assert.True(IOSManager.isCanShowUI());
        Assert.Contains("button ResetBtn", Host.Drawn);
    }

    [Fact]
    public void SpecialEffectsFollowTheirRows()
    {
        // No scene is needed here: the model and its two particle effects are built directly under
        // a named object.
        Harness.Start();
        GameObject model = Example.Obj("spire", null);
        model.AddComponent<Animation>().clip = new AnimationClip { name = "Dance" };
        var stars = Example.Obj("stars", model.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        var sparkle = Example.Obj("sparkle", model.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        // With no animation name, sparkle plays in a loop and stars does not play. Passing false
        // pauses the effects. With "daiji", sparkle plays once after a 0.5-second delay, and a
        // second call does not add to that delay. Stars plays only once the model is named
        // AppleCat.
        ModelManarge.PlayAllEffect(model, true);
        Assert.False(stars.isPlaying);
        Assert.True(sparkle.isPlaying && sparkle.loop);
        ModelManarge.PlayAllEffect(model, false);
        Assert.True(sparkle.isPaused);
        sparkle.Stop();
        ModelManarge.PlayAllEffect(model, true, "daiji");
        Assert.True(sparkle.isPlaying && !sparkle.loop);
        Assert.Equal(0.5f, sparkle.startDelay, 3);
        ModelManarge.PlayAllEffect(model, true, "daiji");
        Assert.Equal(0.5f, sparkle.startDelay, 3);
        Assert.False(stars.isPlaying);
        model.name = "AppleCat";
        ModelManarge.PlayAllEffect(model, true, "daiji");
        Assert.True(stars.isPlaying);
    }

    // The start reports an action it can't do, here a page image that is not there, and goes on.
    [Fact]
    public void TheStartReportsAMissingPageImageAndGoesOn()
    {
        // Harness.Start gives a directory where the action file is written. Console output is
        // captured, and restored in finally so later tests still write to the real console; the
        // run returns 0 and reaches UIScene even though one of its lines failed.
        string actions = Path.Combine(Harness.Start(), "actions.txt");
        File.WriteAllText(actions, "scene ARScene\ninview spire nosuch.png\nscene UIScene\n");
        var output = new StringWriter();
        TextWriter console = System.Console.Out;
        System.Console.SetOut(output);
        try { Assert.Equal(0, Example.Main(new[] { actions })); }
        finally { System.Console.SetOut(console); }
        Assert.Contains("  ? Could not find file", output.ToString());
        Assert.Equal("UIScene", Application.loadedLevelName);
    }

    [Fact]
    public void ImageHelpersCopyScaleAndConvert()
    {
        string dir = Harness.Start();
        var tex = new Texture2D(4, 4);
        // The red channel of pixel i is i/15, and i runs row by row from the bottom-left (i = y*4
        // + x). Scaling the 2x2 corner up to 4x4 puts 0.5/15 between pixels 0 and 1, and the last
        // two values stay at 1/15. Scaling the whole texture down to 2x2 takes pixels 0, 2, 8 and
        // 10.
        tex.SetPixels(Enumerable.Range(0, 16).Select(i => new Color(i / 15f, 0, 0)).ToArray());
        Color[] big = GetPixAndSetImage.GetPixelsFrom(tex, new Vector2(0, 0), new Vector2(2, 2), 4, 4);
        Assert.Equal(0f, big[0].r, 3);
        Assert.Equal(0.5f / 15, big[1].r, 3);
        Assert.Equal(1f / 15, big[2].r, 3);
        Assert.Equal(1f / 15, big[3].r, 3);
        Color[] small = GetPixAndSetImage.GetPixelsFrom(tex, new Vector2(0, 0), new Vector2(4, 4), 2, 2);
        Assert.Equal(new[] { 0f, 2 / 15f, 8 / 15f, 10 / 15f }, small.Select(c => (float)System.Math.Round(c.r, 3)).ToArray(), new FloatEq());
        // Writes a 2x2 green block whose corner is at (2,2), which covers the top-right pixel
        // (3,3).
        GetPixAndSetImage.ChangePixels(ref tex, new Vector2(2, 2), 2, 2, Enumerable.Repeat(Color.green, 4).ToArray());
        Assert.Equal(Color.green, tex.GetPixel(3, 3));
        Assert.Equal(16, GetPixAndSetImage.C_GetPixelsFrom(tex, new Vector2(0, 0), new Vector2(4, 4), 4, 4).Length);
        byte[] png = tex.EncodeToPNG();
        var bitmap = GetPixAndSetImage.BytesToBitmap(png);
        Assert.Equal(2, GetPixAndSetImage.BytesToBitmap(GetPixAndSetImage.SmallPic(bitmap, 2, 1)).Width);
        string file = Path.Combine(dir, "a.png"), wide = Path.Combine(dir, "w.png"), high = Path.Combine(dir, "h.png");
        GetPixAndSetImage.StreamToFile(GetPixAndSetImage.BytesToStream(png), file);
        Assert.Equal(png, GetPixAndSetImage.StreamToBytes(GetPixAndSetImage.FileToStream(file)));
        // From the 4x4 page, the call with 8 gives an image 8 high and the call with 2 gives one 2
        // wide.
        GetPixAndSetImage.SmallPicWidth(file, wide, 8);
        GetPixAndSetImage.SmallPicHeight(file, high, 2);
        Assert.Equal(8, new System.Drawing.Bitmap(wide).Height);
        Assert.Equal(2, new System.Drawing.Bitmap(high).Width);
        Assert.NotEmpty(GetPixAndSetImage.BitmapToBytes(bitmap));
    }

    /// <summary>
    /// Compares floats to within 0.01. GetHashCode is the same for every value, so Equals alone
    /// decides whether two values match.
    /// </summary>
    class FloatEq : System.Collections.Generic.IEqualityComparer<float>
    {
        public bool Equals(float a, float b) { return System.Math.Abs(a - b) < 0.01f; }
        public int GetHashCode(float f) { return 0; }
    }
}
