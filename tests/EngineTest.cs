// Base of every test class: a fresh stand-in world, a fresh save folder, and the game's statics back to their start values;
// and the two gestures the tests share, Tap and DragTo.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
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

    // A tap: the mouse button (the left one, and so the first touch, unless given) pressed one frame and released the next.
    protected static void Tap(int button = 0) {
        Input.PressMouse(button);
        Host.Frame();
        Input.ReleaseMouse(button);
        Host.Frame();
    }

    // Drags item from where it is to the world point to, as Camera.main shows them; the drag must begin.
    protected static void DragTo(Component item, Vector3 to) {
        Assert.True(Pointer.Drag(item.gameObject, MinigamesTwoScenes.ScreenAt(item.transform.position), MinigamesTwoScenes.ScreenAt(to)));
    }

    public virtual void Dispose() {
        Host.echoLog = false;
        try { Directory.Delete(dataPath, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
    }
}
