// The boot scene on the engine's stand-in: a GameObject with Steamworks_PP and Logo. Frames run
// until the game asks for its next scene, then what happened is printed.
using System;
using Facepunch.Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        string next = null;
        Host.SceneLoaded += scene => next = scene;

        GameObject boot = new GameObject("Steamworks");
        boot.AddComponent<Steamworks_PP>();
        boot.AddComponent<Logo>();

        while (next == null && Time.time < 60f) Host.Step();

        Console.WriteLine("Steam client valid: {0}", Steamworks_PP.SteamClient != null && Steamworks_PP.SteamClient.IsValid);
        Console.WriteLine("Cursor visible: {0}", Cursor.visible);
        Console.WriteLine("Quality level: {0}", QualitySettings.GetQualityLevel());
        Console.WriteLine("Next scene: {0} after {1:F2} s", SceneManager.GetActiveScene().name, Time.time);
    }
}
