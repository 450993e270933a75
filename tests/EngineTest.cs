// Base of every test class: a fresh stand-in world, a fresh save folder, and the game's statics back to their start values.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class EngineTest : IDisposable {
    protected readonly string dataPath;

    protected EngineTest() {
        Host.Reset();
        dataPath = Path.Combine(Path.GetTempPath(), "engine-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dataPath);
        Application.persistentDataPath = dataPath;
        // Statics of the game's own scripts that outlive a scene (as a fresh app start would have them).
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
