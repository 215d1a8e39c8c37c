// The host's part: what the Unity player and the absent start menu would do. Runs a play script.
using System;
using System.Globalization;
using System.IO;
using Brivenex.AC.Manager;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Reads the play script from the file named by the first argument, or else from standard
    /// input, then runs it line by line; it returns 0 whatever the commands print.
    /// </summary>
    public static int Main(string[] args)
    {
        var script = args.Length > 0 ? File.ReadAllText(args[0]) : Console.In.ReadToEnd();
        EngineHost.Reset(Path.Combine(AppContext.BaseDirectory, "Resources"), Path.Combine(Directory.GetCurrentDirectory(), "AC_Data"));
        foreach (var raw in script.Split('\n'))
        {
            var hash = raw.IndexOf('#');
            // Text after '#' is dropped and the rest is split on whitespace; blank lines,
            // comment-only lines and lines with a time but no command give fewer than two words
            // and are skipped.
            var words = (hash < 0 ? raw : raw.Substring(0, hash)).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length < 2)
            {
                continue;
            }
            var at = float.Parse(words[0], CultureInfo.InvariantCulture);
            // The first word is a time in seconds; frames are stepped until Time.time is within
            // half a frame of it, so with a 0.02 s frame a line at 1 runs once time reaches 0.99,
            // and a time already passed steps nothing.
            while (Time.time < at - EngineHost.FrameTime / 2)
            {
                EngineHost.Step();
            }
            Run(words);
        }
        return 0;
    }

    private static float Number(string[] words, int index)
    {
        // A missing argument counts as 0, so "spawn X 2" places at (2, 0, 0); parsing uses the
        // invariant culture, so a dot is the decimal mark.
        return words.Length > index ? float.Parse(words[index], CultureInfo.InvariantCulture) : 0f;
    }

    private static void Run(string[] words)
    {
        switch (words[1])
        {
            case "new":
                SceneManager.Instance.LoadFirstLevel();
                break;
            case "continue":
                if (!File.Exists(AutoSerializeManager.Filepath))
                {
                    Console.WriteLine("continue: no saved run");
                    break;
                }
                SceneManager.Instance.InitialFromAutoSerialize();
                break;
            case "spawn":
                var template = Resources.Load(words[2]) as GameObject;
                if (template == null)
                {
                    Console.WriteLine("spawn: no prefab " + words[2]);
                    break;
                }
                UnityEngine.Object.Instantiate(template, new Vector3(Number(words, 3), Number(words, 4), Number(words, 5)), Quaternion.identity);
                break;
            case "axis":
                EngineHost.SetAxis(words[2], Number(words, 3));
                break;
            case "down":
                EngineHost.SetButton(words[2], true);
                break;
            case "up":
                EngineHost.SetButton(words[2], false);
                break;
            case "dump":
                Console.Write(EngineHost.Dump(words.Length > 2 ? words[2] : null));
                break;
            default:
                Console.WriteLine("unknown command: " + words[1]);
                break;
        }
    }
}
