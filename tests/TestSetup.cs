using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty engine with a data folder of its own.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Host.Reset();
        // Seeded, so the enemies' random picks are the same on every run.
        UnityEngine.Random.InitState(0);
        Host.SetDataPath(dataPath);
        Directory.CreateDirectory(dataPath);
    }

    protected string SavePath(string file) => Path.Combine(dataPath, "saves", file);

    public void Dispose()
    {
        Host.Reset();
        if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
    }
}
