// Stand-in for the score server that HTTPMng posts to. On http://127.0.0.1:PORT/uploadRotateScore it
// takes the form (did, stars as a JSON object of level to star), keeps in memory the best star of
// each level for each device, and answers with that device's stars, merged, as a JSON object.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;

public static class ScoreServer
{
    static readonly Dictionary<string, Dictionary<string, int>> best = new Dictionary<string, Dictionary<string, int>>();

    public static void Main(string[] args)
    {
        Start(int.Parse(args[0]));
        Console.WriteLine("listening on http://127.0.0.1:" + args[0] + "/uploadRotateScore");
        Thread.Sleep(Timeout.Infinite);
    }

    /// <summary>
    /// Listens on the port and answers in the background.
    /// </summary>
    public static HttpListener Start(int port)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/uploadRotateScore/");
        listener.Start();
        new Thread(() =>
        {
            while (listener.IsListening) Answer(listener.GetContext());
        }) { IsBackground = true }.Start();
        return listener;
    }

    static void Answer(HttpListenerContext context)
    {
        string reply;
        try
        {
            var form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
            var stars = JsonSerializer.Deserialize<Dictionary<string, int>>(form["stars"]);
            lock (best)
            {
                if (!best.TryGetValue(form["did"], out var kept)) best[form["did"]] = kept = new Dictionary<string, int>();
                foreach (var p in stars) kept[p.Key] = Math.Max(p.Value, kept.GetValueOrDefault(p.Key));
                reply = JsonSerializer.Serialize(kept);
            }
        }
        catch (Exception e) when (e is JsonException || e is ArgumentNullException)
        {
            context.Response.StatusCode = 400;
            reply = e.Message;
        }
        context.Response.ContentType = "application/json";
        context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(reply));
        context.Response.Close();
    }
}
