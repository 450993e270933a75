// Base of every test class: a fresh stand-in world, a fresh save folder, and the game's statics back to their start values.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class EngineTest : IDisposable {
    protected readonly string dataPath;

    protected EngineTest() {
        dataPath = Path.Combine(Path.GetTempPath(), "engine-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dataPath);
        Relaunch();
    }

    // A fresh app start over the same save folder: a new world, and the game's statics back to their start values.
    protected void Relaunch() {
        Host.Reset();
        Application.persistentDataPath = dataPath;
        MITEVIK.MITEVIK.instance = null;
        MITEVIK.RDailyReward.isCollected = false;
        MITEVIK.RBuilding.isReady = true;
        MITEVIK.RToppingPizza.sortIndex = 1;
        RPizzacade.instance = null;
    }

    public virtual void Dispose() {
        Host.echoLog = false;
        try { Directory.Delete(dataPath, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
    }
}
