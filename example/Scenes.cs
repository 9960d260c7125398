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
        if (Host.SceneName(0) != null) return;
        Host.Register("main_menu", MainMenuScene);
        Host.Register("mode_selection", ModeSelectionScene);
        Host.Register("level_selection", LevelSelectionScene);
        Host.Register("loading", () => Make("Loading").AddComponent<loading>());
    }

    static GameObject Make(string name, GameObject parent = null, string tag = null, bool on = true, Vector3 at = default)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.position = (parent == null ? default : parent.transform.position) + at;
        if (tag != null) go.tag = tag;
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
}
