/*
 * Builds each scene by creating GameObjects, parenting and tagging them and filling their scripts'
 * fields. While this runs, Engine.building holds back every Awake and OnEnable until Load
 * finishes. Register binds "Menu", "Distance" and "Collect" to these builders, the last two
 * sharing Level with a flag. Find, Wait and Touch serve Program's commands. Many objects start
 * inactive, so their scripts sleep until the game switches them on.
 */
using System;
using System.Linq;
using EVP;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Utility;

/// <summary>
/// The game's three scenes as Unity would load them from the scene files: objects, parents, tags
/// and the values set in the inspector. The scripts do the rest.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.Register("Menu", Menu);
        Engine.Register("Distance", () => Level(false));
        Engine.Register("Collect", () => Level(true));
    }

    /// <summary>
    /// The active object of that name, else an inactive one.
    /// </summary>
    public static GameObject Find(string name)
    {
        // False sorts before true, so active objects come first; OrderBy is stable, so among
        // equals the earliest created wins, and no match at all throws from First.
        return Engine.objects.Where(g => g.name == name).OrderBy(g => !g.activeInHierarchy).First();
    }

    /// <summary>
    /// Runs frames at 60 a second.
    /// </summary>
    public static void Wait(float seconds)
    {
        // Rounds to whole frames: 0.5 s gives 30 frames and 0.01 s gives 1, while anything below
        // about 1/120 s, or negative, gives none.
        for (int i = (int)Math.Round(seconds * 60); i > 0; i--)
        {
            Engine.Frame(1 / 60f);
        }
    }

    /// <summary>
    /// The active car tagged Player drives into the object's trigger.
    /// </summary>
    public static void Touch(GameObject target)
    {
        // Cars are built inactive, so this finds only a car the game has switched on; with none
        // active, First throws.
        var car = Engine.objects.First(g => g.activeInHierarchy && g.tag == "Player");
        target.SendMessage("OnTriggerEnter", car.GetComponent<Collider>());
    }

    static GameObject Make(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
    {
        // SetActive refreshes the scripts, which does nothing while a scene is being built, so
        // each Awake waits until Load is done.
        var g = new GameObject(name) { tag = tag };
        g.transform.parent = parent?.transform;
        g.SetActive(active);
        return g;
    }

    static UILabel Label(string name, GameObject parent, string text = "")
    {
        // The component takes its object's name, which Program prints beside the text.
        var label = Make(name, parent).AddComponent<UILabel>();
        label.text = text;
        return label;
    }

    static GameObject WithCamera(GameObject g)
    {
        g.AddComponent<Camera>();
        return g;
    }

    static void Menu()
    {
        Make("GameSettings").AddComponent<GameSettings>();
        var loading = Make("LoadingScreen").AddComponent<LoadingScreen>();
        loading.dontDestroy = true;
        loading.loadingScreen = Make("LoadingPanel", loading.gameObject);
        loading.loadingLabel = Label("LoadingLabel", loading.loadingScreen);
        var best = Make("Best");
        best.AddComponent<LoadBestScore>().bestScore = best.AddComponent<UILabel>();
        var chooser = Make("Controls").AddComponent<ControlsChooser>();
        // Built inactive, so its children stay out of the hierarchy until it is switched on.
        chooser.controlsContainer = Make("ControlsPanel", chooser.gameObject, false);
        Make("Distance").AddComponent<LoadLevelOnClickAsync>().levelName = "Distance";
        Make("Collect").AddComponent<LoadLevelOnClickAsync>().levelName = "Collect";
        Make("Rate").AddComponent<FenneVelOpenUrl>().andoidURL = "https://example.com/rate";
        var aspect = Make("Cameras").AddComponent<CheckAspectRatio>();
        aspect.CameraHD = WithCamera(Make("CameraHD", aspect.gameObject));
        aspect.CameraTablet = WithCamera(Make("CameraTablet", aspect.gameObject));
    }

    /// <summary>
    /// Distance: a fuel run in 3D on the chosen car. Collect: an item run against the clock in 2D
    /// on the car dummy.
    /// </summary>
    static void Level(bool collect)
    {
        // Camera.main looks for this tag; at z -10 the camera faces the plane z 0.
        WithCamera(Make("MainCamera", null, true, "MainCamera")).transform.position = new Vector3(0, 0, -10);

        var select = Make("Select").AddComponent<FenneVelSelect>();
        select.selectContainer = Make("SelectPanel");
        // GamePanel starts off, so the lever, fuel, score, controls and corners below are
        // inactive, and their labels go unprinted until it is on.
        select.gameContainer = Make("GamePanel", null, false);
        select.items = new[] { Make("Icon1", select.selectContainer, false), Make("Icon2", select.selectContainer, false) };
        var panel = select.gameContainer;

        var game = Make("Game").AddComponent<FenneVelGame>();
        // One chained assignment: all three flags equal collect.
        game.isCollectedItem = game.is2dMode = game.isOneCarController = collect;
        game.scene3D = Make("Scene3D", null, false);
        // The car models sit under the inactive Scene3D and are inactive themselves; the dummy is
        // a root car, also inactive.
        game.carModels = new[] { Car("Car1", game.scene3D), Car("Car2", game.scene3D) };
        game.carDummy = Car("CarDummy", null);
        // Clips are found by file name; if either is missing, First throws and the build stops
        // here.
        var sounds = Resources.LoadAll("Sounds");
        game.startEngine = (AudioClip)sounds.First(s => s.name == "StartEngine");
        game.pickUpItemSound = (AudioClip)sounds.First(s => s.name == "PickUp");
        game.leverOff = new Sprite { name = "LeverOff" };
        game.leverOn = new Sprite { name = "LeverOn" };
        var lever = Make("Lever", panel);
        lever.AddComponent<Lever>();
        game.leverSprite = lever.AddComponent<UI2DSprite>();
        game.leverSprite.sprite2D = game.leverOff;
        // A full tank, matched by the slider's starting value below.
        game.fuel = 1;
        game.factor = 0.01f;
        game.jerrycan = 0.3f;
        game.fuelFill = Make("Fuel", panel).AddComponent<UISlider>();
        game.fuelFill.value = 1;
        game.scoreUI = Label("Score", panel);
        game.timerLabel = Label("Timer", panel);
        game.timeToGameOver = 60;
        game.endGame = Make("EndGame", null, false);
        game.endScoreUI = Label("EndScore", game.endGame);
        Make("ToMenu", game.endGame).AddComponent<LoadLevelOnClickAsync>().levelName = "Menu";
        // The template hangs under the inactive Prefabs, so its own script never wakes.
        var bot = Make("Bot", Make("Prefabs", null, false));
        bot.AddComponent<WaypointProgressTracker>();
        game.botsPrefabs = new[] { bot };

        var ui = Make("UI").AddComponent<GameUIController>();
        ui.controlsContainer = Make("ControlsPanel", panel, false);
        ui.accelerometerControls = Make("AccelControls", panel, false);
        ui.simpleControls = Make("TouchControls", panel);
        ui.gearLabel = Label("Gear", panel);
        ui.distanceLabel = Label("DistanceLabel", panel);
        ui.speedometerSprite = Make("Needle", panel).transform;
        // Each touch button pairs an axis with a value: Gas and Right give +1, Brake and Left give
        // -1.
        Button("Gas", "Vertical", 1, ui.simpleControls);
        Button("Brake", "Vertical", -1, ui.simpleControls);
        Button("Left", "Horizontal", -1, ui.simpleControls);
        Button("Right", "Horizontal", 1, ui.simpleControls);

        var wheel = Make("Wheel", panel);
        var rudder = wheel.AddComponent<Rudder>();
        rudder.rudder = wheel.AddComponent<UI2DSprite>();
        rudder.smooth = 10;

        var audio = Make("AudioPlayer");
        var player = audio.AddComponent<FenneVelAudioPlayer>();
        player.oneShotSoundsSource = audio.AddComponent<AudioSource>();
        player.loopSoundSource = audio.AddComponent<AudioSource>();
        player.sources = new[] { player.oneShotSoundsSource, player.loopSoundSource };

        // The fuel can turns in place at (-3, 1.3, 5) with tag Fuel; the coin bobs at (3, 1.3, 5)
        // with tag Item.
        Pickup("FuelCan", "Fuel", false);
        Pickup("Coin", "Item", true);

        var route = Make("Route");
        game.routes.Add(route.AddComponent<WaypointCircuit>());
        var traffic = route.AddComponent<WaypointRoute>();
        traffic.spawnPoints = new[] { Make("Spawn1", route).transform, Make("Spawn2", route).transform };
        // Spawn1 stays at the origin and Spawn2 sits 10 units along x.
        traffic.spawnPoints[1].position = new Vector3(10, 0, 0);
        for (int i = 1; i <= 2; i++)
        {
            var waypoint = Make("Waypoint" + i, route);
            waypoint.AddComponent<Waypoint>();
            waypoint.AddComponent<MeshRenderer>();
        }

        // Without the MainCamera tag, this camera is never Camera.main. Through MainCamera's
        // WorldToScreenPoint at 108 pixels a unit, the corners land at (420, 756) and (960, 216).
        var viewport = WithCamera(Make("Minimap")).AddComponent<UIViewport>();
        viewport.topLeft = Make("CornerTL", panel).transform;
        viewport.topLeft.position = new Vector3(-5, 2, 0);
        viewport.bottomRight = Make("CornerBR", panel).transform;
        viewport.bottomRight.position = new Vector3(0, -3, 0);

        // A root label with the text "+1", active from the start, so it is printed after every
        // command in a level.
        Label("ScoreText", null, "+1").gameObject.AddComponent<ScoreTextScript>();
    }

    static GameObject Car(string name, GameObject parent)
    {
        // Every car starts inactive, tagged Player, with the Collider that Touch sends.
        var car = Make(name, parent, false, "Player");
        car.AddComponent<VehicleController>();
        car.AddComponent<VehicleAudio>();
        car.AddComponent<Collider>();
        return car;
    }

    static void Button(string name, string axis, float value, GameObject parent)
    {
        var button = Make(name, parent).AddComponent<AxisTouchButtonNGUI>();
        button.axisName = axis;
        button.axisValue = value;
    }

    static void Pickup(string name, string tag, bool bobs)
    {
        // Both kinds get the same two tag fields; only the model's own tag differs.
        var spawn = Make(name + "Spawn").AddComponent<PickUpItemsSpawn>();
        spawn.timeToRespawn = 5;
        spawn.itemModel = Make(name, spawn.gameObject, true, tag);
        spawn.itemModel.transform.position = new Vector3(bobs ? 3 : -3, 1.3f, 5);
        var item = spawn.itemModel.AddComponent<PickUpItem>();
        item.ItemSpawn = spawn;
        item.tagForFuel = "Fuel";
        item.tagForPickUpItems = "Item";
        item.speed = 1;
        // Exactly one motion is on: a bobbing item does not rotate.
        item.isMoved = bobs;
        item.isRotate = !bobs;
    }
}
