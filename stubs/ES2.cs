// Stand-in for the Easy Save 2 plug-in: each key is a text file in a folder; one value a line, a
// two-dimensional array with its sizes first. The folder is a setting (ES2_FOLDER, or Folder).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

public static class ES2
{
    /// <summary>
    /// A relative folder resolves against the working directory, whereas Easy Save 2 writes under
    /// Application.persistentDataPath by default.
    /// </summary>
    public static string Folder = Environment.GetEnvironmentVariable("ES2_FOLDER") ?? "save";

    static string PathOf(string key) { return Path.Combine(Folder, key + ".txt"); }

    public static bool Exists(string key) { return File.Exists(PathOf(key)); }

    public static void Save<T>(T value, string key)
    {
        var lines = new List<string>();
        if (value is Array arr && arr.Rank == 2)
        {
            lines.Add(arr.GetLength(0) + " " + arr.GetLength(1));
            foreach (object o in arr) lines.Add(Text(o));
        }
        else if (value is System.Collections.IEnumerable items && !(value is string))
        {
            foreach (object o in items) lines.Add(Text(o));
        }
        else lines.Add(Text(value));
        Directory.CreateDirectory(Folder);
        File.WriteAllLines(PathOf(key), lines);
    }

    public static T Load<T>(string key) { return Parse<T>(File.ReadAllLines(PathOf(key))[0]); }

    public static T[] LoadArray<T>(string key) { return File.ReadAllLines(PathOf(key)).Select(Parse<T>).ToArray(); }

    public static List<T> LoadList<T>(string key) { return LoadArray<T>(key).ToList(); }

    public static T[,] Load2DArray<T>(string key)
    {
        string[] lines = File.ReadAllLines(PathOf(key));
        string[] size = lines[0].Split(' ');
        var result = new T[int.Parse(size[0]), int.Parse(size[1])];
        for (int i = 0; i < result.Length; i++)
            result[i / result.GetLength(1), i % result.GetLength(1)] = Parse<T>(lines[i + 1]);
        return result;
    }

    static string Text(object o) { return Convert.ToString(o, CultureInfo.InvariantCulture); }

    static T Parse<T>(string s) { return (T)Convert.ChangeType(s, typeof(T), CultureInfo.InvariantCulture); }
}
