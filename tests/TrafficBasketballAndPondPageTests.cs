/*
 * Drives the AR content pages. Most tests start the harness for a target, mark it as recognised
 * with Harness.Scan, then tap screen points and fire trigger and collision callbacks. They advance
 * simulated time and check component state, the event log and the draw list. The score and board
 * helpers rebuild numbers from the order of "texture basketball(ui)_N" draw entries, so the
 * assertions depend on the order in which UI textures are drawn.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Traffic lights, basketball, lotus pond and its 03Game.
[Collection("engine")]
public class TrafficBasketballAndPondPageTests
{
    static void TapOn(GameObject go)
    {
        // Unity screen points count y from the bottom, so y is flipped to the top-down coordinates
        // Host.Tap takes.
        Vector3 s = Camera.main.WorldToScreenPoint(go.transform.position);
        Host.Tap(s.x, Screen.height - s.y);
    }
    static T Get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
    // The score digits that 03Game's UI draws between its score title and its clock.
    static string Score03()
    {
        // For example, the entries _25, _1, _5, clock give "15". If no _25 entry is drawn, the
        // result is empty.
        return string.Concat(Host.Drawn.SkipWhile(d => d != "texture basketball(ui)_25").Skip(1).TakeWhile(d => d != "texture clock")
            .Select(d => d.Replace("texture basketball(ui)_", "")));
    }

    [Fact]
    public void TrafficLightTurnsRedAndGreenOnTapAndWhenFoundAgain()
    {
        Harness.Start("traffic");
        GameObject target = Harness.Scan("traffic");
        var lights = Get<TrafficLights>("light");
        TapOn(lights.gameObject);
        // One tap turns the light red, reported as false.
        Assert.False(lights.GetLightsState());
        // After the tap, the red lamp is drawn pure red and the green lamp plain white.
        Assert.True(Harness.Saw("color red: RGBA(1.000, 0.000, 0.000") && Harness.Saw("color green: RGBA(1.000, 1.000, 1.000"));
        var tracker = target.GetComponent<Vuforia.TrackableBehaviour>();
        tracker.SetLost();
        Host.RunFrames(1);
        tracker.SetFound();
        // Losing and finding the target again puts the light back to green.
        Assert.True(lights.GetLightsState());
        Assert.Equal(0, Host.ErrorCount);
    }

    [Fact]
    public void CarsBrakeAtRedInFrontOfTheLightAndStartOnGreen()
    {
        Harness.Start("traffic");
        Harness.Scan("traffic");
        var car = Get<Car>("jiaoche");
        TapOn(GameObject.Find("light"));
        Host.RunSeconds(3);
        Assert.Equal(0f, car.moveSpeed);
        // At red the car stops between x 0.03 and 0.18, in front of the light.
        Assert.InRange(car.transform.localPosition.x, 0.03f, 0.18f);
        Assert.True(Harness.Saw("sound jiaoche: one-shot stop") && Harness.Saw("animation jiaoche: Play shache"));
        TapOn(GameObject.Find("light"));
        Host.RunSeconds(3);
        Assert.Equal(car.maxMoveSpeed, car.moveSpeed);
        // At green the car returns to full speed and moves below x 0.03, past its stopping range.
        Assert.True(car.transform.localPosition.x < 0.03f);
        Assert.True(Harness.Saw("animation jiaoche: Play fadong") && Harness.Saw("sound jiaoche: one-shot start"));
        Assert.Equal(0, Host.ErrorCount);
    }

    // Starts a basketball game with the game button; returns the ball.
    static Lanqiu StartBasketballGame()
    {
        Harness.Start("basketball");
        Harness.Scan("basketball");
        // The same button both starts and stops a game; later tests tap it again to stop and
        // restart.
        Host.Tap(525, 900);
        return Get<Lanqiu>("lanqiu");
    }

    [Fact]
    public void BasketballGameCountsLivesAndGoals()
    {
        Lanqiu ball = StartBasketballGame();
        Assert.True(ball.GameState());
        // "24 11" is the ball-and-times icon, "1 0" is ten lives drawn digit by digit, then "25 0"
        // gives the score; a shot drops the lives to 9.
        Assert.Equal("24 11 1 0 25 0", Board());
        Host.Tap(320, 500);
        Host.RunFrames(1);
        Assert.NotEqual(Vector3.zero, ball.GetComponent<Rigidbody>().velocity);
        Assert.Equal("24 11 9 25 0", Board());
        Host.Trigger(ball.gameObject, GameObject.Find("check"), "Exit");
        // A ball leaving the check trigger counts a goal, raising the score from 0 to 1.
        Assert.Equal("24 11 9 25 1", Board());
        Assert.True(Harness.Saw("particles lizi: play") && Harness.Saw("sound lanqiu: one-shot shuawang"));
        Assert.Equal(0, Host.ErrorCount);
    }

    // The basketball score board on screen (ball x lives, score, game over and its digits), after a frame.
    static string Board()
    {
        Host.RunFrames(1);
        return string.Join(" ", Host.Drawn.Where(d => d.StartsWith("texture basketball(ui)_")).Select(d => d.Substring(23)));
    }

    [Fact]
    public void BasketballGameOverShowsBothDigitsOfTenGoalsUntilStopped()
    {
        Lanqiu ball = StartBasketballGame();
        for (int i = 0; i < 10; i++)
        {
            Host.Tap(320, 500);
            Host.Trigger(ball.gameObject, GameObject.Find("check"), "Exit");
            // Each round gives more than two simulated seconds between shots.
            Host.RunSeconds(2.1f);
        }
        // After ten shots the lives read 0 and the score reads "1 0". Game over then draws "25 1
        // 0" a second time.
        Assert.Equal("24 11 0 25 1 0 25 1 0", Board());
        Host.Tap(320, 500);
        // After game over a tap no longer shoots, and the ball stays kinematic.
        Assert.True(ball.GetComponent<Rigidbody>().isKinematic);
        Host.Tap(525, 900);
        Assert.False(ball.GameState());
        // A stopped game draws no board textures at all.
        Assert.Equal("", Board());
        Host.Tap(525, 900);
        Assert.True(ball.GameState());
        Assert.Equal(0, Host.ErrorCount);
    }

    [Fact]
    public void BasketballGameEndedGivesTheARButtonsBack()
    {
        StartBasketballGame();
        Host.Tap(525, 900);
        // Once the game has ended, the top-right tap reaches the back button and returns to the
        // menu.
        Host.Tap(570, 70);
        Assert.Equal("UIScene", Application.loadedLevelName);
    }

    [Fact]
    public void BasketballOutsideAGameBouncesTwiceThenShoots()
    {
        Harness.Start("basketball");
        Harness.Scan("basketball");
        var ball = Get<Lanqiu>("lanqiu");
        Host.Tap(320, 500);
        Host.RunFrames(1);
        Host.Collide(ball.gameObject, GameObject.Find("Diban"), "Exit");
        Assert.True(Harness.Saw("sound lanqiu: one-shot tandi"));
        // Outside a game, the first floor contact plays the bounce sound and brings the forward
        // velocity to about zero. The second contact sends the ball forward with negative z.
        Assert.InRange(ball.GetComponent<Rigidbody>().velocity.z, -0.01f, 0.01f);
        Host.Collide(ball.gameObject, GameObject.Find("Diban"), "Exit");
        Assert.True(ball.GetComponent<Rigidbody>().velocity.z < 0);
        Host.Collide(ball.gameObject, GameObject.Find("Cylinder"), "Exit");
        Assert.True(Harness.Saw("sound lanqiu: one-shot tanlankuang"));
        // Hitting the rim plays its sound but does not start a game.
        Assert.False(ball.GameState());
        Assert.Equal(0, Host.ErrorCount);
    }

    [Fact]
    public void LotusPondTapsBringRainThenTheFrogThenCalmAndTheGameButtonLoads03Game()
    {
        Harness.Start("hetang");
        Harness.Scan("hetang");
        GameObject rain = Get<Hetang>("Hetang").rain.gameObject;
        Assert.False(rain.activeSelf);
        Host.Tap(320, 500);
        // The taps cycle through three states: the first starts the rain, the second makes the
        // frog jump and the third stops the rain.
        Assert.True(rain.activeSelf && Harness.Saw("sound Hetang: play rain"));
        Host.Tap(320, 500);
        Assert.True(Harness.Saw("animation Hetang: CrossFade jump") && Harness.Saw("sound Hetang: one-shot frog"));
        // Waits past one second after the frog jump before the third tap.
        Host.RunSeconds(1.1f);
        Host.Tap(320, 500);
        Assert.True(!rain.activeSelf && Harness.Saw("sound Hetang: stop"));
        Host.Tap(525, 900);
        Assert.Equal("03Game", Application.loadedLevelName);
        Assert.Equal(0, Host.ErrorCount);
    }

    [Fact]
    public void Game03WaterFollowsTheTiltChecksScoreAndBackLoadsARScene()
    {
        Harness.Start();
        Host.LoadScene("03Game");
        Host.RunFrames(1);
        GameObject water = GameObject.Find("water");
        // Tilting with a positive x component pushes the water toward positive x.
        Host.Tilt(new Vector3(1, 0, -1));
        Host.RunFrames(10);
        Assert.True(water.GetComponent<Rigidbody>().velocity.x > 0);
        Host.Trigger(water, GameObject.Find("check5"), "Enter");
        Host.Trigger(water, GameObject.Find("check10"), "Enter");
        Host.RunFrames(1);
        // The check5 and check10 triggers add their values, so 5 + 10 gives a score of 15.
        Assert.Equal("15", Score03());
        Assert.True(Harness.Saw("sound water: one-shot bingo"));
        Host.Collide(water, GameObject.Find("Plane"), "Enter");
        Host.RunSeconds(1.02f);
        // About a second after touching the Plane, the water is back at initPos.
        Assert.Equal(GameObject.Find("initPos").transform.position, water.transform.position);
        Host.Tap(125, 1030);
        Assert.Equal("ARScene", Application.loadedLevelName);
        Assert.Equal(0, Host.ErrorCount);
    }

    [Fact]
    public void Game03TimerRunsOutAndTryAgainRestartsIt()
    {
        Harness.Start();
        Host.LoadScene("03Game");
        Host.RunFrames(1);
        GameObject water = GameObject.Find("water");
        Host.Trigger(water, GameObject.Find("check5"), "Enter");
        Host.RunSeconds(30);
        GUITexture tryAgain = Get<GUITexture>("tryAgain");
        Assert.True(tryAgain.enabled);
        // After 30 s the round ends: the try-again texture shows and timeScale 0 pauses the game.
        Assert.Equal(0f, Time.timeScale);
        Host.Tap(175, 575);
        // The try-again tap moves the water back at once. The next frame hides the prompt,
        // restores timeScale to 1 and clears the score to 0.
        Assert.Equal(GameObject.Find("initPos").transform.position, water.transform.position);
        Host.RunFrames(1);
        Assert.False(tryAgain.enabled);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("0", Score03());
        Assert.Contains("texture basketball(ui)_3", Host.Drawn);
        Assert.Equal(0, Host.ErrorCount);
    }
}
