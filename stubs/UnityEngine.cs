// A plain stand-in for the Unity engine, with a clock that the start moves on in place of frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object {
    public static void Destroy(GameObject obj) {
        obj.destroyed = true;
    }

    public static void DontDestroyOnLoad(GameObject obj) {
    }
}

public class GameObject : Object {
    internal bool destroyed;

    // Awake runs at once, Start when the clock next runs.
    public T AddComponent<T>() where T : MonoBehaviour, new() {
        var component = new T { gameObject = this };
        component.Call("Awake");
        component.Invoke("Start", 0);
        return component;
    }
}

public class MonoBehaviour : Object {
    public GameObject gameObject;

    public void Invoke(string methodName, float time) {
        Time.Schedule(time, () => Call(methodName));
    }

    internal void Call(string methodName) {
        if (!gameObject.destroyed) {
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
        }
    }

    public static void print(object message) {
        Console.WriteLine(message);
    }
}

public static class Time {
    internal static readonly List<(float at, Action action)> calls = new();

    public static float time { get; internal set; }

    internal static void Schedule(float delay, Action action) {
        calls.Add((time + delay, action));
    }

    // Makes the calls that fall due, in time order.
    public static void Run(float seconds) {
        var end = time + seconds;
        while (calls.Where(call => call.at <= end).OrderBy(call => call.at).FirstOrDefault() is { action: not null } due) {
            calls.Remove(due);
            time = due.at;
            due.action();
        }
        time = end;
    }
}

// Keeps each key in a file, so that a value set in one run is there in the next.
public static class PlayerPrefs {
    internal const string folder = "PlayerPrefs";

    public static bool HasKey(string key) {
        return File.Exists(Path.Combine(folder, key));
    }

    public static string GetString(string key) {
        return HasKey(key) ? File.ReadAllText(Path.Combine(folder, key)) : "";
    }

    public static void SetString(string key, string value) {
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, key), value);
    }
}
