using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// The engine and the game keep their state in statics, as Unity does: one Player at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A new Player for each test, with its own PlayerPrefs file and its own device id, posting scores
/// to the score server stand-in on 127.0.0.1; what the game logs is kept in log.
/// </summary>
public abstract class PlayerTest : IDisposable
{
    static readonly int port = FreePort();
    protected static readonly string scoreUrl = "http://127.0.0.1:" + port + "/uploadRotateScore";
    protected const string Press = "msg {\"type\":\"button\",\"data\":1}";

    static PlayerTest()
    {
        ScoreServer.Start(port);
    }

    readonly TextWriter console = Console.Out;
    protected readonly StringWriter log = new StringWriter();
    protected readonly string did = Guid.NewGuid().ToString("N");
    protected Player player;

    protected PlayerTest()
    {
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), did + ".prefs");
        Console.SetOut(log);
        player = new Player(scoreUrl);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(PlayerPrefs.path);
    }

    protected static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int free = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return free;
    }

    /// <summary>A score address on 127.0.0.1 where nothing listens.</summary>
    protected static string ClosedScoreUrl() => "http://127.0.0.1:" + FreePort() + "/uploadRotateScore";

    /// <summary>The screen after the last command.</summary>
    protected string Run(params string[] commands)
    {
        string screen = null;
        foreach (var command in commands) screen = player.Run(command);
        return screen;
    }

    protected static string Msg(string type, string data) => "msg {\"type\":\"" + type + "\",\"data\":" + data + "}";
    protected static string Blocks(params int[] codes) => Msg("block", "[" + string.Join(",", codes) + "]");
    protected string Connect => Msg("connect", "\"" + did + "\"");

    protected string MainMenu() => Run("click Skip", Connect);

    /// <summary>Level select, through the block check with all six blocks.</summary>
    protected string LevelSelect()
    {
        MainMenu();
        return Run(Blocks(13, 14, 15, 16, 17, 18), "click BtnPlay", Press, "wait 0.4");
    }

    /// <summary>Enters level lv from level select, the levels before it passed.</summary>
    protected string Enter(int lv)
    {
        for (int i = 1; i < lv; i++) JModel.SaveScore(i, 1, false);
        JModel.SaveNearLv(lv);
        LevelSelect();
        return Run(Blocks(), "key Return");
    }

    /// <summary>Plays level lv until its toy shows (after the guide on level 1).</summary>
    protected string Play(int lv)
    {
        Enter(lv);
        return Run(lv == 1 ? "wait 70" : "wait 6");
    }

    /// <summary>The part of the level in play: the last toy that shows.</summary>
    protected GameLevel Level => UIBase.GetUI<UIGame>().games.SelectMany(g => g.GetComponentsInChildren<GameLevel>()).Last(l => l.toy.activeInHierarchy);

    /// <summary>Places block lists, shortest first, until one brings the toy back; that one stays placed.</summary>
    protected int[] Solve()
    {
        int[] codes = { 13, 14, 15, 16, 17, 18 };
        var lists = new Queue<int[]>(codes.Select(c => new[] { c }));
        while (true)
        {
            var list = lists.Dequeue();
            Run(Blocks(list), "wait 0.4");
            if (Level.CheckRst()) return list;
            foreach (int c in codes) lists.Enqueue(list.Append(c).ToArray());
        }
    }
}
