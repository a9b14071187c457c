/*
 * Tests the start menu scene by driving a headless engine host. Each test boots through
 * Harness.Start, then sends taps, swipes, keys and scripted "tapon" commands. It then checks the
 * drawn label, the event log, files in the returned directory and global engine state. Expected
 * tips and help text come from LanguageManager.GetTipsText rather than literal strings, so the
 * tests follow the localisation table. The "engine" collection keeps xUnit from running these
 * tests in parallel with others that share the host.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class StartScreenTests
{
    static string Tip(string id, LanguageManager.Language_Type type) { return LanguageManager.GetTipsText(id, type); }
    /// <summary>
    /// Returns the text of the first drawn "label " entry without its six-character prefix, or null
    /// when no label was drawn that frame.
    /// </summary>
    static string Label() { return Host.Drawn.FirstOrDefault(d => d.StartsWith("label "))?.Substring(6); }
    /// <summary>
    /// Gives the tapped object one simulated second before any assertion reads the screen.
    /// </summary>
    static void TapOn(string name) { Example.Do("tapon " + name); Host.RunSeconds(1); }

    [Fact]
    public void StartUpBuildsTheDatabaseAndShowsChangingTipsInTheSavedLanguage()
    {
        string dir = Harness.Start();
        Assert.IsType<InterfaceManager>(IOSManager.m_InterfaceManager);
        Assert.True(File.Exists(Path.Combine(dir, "ALSARIX.db")));
        // The saved code "1" goes with the chinese tips expected below, just as the code "7" pairs
        // with japanese in the next test.
        Assert.Equal("1", File.ReadAllText(Path.Combine(dir, "language.txt")).Trim());
        var tips = Enumerable.Range(1, 23).Select(i => Tip("wenxintishi" + i, LanguageManager.Language_Type.chinese)).ToList();
        string first = Label();
        // The first tip shown must be one of the first two in the list, not one picked from all
        // 23.
        Assert.Contains(first, tips.Take(2));
        // Five samples taken 4.1 simulated seconds apart; every sample must be a known tip and at
        // least one must differ from the first.
        var seen = Enumerable.Range(0, 5).Select(i => { Host.RunSeconds(4.1f); return Label(); }).ToList();
        Assert.All(seen, t => Assert.Contains(t, tips));
        Assert.Contains(seen, t => t != first);
        Assert.Equal(0, Host.ErrorCount);
    }

    [Fact]
    public void TheSavedLanguageIsReadAtStart()
    {
        string dir = Harness.Start();
        // Overwrites the saved language before the scene reloads, so the language read at start
        // comes from this file.
        File.WriteAllText(Path.Combine(dir, "language.txt"), "7\n");
        Host.LoadScene("UIScene");
        Host.RunFrames(1);
        Assert.Equal(LanguageManager.Language_Type.japanese, LanguageManager.m_Nowlanguage);
        Assert.Contains(Label(), Enumerable.Range(1, 2).Select(i => Tip("wenxintishi" + i, LanguageManager.Language_Type.japanese)));
    }

    [Fact]
    public void ChoosingFrenchSavesItAndChangesTipsHelpAndBalloon()
    {
        string dir = Harness.Start();
        Example.Do("tapon ballon_red");
        Host.RunSeconds(0.6f);
        // The scripted tap and 0.6 s wait come first, then a second tap on the same balloon; the
        // coordinate tap below picks the entry saved as code 10, whose texts are under
        // preparation1.
        TapOn("ballon_red");
        Host.Tap(564, 875);
        Host.RunSeconds(1);
        Assert.Equal("10", File.ReadAllText(Path.Combine(dir, "language.txt")).Trim());
        // The red balloon's sprite name carries the language code as a suffix, here 10.
        Assert.True(Harness.Saw("sprite ballon_red: ballon_red10"));
        Assert.Contains(Label(), Enumerable.Range(1, 2).Select(i => Tip("wenxintishi" + i, LanguageManager.Language_Type.preparation1)));
        TapOn("ballon_green");
        Assert.Equal(Tip("help1", LanguageManager.Language_Type.preparation1), Label());
    }

    [Fact]
    public void HelpPagesSwipeBetweenOneAndFiveThenBackToTheMenu()
    {
        Harness.Start();
        TapOn("ballon_green");
        Assert.Equal(Tip("help1", LanguageManager.Language_Type.chinese), Label());
        // A right swipe on the first help page keeps help1 because there is no earlier page.
        Host.Swipe(50, 0);
        Host.RunFrames(10);
        Assert.Equal(Tip("help1", LanguageManager.Language_Type.chinese), Label());
        // Six left swipes from page 1 stop at help5, so paging does not run past the last page.
        for (int i = 0; i < 6; i++) { Host.Swipe(-50, 0); Host.RunFrames(10); }
        Assert.Equal(Tip("help5", LanguageManager.Language_Type.chinese), Label());
        Host.Swipe(10, 0);
        // These two swipes move back exactly one page, from help5 to help4.
        Host.Swipe(40, 5);
        Host.RunFrames(10);
        Assert.Equal(Tip("help4", LanguageManager.Language_Type.chinese), Label());
        // The tap near the top right leaves help, after which a tip label is drawn again.
        Host.Tap(550, 90);
        Host.RunFrames(1);
        Assert.Contains(Label(), Enumerable.Range(1, 23).Select(i => Tip("wenxintishi" + i, LanguageManager.Language_Type.chinese)));
    }

    [Fact]
    public void ActivationCommunityAndExit()
    {
        Harness.Start();
        TapOn("ballon_purple");
        TapOn("ballon_cyan");
        Assert.True(Harness.Saw("activation page opened"));
        Assert.True(Harness.Saw("community page opened"));
        Host.Key(KeyCode.Escape);
        Assert.True(Harness.Saw("toast: " + Tip("exit", LanguageManager.Language_Type.chinese)));
        Assert.False(Host.QuitRequested);
        // A press half a second after the toast does not quit, but a further press eight frames
        // later does.
        Host.RunSeconds(0.5f);
        Host.Key(KeyCode.Escape);
        Assert.False(Host.QuitRequested);
        Host.RunFrames(8);
        Host.Key(KeyCode.Escape);
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void TheActivationPageIsNotOfferedOnceActivated()
    {
        Harness.Start("spire");
        Host.RunFrames(2);
        Assert.True(Harness.Saw("sprite ballon_purple: ballon_purple2"));
        // Drains the events logged so far, so the check after the tap sees only what that tap
        // caused.
        Host.TakeEvents();
        TapOn("ballon_purple");
        Assert.False(Harness.Saw("activation page opened"));
    }

    [Fact]
    public void StartAndPreviewLoadTheirScenes()
    {
        Harness.Start();
        TapOn("start");
        Assert.True(Harness.Saw("scene LoadingScene"));
        TapOn("preview");
        Assert.Equal("Preview", Application.loadedLevelName);
    }

    [Fact]
    public void DialogByTipIds()
    {
        Harness.Start();
        var manager = GameObject.Find("UI").GetComponent<UnityLanguageManager>();
        manager.UnityshowBox("exit");
        manager.UnityshowBox("jihuo1,jihuotips");
        // UnityshowBox splits its argument on commas: one id gives a message with an empty title,
        // two give title and message, four add the object and method shown in brackets.
        manager.UnityshowBox("jihuo1,jihuotips,ARCamera,startActivation");
        string title = Tip("jihuo1", LanguageManager.Language_Type.chinese), message = Tip("jihuotips", LanguageManager.Language_Type.chinese);
        Assert.True(Harness.Saw("dialog:  | " + Tip("exit", LanguageManager.Language_Type.chinese)));
        Assert.True(Harness.Saw("dialog: " + title + " | " + message));
        Assert.True(Harness.Saw("dialog: " + title + " | " + message + " [ARCamera.startActivation]"));
    }

    [Fact]
    public void PreviewCyclesModelsBothWaysTurnsThemAndGoesBack()
    {
        Harness.Start();
        Host.LoadScene("Preview");
        Host.RunFrames(1);
        var models = GameObject.Find("Preview").GetComponent<Preview>().preModel;
        // Single fails the test unless exactly one preview model is active.
        System.Func<string> shown = () => models.Single(m => m.gameObject.activeSelf).name;
        Assert.Equal("spire", shown());
        // A tap on the left steps back one model and a tap on the right steps forward, so two
        // right taps from Plane reach AppleCat.
        Host.Tap(90, 1000);
        Assert.Equal("Plane", shown());
        Host.Tap(550, 1000);
        Host.Tap(550, 1000);
        Assert.Equal("AppleCat", shown());
        Host.Swipe(-30, 0);
        // A horizontal swipe of -30 leaves the model at index 1 with a yaw of 30 degrees, compared
        // to three decimals.
        Assert.Equal(30, models[1].eulerAngles.y, 3);
        Host.Tap(550, 90);
        Host.RunFrames(1);
        Assert.Equal("UIScene", Application.loadedLevelName);
    }
}
