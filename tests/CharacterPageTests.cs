/*
 * Drives the five character pages through the engine host and checks what each one does. Each test
 * starts the app through Harness, scans a page, then taps, speaks, finds the page again or
 * advances host time. It asserts on animations, audio clip names, active objects and the recorded
 * event log. Time moves only through Host.RunSeconds and RunFrames, so the waits between asserts
 * decide which stage of a timed sequence gets checked. Most tests end by requiring Host.ErrorCount
 * to be zero.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Apple cat, spirit, little fairy, fire dragon, pterosaur.
[Collection("engine")]
public class CharacterPageTests
{
    /// <summary>
    /// Finds the scene object by name and returns its T component, so a test can read the
    /// controller's public fields directly.
    /// </summary>
    static T Ctl<T>(string model) where T : Component { return GameObject.Find(model).GetComponent<T>(); }
    /// <summary>
    /// Drains the event log before the tap, so a later Harness.Saw only matches what this tap
    /// caused. It then runs the host for wait seconds, which defaults to 0.
    /// </summary>
    static void Tap(string name, float wait = 0) { Host.TakeEvents(); Example.Do("tapon " + name); Host.RunSeconds(wait); }
    static bool Playing(GameObject go, string clip) { return go.GetComponent<Animation>().IsPlaying(clip); }
    /// <summary>
    /// Events between lost and found are drained, so the log holds only what the found caused. The
    /// colour theory depends on this for its Saw checks.
    /// </summary>
    static void Refind(string page) { Example.Do("lost " + page); Host.TakeEvents(); Example.Do("found " + page); }

    [Fact]
    public void RedAppleMakesTheCatSayTasty()
    {
        Harness.Start("applecat");
        Harness.Scan("applecat", "red");
        var cat = Ctl<AppleCatControler>("AppleCat");
        Tap("Cat");
        // One tap must both crossfade the cat to haochi and play the hongse clip.
        Assert.True(Harness.Saw("animation Cat: CrossFade haochi") && Harness.Saw("sound AppleCat: play hongse"));
        // Each wait moves to the next stage. After 2.4 s the source clip has switched to tian.
        // After 1.8 s more, 4.2 s in all, the cat is back to daiji.
        Host.RunSeconds(2.4f);
        Assert.Equal("tian", cat.m_source.clip.name);
        Host.RunSeconds(1.8f);
        Assert.True(Playing(cat.Cat, "daiji"));
        Assert.Equal(0, Host.ErrorCount);
    }

    // Found again plays the same reaction: green is sour, a colour neither red nor green puzzles the cat.
    [Theory]
    [InlineData("green", "buhaochi", "lvse", "suan")]
    [InlineData("blue", "mihuo", "buzhidao", "buzhidao")]
    public void AppleColourChoosesTheCatsAnswer(string colour, string anim, string first, string then)
    {
        Harness.Start("applecat");
        Harness.Scan("applecat", colour);
        Refind("applecat");
        var cat = Ctl<AppleCatControler>("AppleCat");
        // For blue the expected entry is "animation Cat: CrossFadeQueued mihuo". For green it is
        // "animation Cat: CrossFade buhaochi".
        Assert.True(Harness.Saw("animation Cat: CrossFade" + (colour == "blue" ? "Queued " : " ") + anim));
        Assert.Equal(first, cat.m_source.clip.name);
        Host.RunSeconds(2.4f);
        Assert.Equal(then, cat.m_source.clip.name);
        // "CrossFade haochi" is not a substring of "CrossFade buhaochi", so this only rejects the
        // red answer.
        Assert.False(Harness.Saw("CrossFade haochi"));
    }

    [Fact]
    public void SpiritDancesOnTapOrFoundAndBack()
    {
        // No pages are passed for activation here, unlike the other character tests.
        Harness.Start();
        Harness.Scan("spire");
        var s = Ctl<SprieControrler>("spire");
        // While idle, every particle system in ps is stopped. Dancing starts all of them, and the
        // second tap stops them again.
        Assert.True(Playing(s.spire, "daiji") && s.ps.All(p => !p.isPlaying));
        Tap("spire_body", 1.1f);
        Assert.True(Playing(s.spire, "Dance") && s.ps.All(p => p.isPlaying));
        Assert.Equal("spire_tiaowu", s.m_source.clip.name);
        Tap("spire_body", 1.1f);
        // The second tap ends the dance with the loading animation and the spire_daiji clip.
        // Finding the page again restarts the dance.
        Assert.True(Playing(s.spire, "loading") && s.ps.All(p => !p.isPlaying));
        Assert.Equal("spire_daiji", s.m_source.clip.name);
        Refind("spire");
        Assert.True(Playing(s.spire, "Dance") && s.ps.All(p => p.isPlaying));
        Assert.Equal(0, Host.ErrorCount);
    }

    static LittleFairyControler Fairy()
    {
        Harness.Start("fairy");
        Harness.Scan("fairy");
        return Ctl<LittleFairyControler>("LittleFairy");
    }
    static string Say(string words)
    {
        // Holds at (330, 900) with 3 as the hold argument and runs a frame. It drains the log,
        // sends the speech, and joins the events with newlines so Assert.Contains can search them
        // as one string.
        Host.Hold(330, 900, 3);
        Host.RunFrames(1);
        Host.TakeEvents();
        Example.Do("speak " + words);
        return string.Join("\n", Host.Events);
    }

    [Fact]
    public void FairyDancesAndChangesClothes()
    {
        var f = Fairy();
        // At start only ChangeObjs[1] of the first two is shown. Changing clothes swaps it for
        // ChangeObjs[0] and also shows ChangeObjs[4].
        Assert.True(f.ChangeObjs[1].activeSelf && !f.ChangeObjs[0].activeSelf);
        // The point (130, 900) toggles dancing: the first tap starts tiaowu1 with the tiaowu clip,
        // the second returns to daiji.
        Host.Tap(130, 900);
        Assert.True(Playing(f.LittleFairy, "tiaowu1"));
        Assert.Equal("tiaowu", f.Gongzhusouds.clip.name);
        Host.Tap(130, 900);
        Assert.True(Playing(f.LittleFairy, "daiji"));
        // The point (530, 900) starts the change. After 2.1 s the new clothes are in place and
        // Emptyobj is hidden again.
        Host.Tap(530, 900);
        Assert.True(Playing(f.LittleFairy, "zhuanshen") && f.Emptyobj.activeSelf && f.ChangeEffect.isPlaying);
        Host.RunSeconds(2.1f);
        Assert.True(f.ChangeObjs[0].activeSelf && f.ChangeObjs[4].activeSelf && !f.ChangeObjs[1].activeSelf);
        Assert.True(Playing(f.LittleFairy, "daiji") && !f.Emptyobj.activeSelf);
        Assert.Contains("play nihao", Say("你好"));
        Assert.Equal(0, Host.ErrorCount);
    }

    [Fact]
    public void FairyAnswersByTheWordsHeard()
    {
        var f = Fairy();
        Assert.Contains("play tiaowu", Say("跳个舞吧"));
        Assert.True(Playing(f.LittleFairy, "tiaowu1"));
        Assert.Contains("play wohui", Say("你会唱歌吗"));
        Assert.Contains("play budong", Say("天气"));
        // Empty speech gets the tingbuqing answer.
        Assert.Contains("play tingbuqing", Say(""));
        string change = Say("变个样子");
        Assert.Contains("play haode", change);
        Assert.Contains("CrossFade zhuanshen", change);
        Host.RunSeconds(2.1f);
        Assert.True(Playing(f.LittleFairy, "daiji")); // a spoken dance is not the dance button's dancing: she goes back to idle
        Assert.False(Harness.Saw("dialog"));
    }

    [Fact]
    public void FairyWithoutNetworkOrAnswerShowsAnError()
    {
        Fairy();
        Example.Do("net off");
        Host.Hold(330, 900, 3);
        // With the network off, the hold shows the first error dialog and never starts listening.
        Assert.True(Harness.Saw("dialog: Error | 语音功能需要联网") && !Harness.Saw("speech: listening"));
        Example.Do("net on");
        Host.TakeEvents();
        Host.Hold(330, 900, 3);
        // After 4.4 s of listening there is no timeout dialog yet, and 0.2 s later there is one.
        // This places the timeout between 4.4 and 4.6 s after the hold.
        Host.RunSeconds(4.4f);
        Assert.False(Harness.Saw("dialog: Error | 您当前网络不稳定"));
        Host.RunSeconds(0.2f);
        Assert.True(Harness.Saw("speech: cancelled") && Harness.Saw("dialog: Error | 您当前网络不稳定"));
    }

    [Theory]
    [InlineData("red", "penhuo", "Huoyan", "long_penhuo")]
    [InlineData("blue", "penbing", "bingdong", "long_penbing")]
    public void DragonTakesOffFliesAndBreathesFireOrIce(string colour, string mouth, string blast, string sound)
    {
        Harness.Start("firedragon");
        Harness.Scan("firedragon", colour);
        var d = Ctl<FiredragonControler>("Firedragon");
        Tap("long1");
        // Tapping long1 plays qifei. After 3.1 s long1 is hidden and long2 is flying with
        // feixiang.
        Assert.True(Playing(d.long1, "qifei"));
        Host.RunSeconds(3.1f);
        Assert.True(!d.long1.activeSelf && Playing(d.long2, "feixiang"));
        Tap("long2", 0.6f);
        Assert.True(Playing(d.long2, "penghuo") && d.Emptyobj.activeSelf);
        Assert.Equal(sound, d.m_source.clip.name);
        // Passing true includes inactive children, so every particle system under the dragon is
        // considered.
        var ps = d.GetComponentsInChildren<ParticleSystem>(true);
        // Exactly two systems must be playing, sorted by name length. For red both names have 6
        // letters, so the stable OrderBy keeps their hierarchy order.
        Assert.Equal(new[] { mouth, blast }, ps.Where(p => p.isPlaying).Select(p => p.name).OrderBy(n => n.Length));
        Host.RunSeconds(3.5f);
        Tap("long2");
        Assert.True(d.long1.activeSelf && !d.long2.activeSelf && Playing(d.long1, "daiji"));
        // After this tap the controller is destroyed, which Unity's bool conversion reports as
        // false.
        Host.Tap(80, 1066);
        Assert.False(d);
        Assert.Equal(0, Host.ErrorCount);
    }

    [Fact]
    public void PterosaurFliesAwayThenTheEggHatches()
    {
        Harness.Start("pterosaur");
        Harness.Scan("pterosaur");
        var p = Ctl<PterosaurControler>("Pterosaur");
        Tap("feilong");
        // Each wait lines up with a stage. 5.1 s after feizou the flyer is hidden with dan_daiji
        // playing, 3.3 s after fuhua the baby crawls out, and 9.6 s later both idle.
        Assert.True(Playing(p.feilong, "feizou"));
        Host.RunSeconds(5.1f);
        Assert.False(p.feilong.activeSelf);
        Assert.Equal("dan_daiji", p.m_source.clip.name);
        Tap("dandan");
        Assert.True(Playing(p.dandan, "fuhua"));
        Host.RunSeconds(3.3f);
        Assert.True(Playing(p.xiaoyilong, "baobaopachu"));
        Host.RunSeconds(9.6f);
        Assert.True(p.feilong.activeSelf && Playing(p.feilong, "daiji") && Playing(p.xiaoyilong, "daiji"));
        Assert.Equal("yilong_daiji", p.m_source.clip.name);
        Assert.Equal(0, Host.ErrorCount);
    }
}
