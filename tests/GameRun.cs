using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

/// <summary>
/// Runs the example player in a process of its own, with its own persistent data folder, feeding it
/// typed commands; the game keeps static state, so each launch is a new process.
/// </summary>
public sealed class GameRun
{
    public readonly string dataDir;

    public GameRun()
    {
        dataDir = Path.Combine(Path.GetTempPath(), "wordgame-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dataDir);
    }

    /// <summary>
    /// Starts the program, types the commands and returns everything it printed.
    /// </summary>
    public string Play(string commands, Dictionary<string, string> env = null)
    {
        var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
        };
        info.Environment["UNITY_PERSISTENT_DATA_PATH"] = dataDir;
        info.Environment["UNITY_SYSTEM_LANGUAGE"] = "English";
        // The promo downloads go to a folder of this test, never to the network.
        info.Environment["UNITY_WWW_ROOT"] = Path.Combine(dataDir, "www");
        if (env != null)
            foreach (var pair in env)
                info.Environment[pair.Key] = pair.Value;
        using (var process = Process.Start(info))
        {
            var error = process.StandardError.ReadToEndAsync();
            var output = process.StandardOutput.ReadToEndAsync();
            process.StandardInput.Write(commands.Replace("\r", "") + "\n");
            process.StandardInput.Close();
            if (!process.WaitForExit(120000))
                process.Kill(true);
            return output.Result + error.Result;
        }
    }

    /// <summary>
    /// The folder of files that a test writes for the program (a cloud save, a promo site).
    /// </summary>
    public string WriteFile(string name, string text)
    {
        string path = Path.Combine(dataDir, name);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, text);
        return path;
    }
}
