// The start: plays Unity's part. It registers the scenes, loads the first one, steps frames,
// hands on input and prints what the screen would show.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "voxel-game-save");
        Directory.CreateDirectory(Application.persistentDataPath);
        Scenes.Register();
        Application.LoadLevel(args.Length > 0 ? args[0] : Scenes.First);
        Host.Step();

        bool played = false;
        if (Console.IsInputRedirected)
        {
            string line;
            while (!Application.quitRequested && (line = Console.ReadLine()) != null)
            {
                played = true;
                if (!Play(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries)))
                {
                    break;
                }
            }
        }
        if (!played)
        {
            Host.Run(300);
            Scenes.PrintScreen();
        }
        return 0;
    }

    /// <summary>
    /// One finger down at a screen point, held for the given seconds, then lifted.
    /// </summary>
    static void Touch(Vector2 position, float seconds)
    {
        Host.SetTouches(new Touch { position = position, phase = TouchPhase.Began });
        Host.Step();
        for (float held = 0f; held < seconds; held += 1f / 30f)
        {
            Host.SetTouches(new Touch { position = position, phase = TouchPhase.Stationary });
            Host.Step();
        }
        Host.SetTouches(new Touch { position = position, phase = TouchPhase.Ended });
        Host.Step();
    }

    /// <summary>
    /// Plays one command; false ends the run.
    /// </summary>
    static bool Play(string[] words)
    {
        if (words.Length == 0)
        {
            return true;
        }
        switch (words[0])
        {
            case "frames":
                Host.Run(int.Parse(words[1]));
                break;
            case "tap":
                Touch(new Vector2(float.Parse(words[1]), float.Parse(words[2])), 0f);
                break;
            case "hold":
                Touch(new Vector2(float.Parse(words[1]), float.Parse(words[2])), float.Parse(words[3]));
                break;
            case "click":
                GameObject target = GameObject.Find(words[1]);
                if (target == null)
                {
                    Console.WriteLine("no object " + words[1]);
                }
                else
                {
                    UICamera.Click(target);
                    Host.Step();
                }
                break;
            case "screen":
                Scenes.PrintScreen();
                break;
            case "quit":
                return false;
            default:
                Scenes.Command(words);
                break;
        }
        return true;
    }
}
