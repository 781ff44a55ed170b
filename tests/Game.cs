// Test helpers: a fresh engine, fresh game statics and a fresh save folder for every test, and
// objects built the way a scene holds them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Facepunch.Steamworks;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
    static Dictionary<FieldInfo, object> initial;

    /// <summary>Empties the scene and puts every static of the game back as it was at load.</summary>
    public static void Reset()
    {
        Host.Reset();
        SteamHost.Unlocked.Clear();
        string saves = Path.Combine(Path.GetTempPath(), "game-tests");
        if (Directory.Exists(saves)) Directory.Delete(saves, true);
        Host.PersistentDataPath = saves;
        UnityEngine.Random.InitState(7);
        if (initial == null)
        {
            initial = typeof(GameControl).Assembly.GetTypes()
                .Where(t => !t.IsGenericTypeDefinition)
                .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => !f.IsLiteral && !f.IsInitOnly && !f.Name.Contains("<"))
                .ToDictionary(f => f, f => Snapshot(f.GetValue(null)));
        }
        foreach (KeyValuePair<FieldInfo, object> f in initial) f.Key.SetValue(null, Restore(f.Value, f.Key.FieldType));
    }

    static object Snapshot(object v) { return v is IList list ? list.Cast<object>().ToList() : v; }
    static object Restore(object v, Type type)
    {
        if (v is List<object> items)
        {
            IList list = (IList)Activator.CreateInstance(type);
            foreach (object item in items) list.Add(item);
            return list;
        }
        if (v != null && !type.IsValueType && v.GetType() != typeof(string) && !(v is UnityEngine.Object))
            return Activator.CreateInstance(v.GetType(), true);
        return v;
    }

    /// <summary>A scene object, under a parent when one is given.</summary>
    public static GameObject Make(string name, GameObject parent = null, string tag = null)
    {
        GameObject go = new GameObject(name);
        if (tag != null) go.tag = tag;
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>A prefab asset: outside the scene until instantiated.</summary>
    public static GameObject Prefab(string name) { return Host.Prefab(new GameObject(name)); }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Host.Step();
    }
}

/// <summary>A test fails when a game script threw, even where the engine would have gone on.</summary>
public abstract class GameTest : IDisposable
{
    public void Dispose() { Assert.Empty(Host.Errors); }
}
