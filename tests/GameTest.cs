using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts as a fresh launch of the game: the engine stand-in reset and the game's
// statics back to the values they had before any test ran.
public abstract class GameTest
{
    static readonly List<KeyValuePair<FieldInfo, object>> statics = typeof(GameManager).Assembly.GetTypes()
        .Where(t => !t.IsGenericTypeDefinition)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        .Where(f => !f.IsLiteral && !f.IsInitOnly)
        .Select(f => new KeyValuePair<FieldInfo, object>(f, f.GetValue(null))).ToList();

    protected GameTest()
    {
        Engine.Reset();
        foreach (var s in statics) s.Key.SetValue(null, s.Value);
    }

    // a new scene object, optionally under a parent, with the components given
    protected static GameObject Make(string name, Transform parent = null, params Type[] components)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        foreach (var t in components) go.AddComponent(t);
        return go;
    }

    // a scene object's component: the scene sets its fields before it wakes
    protected static T Setup<T>(GameObject go, Action<T> set) where T : Component
    {
        bool active = go.activeSelf;
        go.SetActive(false);
        var c = go.AddComponent<T>();
        set(c);
        go.SetActive(active);
        return c;
    }

    // a new scene object holding one component
    protected static T Add<T>(string name, Transform parent = null) where T : Component { return Make(name, parent).AddComponent<T>(); }

    // steps frames of 0.1 s until the seconds have passed
    protected static void Run(float seconds) { Engine.Run(seconds); }
}
