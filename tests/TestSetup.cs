using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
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

    protected void WriteSave(int slot, PlayerData data)
    {
        Directory.CreateDirectory(Path.Combine(dataPath, "saves"));
        using FileStream file = File.Create(SavePath("Slot" + slot + ".fox"));
        new BinaryFormatter().Serialize(file, data);
    }

    protected PlayerData ReadSave(int slot)
    {
        using FileStream file = File.OpenRead(SavePath("Slot" + slot + ".fox"));
        return (PlayerData)new BinaryFormatter().Deserialize(file);
    }

    public void Dispose()
    {
        Host.Reset();
        if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
    }
}
