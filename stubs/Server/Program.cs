// Replaces the app's web server (it can't be had here): serves the data folder that the setting
// "data" names, and keeps the friend board's posts in its posts.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.FileProviders;

Server.Build(args).Run();

public static class Server
{
    static readonly object postsLock = new object();

    public static WebApplication Build(string[] args)
    {
        WebApplication app = WebApplication.CreateBuilder(args).Build();
        string data = Path.GetFullPath(app.Configuration["data"] ?? "data");
        string posts = Path.Combine(data, "posts.json");
        string friend = Directory.CreateDirectory(Path.Combine(data, "source", "friend")).FullName;
        Func<List<JsonNode>> load = () => File.Exists(posts) ? JsonNode.Parse(File.ReadAllText(posts)).AsArray().ToList() : new List<JsonNode>();

        app.UseStaticFiles(new StaticFileOptions
        {
            FileProvider = new PhysicalFileProvider(Path.Combine(data, "source")),
            RequestPath = "/app/foxtheme/source",
            ServeUnknownFileTypes = true,
        });
        app.MapGet("/", () => "ok");
        app.MapGet("/app/foxtheme/api/start.json", () => Results.File(Path.Combine(data, "start.json"), "application/json"));
        app.MapGet("/app/foxtheme/api/get-theme.php", () => Results.File(Path.Combine(data, "themes.json"), "application/json"));

        app.MapPost("/app/foxtheme/api/post.php", async (HttpRequest request) =>
        {
            IFormCollection form = await request.ReadFormAsync();
            string picture = "no-pic";
            if (form["post-img"] == "yes")
            {
                picture = Guid.NewGuid().ToString("N");
                using FileStream file = File.Create(Path.Combine(friend, picture));
                await form.Files["file"].CopyToAsync(file);
            }
            var post = new JsonObject { ["time"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), ["picture"] = picture };
            foreach (string field in new[] { "message", "sex", "province", "age", "line-id" }) post[field] = form[field].ToString();
            lock (postsLock)
            {
                List<JsonNode> all = load();
                all.Insert(0, post);
                File.WriteAllText(posts, JsonSerializer.Serialize(all));
            }
            return "ok";
        });

        // Newest first, filtered by sex and province codes where each is not 0.
        app.MapGet("/app/foxtheme/api/get-friend.php", (string s, string p) =>
        {
            List<JsonNode> found = load().Where(x => (s == "0" || (string)x["sex"] == s) && (p == "0" || (string)x["province"] == p)).ToList();
            return found.Count == 0 ? "null" : JsonSerializer.Serialize(found);
        });
        return app;
    }
}
