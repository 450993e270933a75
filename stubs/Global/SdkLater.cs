// Host helper for the SDK stand-ins (ads, sign-in, billing): delivers a service's answer on a later frame, as the real services answer asynchronously.
using System;
using System.Collections.Generic;
using UnityEngine;

internal static class SdkLater {
    struct Pending { public int tick; public Action action; }

    static readonly List<Pending> pending = new List<Pending>();
    static int tick;

    static SdkLater() {
        Host.LateFrame += RunDue;
        Host.Resetting += () => { pending.Clear(); };
    }

    // Runs the action at the end of the next frame (never synchronously).
    public static void Post(Action action) {
        pending.Add(new Pending { tick = tick, action = action });
    }

    static void RunDue() {
        List<Action> due = new List<Action>();
        for (int i = 0; i < pending.Count; i++) {
            if (pending[i].tick < tick) {
                due.Add(pending[i].action);
                pending.RemoveAt(i);
                i--;
            }
        }
        tick++;
        foreach (Action a in due) a();
    }
}
