using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays scenes as the console builds them: the engine's state is static, so tests run one after another.</summary>
public static class Play
{
    /// <summary>Loads a scene afresh with the given saved keys and nothing else saved.</summary>
    public static string Start(string scene, params (string key, int value)[] saved)
    {
        Scenes.Register();
        PlayerPrefs.DeleteAll();
        foreach (var (key, value) in saved) PlayerPrefs.SetInt(key, value);
        Time.timeScale = 1;
        Host.quit = false;
        return Run(() => Host.Load(scene));
    }

    /// <summary>Starts career level n as level selection and loading start it, with the given saved keys.</summary>
    public static string Level(int n, params (string key, int value)[] saved)
    {
        LevelSelection.levelSelected = n;
        return Start("career_gameplay", saved);
    }

    /// <summary>Types the commands into the console and returns what they print; no line may be an error.</summary>
    public static string Run(params string[] commands) => Run(() => { foreach (var c in commands) Shell.Execute(c); });

    static string Run(Action act)
    {
        var before = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { act(); }
        finally { Console.SetOut(before); }
        Assert.DoesNotContain("error:", output.ToString());
        return output.ToString();
    }

    public static GameObject Obj(string name) => Host.Objects.First(o => o.name == name);

    public static T Get<T>(string name) where T : class => Obj(name).GetComponent<T>();

    public static EVP.VehicleCameraController View => Get<EVP.VehicleCameraController>("Main Camera");

    /// <summary>Five presses of the view button show views 1 to 4 of the lone tractor and then view 0, the only one that follows velocity.</summary>
    public static void CycleViews(string press)
    {
        var views = Obj("TrucksFront").transform.GetChild(8);
        for (int i = 1; i <= 5; i++)
        {
            Run(press);
            Assert.Same(views.GetChild(i % 5), View.target);
            Assert.Equal(i == 5, View.smoothFollowSettings.followVelocity);
        }
    }

    public static bool On(string name) => Obj(name).activeInHierarchy;
}
