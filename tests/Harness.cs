using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The scripts keep static state: every test runs in this one collection, one at a time.
[CollectionDefinition("engine", DisableParallelization = true)]
public class EngineCollection { }

// Starts the app as the example does, in a new data folder, and scans pages as a child would.
public static class Harness
{
    public static string Start(string activatedPages = null)
    {
        // Only a folder this harness made is removed, so a data path set by another test class
        // stays.
        if (Directory.Exists(Host.PersistentDataPath) && Host.PersistentDataPath.Contains("car-test-")) Directory.Delete(Host.PersistentDataPath, true);
        Host.PersistentDataPath = Path.Combine(Path.GetTempPath(), "car-test-" + Guid.NewGuid().ToString("N"));
        Example.Start();
        if (activatedPages != null) NativeApp.Shell.SetActivationForTests(true, activatedPages);
        return Host.PersistentDataPath;
    }

    // In ARScene, the page found and then fully in view, coloured so; returns its image target.
    public static GameObject Scan(string page, string colouring = "red")
    {
        // The scene is loaded only when not already in ARScene, so a second scan keeps what
        // earlier scans loaded.
        if (Application.loadedLevelName != "ARScene") { Host.LoadScene("ARScene"); Host.RunFrames(1); }
        Example.Found(page);
        Example.InView(page, colouring);
        Host.RunFrames(1);
        return Example.Target(page);
    }

    public static bool Saw(string fragment) { return Host.Events.Any(e => e.Contains(fragment)); }
}
