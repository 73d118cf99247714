using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host program does, with its data in a new temporary folder.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string Data = Path.Combine(Path.GetTempPath(), "tile-puzzle-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Data);
        Environment.SetEnvironmentVariable("UNITY_PLATFORM", null);
        Program.Start();
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("UNITY_PLATFORM", null);
        if (Directory.Exists(Data))
        {
            Directory.Delete(Data, true);
        }
    }

    /// <summary>
    /// Runs host commands and returns what the last one printed.
    /// </summary>
    protected static string Run(params string[] commands)
    {
        string output = "";
        foreach (string command in commands)
        {
            output = Commands.Run(command);
        }
        return output;
    }

    protected static string Screen
    {
        get { return Commands.Show(); }
    }

    /// <summary>
    /// Row y of the grid as the screen shows it, or null.
    /// </summary>
    protected static string Row(int y)
    {
        string prefix = y.ToString().PadLeft(4) + " ";
        foreach (string line in Screen.Split('\n'))
        {
            if (line.StartsWith(prefix))
            {
                return line.Substring(prefix.Length);
            }
        }
        return null;
    }

    /// <summary>
    /// One step of the player: the keys held one frame, then the move's frames.
    /// </summary>
    protected static void Step(string keys)
    {
        Run("hold " + keys, "wait 7");
    }

    /// <summary>
    /// Runs frames until the condition holds; returns how many it took, or -1.
    /// </summary>
    protected static int Until(Func<bool> condition, int frames = 60)
    {
        for (int i = 0; i <= frames; i++)
        {
            if (condition())
            {
                return i;
            }
            Run("wait 1");
        }
        return -1;
    }

    /// <summary>
    /// A level from its rows, top first, a tile ID a character; "{...}" is one tile with its data.
    /// </summary>
    protected static Level Level(params string[] rows)
    {
        List<List<string>> grid = new List<List<string>>();
        foreach (string row in rows)
        {
            List<string> cells = new List<string>();
            for (int i = 0; i < row.Length; i++)
            {
                int end = row[i] == '{' ? row.IndexOf('}', i) : i;
                cells.Add(row[i] == '{' ? row.Substring(i + 1, end - i - 1) : row[i].ToString());
                i = end;
            }
            grid.Add(cells);
        }
        string data = "";
        for (int x = 0; x < grid[0].Count; x++)
        {
            for (int y = 0; y < grid.Count; y++)
            {
                data += grid[grid.Count - 1 - y][x];
            }
        }
        return new Level { name = "test", ThemeInt = 1, Width = grid[0].Count, Height = grid.Count, TileData = data };
    }

    /// <summary>
    /// Saves the level in EditorLevels and plays it from the menu's list.
    /// </summary>
    protected static void Play(params string[] rows)
    {
        if (UnityEngine.Engine.SceneName != "Menu")
        {
            Run("click GameMaster BackToMainMenu");
        }
        SaveManager.SaveLocal("test", Level(rows));
        Run("click MenuMaster Menu Edit", "click \"LevelRow: test\" Play");
    }

    /// <summary>
    /// The host program itself, started as the README says, fed these lines; returns its output.
    /// Settings come in name, value pairs.
    /// </summary>
    protected string Host(string input, params string[] settings)
    {
        string root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "TilePuzzle.slnx")))
        {
            root = Path.GetDirectoryName(root.TrimEnd('/'));
        }
        string stubs = Path.Combine(root, "stubs", "bin");
        ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\"")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true
        };
        start.Environment["PATH"] = stubs + ":" + start.Environment["PATH"];
        start.Environment["BROWSER"] = Path.Combine(stubs, "browser");
        start.Environment["UNITY_PERSISTENT_DATA_PATH"] = Data;
        for (int i = 0; i + 1 < settings.Length; i += 2)
        {
            start.Environment[settings[i]] = settings[i + 1];
        }
        using (Process host = Process.Start(start))
        {
            host.StandardInput.Write(input);
            host.StandardInput.Close();
            host.StandardError.ReadToEndAsync();
            string output = host.StandardOutput.ReadToEnd();
            host.WaitForExit();
            return output;
        }
    }
}
