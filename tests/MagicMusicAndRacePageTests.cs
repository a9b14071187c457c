/*
 * Drives the magician, instrument and race pages, plus the swipe-driven prototype car on the race
 * page. Objects are found through Host.AllObjects, so inactive ones can still be inspected, and
 * counts come from tag lookups. Jar spells are finished by hand: Land waits for the spell object
 * to come near its jar, then raises the trigger itself. Race games begin with StartRace, which can
 * seed HightScore.txt in the new data folder before the page is scanned. Tests check the game's
 * GUITexture digits, Time.timeScale and the saved high score.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Magician, instruments, race and the racing prototype: scanned with activation, then tapped and swiped as a child would.
[Collection("engine")]
public class MagicMusicAndRacePageTests
{
    /// <summary>
    /// Searches every object, inactive ones included, such as a jar that has turned into a fruit.
    /// </summary>
    static GameObject G(string name) { return Host.AllObjects.First(g => g.name == name); }
    /// <summary>
    /// Names of the tagged objects the tag lookup returns. Tests use it to count standing jars and
    /// fruits.
    /// </summary>
    static string[] Active(string tag) { return GameObject.FindGameObjectsWithTag(tag).Select(g => g.name).ToArray(); }

    // The spell flies from the magician to the jar; on arrival the physics engine reports its trigger on the jar.
    static void Land(string jar)
    {
        GameObject spell = G("feixing"), target = G(jar);
        // Steps one frame at a time, up to 400 frames, until the spell is active and within 3
        // units of the jar. If that never happens, the next assert fails.
        for (int i = 0; i < 400 && !(spell.activeSelf && Vector3.Distance(spell.transform.position, target.transform.position) < 3); i++) Host.RunFrames(1);
        Assert.True(spell.activeSelf);
        // The jar's child named jar is the object the trigger is raised on, in the Stay phase. The
        // 2.6 s that follows lets the jar turn into a fruit.
        Host.Trigger(spell, target.transform.Find("jar").gameObject, "Stay");
        Host.RunSeconds(2.6f);
    }
    static void Spell(string jar) { Example.Do("tapon " + jar); Land(jar); }

    [Fact]
    public void ATapOnAJarCastsASpellThatTurnsItIntoAFruitWhoseNameIsSpoken()
    {
        Harness.Start("magician");
        Harness.Scan("magician");
        Assert.Empty(Active("Fruit"));
        Spell("guanzi2");
        Assert.True(Harness.Saw("animation fashi: Play shifa") && Harness.Saw("sound fashi: one-shot shifa1") && Harness.Saw("sound fashi: one-shot jizhong"));
        Assert.False(G("guanzi2").activeSelf);
        GameObject fruit = GameObject.FindGameObjectWithTag("Fruit");
        // The fruit appears where the hidden jar stood, and its own name is played as a one-shot.
        Assert.Equal(G("guanzi2").transform.position, fruit.transform.position);
        Assert.True(Harness.Saw("sound fashi: one-shot " + fruit.name));
        Assert.Equal(0, Host.ErrorCount);
    }

    [Fact]
    public void Magician_FoundAgainCastsAtAStandingJar_AfterFiveSpellsTheJarsComeBack()
    {
        Harness.Start("magician");
        Harness.Scan("magician");
        for (int i = 1; i <= 4; i++) Spell("guanzi" + i);
        Example.Do("lost magician");
        // Finding the page again casts by itself at guanzi5, the only jar still standing.
        Example.Found("magician");
        Land("guanzi5");
        Assert.Empty(Active("Guanzi"));
        // Five spells leave no jars and five fruits with distinct names.
        Assert.Equal(5, Active("Fruit").Distinct().Count());
        Host.TakeEvents();
        Example.Do("tapon guanzi3");
        // A tap on guanzi3 brings back all five jars, removes every fruit and plays shifa again.
        Assert.Equal(5, Active("Guanzi").Length);
        Assert.Empty(Active("Fruit"));
        Assert.True(Harness.Saw("animation fashi: Play shifa"));
        Assert.Equal(0, Host.ErrorCount);
    }

    /// <summary>
    /// Strips the play prefix from each event and returns the last name YueqiNum.NameToNumber maps
    /// to 0 or more. That is the last instrument heard. Last throws if none was played.
    /// </summary>
    static string Asked() { return Host.Events.Select(e => e.Replace("sound Yueqi: play ", "")).Last(n => YueqiNum.NameToNumber(n) >= 0); }

    [Fact]
    public void ATapPlaysThatInstrument_EnsemblePlaysAll_TheGameAsksBySound()
    {
        Harness.Start("yueqi");
        Harness.Scan("yueqi");
        Example.Do("tapon violin");
        Assert.True(Harness.Saw("animation violin: CrossFade Take 001") && Harness.Saw("sound Yueqi: play violin"));
        // The point (115, 900) plays the ensemble. Every Yueqi-tagged animation must then be set
        // to loop.
        Host.Tap(115, 900);
        Assert.True(Harness.Saw("sound Yueqi: play ensemble") && Harness.Saw("particles yinyue: play"));
        Assert.All(GameObject.FindGameObjectsWithTag("Yueqi"), g => Assert.Equal(WrapMode.Loop, g.GetComponent<Animation>().wrapMode));
        Host.Tap(525, 900);
        Host.RunSeconds(3.1f);
        // The point (525, 900) starts the game. After 3.1 s exactly one prompt has played.
        Assert.Single(Host.Events, "sound Yueqi: play prompt");
        Example.Do("tapon " + Asked());
        Assert.EndsWith("play win", Host.Events.Last());
        Assert.Equal(0, Host.ErrorCount);
    }

    [Fact]
    public void Yueqi_AWrongInstrumentFails_AfterThreeSecondsTheRightOneWins_NormalEndsTheGame()
    {
        Harness.Start("yueqi");
        Harness.Scan("yueqi");
        Host.Tap(525, 900);
        Host.RunSeconds(3.1f);
        string asked = Asked();
        // Tapping piano when drum is asked and drum otherwise guarantees a wrong answer.
        Example.Do("tapon " + (asked == "drum" ? "piano" : "drum"));
        Assert.EndsWith("play failure", Host.Events.Last());
        Host.TakeEvents();
        Example.Do("tapon " + asked);
        // Right after a failure, even the correct instrument produces no events. After 3 s it
        // wins.
        Assert.Empty(Host.Events);
        Host.RunSeconds(3);
        Example.Do("tapon " + asked);
        Assert.EndsWith("play win", Host.Events.Last());
        // Tapping (525, 900) again ends the game, and a tap then just plays the instrument.
        Host.Tap(525, 900);
        Example.Do("tapon flute");
        Assert.True(Harness.Saw("sound Yueqi: play flute"));
        Assert.Equal(0, Host.ErrorCount);
    }

    [Fact]
    public void YueqiGameEndedGivesTheARButtonsBack()
    {
        Harness.Start("yueqi");
        Harness.Scan("yueqi");
        Host.Tap(525, 900);
        // Start and end the game, then the tap at (570, 70) returns to UIScene.
        Host.Tap(525, 900);
        Host.Tap(570, 70);
        Assert.Equal("UIScene", Application.loadedLevelName);
    }

    static GameCheck StartRace(string highScore = null)
    {
        string dir = Harness.Start("race");
        // The file is written after Start makes the folder and before the scan, so the game reads
        // this high score.
        if (highScore != null) File.WriteAllText(Path.Combine(dir, "HightScore.txt"), highScore);
        Harness.Scan("race");
        // These two taps start the game on the race page.
        Host.Tap(525, 900);
        Host.Tap(320, 200);
        return G("saiche").GetComponent<GameCheck>();
    }
    /// <summary>
    /// Digit textures are named with a prefix. This strips it, and returns "-" when no texture is
    /// set.
    /// </summary>
    static string Tex(GUITexture t) { return t.texture ? t.texture.name.Replace("basketball(ui)_", "") : "-"; }
    static string HighScoreFile() { return File.ReadAllText(Path.Combine(Host.PersistentDataPath, "HightScore.txt")).Trim(); }

    [Fact]
    public void TheCarDrivesRound_TheGameCountsDownScoresAndEndsOnAnObstacleKeepingTheHighScore()
    {
        Harness.Start("race");
        Harness.Scan("race");
        Transform car = G("saiche").transform;
        // Outside a game, a tap on the car runs fadong and drives it forward. After 8 s it has
        // stopped with tingzhi and is back at normalPos.
        Example.Do("tapon saiche");
        Assert.True(Harness.Saw("animation saiche: CrossFade fadong"));
        Host.RunSeconds(2);
        Assert.True(car.localPosition.z > 0.3f);
        Host.RunSeconds(6);
        Assert.True(Harness.Saw("animation saiche: Play tingzhi"));
        Assert.Equal(G("normalPos").transform.position, car.position);
        Host.Tap(525, 900);
        Host.Tap(320, 200);
        // The 3.1 s clears the countdown, and a right swipe moves the car to lane x 0.2.
        Host.RunSeconds(3.1f);
        Host.Swipe(100, 0);
        Host.RunSeconds(2);
        Assert.Equal(0.2f, car.localPosition.x, 3);
        // The two score digits read 1 and 4, a score of 14.
        Assert.Equal("14", Tex(GameCheck.score02_texture) + Tex(GameCheck.score03_texture));
        // Only an obstacle with its collider enabled is used.
        GameObject obstacle = GameObject.FindGameObjectsWithTag("Obstacle").First(o => o.GetComponent<Collider>().enabled);
        Host.Trigger(car.gameObject, obstacle, "Stay");
        Host.RunFrames(1);
        // Hitting it freezes time and shows tryAgain. The score of 14 beats the empty high score,
        // so the toast appears and 14 is saved.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("tryAgain", GameCheck.tryAgain.texture.name);
        Assert.True(Harness.Saw("toast: 新纪录！"));
        Assert.Equal("14", HighScoreFile());
        Assert.Equal(0, Host.ErrorCount);
    }

    [Fact]
    public void Race_CountdownShowsThreeTwoOneWithTimeStoppedThenRuns()
    {
        GameCheck game = StartRace();
        Assert.Equal(1.7f, G("obstacles").GetComponent<ObstaclesManager>().spawnTime, 3);
        // Samples 16 times, 0.2 s apart, pairing the digit texture with timeScale. Distinct keeps
        // first-seen order: digits 3, 2, 1 at timeScale 0, then no digit at timeScale 1.
        var seen = Enumerable.Range(0, 16).Select(i => { Host.RunSeconds(0.2f); return Tex(game.game_texture) + Time.timeScale; }).Distinct();
        Assert.Equal(new[] { "30", "20", "10", "-1" }, seen);
        Assert.Equal(0, Host.ErrorCount);
    }

    [Fact]
    public void Race_SwipesChangeLaneBothWaysAndJump()
    {
        StartRace();
        Host.RunSeconds(3.1f);
        Transform car = G("saiche").transform;
        // Sideways swipes change lane by 0.2. A mostly vertical swipe (10, 100) jumps higher than
        // 0.14 at 0.7 s and is back under 0.01 at 1.5 s.
        Host.Swipe(-100, 20);
        Host.RunSeconds(0.6f);
        Assert.Equal(-0.2f, car.localPosition.x, 3);
        Host.Swipe(100, 0);
        Host.RunSeconds(0.6f);
        Assert.Equal(0f, car.localPosition.x, 3);
        Host.Swipe(10, 100);
        Host.RunSeconds(0.7f);
        Assert.True(car.localPosition.y > 0.14f);
        Host.RunSeconds(0.8f);
        Assert.True(car.localPosition.y < 0.01f);
        Assert.True(Harness.Saw("sound saiche: one-shot jump") && Harness.Saw("sound saiche: one-shot turn"));
        Assert.Equal(0, Host.ErrorCount);
    }

    // A swipe toward the side the car is on changes nothing and locks nothing.
    [Fact]
    public void Race_RightRightThenLeftAndAJumpStillMoveTheCar()
    {
        StartRace();
        Host.RunSeconds(3.1f);
        Transform car = G("saiche").transform;
        Host.Swipe(100, 0); Host.RunSeconds(0.6f);
        Host.Swipe(100, 0); Host.RunSeconds(0.6f);
        // The second right swipe leaves the car in the right lane at 0.2.
        Assert.Equal(0.2f, car.localPosition.x, 3);
        Host.Swipe(-100, 0); Host.RunSeconds(0.6f);
        Assert.Equal(0f, car.localPosition.x, 3);
        Host.Swipe(0, 100); Host.RunSeconds(0.7f);
        Assert.True(car.localPosition.y > 0.14f);
    }

    // In the page's world (scale 100) each road piece moves back past z -400, then goes back to 1039: the road loops.
    [Fact]
    public void Race_TheRoadKeepsLooping()
    {
        StartRace();
        // Records each road piece's z every frame for 1500 frames. A rise means the piece was sent
        // back, and it must land on 1039 to two places. At least five such rises are needed.
        Transform[] road = Host.AllObjects.Where(g => g.name == "road").Select(g => g.transform).ToArray();
        float[] last = road.Select(r => r.position.z).ToArray();
        int loops = 0;
        for (int i = 0; i < 1500; i++)
        {
            Host.RunFrames(1);
            for (int k = 0; k < road.Length; k++)
            {
                if (road[k].position.z > last[k]) { Assert.Equal(1039f, road[k].position.z, 2); loops++; }
                last[k] = road[k].position.z;
            }
        }
        Assert.True(loops >= 5);
    }

    [Fact]
    public void Race_GameEndedGivesTheARButtonsBack()
    {
        StartRace();
        Host.RunSeconds(3.1f);
        // After the countdown, (525, 900) ends the game and (570, 70) loads UIScene.
        Host.Tap(525, 900);
        Host.Tap(570, 70);
        Assert.Equal("UIScene", Application.loadedLevelName);
    }

    [Fact]
    public void Race_ALowerScoreKeepsTheHighScore_TryAgainCountsDownAgain()
    {
        GameCheck game = StartRace("500");
        // A seeded 500 shows as three high-score digits.
        Assert.Equal("500", Tex(GameCheck.hightScore02_texture) + Tex(GameCheck.hightScore03_texture) + Tex(GameCheck.hightScore04_texture));
        Host.RunSeconds(4);
        // The trigger is raised on the GameCheck object against the first Obstacle-tagged object.
        Host.Trigger(game.gameObject, GameObject.FindGameObjectWithTag("Obstacle"), "Stay");
        Host.RunFrames(1);
        Assert.Equal("500", HighScoreFile());
        Assert.False(Harness.Saw("toast:"));
        // Tap (330, 675) restarts the game. Two frames later the countdown shows 3 and tryAgain's
        // texture is cleared.
        Host.Tap(330, 675);
        Host.RunFrames(2);
        Assert.Equal("3", Tex(game.game_texture));
        Assert.Null(GameCheck.tryAgain.texture);
        Assert.Equal(0, Host.ErrorCount);
    }

    [Fact]
    public void SwipesMoveThePrototypeCarALaneOrMakeItJump()
    {
        Harness.Start("race");
        Harness.Scan("race");
        Transform car = G("testcar").transform;
        Vector3 start = car.position;
        Host.Swipe(100, 0);
        Host.RunSeconds(1);
        // On the page's scale one lane is 19 world units.
        Assert.Equal(start.x + 19, car.position.x, 3);
        Host.Swipe(0, 100);
        Host.RunSeconds(0.3f);
        Assert.True(car.localPosition.y > 0.1f);
        Host.RunSeconds(1);
        Assert.Equal(0f, car.localPosition.y);
        Host.Swipe(-100, 0);
        Host.RunSeconds(1);
        Assert.Equal(start.x, car.position.x, 3);
        Host.Swipe(100, 0); Host.RunSeconds(1);
        Host.Swipe(100, 0); Host.RunSeconds(1);
        Host.Swipe(0, 100); Host.RunSeconds(1.3f);
        Host.Swipe(-100, 0); Host.RunSeconds(1);
        // Right, right, jump and left end at the start, so the second right did not move the car
        // another lane. The race car never moves, since no game was started.
        Assert.Equal(start.x, car.position.x, 3);
        Assert.Equal(Vector3.zero, G("saiche").transform.localPosition);
        Assert.Equal(0, Host.ErrorCount);
    }
}
