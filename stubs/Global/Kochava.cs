// Stand-in for the Kochava SDK's static Kochava class (global namespace): records the events the game fires; nothing is sent anywhere, and no attribution ever arrives.
using System.Collections.Generic;
using UnityEngine;

public static class Kochava {
    public delegate void AttributionCallback(string data);

    // Host records: custom events as (name, data), standard events as passed.
    public static readonly List<(string name, string data)> firedEvents = new List<(string name, string data)>();
    public static readonly List<FireEventParameters> standardEvents = new List<FireEventParameters>();

    static Kochava() {
        Host.Resetting += () => {
            firedEvents.Clear();
            standardEvents.Clear();
        };
    }

    public static void FireEvent(string name, string data) {
        firedEvents.Add((name, data));
    }

    public static void FireEventStandard(FireEventParameters parameters) {
        standardEvents.Add(parameters);
    }

    // No attribution arrives here, so the callback is never called.
    public static void SetAttributionCallback(AttributionCallback callback) {
    }

    // The empty attribution data the SDK reports until attribution arrives.
    public static string GetAttributionData() {
        return "{}";
    }
}
