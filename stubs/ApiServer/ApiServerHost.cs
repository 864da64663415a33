// Stand-in for the project's REST API, map list and fastdl file servers, reached as an HTTP proxy.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using ICSharpCode.SharpZipLib.BZip2;

namespace Stubs.ApiServer
{
    public static class ApiServerHost
    {
        static readonly JsonSerializerOptions JsonOut = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        /// <summary>Listens on 127.0.0.1:port (0 = any free port) on a background thread; returns the bound port.</summary>
        public static int Start(int port, string dataDir)
        {
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            string data = Path.GetFullPath(dataDir);
            new Thread(() =>
            {
                while (true)
                {
                    var client = listener.AcceptTcpClient();
                    Task.Run(() => Handle(client, data));
                }
            }) { IsBackground = true }.Start();
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        sealed class Reply
        {
            public int Status = 200;
            public string Type = "application/json; charset=utf-8";
            public byte[] Body = Array.Empty<byte>();
        }

        static void Handle(TcpClient client, string data)
        {
            using (client)
            {
                try
                {
                    client.ReceiveTimeout = 10000;
                    var stream = client.GetStream();
                    // Request line and headers, read up to the blank line.
                    var head = new List<byte>();
                    while (head.Count < 4 || head[^1] != '\n' || head[^2] != '\r' || head[^3] != '\n' || head[^4] != '\r')
                    {
                        int b = stream.ReadByte();
                        if (b < 0) return;
                        head.Add((byte)b);
                    }
                    var lines = Encoding.UTF8.GetString(head.ToArray()).Split("\r\n");
                    var first = lines[0].Split(' ');
                    string method = first[0], target = first[1];
                    var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    foreach (var line in lines.Skip(1).Where(l => l.Contains(':')))
                        headers[line.Substring(0, line.IndexOf(':')).Trim()] = line.Substring(line.IndexOf(':') + 1).Trim();
                    if (headers.TryGetValue("Expect", out var expect) && expect.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
                        stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"));
                    var body = new byte[headers.TryGetValue("Content-Length", out var len) ? int.Parse(len) : 0];
                    for (int read = 0; read < body.Length;)
                    {
                        int n = stream.Read(body, read, body.Length - read);
                        if (n <= 0) return;
                        read += n;
                    }
                    var uri = target.StartsWith("http://", StringComparison.OrdinalIgnoreCase)
                        ? new Uri(target)
                        : new Uri("http://" + (headers.TryGetValue("Host", out var h) ? h : "localhost") + target);
                    // Query string and url-encoded form fields, the form winning.
                    var args = ParseForm(uri.Query.TrimStart('?'));
                    if (headers.TryGetValue("Content-Type", out var ct) && ct.Contains("x-www-form-urlencoded"))
                        foreach (var kv in ParseForm(Encoding.UTF8.GetString(body))) args[kv.Key] = kv.Value;
                    Reply reply;
                    try { reply = Route(uri.Host.ToLowerInvariant(), Uri.UnescapeDataString(uri.AbsolutePath), args, data); }
                    catch (Exception ex) { reply = Text(500, ex.Message); }
                    Console.WriteLine($"{method} {uri.Host}{uri.PathAndQuery} -> {reply.Status}");
                    var status = reply.Status switch { 200 => "OK", 403 => "Forbidden", 404 => "Not Found", _ => "Error" };
                    stream.Write(Encoding.ASCII.GetBytes($"HTTP/1.1 {reply.Status} {status}\r\nContent-Type: {reply.Type}\r\nContent-Length: {reply.Body.Length}\r\nConnection: close\r\n\r\n"));
                    if (method != "HEAD") stream.Write(reply.Body);
                }
                catch (Exception ex) { Console.WriteLine("connection error: " + ex.Message); }
            }
        }

        static Dictionary<string, string> ParseForm(string s)
        {
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var pair in s.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                result[WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq))] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
            }
            return result;
        }

        static Reply Route(string host, string path, Dictionary<string, string> args, string data)
        {
            JsonNode Load(string file) => JsonNode.Parse(File.ReadAllText(Path.Combine(data, file)));
            int Arg(string name) => args.TryGetValue(name, out var v) && int.TryParse(v, out var i) ? i : 0;
            JsonNode Latest() => Load("versions.json").AsArray().OrderBy(v => (int)v["VersionID"]).Last();
            JsonNode Version(int id) => Load("versions.json").AsArray().FirstOrDefault(v => (int)v["VersionID"] == id);

            switch (host + path)
            {
                case "api-server.example/api/KeyBinding/GetKeyModelList": return Json(Load("keybinding.json")["Keys"]);
                case "api-server.example/api/KeyBinding/GetFunctionModelList": return Json(Load("keybinding.json")["Functions"]);
                case "api-server.example/api/Download/GetResourceServerList": return Json(Load("resources.json")["Servers"]);
                case "api-server.example/api/Download/GetResourceFileType": return Json(Load("resources.json")["FileTypes"]);
                case "api-server.example/api/Download/GetResourceList":
                    {
                        // 0 (or a missing parameter) matches every server / file type.
                        int server = Arg("ServerID"), type = Arg("FileTypeID");
                        return Json(new JsonArray(Load("resources.json")["Resources"].AsArray()
                            .Where(r => (server == 0 || (int)r["ServerID"] == server) && (type == 0 || (int)r["FileTypeID"] == type))
                            .Select(r => (JsonNode)new JsonObject { ["FileName"] = ((string)r["FilePath"]).Split('/').Last(), ["FilePath"] = (string)r["FilePath"] })
                            .ToArray()));
                    }
                case "maps.example/map_dl.php":
                    {
                        var root = new XElement("maps");
                        args.TryGetValue("map", out var map);
                        foreach (var m in Load("maps.json").AsArray().Where(m => string.Equals((string)m["mapname"], map, StringComparison.OrdinalIgnoreCase)))
                            root.Add(new XElement((string)m["game"], new[] { "mapname", "mapchiname", "filename", "url", "size" }.Select(k => new XElement(k, (string)m[k]))));
                        return new Reply { Type = "text/xml; charset=utf-8", Body = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" + root) };
                    }
                case "launcher.example/api/version/GetClientVersion":
                case "updates.example/api/version/GetClientVersion":
                    {
                        var v = Latest();
                        return Json(new JsonObject { ["Version"] = (string)v["Version"], ["VersionID"] = (int)v["VersionID"], ["UpdateType"] = (int)v["UpdateType"] });
                    }
                case "launcher.example/api/Download/GetUpldateLogs":
                    return Json(Version(Arg("VersionID"))?["Logs"] ?? new JsonArray());
                case "launcher.example/api/version/GetServerListVersion": return Json(Load("serverlist.json")["Version"]);
                case "launcher.example/api/ServerList/GetServerList": return Json(Load("serverlist.json")["Servers"]);
                case "updates.example/api/Download/GetUpdateFiles":
                    {
                        // Files of a version are those under data/updates/<Version>/.
                        var v = Version(Arg("VersionID"));
                        var dir = v == null ? null : Path.Combine(data, "updates", (string)v["Version"]);
                        if (dir == null || !Directory.Exists(dir)) return Json(new JsonArray());
                        return Json(new JsonArray(Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal).Select(f =>
                        {
                            var bytes = File.ReadAllBytes(f);
                            return (JsonNode)new JsonObject
                            {
                                ["FileName"] = Path.GetFileName(f),
                                ["FileSize"] = bytes.Length.ToString(),
                                ["FilePath"] = Path.GetRelativePath(dir, f).Replace('\\', '/'),
                                ["MD5"] = Convert.ToHexStringLower(MD5.HashData(bytes)),
                                ["FileExtension"] = Path.GetExtension(f),
                            };
                        }).ToArray()));
                    }
            }
            if (host == "fastdl.example" && path.StartsWith("/csgo/") && path.EndsWith(".bz2"))
            {
                var root = Path.Combine(data, "fastdl") + Path.DirectorySeparatorChar;
                var file = Path.GetFullPath(Path.Combine(root, path.Substring(6, path.Length - 10)));
                if (!file.StartsWith(root, StringComparison.Ordinal)) return Text(403, "forbidden");
                if (!File.Exists(file)) return Text(404, "not found");
                using var input = File.OpenRead(file);
                using var output = new MemoryStream();
                BZip2.Compress(input, output, false, 9);
                return new Reply { Type = "application/octet-stream", Body = output.ToArray() };
            }
            return Text(404, "not found");
        }

        static Reply Json(JsonNode node) => new Reply { Body = Encoding.UTF8.GetBytes(node == null ? "null" : node.ToJsonString(JsonOut)) };

        static Reply Text(int status, string text) => new Reply { Status = status, Type = "text/plain; charset=utf-8", Body = Encoding.UTF8.GetBytes(text) };
    }
}
