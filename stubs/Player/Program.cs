// Stand-in for Unity's player, the host's part: boots the engine stand-in with the boot scene's
// GameApp, runs a second of frames, then runs one typed command a line, each followed by a frame,
// and tells the game it quits at quit or at the end of its input.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Host.Boot<GameApp>("GameApp");
        Host.Run(1);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
            {
                continue;
            }
            try
            {
                switch (parts[0])
                {
                    case "tap": Host.Tap(parts[1]); break;
                    case "drag": Host.Drag(parts[1], parts[2]); break;
                    case "type": Host.Type(parts[1], parts.Length > 2 ? parts[2] : ""); break;
                    case "key": Host.Key((KeyCode)Enum.Parse(typeof(KeyCode), parts[1], true)); break;
                    case "wait": Host.Run(float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture)); break;
                    case "screen": Console.Write(Host.Screen()); break;
                    case "quit": Host.Quit(); return;
                    default: Console.WriteLine("unknown command: " + parts[0]); break;
                }
            }
            catch (Exception e) when (e is InvalidOperationException || e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
            {
                Console.WriteLine("error: " + e.Message);
            }
            Host.Frame(1f / 30);
        }
        Host.Quit();
    }
}
