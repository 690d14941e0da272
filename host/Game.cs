// The start: registers every scene and prefab the scripts load, then loads the first scene.
using UnityEngine;

public static class Game
{
    /// <summary>The game server the Login scene connects to (the host's --server).</summary>
    public static string ServerHost = "127.0.0.1";
    public static int ServerPort = 6688;

    public static void Start(string host, int port, string prefsFile)
    {
        ServerHost = host;
        ServerPort = port;
        Engine.Reset();
        TipWatch.CutShort.Clear();
        Engine.PlayerPrefsFile = prefsFile;
        MenuScenes.Register();
        BattleScenes.Register();
        Engine.LoadFirstScene("Login");
    }
}
