// Plain stand-in of the game's web server: answers the game's requests over HTTP on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

static class Program
{
    static int port;
    static readonly List<string[]> seasons = new List<string[]>(); // { seed, completion }, season 1 first
    static readonly object gate = new object();
    // Names kept per galaxy seed, in push order: seed -> (StarID -> 15-character star name).
    static readonly Dictionary<string, List<KeyValuePair<string, string>>> names =
        new Dictionary<string, List<KeyValuePair<string, string>>>();

    static int Main(string[] args)
    {
        if (args.Length < 1 || !int.TryParse(args[0], out port))
        {
            Console.Error.WriteLine("usage: GameServer PORT [SEASONS_FILE]");
            return 1;
        }
        string file = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seasons.txt");
        foreach (string line in File.ReadAllLines(file))
        {
            string[] f = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (f.Length >= 2 && !f[0].StartsWith("#")) seasons.Add(new[] { f[0], f[1] });
        }
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine("game server stand-in on 127.0.0.1:" + port + ", " + seasons.Count + " seasons from " + file);
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            new Thread(() => Serve(client)) { IsBackground = true }.Start();
        }
    }

    static void Serve(TcpClient client)
    {
        using (client)
        {
            try
            {
                NetworkStream stream = client.GetStream();
                var reader = new StreamReader(stream, Encoding.ASCII);
                string requestLine = reader.ReadLine();
                if (requestLine == null) return;
                string header;
                while (!string.IsNullOrEmpty(header = reader.ReadLine())) { } // the headers are not needed
                string[] parts = requestLine.Split(' ');
                string target = parts.Length > 1 ? parts[1] : "/";
                // A proxied request carries an absolute URI (http://host/path?query): the host is ignored.
                int scheme = target.IndexOf("://", StringComparison.Ordinal);
                if (scheme >= 0)
                {
                    int slash = target.IndexOf('/', scheme + 3);
                    target = slash >= 0 ? target.Substring(slash) : "/";
                }
                int q = target.IndexOf('?');
                string path = q >= 0 ? target.Substring(0, q) : target;
                var query = new Dictionary<string, string>();
                if (q >= 0)
                    foreach (string pair in target.Substring(q + 1).Split('&'))
                    {
                        int eq = pair.IndexOf('=');
                        if (eq > 0) query[Decode(pair.Substring(0, eq))] = Decode(pair.Substring(eq + 1));
                    }
                string body = Answer(path.Substring(path.LastIndexOf('/') + 1), query);
                Console.WriteLine(parts[0] + " " + target + " -> " + (body == null ? "404" : "\"" + body.Replace("\n", "\\n") + "\""));
                byte[] data = Encoding.UTF8.GetBytes(body ?? "");
                string head = (body == null ? "HTTP/1.1 404 Not Found" : "HTTP/1.1 200 OK") +
                    "\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: " + data.Length + "\r\nConnection: close\r\n\r\n";
                byte[] headBytes = Encoding.ASCII.GetBytes(head);
                stream.Write(headBytes, 0, headBytes.Length);
                stream.Write(data, 0, data.Length);
                stream.Flush();
            }
            catch (IOException) { }
            catch (SocketException) { }
        }
    }

    // As PHP reads a query value: '+' is a space, %XX a byte.
    static string Decode(string s) => Uri.UnescapeDataString(s.Replace('+', ' '));

    // The reply to one request, by the file name of its path; null when the server has no such page.
    static string Answer(string page, Dictionary<string, string> query)
    {
        string value;
        switch (page)
        {
            case "notification_1_1.php":
                // GetGlobalUrl splits on '\n': text, news link, GlobalUrl (the other pages are GlobalUrl + "seasons.php?...",
                // on a host name so that they too go through http_proxy), three ping addresses, the number of seasons.
                return string.Join("\n", "Welcome back, explorer. The galaxy server stand-in is online.",
                    "http://news.studio.example", "http://www.studio.example/mmphp/",
                    "127.0.0.1", "127.0.0.1", "127.0.0.1", seasons.Count.ToString());
            case "seasons.php":
                // GetAvailableSeasons: "N_SEED" entries, comma separated, for the first Seasons=N seasons.
                int n = seasons.Count;
                if (query.TryGetValue("Seasons", out value) && int.TryParse(value, out int asked)) n = Math.Max(0, Math.Min(asked, n));
                return string.Join(",", seasons.Take(n).Select((s, i) => (i + 1) + "_" + s[0]));
            case "completion.php":
                // TitleScreen shows entry n-1 for season n, its last character replaced by "%".
                return string.Join(",", seasons.Select(s => s[1]));
            case "push_star.php":
                // StarID = GalaxySeed + the nine id characters of the star's name; the game loads a name back only when
                // it has 15 characters, as the star names do (6 shown + 9 id), so the id's last nine are kept after it.
                if (!query.TryGetValue("StarID", out string id) || !query.TryGetValue("StarName", out string name)) return "0";
                string seed = id.Length > 9 ? id.Substring(0, id.Length - 9) : id;
                string full = name + (id.Length > 9 ? id.Substring(id.Length - 9) : "");
                lock (gate)
                {
                    if (!names.TryGetValue(seed, out var list)) names[seed] = list = new List<KeyValuePair<string, string>>();
                    if (list.Any(p => p.Key == id)) return "2";
                    list.Add(new KeyValuePair<string, string>(id, full));
                    return "1";
                }
            case "full_star.php":
                // GalaxyUpdates.Load: "ID_NAME" entries, comma separated; empty when the seed has no names.
                lock (gate)
                    return query.TryGetValue("Seed", out value) && names.TryGetValue(value, out var kept)
                        ? string.Join(",", kept.Select(p => p.Key + "_" + p.Value)) : "";
            default:
                return null;
        }
    }
}
