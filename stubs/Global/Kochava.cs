// Stand-in for the Kochava SDK's static Kochava class (global namespace): records the events the game fires; nothing is sent anywhere.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Kochava {
    public delegate void AttributionCallback(string data);

    // Host records: custom events as (name, data), standard events as passed.
    public static readonly List<(string name, string data)> firedEvents = new List<(string name, string data)>();
    public static readonly List<FireEventParameters> standardEvents = new List<FireEventParameters>();

    static AttributionCallback attributionCallback;
    static string attributionData = "{}";

    static Kochava() {
        Host.Resetting += () => {
            firedEvents.Clear();
            standardEvents.Clear();
            attributionCallback = null;
            attributionData = "{}";
        };
    }

    public static void FireEvent(string name, string data) {
        firedEvents.Add((name, data));
    }

    public static void FireEventStandard(FireEventParameters parameters) {
        standardEvents.Add(parameters);
    }

    public static void SetAttributionCallback(AttributionCallback callback) {
        attributionCallback = callback;
    }

    // "{}" until the host delivers attribution data.
    public static string GetAttributionData() {
        return attributionData;
    }

    // Host helper: attribution arrives; it is stored and passed to the registered callback.
    public static void HostDeliverAttribution(string data) {
        attributionData = data;
        if (attributionCallback != null) attributionCallback(data);
    }
}
