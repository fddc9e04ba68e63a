// Does the engine's part: starts at the Menu scene, runs frames, and delivers typed commands:
//   tap TARGET.METHOD [ARGS]  calls a public method, as the button wired to it would
//   wait SECONDS              runs frames
//   show                      prints each active UILabel and tk2dTextMesh
//   pause                     sends the game to the background and back
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Host
{
    /// <summary>
    /// One step of the simulated clock, 1/30 of a second; Wait advances time only in whole steps of
    /// this size.
    /// </summary>
    public const float FrameTime = 1f / 30;

    public static void Start(string scene = "Menu")
    {
        // The engine is reset and Scenes.Build is registered first, so LoadScene makes the scene
        // in code; two zero-length frames then run before any command is read.
        Engine.Reset();
        SceneManager.Builder = Scenes.Build;
        SceneManager.LoadScene(scene);
        Engine.Frame(0);
        Engine.Frame(0);
    }

    public static void Run(string line)
    {
        // Empty entries are dropped, so runs of spaces split cleanly and a blank line does
        // nothing.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        switch (words[0])
        {
            case "tap":
                // The split is at the last dot, so in "tap UIRoot.Open 2" the target is "UIRoot",
                // the method is "Open", and the remaining words are its arguments.
                int dot = words[1].LastIndexOf('.');
                Tap(words[1].Substring(0, dot), words[1].Substring(dot + 1), words.Skip(2).ToArray());
                break;
            case "wait":
                // Invariant culture reads "0.5" the same on any machine locale.
                Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "show":
                // Only active objects are listed; an object holding both text components prints
                // two lines.
                foreach (GameObject go in Engine.SceneObjects(true))
                {
                    if (go.GetComponent<UILabel>() != null) Console.WriteLine(go.name + ": " + go.GetComponent<UILabel>().text);
                    if (go.GetComponent<tk2dTextMesh>() != null) Console.WriteLine(go.name + ": " + go.GetComponent<tk2dTextMesh>().text);
                }
                break;
            case "pause":
                // The pause and the resume are sent back to back, with no frame between them.
                Engine.ApplicationPause(true);
                Engine.ApplicationPause(false);
                break;
            default:
                Console.WriteLine("commands: tap TARGET.METHOD [ARGS], wait SECONDS, show, pause");
                break;
        }
    }

    public static void Wait(float seconds)
    {
        // Frames run until t reaches the time asked for, less 1e-4 so that rounding in t doesn't
        // add a frame. For example, wait 0.05 runs 2 frames (at t = 0 and about 0.033). The loop
        // stops early once the engine has quit.
        for (float t = 0; t < seconds - 1e-4f && !Engine.HasQuit; t += FrameTime) Engine.Frame(FrameTime);
    }

    // The first scene object of that name, active ones first.
    public static GameObject Find(string name)
    {
        // Returns null when no object has the name.
        return Engine.SceneObjects(true).FirstOrDefault(g => g.name == name)
            ?? Engine.SceneObjects(false).FirstOrDefault(g => g.name == name);
    }

    static void Tap(string target, string method, string[] args)
    {
        // A touch start at the origin is raised before the call, so scripts that watch for touches
        // see one.
        EasyTouch.RaiseTouchStart(Vector3.zero);
        // The target is first taken as an active object's name, and every component on that object
        // becomes a candidate. Failing that, it is taken as a component type name, and only the
        // first such component on any active object is tried.
        GameObject go = Engine.SceneObjects(true).FirstOrDefault(g => g.name == target);
        Component[] candidates = go != null
            ? go.GetComponents<Component>()
            : Engine.SceneObjects(true).SelectMany(g => g.GetComponents<Component>()).Where(c => c.GetType().Name == target).Take(1).ToArray();
        // A finger reaches nothing through a switched-off collider.
        if (go != null && go.GetComponent<BoxCollider>() != null && !go.GetComponent<BoxCollider>().enabled)
        {
            Console.WriteLine("[tap] " + target + " can't be tapped now");
            return;
        }
        foreach (Component c in candidates)
        {
            // The first public method with that name and argument count wins; the next candidate
            // is tried only if this one has none.
            MethodInfo m = c.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
            if (m == null) continue;
            // Each word is converted to its parameter's type by Convert, in order.
            object[] values = m.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
            try { m.Invoke(c, values); }
            catch (TargetInvocationException e) { Console.WriteLine("Exception: " + e.InnerException.GetType().Name + ": " + e.InnerException.Message); }
            // One zero-length frame runs after each call that was found, even when it threw.
            Engine.Frame(0);
            return;
        }
        // Also printed when nothing matched the target at all.
        Console.WriteLine("[tap] nothing named " + target + " has " + method);
    }

    static object Convert(string arg, Type type)
    {
        if (type == typeof(int)) return int.Parse(arg);
        if (type == typeof(float)) return float.Parse(arg, CultureInfo.InvariantCulture);
        if (type == typeof(bool)) return bool.Parse(arg);
        if (type == typeof(string)) return arg;
        // Any other type takes the word as an object name looked up by Find. For a component type,
        // the first component of that type on the object is passed, e.g. "Player" for a
        // PlayerController parameter.
        GameObject go = Find(arg);
        if (type == typeof(GameObject)) return go;
        return go.GetComponents<Component>().FirstOrDefault(type.IsInstanceOfType);
    }
}
