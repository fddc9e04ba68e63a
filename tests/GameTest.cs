/*
 * Gives each game test a clean start. An instance redirects console output into a buffer and
 * points ES2 saves at a temp folder of its own. It puts every public static field of
 * GameVarriables back to a snapshot and resets a few other static flags. It then seeds Unity's
 * Random with 7, and Dispose undoes the redirect and deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Facebook.Unity;
using UnityEngine;

// Each test starts the game afresh in this process, with its own save folder and the first run's state,
// and reads what the game prints.
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// Kept so that Dispose can restore the real console.
    /// </summary>
    readonly TextWriter _console = Console.Out;
    protected readonly StringWriter Out = new StringWriter();
    /// <summary>
    /// A GUID in "N" form makes the folder name unique to the instance.
    /// </summary>
    protected readonly string SaveDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        AudioController.SetCategoryVolume("Music", 1);
        AudioController.SetCategoryVolume("Sound", 1);
        Console.SetOut(Out);
        ES2.Folder = SaveDir;
        FreshState();
        UnityEngine.Random.InitState(7);
    }

    // The first run's state, copied before any test changes it.
    static readonly Dictionary<FieldInfo, object> FirstRun = typeof(GameVarriables).GetFields(BindingFlags.Public | BindingFlags.Static)
        .ToDictionary(f => f, f => Copy(f.GetValue(null)));

    static object Copy(object value)
    {
        // Values that are not arrays are shared as they are. Arrays are cloned, and arrays of
        // references, jagged ones included, are copied element by element so that no inner array
        // is shared. A multi-dimensional array is cloned shallowly.
        if (!(value is Array array)) return value;
        var copy = (Array)array.Clone();
        if (array is object[] items) for (int i = 0; i < items.Length; i++) copy.SetValue(Copy(items[i]), i);
        return copy;
    }

    // The state a new process would have.
    protected static void FreshState()
    {
        // Each restore hands out a new copy, so a test writing into an array can't change the
        // snapshot.
        foreach (var field in FirstRun) field.Key.SetValue(null, Copy(field.Value));
        SelectBoostDialog._listUseBoost = new int[3];
        UIController._angryValue = 0;
        UISelectMapController.isLoginSuccess = false;
        // GetSetMethod(true) returns a non-public setter too, which is used to reset the Facebook
        // SDK flag.
        typeof(FB).GetProperty("IsInitialized").GetSetMethod(true).Invoke(null, new object[] { false });
        AppStore.Paid = false;
    }

    protected static void Run(params string[] lines)
    {
        foreach (string line in lines) Host.Run(line);
    }

    protected static T Find<T>(string name) where T : Component { return Host.Find(name).GetComponent<T>(); }

    protected static T[] All<T>() where T : Component
    {
        return Engine.SceneObjects(true).SelectMany(g => g.GetComponents<T>()).ToArray();
    }

    protected static string Label(string name) { return Find<UILabel>(name).text; }

    protected string Printed()
    {
        // Returns everything printed since the last call and clears the buffer.
        string s = Out.ToString();
        Out.GetStringBuilder().Clear();
        return s;
    }

    public void Dispose()
    {
        Console.SetOut(_console);
        if (Directory.Exists(SaveDir)) Directory.Delete(SaveDir, true);
    }
}
