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
        // The app closes: the scene is torn down, so World's OnDestroy waits for its streaming build.
        Host.Reset();
        return 0;
    }

    /// <summary>
    /// One finger down at a screen point, moved evenly to another (or held still) for the given
    /// seconds of frames, then lifted.
    /// </summary>
    public static void Touch(Vector2 from, Vector2 to, float seconds)
    {
        Host.SetTouches(new Touch { position = from, phase = TouchPhase.Began });
        Host.Step();
        int frames = (int)Math.Round(seconds * 30f);
        for (int i = 1; i <= frames; i++)
        {
            Vector2 position = from + (to - from) * ((float)i / frames);
            Host.SetTouches(new Touch { position = position, phase = from == to ? TouchPhase.Stationary : TouchPhase.Moved });
            Host.Step();
        }
        Host.SetTouches(new Touch { position = to, phase = TouchPhase.Ended });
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
            case "hold":
                bool named = !float.TryParse(words[1], out float x);
                Vector2? at = named ? Scenes.ScreenPointOf(words[1]) : new Vector2(x, float.Parse(words[2]));
                if (at == null)
                {
                    Console.WriteLine("no " + words[1]);
                    break;
                }
                int seconds = named ? 2 : 3;
                Touch(at.Value, at.Value, words.Length > seconds ? float.Parse(words[seconds]) : 0f);
                break;
            case "drag":
                Touch(new Vector2(float.Parse(words[1]), float.Parse(words[2])), new Vector2(float.Parse(words[3]), float.Parse(words[4])), float.Parse(words[5]));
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
            case "pause":
            case "resume":
                Host.Pause(words[0] == "pause");
                Host.Step();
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
