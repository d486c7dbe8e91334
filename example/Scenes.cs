// The scenes Unity's scene files would hold, built in code, and the screen listing.
using System;
using System.Linq;
using UnityEngine;

public static class Scenes
{
    public const string First = "astar";

    public static void Register()
    {
        Host.RegisterScene("astar", BuildAStar);
    }

    static void BuildAStar()
    {
        GameObject tests = new GameObject("AStarTests");
        tests.AddComponent<TestAStar2D>();
        tests.AddComponent<TestAStar3D>();
    }

    /// <summary>
    /// Prints the active labels and sprites, and how many chunk meshes exist.
    /// </summary>
    public static void PrintScreen()
    {
        Console.WriteLine("== screen: " + Application.loadedLevelName + " ==");
        foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>().Where(l => l.enabled && l.gameObject.activeInHierarchy))
        {
            Console.WriteLine("label " + label.name + ": " + label.text);
        }
        foreach (UISprite sprite in UnityEngine.Object.FindObjectsOfType<UISprite>().Where(s => s.enabled && s.gameObject.activeInHierarchy))
        {
            Console.WriteLine("sprite " + sprite.name + ": " + sprite.spriteName);
        }
    }

    /// <summary>
    /// Commands of a scene beyond the common ones.
    /// </summary>
    public static void Command(string[] words)
    {
        Console.WriteLine("unknown command " + string.Join(" ", words));
    }
}
