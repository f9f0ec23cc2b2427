// The start: it does the engine's part, and runs each line of input as the README says.
using System;
using System.Reflection;
using UnityEngine;

public static class Example {
    public static void Main() {
        new GameObject().AddComponent<AdmobManager>();
        Time.Run(0);
        string line;
        while ((line = Console.ReadLine()) != null) {
            if (float.TryParse(line, out var seconds)) {
                Time.Run(seconds);
            } else if (typeof(AdmobManager).GetMethod(line, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly) is MethodInfo method) {
                method.Invoke(AdmobManager.instance, null);
            } else {
                Console.WriteLine("No such method: " + line);
            }
        }
    }
}
