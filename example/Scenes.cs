/*
 * Each scene builder creates its objects through Make, adds the scripts as components and fills
 * their public fields with named clips, sprites and the objects they refer to. Register hands the
 * builders to Host in a fixed order, and that order becomes each scene's build index. The two
 * driving scenes share Controls for the canvas and manager fields and Trucks for the vehicle tree,
 * so career and free play get the same child layout, which CareerScene and FreeScene then read
 * back with GetChild. Host.Load runs a builder with its building flag set, so no Awake or OnEnable
 * reaches a script until the whole scene exists.
 */
using EVP;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds, in code, the objects each scene holds, with the scripts' fields set as the scene sets them,
/// and registers the scenes in build order.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Host.SceneName(0) is non-null once any scene is registered, so a second call to Register
        // adds no second copy of the list.
        if (Host.SceneName(0) != null) return;
        // The order of these calls sets the build indices: main_menu is 0, loading 3 and
        // truck_selection 6, the numbers that Application.LoadLevel(int) turns back into names
        // through Host.SceneName.
        Host.Register("main_menu", MainMenuScene);
        Host.Register("mode_selection", ModeSelectionScene);
        Host.Register("level_selection", LevelSelectionScene);
        Host.Register("loading", () => Make("Loading").AddComponent<loading>());
        Host.Register("career_gameplay", CareerScene);
        Host.Register("free_gameplay", FreeScene);
        Host.Register("truck_selection", TruckSelectionScene);
    }

    static GameObject Make(string name, GameObject parent = null, string tag = null, bool on = true, Vector3 at = default)
    {
        var go = new GameObject(name);
        // The stub's parent setter keeps the world position, which is still zero for a new object,
        // so the assignment below is what places it; a child made with at (0, 0, 5) under a parent
        // at (20, 0, 30) ends up at (20, 0, 35).
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.position = (parent == null ? default : parent.transform.position) + at;
        if (tag != null) go.tag = tag;
        // This runs even when on is true; while Host is building, an activation change sends no
        // messages, so objects made inactive get Awake and OnEnable only when something switches
        // them on later.
        go.SetActive(on);
        return go;
    }

    static AudioClip Clip(string name) => new AudioClip { name = name };

    static Sprite Art(string name) => new Sprite { name = name };

    static GameObject MainCamera()
    {
        var camera = Make("Main Camera", tag: "MainCamera");
        camera.AddComponent<Camera>();
        return camera;
    }

    /// <summary>The driving scenes' camera: engine sound and the vehicle camera controller.</summary>
    static void DrivingCamera()
    {
        var camera = MainCamera();
        camera.AddComponent<AudioSource>().clip = Clip("engine");
        camera.AddComponent<VehicleCameraController>();
    }

    /// <summary>The three steering choices, as buttons in Steer order 0, 1, 2.</summary>
    static GameObject[] Choices(GameObject panel) =>
        new[] { "SteeringChoice", "ButtonsChoice", "TiltChoice" }.Select(name =>
        {
            var choice = Make(name, panel);
            choice.AddComponent<Button>();
            return choice;
        }).ToArray();

    static void MainMenuScene()
    {
        MainCamera().AddComponent<AudioSource>();
        var root = Make("MainMenu");
        var menu = root.AddComponent<MainMenu>();
        menu.ad1 = root.AddComponent<AudioSource>();
        menu.buttonclick = Clip("click");
        menu.sound_on = Art("sound_on");
        menu.sound_off = Art("sound_off");
        var main = Make("MainPanel", root);
        var sound = Make("SoundButton", main);
        menu.soundButton = sound.AddComponent<Button>();
        sound.AddComponent<Image>();
        menu.btnremoveads = Make("RemoveAdsButton", main);
        var settings = Make("SettingsPanel", root);
        menu.SelectedSteering = Choices(settings);
        menu.panels = new[] { main, settings, Make("ExitPanel", root) };
    }

    static void ModeSelectionScene()
    {
        MainCamera();
        var root = Make("ModeSelection");
        var modes = root.AddComponent<ModeSelection>();
        modes.ad = root.AddComponent<AudioSource>();
        modes.btnclick = Clip("click");
        modes.lockedPanel = Make("LockedPanel", root, on: false);
    }

    static void LevelSelectionScene()
    {
        MainCamera();
        var root = Make("LevelSelection");
        var select = root.AddComponent<LevelSelection>();
        select.ad = root.AddComponent<AudioSource>();
        select.btnclick = Clip("click");
        select.AllLevels = Make("AllLevels", root);
        // Level1 to Level10 become the children of AllLevels in that order, so child index i - 1
        // is level i, and each has a Lock object as its child 0.
        for (int i = 1; i <= 10; i++)
        {
            var level = Make("Level" + i, select.AllLevels);
            level.AddComponent<Button>();
            Make("Lock", level);
        }
        select.medal_images = Enumerable.Range(1, 3).Select(i => Make("Medal" + i, root)).ToArray();
        select.timeText = Make("BestTimeText", root).AddComponent<Text>();
        select.LevelLocked = Make("LevelLocked", root, on: false);
    }

    /// <summary>
    /// What both driving scenes' managers hold: music source, clips, indicator sound and sprites, and the
    /// canvas with the in-game panel (steering controls, indicator buttons, then hud, then the hitch
    /// buttons) and the pause panel with its steering choices. Returns the canvas and the hitch buttons.
    /// </summary>
    static (GameObject canvas, GameObject attach, GameObject detach) Controls(dynamic manager, GameObject root, Action<GameObject> hud)
    {
        // The manager is dynamic, so each member below is found by name at run time: GameManager
        // and FreeModeGameManager both work if they declare these members, and a missing or
        // mistyped one throws a RuntimeBinderException while the scene is built.
        manager.mainAudioSource = root.AddComponent<AudioSource>();
        manager.btnclick = Clip("click");
        manager.pauseMenuSound = Clip("pause_music");
        manager.hornSound = Clip("horn");
        manager.indicatorSound = Clip("indicator_tick");
        manager.LeftIndicatorsSprite = new[] { Art("left_on"), Art("left_off") };
        manager.RightIndicatorsSprite = new[] { Art("right_on"), Art("right_off") };
        manager.indicators = Make("IndicatorSound", root).AddComponent<AudioSource>();
        var canvas = Make("Canvas");
        var inGame = Make("InGamePanel", canvas);
        var wheel = Make("SteeringWheel", inGame);
        wheel.AddComponent<SteeringWheel>();
        // The steering controls are in the same order as the buttons that Choices builds (0 wheel,
        // 1 arrow buttons, 2 tilt), so a choice index picks the matching control.
        manager.steers = new[] { wheel, Make("ArrowButtons", inGame), Make("TiltSteering", inGame) };
        manager.indicatorButtons = new[] { "Left", "Right" }.Select(side =>
        {
            var button = Make(side + "IndicatorButton", inGame);
            button.AddComponent<Image>().sprite = Art(side.ToLower() + "_off");
            return button;
        }).ToArray();
        // The HUD is added at this point so that its objects fall between the indicator buttons
        // and the hitch buttons in the in-game panel's child order.
        hud(inGame);
        var attach = Make("AttachButton", inGame, on: false);
        var detach = Make("DetachButton", inGame, on: false);
        var pause = Make("PausePanel", canvas);
        manager.preSelectedPanel = Choices(pause);
        // Index 0 is the in-game panel and index 1 the pause panel; CareerScene reads these two
        // back when it widens the array.
        manager.panels = new[] { inGame, pause };
        return (canvas, attach, detach);
    }

    static void Lamps(GameObject truck)
    {
        Make("Headlights", truck, on: false);
        Indicators(truck);
    }

    static void Indicators(GameObject parent)
    {
        var indicators = Make("Indicators", parent);
        foreach (var side in new[] { "Left", "Right" })
        {
            var lamp = Make(side, indicators, on: false);
            lamp.AddComponent<Indicator>();
            lamp.AddComponent<MeshRenderer>();
        }
    }

    static void Cab(GameObject truck, string name)
    {
        Make(name, truck, "PlayerTrucks").AddComponent<Collider>();
    }

    static void Engine(GameObject truck)
    {
        var engine = Make("EngineSound", truck, "VehicleAudios").AddComponent<AudioSource>();
        engine.clip = Clip("truck_engine");
        // With playOnAwake set, the stub AudioSource plays the clip in OnEnable, so a truck's
        // engine sounds as soon as the truck becomes active; the rigs' engines stay silent until
        // their rig is switched on.
        engine.loop = engine.playOnAwake = true;
    }

    static void Parts(GameObject parent, params string[] names)
    {
        foreach (var name in names) Make(name, parent);
    }

    static void Views(GameObject truck)
    {
        var views = Make("CameraViews", truck);
        // There are five view points above and behind the truck: View i is offset by (0, 2 + i, -8
        // + 3i), so View0 is at (0, 2, -8) and View4 at (0, 6, 4).
        for (int i = 0; i < 5; i++) Make("View" + i, views, at: new Vector3(0, 2 + i, -8 + 3 * i));
    }

    /// <summary>
    /// The trucks of both driving scenes, in the child order the scripts index: the lone tractor
    /// TrucksFront, the rigs Rig0 and Rig1 (tractor and trailer, off) and the parked trailers Parked0
    /// and Parked1 with their hitches.
    /// </summary>
    static (GameObject front, GameObject[] rigs, GameObject[] parked) Trucks(GameObject parent, GameObject attach)
    {
        var front = Make("TrucksFront", parent);
        front.AddComponent<VehicleController>();
        // Parking is made first, so it is TrucksFront's child 0, which CareerScene and FreeScene
        // fetch with GetChild(0); it sits 3 units behind the tractor.
        var parking = Make("Parking", front, at: new Vector3(0, 0, -3));
        parking.AddComponent<Distination>().parkingbtn = attach;
        parking.AddComponent<Collider>();
        Engine(front);
        Cab(front, "FrontCab");
        Parts(front, "Chassis", "Wheels", "Mirrors");
        Lamps(front);
        Views(front);
        var rigs = new GameObject[2];
        var parked = new GameObject[2];
        for (int k = 0; k < 2; k++)
        {
            rigs[k] = Make("Rig" + k, parent, on: false);
            var tractor = Make("Tractor" + k, rigs[k]);
            tractor.AddComponent<VehicleController>();
            Cab(tractor, "Cab" + k);
            Engine(tractor);
            Parts(tractor, "Chassis", "Wheels", "Mirrors");
            Lamps(tractor);
            Views(tractor);
            // The trailer sits 9 units behind its tractor, which is child 0 of the rig, while the
            // trailer is child 1. The trailer's own children are Frame 0, Wheels 1, Lamps 2 and
            // Bed 3, the path CareerScene follows to place the luggage zone.
            var trailer = Make("Trailer" + k, rigs[k], at: new Vector3(0, 0, -9));
            Parts(trailer, "Frame", "Wheels");
            Indicators(Make("Lamps", trailer));
            Make("Bed", trailer);
        }
        for (int k = 0; k < 2; k++)
        {
            parked[k] = Make("Parked" + k, parent, at: new Vector3(20 + 20 * k, 0, 30));
            Make("Body" + k, parked[k]);
            // The hitch is 5 units ahead of its trailer and tagged ParkingPoint; its
            // vehicle_number equals k, the trailer's index in parked, which is also the number of
            // the rig with the same index.
            var hitch = Make("Hitch" + k, parked[k], "ParkingPoint", at: new Vector3(0, 0, 5));
            hitch.AddComponent<VehicleBehaviour>().vehicle_number = k;
            hitch.AddComponent<Collider>();
        }
        return (front, rigs, parked);
    }

    /// <summary>
    /// There is one objective per level, indices 0 to 9, the same count as the Destinations and
    /// time limits that CareerScene builds.
    /// </summary>
    static readonly string[] Objectives =
    {
        "Drive to the trailer, hitch it and take it to the drop point.",
        "Deliver the loaded trailer to both points without losing the goods.",
        "Hitch the parked trailer and deliver it to the drop point.",
        "Hitch the parked trailer and deliver it to the drop point.",
        "Hitch the parked trailer and deliver it to the drop point.",
        "Hitch the parked trailer and deliver it to the drop point.",
        "Hitch the parked trailer and deliver it to the drop point.",
        "Hitch the parked trailer and deliver it to the drop point.",
        "Hitch the parked trailer and deliver it to the drop point.",
        "Hitch the first trailer and drop it at the yard, then hitch the second and deliver it.",
    };

    static void CareerScene()
    {
        DrivingCamera();

        var root = Make("GameManager");
        var gm = root.AddComponent<GameManager>();
        var timer = root.AddComponent<Timer>();
        var objectives = root.AddComponent<ObjectiveManager>();
        gm.levelFailedSound = Clip("level_failed");
        gm.levelCompleteSound = Clip("level_complete");
        var (canvas, attach, detach) = Controls(gm, root, inGame =>
        {
            timer.timerText = Make("TimerText", inGame).AddComponent<Text>();
            timer.Medals = Enumerable.Range(1, 3).Select(i => Make("Medal" + i, inGame)).ToArray();
        });
        var failed = Make("FailedPanel", canvas);
        var complete = Make("CompletePanel", canvas);
        timer.DialogueTimeText = Make("DialogueTimeText", complete).AddComponent<Text>();
        timer.DialogueMedals = Enumerable.Range(1, 3).Select(i => Make("DialogueMedal" + i, complete)).ToArray();
        gm.RateUsDialogue = Make("RateUsDialogue", complete, on: false);
        // Widens the two panels that Controls set to five: 0 in-game, 1 pause, 2 failed, 3
        // complete, 4 final. Reading gm.panels here depends on Controls having run first.
        gm.panels = new[] { gm.panels[0], gm.panels[1], failed, complete, Make("FinalPanel", canvas) };
        gm.ObjectiveScreen = Make("ObjectiveScreen", canvas, on: false);
        objectives.objtext = Make("ObjectiveText", gm.ObjectiveScreen).AddComponent<Text>();
        objectives.Objectives = Objectives;
        // Level n's first time limit is 60 + 15n seconds, from 60 for level 0 up to 195 for level
        // 9; the second limit is double that, from 120 up to 390.
        timer.Time1 = Enumerable.Range(0, 10).Select(n => 60f + 15 * n).ToArray();
        timer.Time2 = timer.Time1.Select(t => 2 * t).ToArray();

        var levels = Make("LevelManager");
        var level = levels.AddComponent<LevelManager>();
        gm.levelmanager = levels;
        level.MiniMap = Make("MiniMap", levels);
        level.MiniMap.AddComponent<bl_MiniMap>();
        level.DestinationChange = Make("DestinationMarker", levels);
        level.DestinationChange.AddComponent<bl_MiniMapItem>();
        level.Destinations = new Destinations[10];
        level.starting = new GameObject[10];
        for (int n = 0; n < 10; n++)
        {
            level.Destinations[n] = new Destinations
            {
                StartingPoint = Make("StartPoint" + n, levels, at: new Vector3(200 * n, 0, 0)),
                DestinationPoint = Enumerable.Range(0, n == 9 ? 4 : 2).Select(k =>
                {
                    // Level 9 gets four destination points and every other level gets two.
                    // Destination k of level n sits at (200n, 0, 100(k + 1)), so level 3's second
                    // point is at (600, 0, 200), and all of them start inactive.
                    var point = Make($"L{n}Destination{k}", levels, on: false, at: new Vector3(200 * n, 0, 100 * (k + 1)));
                    point.AddComponent<MeshRenderer>();
                    point.AddComponent<Collider>();
                    // A point gets an EndPoint with both hitch buttons unless it is the first
                    // point of a level other than level 1, or the third point of level 9. So level
                    // 0 has an EndPoint on point 1 only, level 1 on both points, and level 9 on
                    // points 1 and 3.
                    if (!(k == 0 && n != 1 || k == 2 && n == 9))
                    {
                        var end = point.AddComponent<EndPoint>();
                        end.parkingbutton = attach;
                        end.detachbutton = detach;
                    }
                    return point;
                }).ToArray(),
            };
            level.starting[n] = Make("Props" + n, levels, on: false);
        }
        Make("SpotA", level.starting[9]);
        var spotB = Make("SpotB", level.starting[9]);
        Make("SpotBase", spotB);
        Make("SpotTrailer", spotB, on: false);

        var trucksRoot = Make("TrucksManager");
        var trucks = trucksRoot.AddComponent<TrucksManager>();
        level.Trucks = trucksRoot;
        trucks.mainAudioSource = trucksRoot.AddComponent<AudioSource>();
        trucks.attachTruckSound = Clip("attach");
        trucks.level = levels;
        trucks.attaching = attach;
        trucks.detaching = detach;
        (trucks.TrucksFront, trucks.Trucks, trucks.TrucksBack) = Trucks(trucksRoot, attach);
        trucks.parking = trucks.TrucksFront.transform.GetChild(0).gameObject;
        level.MiniMap.GetComponent<bl_MiniMap>().m_Target = trucks.TrucksFront;
        // Child 1 of Rig0 is Trailer0, and that trailer's child 3 is Bed, so the luggage zone and
        // its goods sit on the first rig's bed and stay inactive along with that rig.
        var zone = Make("LuggageZone", trucks.Trucks[0].transform.GetChild(1).GetChild(3).gameObject);
        zone.AddComponent<Luggage_Drop>();
        zone.AddComponent<Collider>();
        Make("Goods", zone, "Goods").AddComponent<Collider>();
    }

    static void FreeScene()
    {
        DrivingCamera();
        var root = Make("FreeModeGameManager");
        var gm = root.AddComponent<FreeModeGameManager>();
        gm.gamePlaySound = Clip("gameplay_music");
        // Free play adds nothing to the HUD and drops the canvas, so it has no failed, complete or
        // objective panels, and its panels array stays at two.
        var (_, attach, detach) = Controls(gm, root, inGame => { });
        var trucksRoot = Make("TrucksManager");
        var free = trucksRoot.AddComponent<FreeMode>();
        free.attaching = attach;
        free.detaching = detach;
        free.MiniMap = Make("MiniMap", trucksRoot);
        (free.TrucksFront, free.Trucks, free.TrucksBack) = Trucks(trucksRoot, attach);
        free.MiniMap.AddComponent<bl_MiniMap>().m_Target = free.TrucksFront;
        free.parking = free.TrucksFront.transform.GetChild(0).gameObject;
    }

    static void TruckSelectionScene()
    {
        MainCamera().AddComponent<VehicleCameraController>();
        var root = Make("TruckSelection");
        // Eight trucks, Truck0 to Truck7, stand 10 units apart along x, and each holds a single
        // Tractor child with a VehicleController.
        root.AddComponent<TruckSelection>().trucks = Enumerable.Range(0, 8).Select(i =>
        {
            var truck = Make("Truck" + i, root, at: new Vector3(10 * i, 0, 0));
            Make("Tractor" + i, truck).AddComponent<VehicleController>();
            return truck;
        }).ToArray();
    }
}
