/*
 * Exercises the game's scenes as xUnit tests. Each test loads a level, sends UI messages such as
 * OnPress and OnClick, and advances simulated time with Engine.Frame or Scenes.Wait. It then
 * checks game objects, labels, PlayerPrefs and console output. The helpers build on one another:
 * Level loads a scene and runs one frame, Open also opens the car shown first, and Play starts the
 * engine and waits until the run is live. Printed captures console lines, which is how played
 * sounds, warnings and opened links are checked. Tests share static state such as singletons,
 * Time.timeScale, Screen size and PlayerPrefs, so the assembly attribute runs them one at a time.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using EVP;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Utility;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of shared/JOBS.md, then the rules they rest on; each starts in the menu, as the game
/// does, with the example's scenes.
/// </summary>
public class JobTests
{
    /// <summary>
    /// xUnit makes a new instance for every test, so this runs before each test. The reset comes
    /// first, then the scenes are registered, then Menu is loaded, so registration and loading
    /// start from an empty engine.
    /// </summary>
    public JobTests()
    {
        Engine.Reset();
        Scenes.Register();
        Engine.Load("Menu");
    }

    static GameObject Find(string name) => Scenes.Find(name);

    static T Get<T>(string name) => Find(name).GetComponent<T>();

    static string Text(string label) => Get<UILabel>(label).text;

    /// <summary>
    /// Runs one short frame after loading so that the scene's start-up code has run before anything
    /// is asserted.
    /// </summary>
    static void Level(string name)
    {
        Engine.Load(name);
        Engine.Frame(1 / 60f);
    }

    /// <summary>
    /// The car selector opens whichever car its icons currently show; right after loading, that is
    /// the first one.
    /// </summary>
    static void Open(string level)
    {
        Level(level);
        Get<FenneVelSelect>("Select").Load();
    }

    /// <summary>
    /// Opens the first car and starts the engine, as the player's taps do, and waits out the clip.
    /// </summary>
    static FenneVelGame Play()
    {
        Get<FenneVelSelect>("Select").Load();
        FenneVelGame.Instance.Engine();
        // The engine-start test shows the run starting between 0.9 and 1.1 seconds after the clip
        // begins, so waiting 1.1 seconds returns with the run already live.
        Scenes.Wait(1.1f);
        return FenneVelGame.Instance;
    }

    /// <summary>
    /// Each call sends a fresh press; the touch test shows that every press adds another step to
    /// the button's axis, so the count matters.
    /// </summary>
    static void Press(string button, int times)
    {
        for (int i = 0; i < times; i++)
        {
            Find(button).SendMessage("OnPress", true);
        }
    }

    /// <summary>
    /// The previous writer is restored in finally, so a throwing action cannot leave later tests
    /// writing into this buffer. Empty entries are dropped, so a trailing newline adds no blank
    /// element and a silent action gives an empty array.
    /// </summary>
    static string[] Printed(Action action)
    {
        var console = Console.Out;
        var printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return printed.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
    }

    [Fact]
    public void CarSelectWrapsAroundOpensTheShownCarAndCloses()
    {
        Level("Distance");
        var select = Get<FenneVelSelect>("Select");
        // Moving left from the first car wraps around to the last one, Icon2, and hides Icon1. Two
        // moves right then wrap back to Icon2 again.
        select.SwitchLeft();
        Assert.True(Find("Icon2").activeSelf);
        Assert.False(Find("Icon1").activeSelf);
        select.SwitchRight();
        select.SwitchRight();
        Assert.True(Find("Icon2").activeSelf);
        select.Load();
        Assert.True(Find("Car2").activeInHierarchy);
        Assert.Same(Get<VehicleController>("Car2"), FenneVelGame.Instance.carController);
        Assert.True(Find("GamePanel").activeSelf);
        Assert.False(Find("SelectPanel").activeSelf);
        Assert.Equal(1, Time.timeScale);
        select.Close();
        Assert.True(Find("SelectPanel").activeSelf);
        Assert.False(Find("Scene3D").activeSelf);
    }

    [Fact]
    public void EngineStartPlaysTheClipAndStartsTheRunAfterItsLength()
    {
        Open("Collect");
        // Starting the engine only plays the clip and moves the lever sprite; time stays stopped
        // until the clip has played out.
        Assert.Equal(new[] { "sound: StartEngine" }, Printed(FenneVelGame.Instance.Engine));
        Assert.Equal("LeverOn", Get<UI2DSprite>("Lever").sprite2D.name);
        Scenes.Wait(0.9f);
        Assert.False(Find("CarDummy").activeSelf);
        Assert.Equal(0, Time.timeScale);
        Scenes.Wait(0.2f);
        Assert.True(Find("CarDummy").activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void DistanceRunBurnsFuelWithDistanceUntilGameOver()
    {
        Level("Distance");
        var game = Play();
        // Four gas presses make a fixed throttle, and two seconds of driving should cover 20 to 40
        // units.
        Press("Gas", 4);
        Scenes.Wait(2);
        float distance = game.currentDistance;
        Assert.InRange(distance, 20, 40);
        Assert.Equal(((int)distance).ToString(), Text("DistanceLabel"));
        Assert.Equal("SCORE: " + (int)distance, Text("EndScore"));
        // Fuel falls linearly from 1, by distance times factor; with factor f and 30 units driven,
        // the slider shows 1 - 30f to three decimals.
        Assert.Equal(1 - distance * game.factor, Get<UISlider>("Fuel").value, 3);
        // The tank lasts between five and six seconds at this throttle: at five seconds the end
        // panel is still hidden, and one second later fuel has gone below zero and the game is
        // over.
        Scenes.Wait(3);
        Assert.False(Find("EndGame").activeSelf);
        Scenes.Wait(1);
        Assert.True(Find("EndGame").activeSelf);
        Assert.True(game.fuel < 0);
        Assert.Equal((int)game.currentDistance, PlayerPrefs.GetInt("BestScore", 0));
    }

    [Fact]
    public void CollectRunCountsItemsAgainstTheCountdown()
    {
        Engine.Load("Collect");
        // The countdown is set before the first frame so that the level starts with it. Its label
        // shows whole minutes and seconds, so 125.7 seconds reads 02:05.
        FenneVelGame.Instance.timeToGameOver = 125.7f;
        Engine.Frame(1 / 60f);
        var game = Play();
        Assert.Equal("02:05", Text("Timer"));
        Scenes.Touch(Find("Coin"));
        Engine.Frame(1 / 60f);
        Assert.Equal("1", Text("Score"));
        Assert.Equal("SCORE: 1", Text("EndScore"));
        // One long frame must stop just short of the end, and the next small frame pushes the
        // countdown past zero, shows the end panel and saves the item count.
        Engine.Frame(125.6f);
        Assert.False(Find("EndGame").activeSelf);
        Engine.Frame(1 / 60f);
        Assert.True(Find("EndGame").activeSelf);
        Assert.Equal("00:00", Text("Timer"));
        Assert.Equal(1, PlayerPrefs.GetInt("BestScore", 0));
    }

    [Fact]
    public void BestScoreKeepsATieOfItemsButNotOfDistance()
    {
        // The pref is set to 3 before loading and to 99 after, so the expected results show that
        // the comparison uses the record read when the level loaded. A tie of three items writes 3
        // over the 99.
        PlayerPrefs.SetInt("BestScore", 3);
        Level("Collect");
        PlayerPrefs.SetInt("BestScore", 99);
        FenneVelGame.Instance.countPickUpItems = 3;
        FenneVelGame.Instance.SaveRecords();
        Assert.Equal(3, PlayerPrefs.GetInt("BestScore", 0));

        Level("Distance");
        var game = FenneVelGame.Instance;
        // After the save above, Distance loads with a record of 3. A distance of exactly 3 is a
        // tie and leaves the 99 in place; 3.5 beats it and is stored truncated as 3.
        PlayerPrefs.SetInt("BestScore", 99);
        game.currentDistance = 3;
        game.SaveRecords();
        Assert.Equal(99, PlayerPrefs.GetInt("BestScore", 0));
        game.currentDistance = 3.5f;
        game.SaveRecords();
        Assert.Equal(3, PlayerPrefs.GetInt("BestScore", 0));
    }

    [Fact]
    public void DashboardNeedleAndGearFollowTheCar()
    {
        Level("Distance");
        var game = Play();
        Assert.Equal("P", Text("Gear"));
        Press("Gas", 4);
        Scenes.Wait(1.5f);
        Assert.Equal(20, game.carSpeed, 3);
        // The needle turns 10 degrees per unit of speed from 132, so a speed of 20 gives 132 - 200
        // = -68.
        Assert.Equal(132 - 20 * 10, Find("Needle").transform.localRotation.eulerAngles.z, 2);
        Assert.Equal("3", Text("Gear"));
    }

    [Fact]
    public void GearBoundsAreStrictAndTheNeedleStaysBetweenItsAngles()
    {
        Level("Distance");
        var ui = GameUIController.Instance;
        // Select is lazy, so each update and label read happens in pairs while Assert.Equal
        // enumerates the sequence. Speeds of 0.5 and -0.5 read gear 1, 0.49 reads P, and -0.51
        // reads R.
        var labels = new[] { 0.5f, -0.5f, 0.49f, -0.51f }.Select(speed =>
        {
            ui.UpdateGearLabel(0, speed);
            return Text("Gear");
        });
        Assert.Equal(new[] { "1", "1", "P", "R" }, labels);
        var angles = new[] { 0f, -5f, 100f }.Select(speed =>
        {
            ui.UpdateSpeedometer(speed);
            return Math.Round(Find("Needle").transform.localRotation.eulerAngles.z);
        });
        // Speeds of 0 and -5 both hold the needle at 132, and 100, which would be 132 - 1000
        // without a limit, stops at -132.
        Assert.Equal(new[] { 132.0, 132.0, -132.0 }, angles);
    }

    [Fact]
    public void PickupsRefuelUpToFullCountHideAndRespawn()
    {
        Level("Distance");
        var game = Play();
        var can = Find("FuelCan");
        game.fuel = 0.5f;
        var rock = new GameObject("Rock").AddComponent<Collider>();
        // A collider that is not the car's must leave the can in place.
        can.SendMessage("OnTriggerEnter", rock);
        Assert.True(can.activeSelf);
        Assert.Equal(new[] { "sound: PickUp" }, Printed(() => Scenes.Touch(can)));
        // A pickup from half a tank should add between 0.2 and 0.4 of fuel.
        Assert.InRange(game.fuel, 0.7f, 0.9f);
        Assert.False(can.activeSelf);
        Scenes.Touch(Find("Coin"));
        Assert.Equal(1, game.countPickUpItems);
        // A taken can comes back between 4.9 and 5.1 seconds later.
        Scenes.Wait(4.9f);
        Assert.False(can.activeSelf);
        Scenes.Wait(0.2f);
        Assert.True(can.activeSelf);
        // Topping up from 0.95 is capped at exactly 1.
        game.fuel = 0.95f;
        Scenes.Touch(can);
        Assert.Equal(1, game.fuel);
    }

    [Fact]
    public void PickupsBobRotateOrFaceTheCameraWhileTheGameRuns()
    {
        Open("Distance");
        var coin = Find("Coin").transform;
        Scenes.Wait(0.5f);
        // Before the engine is started, the coin has not left its start height of 1.3.
        Assert.Equal(1.3f, coin.position.y);
        FenneVelGame.Instance.Engine();
        // These are 120 frames of 1/60 second, two seconds in all. ToArray runs them once; without
        // it, Max and Last would each enumerate the sequence again and advance more frames.
        var heights = Enumerable.Range(0, 120).Select(i =>
        {
            Engine.Frame(1 / 60f);
            return coin.position.y;
        }).ToArray();
        Assert.InRange(heights.Max(), 1.8f, 1.85f);
        Assert.InRange(heights.Last(), 1.25f, 1.5f);
        // The expected yaw is 200 - 360 = -160 degrees.
        Assert.Equal(200 - 360, Find("FuelCan").transform.rotation.eulerAngles.y, 1);
        Get<PickUpItem>("FuelCan").isBillBoard = true;
        Engine.Frame(1 / 60f);
        var can = Find("FuelCan").transform;
        var facing = can.rotation * new Vector3(0, 0, 1);
        var toCamera = Find("MainCamera").transform.position - can.position;
        // Comparing the x/z and y/z ratios checks that the can's forward axis lies along the line
        // to the camera without normalizing either vector.
        Assert.Equal(facing.x / facing.z, toCamera.x / toCamera.z, 3);
        Assert.Equal(facing.y / facing.z, toCamera.y / toCamera.z, 3);
    }

    [Fact]
    public void ControlsChoiceCarriesIntoTheLevelAndSwapsThere()
    {
        var chooser = Get<ControlsChooser>("Controls");
        chooser.OpenControlsChooser();
        Assert.True(Find("ControlsPanel").activeSelf);
        chooser.SelectAcceleration();
        chooser.CloseControlsChooser();
        Assert.False(Find("ControlsPanel").activeSelf);
        var settings = GameSettings.Instance;
        // The chosen controls are read after the level loads, so the same settings object must
        // carry them across the load. Two frames let the load finish.
        Find("Distance").SendMessage("OnClick");
        Scenes.Wait(2 / 60f);
        Assert.Same(settings, GameSettings.Instance);
        Assert.Equal(ControlsType.Accelerometer, settings.controlsType);
        Assert.False(Find("TouchControls").activeSelf);
        Assert.True(Find("AccelControls").activeSelf);
        GameUIController.Instance.SelectSimpleControls();
        Assert.True(Find("TouchControls").activeSelf);
        Assert.False(Find("AccelControls").activeSelf);
    }

    [Fact]
    public void TouchButtonsShareAndPairTheirAxisDriveTheCarAndRemoveIt()
    {
        Open("Distance");
        Engine.Frame(1 / 60f);
        // The axis is looked up again at every read instead of once, so the checks always see
        // whatever axis is registered at that moment.
        Func<float> vertical = () => CrossPlatformInputManager.VirtualAxisReference("Vertical").GetValue;
        Press("Gas", 2);
        // Each gas press adds 0.05: two presses give 0.1, releasing one leaves 0.05, and one brake
        // press brings it to 0.
        Assert.Equal(0.1f, vertical(), 4);
        Find("Gas").SendMessage("OnPress", false);
        Assert.Equal(0.05f, vertical(), 4);
        Press("Brake", 1);
        Assert.Equal(0, vertical(), 4);
        // The pairing is a private field, so it is read by reflection.
        var paired = typeof(AxisTouchButtonNGUI).GetField("m_PairedWith", BindingFlags.Instance | BindingFlags.NonPublic);
        Assert.Same(Get<AxisTouchButtonNGUI>("Brake"), paired.GetValue(Get<AxisTouchButtonNGUI>("Gas")));
        Press("Gas", 2);
        Press("Right", 1);
        Scenes.Wait(1);
        var car = Get<VehicleController>("Car1");
        // With throttle 0.1, one second of driving reaches speed 10, and a single right press
        // steers the front wheel by 1.5 degrees.
        Assert.Equal(10, car.speed, 3);
        Assert.Equal(1.5f, car.wheelData[0].steerAngle, 3);
        // Disabling the touch controls must take both virtual axes out of the input manager's
        // table.
        Find("TouchControls").SetActive(false);
        Assert.False(CrossPlatformInputManager.AxisExists("Vertical"));
        Assert.False(CrossPlatformInputManager.AxisExists("Horizontal"));
    }

    [Fact]
    public void SteeringWheelTurnsToTwiceTheFrontWheelAgainstItIn2D()
    {
        Level("Collect");
        Play();
        Press("Left", 3);
        Scenes.Wait(1);
        float steer = Get<VehicleController>("CarDummy").wheelData[0].steerAngle;
        // Three left presses give 3 × -1.5 = -4.5, and the steering wheel's z angle should be -2 ×
        // -4.5 = 9.
        Assert.Equal(-4.5f, steer, 3);
        Assert.Equal(-2 * steer, Find("Wheel").transform.rotation.eulerAngles.z, 2);
    }

    [Fact]
    public void TrafficSpawnsOneBotPerDelayUpToTheRouteLimit()
    {
        Open("Distance");
        Engine.Frame(1 / 60f);
        var route = Get<WaypointRoute>("Route");
        var bot = Assert.Single(route.itemList);
        Assert.Same(Get<WaypointCircuit>("Route"), bot.GetComponent<WaypointProgressTracker>().circuit);
        // The first bot appears on the first frame, at one of two start points.
        Assert.Contains(bot.transform.position.x, new[] { 0f, 10f });
        Engine.Frame(4.9f);
        Assert.Single(route.itemList);
        // Lazy again: each frame runs only while Assert.Equal enumerates. A second bot comes at
        // 5.1 seconds and a third at 10.1 seconds, and the route stops at three.
        var counts = new[] { 0.2f, 5, 5, 5 }.Select(seconds =>
        {
            Engine.Frame(seconds);
            return route.itemList.Count;
        });
        Assert.Equal(new[] { 2, 3, 3, 3 }, counts);
        // Removing a bot destroys it, and within one frame a new one takes its place, so the count
        // stays at three without it. The waypoint markers are not drawn.
        route.RemoveItem(bot);
        Engine.Frame(1 / 60f);
        Assert.Equal(3, route.itemList.Count);
        Assert.DoesNotContain(bot, route.itemList);
        Assert.DoesNotContain(bot, Engine.objects);
        Assert.False(Get<MeshRenderer>("Waypoint1").enabled);
    }

    [Fact]
    public void MenuShowsTheBestScore()
    {
        // The menu reads the stored best score on its next frame.
        PlayerPrefs.SetInt("BestScore", 42);
        Engine.Frame(1 / 60f);
        Assert.Equal("42", Text("Best"));
    }

    [Fact]
    public void LevelLoadsBehindTheLoadingScreenAndKeepsOneOfEachSingleton()
    {
        var settings = GameSettings.Instance;
        var loading = LoadingScreen.Instance;
        // The click starts the load at once; one frame later the loading panel is up and the Game
        // object exists, and the frame after that hides the panel.
        Find("Distance").SendMessage("OnClick");
        Assert.True(Application.isLoadingLevel);
        Engine.Frame(1 / 60f);
        Assert.True(Find("LoadingPanel").activeSelf);
        Assert.Contains(Engine.objects, g => g.name == "Game");
        Engine.Frame(1 / 60f);
        Assert.False(Find("LoadingPanel").activeSelf);
        // Going back to the menu must not make second copies of the kept singletons.
        Level("Menu");
        Assert.Single(Engine.objects, g => g.name == "GameSettings");
        Assert.Single(Engine.objects, g => g.name == "LoadingScreen");
        Assert.Same(settings, GameSettings.Instance);
        Assert.Same(loading, LoadingScreen.Instance);
    }

    [Fact]
    public void LoadingLabelCountsDotsStartsOverAndStopsWhenHidden()
    {
        var loading = LoadingScreen.Instance;
        // Each one-second frame adds a dot; after three dots the label starts over at the bare
        // word. Once the screen is hidden, further frames leave it unchanged.
        loading.StartCoroutine(loading.LabelUpdate());
        var texts = Enumerable.Range(0, 4).Select(i =>
        {
            Engine.Frame(1);
            return Text("LoadingLabel");
        });
        Assert.Equal(new[] { "Loading.", "Loading..", "Loading...", "Loading" }, texts);
        Engine.Frame(1);
        loading.Hide();
        Engine.Frame(1);
        Assert.Equal("Loading", Text("LoadingLabel"));
    }

    [Fact]
    public void AudioPlayerPlaysCachedClipsLoopsMutesAndWarns()
    {
        Level("Distance");
        var audio = FenneVelAudioPlayer.Instance;
        // Clips are looked up by name, so a clip object named Horn that is not in the cache warns
        // just as the name does. An empty name and a null clip both give the not-attached warning.
        var printed = Printed(() =>
        {
            audio.PlaySound("PickUp");
            audio.PlaySound("Horn");
            audio.PlaySound("");
            audio.PlaySound((AudioClip)null);
            audio.PlaySound(new AudioClip { name = "Horn" });
        });
        var missing = "warning: Can't find audioclip with name : Horn";
        var empty = "warning: Audioclip not attached to script";
        Assert.Equal(new[] { "sound: PickUp", missing, empty, empty, missing }, printed);
        var game = FenneVelGame.Instance;
        // A second loop request while one is already playing is ignored, so the first clip keeps
        // playing.
        audio.PlayLoopSound(game.pickUpItemSound);
        audio.PlayLoopSound(game.startEngine);
        Assert.True(audio.loopSoundSource.isPlaying);
        Assert.Equal("PickUp", audio.loopSoundSource.clip.name);
        audio.StopLoopSound();
        Assert.False(audio.loopSoundSource.isPlaying);
        // When muted, known clips play nothing.
        audio.MuteSounds(true);
        Assert.Empty(Printed(() => audio.PlaySound("PickUp")));
    }

    [Fact]
    public void MenuPicksTheCameraByAspectRatio()
    {
        Engine.Frame(1 / 60f);
        Assert.True(Find("CameraHD").activeSelf);
        Assert.False(Find("CameraTablet").activeSelf);
        // The camera is chosen when the menu loads, so the new screen size only takes effect after
        // reloading.
        Screen.width = 1024;
        Screen.height = 768;
        Level("Menu");
        Assert.False(Find("CameraHD").activeSelf);
        Assert.True(Find("CameraTablet").activeSelf);
    }

    [Fact]
    public void MinimapViewportFollowsItsCornersAndIsOffWithoutThem()
    {
        Level("Distance");
        var minimap = Get<Camera>("Minimap");
        // The minimap stays off until a car is chosen and its corners exist, and it is turned on
        // one frame later.
        Assert.False(minimap.enabled);
        Get<FenneVelSelect>("Select").Load();
        Engine.Frame(1 / 60f);
        Assert.True(minimap.enabled);
        Assert.Equal(new Rect(0.21875f, 0.2f, 0.28125f, 0.5f), minimap.rect);
        Assert.Equal(0.5f, minimap.orthographicSize);
    }

    [Fact]
    public void ScoreTextDriftsUpFadesAndDestroysItself()
    {
        Open("Distance");
        var text = (GameObject)UnityEngine.Object.Instantiate(Find("ScoreText"), new Vector3(), Quaternion.identity);
        // These are two half-second frames: the text has faded to half alpha and moved up, and a
        // third half-second removes it from the engine.
        Engine.Frame(0.5f);
        Engine.Frame(0.5f);
        Assert.Equal(0.5f, text.GetComponent<UILabel>().alpha, 3);
        Assert.True(text.transform.position.y > 0);
        Engine.Frame(0.5f);
        Assert.DoesNotContain(text, Engine.objects);
    }

    [Fact]
    public void RateButtonOpensTheLink()
    {
        // The rate button writes only the URL it opens.
        Assert.Equal(new[] { "open url: https://example.com/rate" }, Printed(() => Find("Rate").SendMessage("OnClick")));
    }
}
