// Helpers for the tests: a scene started by the example's host, in its own save folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Scene
{
    public static void Start(string scene = "game")
    {
        CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo("en-US");
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Host.Start(scene);
    }

    public static void Input(params string[] lines)
    {
        foreach (string line in lines) Host.Input(line);
    }

    // The text an object shows on the screen, or null when it shows none.
    public static string Shown(string name)
    {
        string line = Host.Screen().FirstOrDefault(l => l.StartsWith(name + ": "));
        if (line == null) return null;
        int state = line.IndexOf("  <");
        return line.Substring(name.Length + 2, (state < 0 ? line.Length : state) - name.Length - 2);
    }

    public static T Find<T>() where T : Component
    {
        return EngineHost.AllObjects().Where(go => go.activeInHierarchy).Select(go => go.GetComponent<T>()).First(c => c != null);
    }

    public static GameObject Object(string name)
    {
        return EngineHost.AllObjects().OrderBy(go => go.activeInHierarchy ? 0 : 1).First(go => go.name == name);
    }
}
