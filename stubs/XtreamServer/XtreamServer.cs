// Stand-in for an Xtream Codes IPTV server (player_api.php). Every reply is computed from one data file of
// accounts and catalogue; image addresses point at this server's /images/ files, blank placeholders.
using System.Net;
using System.Text;
using System.Text.Json.Nodes;

namespace XtreamServer;

public sealed class Server : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    readonly JsonObject data;
    readonly string imagesFolder;
    public string Host { get; } = "127.0.0.1";
    public int Port { get; }
    public string Address => $"http://{Host}:{Port}";

    public Server(int port, string dataFile)
    {
        Port = port;
        data = JsonNode.Parse(File.ReadAllText(dataFile)).AsObject();
        imagesFolder = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(dataFile)), "images");
        listener.Prefixes.Add(Address + "/");
        listener.Start();
        Task.Run(Serve);
    }

    async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await listener.GetContextAsync(); }
            catch (Exception) { return; }
            _ = Task.Run(() => Answer(context));
        }
    }

    void Answer(HttpListenerContext context)
    {
        var path = context.Request.Url.AbsolutePath;
        byte[] body;
        if (path == "/player_api.php")
        {
            context.Response.ContentType = "application/json";
            try { body = Encoding.UTF8.GetBytes(PlayerApi(context.Request.QueryString).ToJsonString()); }
            catch (Exception e)
            {
                Console.WriteLine(e);
                context.Response.StatusCode = 500;
                body = Encoding.UTF8.GetBytes(e.Message);
            }
        }
        else if (path.StartsWith("/images/") && File.Exists(Path.Combine(imagesFolder, Path.GetFileName(path))))
        {
            context.Response.ContentType = "image/png";
            body = File.ReadAllBytes(Path.Combine(imagesFolder, Path.GetFileName(path)));
        }
        else
        {
            context.Response.StatusCode = 404;
            body = Encoding.UTF8.GetBytes("Not Found");
        }
        context.Response.OutputStream.Write(body);
        context.Response.Close();
    }

    /// <summary>The reply to player_api.php: the login reply, or with an action the catalogue it names.</summary>
    public JsonNode PlayerApi(System.Collections.Specialized.NameValueCollection query)
    {
        var account = data["accounts"].AsArray().FirstOrDefault(a => (string)a["username"] == query["username"]);
        var login = Login(account != null && (string)account["password"] == query["password"] ? account : null);
        if ((string)login["user_info"]["status"] != "Active") return login;
        var id = query["vod_id"] ?? query["series_id"];
        switch (query["action"])
        {
            case null: return login;
            case "get_live_categories": return Catalogue("live_categories");
            case "get_vod_categories": return Catalogue("vod_categories");
            case "get_series_categories": return Catalogue("series_categories");
            // Any category_id in the query is ignored here, so the whole list is returned; an
            // Xtream Codes server filters get_live_streams, get_vod_streams and get_series by that
            // parameter.
            case "get_live_streams": return Numbered(Catalogue("live_streams"));
            case "get_vod_streams": return Numbered(Catalogue("vod_streams"));
            case "get_series":
                var list = Catalogue("series");
                foreach (var item in list.AsArray()) item.AsObject().Remove("episodes");
                return Numbered(list);
            case "get_vod_info":
                var movie = Catalogue("vod_streams").AsArray().FirstOrDefault(m => m["stream_id"].ToString() == id)?.DeepClone();
                if (movie == null) return new JsonObject { ["info"] = new JsonArray() };
                var info = movie["info"].DeepClone();
                movie.AsObject().Remove("info");
                return new JsonObject { ["info"] = info, ["movie_data"] = movie };
            case "get_series_info":
                var series = Catalogue("series").AsArray().FirstOrDefault(s => s["series_id"].ToString() == id)?.DeepClone();
                var episodes = new JsonObject();
                foreach (var season in (series?["episodes"]?.AsArray() ?? new JsonArray()).GroupBy(e => e["season"].ToString()))
                    episodes[season.Key] = new JsonArray(season.Select(e => e.DeepClone()).ToArray());
                series?.AsObject().Remove("episodes");
                var seasons = new JsonArray(episodes.Select(s => (JsonNode)new JsonObject { ["season_number"] = int.Parse(s.Key), ["name"] = "Season " + s.Key }).ToArray());
                return new JsonObject { ["seasons"] = seasons, ["info"] = series, ["episodes"] = episodes };
            default: return new JsonArray();
        }
    }

    JsonObject Login(JsonNode account)
    {
        var now = DateTimeOffset.UtcNow;
        var userInfo = new JsonObject { ["auth"] = 0 };
        if (account != null)
        {
            userInfo = account.DeepClone().AsObject();
            userInfo["auth"] = 1;
            var expiry = (string)account["exp_date"];
            if (expiry != null && long.Parse(expiry) <= now.ToUnixTimeSeconds()) userInfo["status"] = "Expired";
            else userInfo["status"] = (string)account["status"] ?? "Active";
        }
        return new JsonObject
        {
            ["user_info"] = userInfo,
            ["server_info"] = new JsonObject
            {
                ["url"] = Host, ["port"] = Port.ToString(), ["https_port"] = "", ["server_protocol"] = "http", ["rtmp_port"] = "",
                ["timezone"] = "UTC", ["timestamp_now"] = now.ToUnixTimeSeconds(), ["time_now"] = now.ToString("yyyy-MM-dd HH:mm:ss"),
            },
        };
    }

    /// <summary>A copy of a catalogue list, its image names turned into this server's addresses.</summary>
    JsonNode Catalogue(string name) => JsonNode.Parse(data[name].ToJsonString().Replace("\"images/", "\"" + Address + "/images/"));

    static JsonNode Numbered(JsonNode list)
    {
        var items = list.AsArray();
        for (int i = 0; i < items.Count; i++) items[i]["num"] = i + 1;
        return list;
    }

    public void Dispose() => listener.Close();
}

public static class Program
{
    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
        var dataFile = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "data.json");
        using var server = new Server(port, dataFile);
        Console.WriteLine("Xtream Codes server stand-in listening on " + server.Address);
        Thread.Sleep(Timeout.Infinite);
    }
}
