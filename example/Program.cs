/*
 * Reads an optional "--data DIR" argument and stores its full path in the GAME_DATA_DIR
 * environment variable. Registers the scenes, then starts the engine on "Splash". It reads
 * standard input one line at a time, splits each line into words and passes the first word to Run,
 * which maps it to one Host call. The loop ends when Host reports a quit request or input runs
 * out, and a malformed command prints the usage line.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// The host: registers the scenes, loads the first one and passes the commands read from standard
/// input to the engine, one a line.
/// </summary>
public static class Program
{
    private const string Usage = "commands: wait SECONDS | tap NAME | hold KEY | release KEY | slide NAME VALUE | screen";

    public static int Main(string[] args)
    {
        // Any argument other than a "--data" that has a value after it prints usage and exits with
        // 2. A trailing "--data" with no directory fails the same way.
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data" && i + 1 < args.Length)
            {
                // The pre-increment consumes the directory argument, so the loop does not see it
                // as an argument of its own.
                Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.GetFullPath(args[++i]));
            }
            else
            {
                Console.WriteLine("usage: Example [--data DIR]");
                return 2;
            }
        }

        // Scenes must be registered before Host.Start can load "Splash" by name.
        Scenes.RegisterAll();
        Host.Start("Splash");

        string line;
        // QuitRequested is checked before each read, so a command that asks to quit stops the loop
        // without waiting for another line.
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // A null separator splits on any whitespace, and RemoveEmptyEntries drops runs of
            // spaces, so a blank or all-space line gives zero words and is skipped.
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            Run(words);
        }
        return 0;
    }

    private static void Run(string[] words)
    {
        float number;
        KeyCode key;
        switch (words[0])
        {
            case "wait":
                // Invariant culture makes "0.5" parse the same on every system locale. For
                // example, "wait 1.5" calls Host.Wait(1.5f).
                if (words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                {
                    Host.Wait(number);
                    return;
                }
                break;
            case "tap":
                if (words.Length == 2)
                {
                    if (!Host.Tap(words[1]))
                    {
                        Console.WriteLine("no active button or toggle named " + words[1]);
                    }
                    return;
                }
                break;
            case "hold":
            case "release":
                // Enum.TryParse without ignoreCase is case-sensitive here, and it also accepts
                // numeric strings.
                if (words.Length == 2 && Enum.TryParse(words[1], out key))
                {
                    if (words[0] == "hold")
                    {
                        Host.Hold(key);
                    }
                    else
                    {
                        Host.Release(key);
                    }
                    return;
                }
                break;
            case "slide":
                if (words.Length == 3 && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                {
                    if (!Host.Slide(words[1], number))
                    {
                        Console.WriteLine("no active slider named " + words[1]);
                    }
                    return;
                }
                break;
            case "screen":
                if (words.Length == 1)
                {
                    string text = Host.Describe();
                    // Adds a newline only when the description lacks one, so the output always
                    // ends with exactly one.
                    Console.Write(text.EndsWith("\n") ? text : text + "\n");
                    return;
                }
                break;
        }
        // Every case that breaks out of the switch reaches this line: a wrong word count, an
        // unparsable number or an unknown command. Successful commands return earlier.
        Console.WriteLine(Usage);
    }
}
