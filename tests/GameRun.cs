using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Xunit;

/// <summary>A server stand-in on a free loopback port and the game processes (the host, as a player
/// starts it) that play against it.</summary>
sealed class GameRun : IDisposable
{
    public readonly GameServer.Server Server;
    readonly List<Client> _clients = new List<Client>();
    readonly bool _started;
    readonly string _dir = Directory.CreateTempSubdirectory("game-test").FullName;

    public GameRun(float version = 0.1f, bool start = true)
    {
        Server = new GameServer.Server(0, version);
        if (_started = start) Server.Start();
    }

    /// <summary>Starts a game; its PlayerPrefs file is kept per name, so starting the same name again
    /// is "starting the game again".</summary>
    public Client Start(string name)
    {
        var c = new Client(Server.Port, Path.Combine(_dir, name + ".prefs"));
        _clients.Add(c);
        return c;
    }

    /// <summary>A player (registered first unless told not to) logged in, on the main menu.</summary>
    public Client LogIn(string name, bool register = true)
    {
        var c = Start(name);
        if (register)
        {
            c.Do("click ToRegistButton", "type UserNameRegist " + name, "type PassWordRegist pw" + name, "type RePassWordRegist pw" + name, "click RegistButton");
            c.WaitFor("LoginController: page 0/");
        }
        c.Do("click ToLoginButton", "type UserNameLogin " + name, "type PassWordLogin pw" + name, "click LoginButton");
        c.WaitFor("UserName \"" + name + "\"");
        return c;
    }

    /// <summary>Players in one battle of that mode list item (1 1v1, 2 survival, 3 3v3), weapon picked by list index.</summary>
    public Client[] Battle(int mode, params (string name, int weapon)[] players)
    {
        var clients = players.Select(p => LogIn(p.name)).ToArray();
        for (int i = 0; i < clients.Length; i++)
        {
            clients[i].Do("item ModeList " + mode, "wait 0.5");
            if (mode != 2) clients[i].Do("item WeaponList " + players[i].weapon, "wait 0.3");
            clients[i].Do("click PrepareBtn");
            clients[i].WaitFor(players[i].name);
        }
        if (mode == 3) clients[0].Do("click Room/StratButton");
        string scene = mode == 1 ? "OneAndOneScene" : mode == 2 ? "OneSampleScene" : "SampleScene";
        foreach (var c in clients) c.WaitFor(s => s.Contains("=== scene " + scene) && players.All(p => s.Contains("player " + p.name + " ")));
        return clients;
    }

    public void Dispose()
    {
        foreach (var c in _clients) c.Dispose();
        if (_started) Server.Stop();
        try { Directory.Delete(_dir, true); } catch (IOException) { }
    }
}

/// <summary>One game process: typed commands in, the screen out.</summary>
sealed class Client : IDisposable
{
    readonly Process _process;
    readonly BlockingCollection<string> _lines = new BlockingCollection<string>();
    public readonly StringBuilder Errors = new StringBuilder();

    public Client(int port, string prefs)
    {
        var info = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
        foreach (var a in new[] { Path.Combine(AppContext.BaseDirectory, "Host.dll"), "--server", "127.0.0.1:" + port, "--prefs", prefs }) info.ArgumentList.Add(a);
        _process = Process.Start(info);
        _process.OutputDataReceived += (s, e) => { if (e.Data != null) _lines.Add(e.Data); else _lines.CompleteAdding(); };
        _process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (Errors) Errors.AppendLine(e.Data); };
        _process.BeginOutputReadLine();
        _process.BeginErrorReadLine();
    }

    public bool Exited => _process.WaitForExit(10000);

    public void Do(params string[] commands)
    {
        foreach (var c in commands) _process.StandardInput.WriteLine(c);
        _process.StandardInput.Flush();
    }

    /// <summary>The screen, once the commands sent before have run.</summary>
    public string Show()
    {
        Do("show");
        var sb = new StringBuilder();
        while (_lines.TryTake(out var line, 60000))
        {
            if (line.StartsWith("=== scene")) sb.Clear();
            sb.AppendLine(line);
            if (line == "===") return sb.ToString();
        }
        throw new Exception("the game ended or hung; its errors:\n" + Errors);
    }

    public string WaitFor(string text, double seconds = 20) => WaitFor(s => s.Contains(text), seconds, text);

    /// <summary>Shows the screen until it meets the condition.</summary>
    public string WaitFor(Func<string, bool> condition, double seconds = 20, string what = "the condition")
    {
        var clock = Stopwatch.StartNew();
        string screen;
        while (!condition(screen = Show()))
        {
            if (clock.Elapsed.TotalSeconds > seconds) Assert.Fail("waited for " + what + "; the screen:\n" + screen + "\nerrors:\n" + Errors);
            Do("wait 0.2");
        }
        return screen;
    }

    /// <summary>Where that screen shows the player: x and z of its `player` line.</summary>
    public static (float x, float z) Position(string screen, string id)
    {
        var m = System.Text.RegularExpressions.Regex.Match(screen, "player " + id + @" team \d+ hp \S+ at \((\S+), (\S+)\)");
        Assert.True(m.Success, id + " is not on the screen:\n" + screen);
        return (float.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture), float.Parse(m.Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture));
    }

    public void Dispose()
    {
        if (!_process.HasExited) { try { _process.Kill(); } catch (InvalidOperationException) { } }
        _process.WaitForExit(5000);
        _process.Dispose();
    }
}
