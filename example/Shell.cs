/*
 * Execute splits a typed line into words and picks an action by the first word, with each case
 * guarded by its word count or by a numeric second word; anything that fits no case prints an
 * unknown-command error. Actions that reach scripts first call Host.Starts, so scripts switched on
 * since the last frame have run Start. Then they act and advance one 0.02-second Host.Frame, in
 * which Updates, due Invokes, coroutines and any requested scene load follow the input.
 */
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>Turns one typed command into button presses, trigger contacts, touches, tilt, time and views.</summary>
public static class Shell
{
    /// <summary>
    /// These are unscaled seconds per simulated frame, so wait 1 runs 50 frames.
    /// </summary>
    const float FrameSeconds = 0.02f;

    public static void Execute(string line)
    {
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        float number = 0;
        // This is true only for exactly two words whose second word parses in the invariant
        // culture, so 0.5 works and 0,5 does not.
        bool numeric = w.Length == 2 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out number);
        switch (w[0])
        {
            // The second word splits at its dots into a type and a method, so press Type.Method 2
            // calls Method on an active Type with 2; anything after a second dot is ignored.
            case "press" when w.Length is 2 or 3 && w[1].Contains('.'):
                Press(w[1].Split('.')[0], w[1].Split('.')[1], w.Length == 3 ? w[2] : null);
                break;
            case "trigger" when w.Length == 4 && w[1] is "stay" or "exit":
                Trigger(w[1] == "stay" ? "OnTriggerStay" : "OnTriggerExit", w[2], w[3]);
                break;
            case "wheel" when numeric:
                var wheel = Host.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<SteeringWheel>()).FirstOrDefault(s => s != null);
                if (wheel == null) { Console.WriteLine("error: no steering wheel on screen"); return; }
                wheel.angle = number;
                Host.Frame(FrameSeconds);
                break;
            case "tilt" when numeric:
                Input.acceleration = new Vector3(number, Input.acceleration.y, Input.acceleration.z);
                Host.Frame(FrameSeconds);
                break;
            case "wait" when numeric:
                // Runs one frame per 0.02 seconds; the small slack keeps float drift from adding a
                // frame, so wait 0.1 runs 5 frames and wait 0 runs none.
                for (float t = 0; t < number - 1e-4f; t += FrameSeconds) Host.Frame(FrameSeconds);
                break;
            case "show":
                Show(w.Length > 1 ? string.Join(' ', w[1..]) : null);
                break;
            case "quit" when w.Length == 1:
                Host.quit = true;
                break;
            default:
                Console.WriteLine("error: unknown command: " + line.Trim());
                break;
        }
    }

    /// <summary>A UI button: the public method of the active script of that type, then one frame.</summary>
    static void Press(string type, string methodName, string arg)
    {
        Host.Starts();
        // Matches the bare class name, taking the first enabled script on an active object in
        // creation order.
        var script = Host.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Behaviour>())
            .FirstOrDefault(b => b.enabled && b.GetType().Name == type);
        var method = script?.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.Instance);
        if (method == null) { Console.WriteLine($"error: no active {type} with a button method {methodName}"); return; }
        // A numeric argument goes in as an int and anything else as a string. With no argument the
        // method is called with no parameters, and a count or type that does not fit is printed as
        // an error by Host.Call.
        object[] args = arg == null ? null : new[] { int.TryParse(arg, out int n) ? n : (object)arg };
        Host.Call(script, method, args);
        Host.Frame(FrameSeconds);
    }

    /// <summary>Physics reports OTHER's collider inside, or leaving, OBJECT's trigger.</summary>
    static void Trigger(string message, string objectName, string otherName)
    {
        Host.Starts();
        var target = GameObject.Find(objectName);
        var other = GameObject.Find(otherName)?.GetComponent<Collider>();
        if (target == null || other == null) { Console.WriteLine($"error: no active {(target == null ? objectName : otherName + " with a collider")}"); return; }
        foreach (var script in target.GetComponents<MonoBehaviour>().Where(b => b.enabled))
            Host.Call(script, script.GetType().GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance), new object[] { other });
        Host.Frame(FrameSeconds);
    }

    static void Show(string name)
    {
        Console.WriteLine($"scene: {Host.Scene}  timeScale: {Time.timeScale}  volume: {AudioListener.volume}");
        Console.WriteLine("prefs: " + string.Join(" ", PlayerPrefs.All.Select(p => $"{p.Key}={p.Value}")));
        // With no name given, every active root is printed. With a name, the first object of that
        // name is printed even if it is inactive, and it then shows (off).
        var roots = name == null
            ? Host.Objects.Where(o => o.transform.parent == null && o.activeSelf).ToList()
            : Host.Objects.Where(o => o.name == name).Take(1).ToList();
        if (roots.Count == 0) Console.WriteLine("error: no object " + name);
        foreach (var root in roots) Print(root, "");
    }

    static void Print(GameObject go, string indent)
    {
        var from = go.transform.parent == null ? default : go.transform.parent.position;
        // The Transform is listed only when the object's world position differs from its parent's
        // (the origin, for a root), so an object placed with no offset shows no pos.
        var parts = go.GetComponents<Component>().Where(c => !(c is Transform t) || !t.position.Equals(from));
        Console.WriteLine($"{indent}{go.name}{(go.tag == "Untagged" ? "" : " [" + go.tag + "]")}{(go.activeInHierarchy ? "" : " (off)")}{(parts.Any() ? ": " : "")}{string.Join("; ", parts)}");
        for (int i = 0; i < go.transform.childCount; i++)
            if (go.transform.GetChild(i).gameObject.activeSelf) Print(go.transform.GetChild(i).gameObject, indent + "  ");
    }
}
