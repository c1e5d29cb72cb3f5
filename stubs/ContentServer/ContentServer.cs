// Stand-in for the game's content and activation server, on 127.0.0.1 only. At start it builds
// the packs it serves from the UnderseaWorld table: each fish gets Pic/<ModelName>.png and
// fish/<ModelName>.assetbundle (a zip of the model prefab that pack 1 uses, a blank picture and
// five seconds of silent narration). getSources lists the packs and flags an update where the
// device installed an older version than the server's own (versions.txt); downloadSource refuses
// every activation code and hands out the pack's zip, which is served with Range support;
// installOK records the version that the device installed (installed.txt).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;

namespace ContentServer
{
    public class Server
    {
        private static readonly string[] Packs = { "AB_fish02_zmy", "AB_fish03_zmy" };
        private readonly string m_resources;
        private readonly string m_data;
        private readonly Dictionary<string, byte[]> m_zips = new Dictionary<string, byte[]>();
        private HttpListener m_listener;

        public string Url { get; private set; }

        public Server(string resources, string dataDir)
        {
            m_resources = resources;
            m_data = dataDir;
        }

        public string Start()
        {
            Directory.CreateDirectory(m_data);
            foreach (string pack in Packs)
            {
                m_zips[pack] = BuildPack(pack[8] - '0');
            }
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/";
            m_listener = new HttpListener();
            m_listener.Prefixes.Add(Url);
            m_listener.Start();
            m_listener.BeginGetContext(OnRequest, null);
            return Url;
        }

        public void Stop() { m_listener.Close(); }

        private byte[] BuildPack(int pack)
        {
            byte[] picture = File.ReadAllBytes(Path.Combine(m_resources, "5.png"));
            byte[] silence = new byte[441000];
            MemoryStream zip = new MemoryStream();
            using (ZipArchive archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
            {
                JsonElement[] rows = JsonSerializer.Deserialize<JsonElement[]>(File.ReadAllText(Path.Combine(m_resources, "UnderseaWorld.json")));
                string model = rows.Select(r => r.GetProperty("ModelName").GetString()).First(n => File.Exists(FishPrefab(n)));
                foreach (string name in rows.Where(r => r.GetProperty("Subcontract").GetString() == pack.ToString()).Select(r => r.GetProperty("ModelName").GetString()).Distinct())
                {
                    MemoryStream bundle = new MemoryStream();
                    using (ZipArchive assets = new ZipArchive(bundle, ZipArchiveMode.Create, true))
                    {
                        Add(assets, name + ".prefab", File.ReadAllBytes(FishPrefab(model)));
                        Add(assets, name + ".png", picture);
                        Add(assets, name + ".mp3", silence);
                    }
                    Add(archive, "Pic/" + name + ".png", picture);
                    Add(archive, "fish/" + name + ".assetbundle", bundle.ToArray());
                }
            }
            return zip.ToArray();
        }

        private string FishPrefab(string model) { return Path.Combine(m_resources, "AB_fish01_zmy", "fish", model + ".prefab"); }

        private static void Add(ZipArchive archive, string name, byte[] data)
        {
            ZipArchiveEntry entry = archive.CreateEntry(name, CompressionLevel.NoCompression);
            entry.LastWriteTime = new DateTimeOffset(2017, 1, 1, 0, 0, 0, TimeSpan.Zero);
            using (Stream s = entry.Open())
            {
                s.Write(data, 0, data.Length);
            }
        }

        /// <summary>A table of name (or device and name) to version, one per line.</summary>
        private Dictionary<string, int> Versions(string file)
        {
            string path = Path.Combine(m_data, file);
            Dictionary<string, int> versions = new Dictionary<string, int>();
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path).Where(l => l.Trim().Length > 0))
                {
                    int space = line.LastIndexOf(' ');
                    versions[line.Substring(0, space)] = int.Parse(line.Substring(space + 1));
                }
            }
            else if (file == "versions.txt")
            {
                Packs.ToList().ForEach(p => versions[p] = 1);
                Save(file, versions);
            }
            return versions;
        }

        private void Save(string file, Dictionary<string, int> versions)
        {
            File.WriteAllLines(Path.Combine(m_data, file), versions.Select(v => v.Key + " " + v.Value));
        }

        private void OnRequest(IAsyncResult result)
        {
            HttpListenerContext context;
            try
            {
                context = m_listener.EndGetContext(result);
                m_listener.BeginGetContext(OnRequest, null);
            }
            catch (Exception)
            {
                return;
            }
            lock (this)
            {
                try
                {
                    Handle(context);
                }
                catch (Exception e)
                {
                    Reply(context, 500, Encoding.UTF8.GetBytes(e.Message));
                }
            }
        }

        private void Handle(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            Dictionary<string, string> form = new Dictionary<string, string>();
            string body = new StreamReader(context.Request.InputStream).ReadToEnd();
            foreach (string pair in body.Split('&').Where(p => p.Contains("=")))
            {
                form[WebUtility.UrlDecode(pair.Split('=')[0])] = WebUtility.UrlDecode(pair.Substring(pair.IndexOf('=') + 1));
            }
            string device = form.GetValueOrDefault("device", string.Empty);
            string name = form.GetValueOrDefault("name", string.Empty);
            if (path == "/Api/Source/getSources")
            {
                Dictionary<string, int> server = Versions("versions.txt");
                Dictionary<string, int> installed = Versions("installed.txt");
                var data = Packs.Select(p => new { name = p, isupdate = installed.ContainsKey(device + " " + p) && installed[device + " " + p] < server[p] ? 1 : 0 });
                Json(context, new { code = 0, data, active_code = (string)null });
            }
            else if (path == "/Api/Source/downloadSource" && !form.ContainsKey("new"))
            {
                Json(context, new { code = 1, msg = "激活码不存在" });
            }
            else if (path == "/Api/Source/downloadSource" && m_zips.ContainsKey(name))
            {
                Json(context, new { url = Url + "packs/" + name + ".zip" });
            }
            else if (path == "/Api/Source/installOK" && m_zips.ContainsKey(name))
            {
                Dictionary<string, int> installed = Versions("installed.txt");
                installed[device + " " + name] = Versions("versions.txt")[name];
                Save("installed.txt", installed);
                Json(context, new { code = 0 });
            }
            else if (path.StartsWith("/packs/") && m_zips.ContainsKey(Path.GetFileNameWithoutExtension(path)))
            {
                SendZip(context, m_zips[Path.GetFileNameWithoutExtension(path)]);
            }
            else
            {
                Reply(context, 404, Encoding.UTF8.GetBytes("not found"));
            }
        }

        /// <summary>Serves the zip, or its tail from a "bytes=N-" range.</summary>
        private static void SendZip(HttpListenerContext context, byte[] zip)
        {
            string range = context.Request.Headers["Range"];
            int from = range != null && range.StartsWith("bytes=") ? int.Parse(range.Substring(6).TrimEnd('-').Split('-')[0]) : 0;
            if (from > 0)
            {
                context.Response.AddHeader("Content-Range", "bytes " + from + "-" + (zip.Length - 1) + "/" + zip.Length);
            }
            Reply(context, from > 0 ? 206 : 200, zip.Skip(from).ToArray());
        }

        private static void Json(HttpListenerContext context, object value)
        {
            JsonSerializerOptions options = new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            Reply(context, 200, Encoding.UTF8.GetBytes(JsonSerializer.Serialize(value, options)));
        }

        private static void Reply(HttpListenerContext context, int status, byte[] body)
        {
            context.Response.StatusCode = status;
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }
}
