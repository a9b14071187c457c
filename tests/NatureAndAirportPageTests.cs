/*
 * Drives the butterfly, airport, sunflower, poem and aquarium pages by tapping screen points and
 * by losing and finding pages. Host.Tap takes y from the top of the screen, so TapOn turns an
 * object's world position into a tap on it through the main camera. The plain Tap hits a fixed
 * point in the page area. Timed stages are checked by running the host for set seconds or, for the
 * shark, frame by frame until a fish disappears.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Butterfly, airport, sunflowers, plum poem, aquarium and its water tile.
[Collection("engine")]
public class NatureAndAirportPageTests
{
    static GameObject Go(string name) { return GameObject.Find(name); }
    static void TapOn(string name)
    {
        // Unity's screen y counts from the bottom, so Screen.height - s.y turns it into the tap's
        // top-based y.
        Vector3 s = Camera.main.WorldToScreenPoint(Go(name).transform.position);
        Host.Tap(s.x, Screen.height - s.y);
    }
    static void Tap() { Host.Tap(320, 400); }
    /// <summary>
    /// Counts exact event lines, not substrings.
    /// </summary>
    static int Count(string line) { return Host.Events.Count(e => e == line); }

    [Fact]
    public void ButterflyTapsGoFromSilkwormToCocoonToButterflyAndBack()
    {
        Harness.Start("butterfly");
        Harness.Scan("butterfly");
        var m = Go("Butterfly").GetComponent<ButterflyManager>();
        // Each tap advances the state: yong, then hudiedaiji, then hudiefei, then chan. The second
        // stage needs 5 s for the flight to the tree.
        Tap(); Host.RunSeconds(1);
        Assert.Equal("yong", m.ChangeState);
        Assert.True(m.yong.activeInHierarchy && !m.chong.activeSelf && !m.hudie.activeSelf);
        Tap(); Host.RunSeconds(5);
        Assert.Equal("hudiedaiji", m.ChangeState);
        Assert.True(!m.yong.activeSelf && m.hudie.activeInHierarchy);
        // The butterfly must end within 0.01 of HudiePoint.
        Assert.True(Vector3.Distance(m.HudiePoint.transform.position, m.yongdie.transform.position) < 0.01f);
        foreach (string e in new[] { "Play pj1", "CrossFade qifei", "CrossFade feixing", "Play daiji" }) Assert.True(Harness.Saw("animation hudie: " + e));
        Assert.True(Harness.Saw("sound Butterfly: play pojian") && Harness.Saw("sound Butterfly: play hudiedaiji"));
        Tap(); Host.RunSeconds(1);
        Assert.Equal("hudiefei", m.ChangeState);
        Assert.True(m.OtherButterA.activeSelf && m.OtherButterB.activeSelf && Harness.Saw("animation hudie: Play dfj"));
        Tap(); Host.RunSeconds(1);
        Assert.Equal("chan", m.ChangeState);
        Assert.True(m.chong.activeSelf && !m.yongdie.activeSelf && !m.OtherButterA.activeSelf);
        Assert.Equal(0, Host.ErrorCount);
    }

    // No tap counts while the butterfly flies to the tree or in the button strip at the bottom; lost resets, found again moves on.
    [Fact]
    public void ButterflyIgnoresTapsInFlightAndInTheButtonStripButNotFoundAgain()
    {
        Harness.Start("butterfly");
        Harness.Scan("butterfly");
        var m = Go("Butterfly").GetComponent<ButterflyManager>();
        Tap(); Host.RunSeconds(1);
        // The third tap comes 1.5 s into the flight. The state is still hudiedaiji afterward and
        // the butterfly keeps moving.
        Tap(); Host.RunSeconds(1.5f);
        Vector3 inFlight = m.yongdie.transform.position;
        Tap(); Host.RunSeconds(1);
        Assert.Equal("hudiedaiji", m.ChangeState);
        Assert.NotEqual(inFlight, m.yongdie.transform.position);
        Host.RunSeconds(3);
        // A tap at y 1100, in the bottom strip, does not advance the state.
        Host.Tap(320, 1100); Host.RunSeconds(1);
        Assert.Equal("hudiedaiji", m.ChangeState);
        Example.Lost("butterfly");
        Assert.Equal("chan", m.ChangeState);
        Example.Found("butterfly");
        Assert.Equal("yong", m.ChangeState);
        // An EXTENDED_TRACKED update right after found does not move the state on again.
        Example.Target("butterfly").GetComponent<Vuforia.TrackableBehaviour>().OnTrackerUpdate(Vuforia.TrackableBehaviour.Status.EXTENDED_TRACKED);
        Assert.Equal("yong", m.ChangeState);
        Assert.Equal(0, Host.ErrorCount);
    }

    [Fact]
    public void TapOnThePlaneTakesItOffAndAgainLandsIt()
    {
        Harness.Start();
        Harness.Scan("Plane");
        var plane = Go("feiji001_001").GetComponent<Feiji>();
        Transform runway = Go("paodao").transform, scene = Go("changjing").transform;
        var cloud = Go("yun").GetComponent<ParticleSystem>();
        TapOn("feiji001_001");
        // 17 s after the tap the plane is in the air. By 30 s it flies with the engine loop, the
        // runway is at z 5.8 with paodao001 hidden, the scene is lowered to y -2.2 and clouds
        // play.
        Host.RunSeconds(17);
        Assert.True(Harness.Saw("sound feiji001_001: one-shot qifeiyuyin") && Harness.Saw("animation feiji001_001: Play qifei"));
        Assert.Equal(Jichang.FeijiState.inTheAir, plane.state);
        Host.RunSeconds(13);
        Assert.True(Harness.Saw("animation feiji001_001: Play feixing") && Harness.Saw("sound feiji001_001: play engine"));
        Assert.Equal(5.8f, runway.localPosition.z, 3);
        Assert.False(runway.Find("paodao001").gameObject.activeSelf);
        Assert.Equal(-2.2f, scene.localPosition.y, 3);
        Assert.True(cloud.isPlaying);
        TapOn("feiji001_001");
        // 31 s after the second tap everything is back on the ground, with the clouds and engine
        // sound paused.
        Host.RunSeconds(31);
        Assert.True(Harness.Saw("sound feiji001_001: one-shot jiangluoyuyin") && Harness.Saw("animation feiji001_001: Play jiangluo"));
        Assert.Equal(Jichang.FeijiState.onTheGround, plane.state);
        Assert.InRange(runway.localPosition.z, -0.01f, 0.01f);
        Assert.True(runway.Find("paodao001").gameObject.activeSelf);
        Assert.Equal(0f, scene.localPosition.y, 3);
        Assert.True(cloud.isPaused && Harness.Saw("sound feiji001_001: pause"));
        Assert.Equal(0, Host.ErrorCount);
    }

    // Only a tap on the plane counts; losing the page puts the airport back on the ground, and finding it again takes off.
    [Fact]
    public void PlaneIgnoresTapsBesideItAndIsResetWhenLost()
    {
        Harness.Start();
        Harness.Scan("Plane");
        // A tap at (40, 300) misses the plane, so no qifei event appears.
        Host.Tap(40, 300);
        Host.RunSeconds(18);
        Assert.False(Harness.Saw("qifei"));
        TapOn("feiji001_001");
        Host.RunSeconds(30);
        Example.Lost("Plane");
        Host.TakeEvents();
        Example.Found("Plane");
        // After lost and found, runway and scene are back at 0 and the take-off voice plays at
        // once.
        Assert.Equal(0f, Go("paodao").transform.localPosition.z, 3);
        Assert.Equal(0f, Go("changjing").transform.localPosition.y, 3);
        Assert.True(Harness.Saw("sound feiji001_001: one-shot qifeiyuyin"));
        Host.RunSeconds(17);
        Assert.Equal(Jichang.FeijiState.inTheAir, Go("feiji001_001").GetComponent<Feiji>().state);
        Assert.Equal(0, Host.ErrorCount);
    }

    [Fact]
    public void TapMakesThreeSunflowersComeUpInTurnFacingTheCameraAndAgainHidesThem()
    {
        Harness.Start("sunflower");
        Harness.Scan("sunflower");
        // Transform.Find also reaches inactive children, so the flowers can be checked before they
        // appear.
        GameObject[] flowers = Enumerable.Range(1, 3).Select(i => Go("huatan").transform.Find("flower" + i).gameObject).ToArray();
        Tap();
        // Flowers come up 0.52 s apart: flower1 at the tap, flower2 at 0.52 s, flower3 at 1.04 s,
        // each with the zhangchu sound.
        Assert.Equal(new[] { true, false, false }, flowers.Select(f => f.activeSelf));
        Host.RunSeconds(0.52f);
        Assert.Equal(new[] { true, true, false }, flowers.Select(f => f.activeSelf));
        Host.RunSeconds(0.52f);
        Assert.True(flowers.All(f => f.activeSelf));
        Assert.True(Harness.Saw("animation flower3: Play Appear") && Harness.Saw("particles dirt3: play"));
        Assert.Equal(3, Count("sound SunFlower: play zhangchu"));
        Host.RunSeconds(0.6f);
        // A dot product above 0.999 means the head faces the camera within about 2.6 degrees.
        Assert.True(Vector3.Dot(Go("huapan").transform.forward, -Camera.main.transform.forward) > 0.999f);
        Tap();
        Assert.True(flowers.All(f => !f.activeSelf));
        Assert.Equal(0, Host.ErrorCount);
    }

    // The heads look up 60 degrees: from above the phone is higher (FaceToSun plays on), from low at a side lower (back).
    [Fact]
    public void SunflowersTurnTheirHeadsAsThePhoneMovesRoundThePage()
    {
        Harness.Start("sunflower");
        Harness.Scan("sunflower");
        Tap(); Host.RunSeconds(2.5f);
        Animation flower = Go("flower1").GetComponent<Animation>();
        Example.Do("phone sunflower 2 1 -0.5");
        Host.RunSeconds(0.2f);
        // From the first phone position FaceToSun plays backward at speed -1. From the second,
        // speed is 1.
        Assert.True(flower.IsPlaying("FaceToSun") && flower["FaceToSun"].speed == -1);
        Example.Do("phone sunflower 0 2 0");
        Host.RunSeconds(1);
        Assert.Equal(1f, flower["FaceToSun"].speed);
        Assert.Equal(0, Host.ErrorCount);
    }

    // A second tap within 1.5 s is ignored; the page found again toggles them too.
    [Fact]
    public void SunflowersIgnoreAQuickSecondTapAndHideWhenFoundAgain()
    {
        Harness.Start("sunflower");
        Harness.Scan("sunflower");
        Tap(); Host.RunSeconds(1);
        Tap(); Host.RunSeconds(1);
        // GameObject.Find only returns active objects, so this shows the second tap left the
        // flowers up.
        Assert.NotNull(Go("flower3"));
        Example.Lost("sunflower");
        Example.Found("sunflower");
        // Lost then found hides them, so flower1 is no longer found.
        Assert.Null(Go("flower1"));
        Assert.Equal(0, Host.ErrorCount);
    }

    [Fact]
    public void TapShowsThePoemAndTheBlossomWithSoundAndAgainResets()
    {
        Harness.Start("yongmei");
        Harness.Scan("yongmei");
        var poem = Go("Yongmei").GetComponent<Yongmei>().poem.gameObject;
        var plum = Go("meihua").GetComponent<Animation>();
        Tap();
        // A tap shows the poem and blooms the plum at speed 0.7. After the 20 s read, a tap hides
        // the poem and plays Bloom in reverse at speed -1.
        Assert.True(poem.activeSelf && plum.IsPlaying("Bloom"));
        Assert.Equal(0.7f, plum["Bloom"].speed);
        Assert.True(Harness.Saw("animator poem: SetBool isBegin true") && Harness.Saw("sound Yongmei: play yongmei_shi"));
        Host.RunSeconds(20);
        Tap();
        Assert.False(poem.activeSelf);
        Assert.Equal(-1f, plum["Bloom"].speed);
        Assert.True(Harness.Saw("animator poem: SetBool isBegin false") && Harness.Saw("sound Yongmei: stop"));
        Assert.Equal(0, Host.ErrorCount);
    }

    // Taps while the poem is read (20 s) are ignored; losing the page resets it, and finding it again shows it anew.
    [Fact]
    public void PoemIgnoresTapsWhileReadAndResetsWhenLost()
    {
        Harness.Start("yongmei");
        Harness.Scan("yongmei");
        var poem = Go("Yongmei").GetComponent<Yongmei>().poem.gameObject;
        Tap(); Host.RunSeconds(5);
        // A tap 5 s into the reading does not hide the poem.
        Tap();
        Assert.True(poem.activeSelf);
        Example.Lost("yongmei");
        Assert.False(poem.activeSelf);
        Assert.True(Harness.Saw("sound Yongmei: stop"));
        Example.Found("yongmei");
        Assert.True(poem.activeInHierarchy);
        // This tap destroys the poem object, so Unity's bool conversion is false.
        Host.Tap(80, 1066);
        Assert.False(poem);
        Assert.Equal(0, Host.ErrorCount);
    }

    // Runs until the fish is eaten (at most 10 s); returns whether it was.
    static bool Eaten(GameObject fish)
    {
        for (int i = 0; i < 500 && fish.activeSelf; i++) Host.RunFrames(1);
        return !fish.activeSelf;
    }

    [Fact]
    public void FishSwimTheSharkEatsATappedFishGrowsAndTheFishRespawns()
    {
        Harness.Start("aquarium");
        Harness.Scan("aquarium");
        GameObject fish = Go("Tiddler3");
        Transform shark = Go("Shark").transform;
        Vector3 p = fish.transform.localPosition, q = shark.localPosition;
        // After 1 s both fish and shark have moved and the swim sounds have started. 1.5 s later
        // the shark's eat animation and shui2 play.
        Host.RunSeconds(1);
        Assert.True(p != fish.transform.localPosition && q != shark.localPosition);
        Assert.True(Harness.Saw("animation Shark: Play swing") && Harness.Saw("sound water: play shui1"));
        Host.RunSeconds(1.5f);
        Assert.True(Harness.Saw("animation Shark: Play eat") && Harness.Saw("sound water: play shui2"));
        TapOn("Tiddler3");
        Assert.True(Eaten(fish));
        Assert.True(Harness.Saw("animation Shark: CrossFade chi") && Harness.Saw("sound Shark: one-shot chi"));
        // One fish grows the shark to scale x 0.0106. 3.1 s later the fish is back within 2 units
        // of FishSpawner.
        Assert.Equal(0.0106f, shark.localScale.x, 4);
        Host.RunSeconds(3.1f);
        Assert.True(fish.activeSelf);
        Assert.True(Vector3.Distance(fish.transform.position, Go("FishSpawner").transform.position) < 2);
        Assert.Equal(0, Host.ErrorCount);
    }

    // Found again sends the shark after a fish of its own choice; it grows with each fish eaten, up to about 0.012.
    [Fact]
    public void FoundAgainSendsTheSharkHuntingAndItStopsGrowing()
    {
        Harness.Start("aquarium");
        Harness.Scan("aquarium");
        Transform shark = Go("Shark").transform;
        // The Tiddler-tagged fish are collected while all are active, so later checks can still
        // see the ones that get eaten.
        GameObject[] fishes = GameObject.FindGameObjectsWithTag("Tiddler");
        Example.Lost("aquarium");
        Example.Found("aquarium");
        for (int i = 0; i < 500 && fishes.All(f => f.activeSelf); i++) Host.RunFrames(1);
        // Of the eight fish, the shark's own hunt after found removes exactly one.
        Assert.Equal(7, fishes.Count(f => f.activeSelf));
        for (int n = 0; n < 4; n++)
        {
            GameObject fish = fishes.First(f => f.activeSelf);
            TapOn(fish.name);
            Assert.True(Eaten(fish));
        }
        // After its own catch and four tapped fish, scale x is 0.0124.
        Assert.Equal(0.0124f, shark.localScale.x, 4);
        Assert.Equal(0, Host.ErrorCount);
    }

    // Found again while an eaten fish is not yet back: the shark hunts one of the fish that are there.
    [Fact]
    public void FoundAgainRightAfterAMealTheSharkHuntsAFishThatIsThere()
    {
        Harness.Start("aquarium");
        Harness.Scan("aquarium");
        GameObject eaten = Go("Tiddler3");
        // Every Tiddler-tagged fish except Tiddler3, which is eaten next.
        GameObject[] others = GameObject.FindGameObjectsWithTag("Tiddler").Where(f => f != eaten).ToArray();
        TapOn("Tiddler3");
        Assert.True(Eaten(eaten));
        // Twenty lost and found cycles while Tiddler3 is still gone. The shark must then catch one
        // of the others.
        for (int i = 0; i < 20; i++) { Example.Lost("aquarium"); Example.Found("aquarium"); }
        for (int i = 0; i < 500 && others.All(f => f.activeSelf); i++) Host.RunFrames(1);
        Assert.Contains(others, f => !f.activeSelf);
        Assert.Equal(0, Host.ErrorCount);
    }

    [Fact]
    public void WaterTileHandsTileAndCameraToReflectionAndWaterEachRenderedFrame()
    {
        Harness.Start("aquarium");
        Harness.Scan("aquarium");
        var tile = Go("WaterTile").GetComponent<WaterTile>();
        // After the scan, the reflection has seen the tile and the water base has seen the main
        // camera, and both logged WaterTile with ARCamera.
        Assert.Same(tile.transform, tile.reflection.lastTile);
        Assert.Same(Camera.main, tile.waterBase.lastCamera);
        Assert.True(Harness.Saw("water PlanarReflection: tile WaterTile camera ARCamera") && Harness.Saw("water WaterBase: tile WaterTile camera ARCamera"));
        tile.reflection.lastTile = tile.waterBase.lastTile = null;
        Host.RunFrames(1);
        // Once cleared, both are set again within one frame, so the hand-off repeats each rendered
        // frame.
        Assert.Same(tile.transform, tile.reflection.lastTile);
        Assert.Same(tile.transform, tile.waterBase.lastTile);
        Example.Lost("aquarium");
        tile.reflection.lastTile = null;
        Host.RunFrames(1);
        // With the page lost, a frame leaves the reflection's tile unset.
        Assert.Null(tile.reflection.lastTile);
        Assert.Equal(0, Host.ErrorCount);
    }
}
