// Plays the game as a player would: the game server stand-in and the host program each run in a
// process of their own, with a save folder and a server data folder of this test's own, so every
// run starts the game's statics fresh.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

sealed class Game : IDisposable
{
    static readonly string Bin = AppContext.BaseDirectory;
    public readonly string Save = Temp(), Data = Temp();
    readonly int port;
    readonly Process server;

    public Game()
    {
        for (int attempt = 0; attempt < 5; attempt++)
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            server = Start("GameServer.dll", port + " " + Data);
            // its first line says it listens; none when the port was taken meanwhile (it exits)
            if (server.StandardOutput.ReadLine() != null)
            {
                server.StandardOutput.BaseStream.CopyToAsync(Stream.Null);
                server.StandardError.BaseStream.CopyToAsync(Stream.Null);
                return;
            }
        }
        throw new Exception("the game server stand-in did not start");
    }

    /// <summary>The Resources folder the host loads, when not src/Resources.</summary>
    public string Resources;

    /// <summary>The server's address, for the game run in the test's own process.</summary>
    public string Url => "http://127.0.0.1:" + port;

    /// <summary>What the last Play wrote to standard error: the game's log and the stand-ins' records.</summary>
    public string Log { get; private set; }

    /// <summary>Runs the host program on these commands and gives back what it printed.</summary>
    public string Play(string commands)
    {
        var p = Start("Player.dll", "");
        p.StandardInput.Write(commands.Replace("; ", "\n") + "\nquit\n");
        p.StandardInput.Close();
        var log = new StringBuilder();
        p.ErrorDataReceived += (s, e) => { lock (log) log.AppendLine(e.Data); };
        p.BeginErrorReadLine();
        string output = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        Log = log.ToString();
        return output;
    }

    /// <summary>The server's record: one line a request, its path and body.</summary>
    public string Record => File.ReadAllText(Path.Combine(Data, "record.log"));

    /// <summary>Sets keys of the game's save (started by an earlier Play, or new), as a save set up for a case.</summary>
    public void SetSave(params (string key, object value)[] keys)
    {
        string file = Path.Combine(Save, "SaveFile.es3");
        var save = File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : new JObject();
        foreach (var (key, value) in keys) save[key] = JToken.FromObject(value);
        File.WriteAllText(file, save.ToString());
    }

    /// <summary>A key of the game's save, as an int.</summary>
    public int Saved(string key) => (int)JObject.Parse(File.ReadAllText(Path.Combine(Save, "SaveFile.es3")))[key];

    /// <summary>The first group of each match of the pattern, line by line, in what the host printed.</summary>
    public static string[] All(string shown, string pattern) =>
        Regex.Matches(shown, pattern, RegexOptions.Multiline).Select(m => m.Groups[1].Value).ToArray();

    /// <summary>A save past the tutorial, on tables v1, last online now, with these keys too.</summary>
    public void SetKitchen(params (string key, object value)[] keys)
    {
        SetSave(("guildstep", 4), ("xlsdataver", "v1"), ("difficult", "difficult_1"),
            ("_latesttOnlineTime", DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString()));
        SetSave(keys);
    }

    Process Start(string dll, string args)
    {
        var info = new ProcessStartInfo("dotnet", Path.Combine(Bin, dll) + " " + args)
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
            UseShellExecute = false, WorkingDirectory = Bin,
        };
        info.Environment["KITCHEN_SAVE"] = Save;
        if (Resources != null) info.Environment["KITCHEN_RESOURCES"] = Resources;
        info.Environment["GAME_SERVER_URL"] = Url;
        return Process.Start(info);
    }

    static string Temp() => Directory.CreateTempSubdirectory("kitchen").FullName;

    public void Dispose()
    {
        try { server.Kill(); server.WaitForExit(); } catch (InvalidOperationException) { }
        Directory.Delete(Save, true);
        Directory.Delete(Data, true);
    }
}
