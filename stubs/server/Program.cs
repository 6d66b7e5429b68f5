// Stand-in for the game's server (the company site): answers the promotion list, the icon bundle
// and the ranking on 127.0.0.1, whatever host the request names, so that an http_proxy setting
// pointing here reaches it. Usage: dotnet run --project stubs/server -- PORT
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using LitJson;

public class Server
{
    readonly TcpListener listener;
    readonly List<Dictionary<string, string>> ranks = new List<Dictionary<string, string>>();
    readonly string games = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "games.json"));
    readonly string version;

    public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

    public Server(int port)
    {
        version = JsonMapper.ToObject(games)["resVersion"].ToString();
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Task.Run(Accept);
    }

    static void Main(string[] args)
    {
        var server = new Server(int.Parse(args[0]));
        Console.WriteLine("server stand-in listening on 127.0.0.1:" + server.Port);
        Thread.Sleep(Timeout.Infinite);
    }

    async Task Accept()
    {
        while (true)
        {
            TcpClient client;
            try { client = await listener.AcceptTcpClientAsync(); }
            catch (Exception) { return; }
            _ = Task.Run(() => Serve(client));
        }
    }

    void Serve(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            var reader = new StreamReader(stream, Encoding.ASCII);
            string request = reader.ReadLine() ?? "";
            while (!string.IsNullOrEmpty(reader.ReadLine())) { }
            // The target is absolute through a proxy ("GET http://host/path HTTP/1.1"), else a path.
            string target = request.Split(' ').Skip(1).FirstOrDefault() ?? "/";
            if (target.StartsWith("http://")) target = target.Substring(target.IndexOf('/', 7));
            byte[] body = Answer(target);
            string head = body == null ? "HTTP/1.1 404 Not Found" : "HTTP/1.1 200 OK";
            body = body ?? new byte[0];
            byte[] header = Encoding.ASCII.GetBytes(head + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
            stream.Write(header, 0, header.Length);
            stream.Write(body, 0, body.Length);
        }
    }

    byte[] Answer(string target)
    {
        if (target == "/index.php?companysite/getGameInfor") return Encoding.UTF8.GetBytes(games);
        // Missing art: the icon bundle is a blank placeholder.
        if (target == "/appiconsres/" + version + "android.assetbundle") return new byte[16];
        if (!target.StartsWith("/index.php?companysite/submitScore&")) return null;
        var query = target.Split('&').Skip(1).Select(p => p.Split('=')).ToDictionary(p => p[0], p => Uri.UnescapeDataString(p.Length > 1 ? p[1] : ""));
        if (!query.ContainsKey("name") || !int.TryParse(query.GetValueOrDefault("score"), out int score)) return null;
        lock (ranks)
        {
            var entry = new Dictionary<string, string>
            {
                { "id", (ranks.Count + 1).ToString() },
                { "Name", query["name"] },
                { "Score", score.ToString() },
                { "PubDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") },
            };
            ranks.Add(entry);
            var ranked = ranks.OrderByDescending(r => int.Parse(r["Score"])).ThenBy(r => int.Parse(r["id"])).ToList();
            var list = ranked.Select((r, i) => new Dictionary<string, string>(r) { { "rownum", (i + 1).ToString() }, { "self", r == entry ? "1" : "0" } }).ToList();
            return Encoding.UTF8.GetBytes(JsonMapper.ToJson(new Dictionary<string, object> { { "ErrorCode", "1" }, { "GameRanks", list } }));
        }
    }
}
