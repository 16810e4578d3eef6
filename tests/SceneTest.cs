using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets the server replacement on a free loopback port with a fresh data folder, a fresh
/// device folder and the player's scene; the log (standard output and error) is captured.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected readonly string data, device;
    readonly string root = Directory.CreateTempSubdirectory().FullName;
    protected readonly StringWriter log = new StringWriter();
    readonly WebApplication server;

    protected SceneTest()
    {
        data = Path.Combine(root, "data");
        device = Path.Combine(root, "device");
        Directory.CreateDirectory(data + "/source/friend/old");
        Directory.CreateDirectory(data + "/source/theme/img");
        Directory.CreateDirectory(data + "/source/file");
        // start.json gives the version shown and the four skin file suffixes.
        File.WriteAllText(data + "/start.json", "[{\"LineVersionName\":\"9.1\",\"WhiteTheme\":\"w\",\"BlackTheme\":\"b\",\"ConyTheme\":\"c\",\"BrownTheme\":\"r\"}]");
        // Port 0 lets the system pick a free port; Urls then holds the bound one.
        server = Server.Build(new[] { "--urls", "http://127.0.0.1:0", "--data", data, "--Logging:LogLevel:Default=Warning" });
        server.StartAsync().Wait();
        Online(true);
        Environment.SetEnvironmentVariable("DEVICE_STORAGE", device);
        // Clears a gallery image left over from an earlier test.
        Environment.SetEnvironmentVariable("GALLERY_IMAGE", null);
        // Synchronized wrappers, because StringWriter itself is not safe for writes from several
        // threads.
        Console.SetOut(TextWriter.Synchronized(log));
        Console.SetError(TextWriter.Synchronized(log));
    }

    public void Dispose()
    {
        server.StopAsync().Wait();
        Directory.Delete(root, true);
    }

    /// <summary>Offline points the scripts' host at a closed port.</summary>
    protected void Online(bool online) =>
        Environment.SetEnvironmentVariable("WWW_REDIRECT", "https://foxtheme.example=" + (online ? server.Urls.First() : "http://127.0.0.1:1"));

    /// <summary>A catalogue of themes "Theme i", with thumbnails "pngi" and theme files "skini".</summary>
    protected void WriteThemes(int count)
    {
        // The link "ti" names both the thumbnail "ti.png" and the skin file "ti".
        var themes = Enumerable.Range(0, count).Select(i => new Dictionary<string, string> { ["id"] = "id" + i, ["name"] = "Theme " + i, ["link"] = "t" + i });
        File.WriteAllText(data + "/themes.json", JsonSerializer.Serialize(themes));
        for (int i = 0; i < count; i++)
        {
            File.WriteAllText(data + "/source/theme/img/t" + i + ".png", "png" + i);
            File.WriteAllText(data + "/source/file/t" + i, "skin" + i);
        }
    }

    protected void Start(int themes = 100)
    {
        WriteThemes(themes);
        Player.Build();
        Engine.RunUntilIdle();
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands) Player.Run(command);
    }

    protected static string Text(string name, int n = 1) => Player.Find(name, n).GetComponent<Text>().text;

    /// <summary>
    /// Null when the RawImage has no Texture2D.
    /// </summary>
    protected static string Image(string name, int n = 1) => Player.Find(name, n).GetComponent<RawImage>().texture is Texture2D t ? System.Text.Encoding.UTF8.GetString(t.bytes) : null;

    protected static List<GameObject> Shown(string parent)
    {
        Transform t = Player.Find(parent).transform;
        // Only active children; hidden boxes left from a larger page are skipped.
        return Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).gameObject).Where(g => g.activeSelf).ToList();
    }

    /// <summary>The chat app's four installed skin files, one in each folder.</summary>
    protected static void InstallSkins()
    {
        foreach (var (folder, suffix) in Folders.Zip(new[] { "w", "b", "c", "r" })) File.WriteAllText(folder + "/themefile." + suffix, "skin");
    }

    protected static string Menu => GUIManager.instance.menuHistory.Last().name;

    protected static string[] Folders => new[] { Config.instance.whiteFolder, Config.instance.blackFolder, Config.instance.conyFolder, Config.instance.brownFolder }
        .Select(f => Config.instance.startPath + f).ToArray();

    /// <summary>Posts as the server keeps them, oldest last.</summary>
    protected void WritePosts(params (string message, string sex, string province, string time, string picture)[] posts) =>
        File.WriteAllText(data + "/posts.json", JsonSerializer.Serialize(posts.Select(p => new Dictionary<string, string>
        {
            ["message"] = p.message, ["sex"] = p.sex, ["province"] = p.province, ["age"] = "20", ["line-id"] = "id-" + p.message, ["time"] = p.time, ["picture"] = p.picture,
        })));

    /// <summary>
    /// Splitting gives one more part than occurrences: "a x a" split on "a" yields 3 parts, so 2.
    /// </summary>
    protected int Count(string logged) => log.ToString().Split(logged).Length - 1;
}
