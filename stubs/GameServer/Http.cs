// Part of the plain stand-in game server: a tiny HTTP/1.0 server for GET. On the game port + 1 it
// gives the server list (/servers.txt, pointing at this TCP port) and stands in for the place-name
// lookup that HelperLocation.cs asks (/maps/api/geocode/json?latlng=..: the nearest place of a
// small table) and the loading background's bundle (a blank placeholder); on port 80, when it can
// bind it, the update folder at the path WWWPathManager names (/SanGuo/WindowsEditor/...).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
    sealed class Http
    {
        readonly Server m_server;
        TcpListener m_list, m_update;

        public Http(Server server) { m_server = server; }

        public void Start(int port)
        {
            m_list = Listen(port);
            try { m_update = Listen(80); }
            catch (SocketException) { Console.Error.WriteLine("[server] port 80 is taken or not allowed: no update folder"); }
        }

        TcpListener Listen(int port)
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, port);
            l.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            l.Start();
            new Thread(() => Accept(l)) { IsBackground = true, Name = "http" }.Start();
            return l;
        }

        public void Stop()
        {
            if (m_list != null) m_list.Stop();
            if (m_update != null) m_update.Stop();
        }

        void Accept(TcpListener l)
        {
            while (true)
            {
                TcpClient c;
                try { c = l.AcceptTcpClient(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Serve(c));
            }
        }

        void Serve(TcpClient c)
        {
            using (c)
            {
                try
                {
                    NetworkStream s = c.GetStream();
                    StreamReader r = new StreamReader(s, Encoding.ASCII);
                    string first = r.ReadLine() ?? "";
                    while (!string.IsNullOrEmpty(r.ReadLine())) { }
                    string[] parts = first.Split(' ');
                    string path = parts.Length > 1 ? Uri.UnescapeDataString(parts[1].Split('?')[0]) : "/";
                    string query = parts.Length > 1 && parts[1].Contains('?') ? Uri.UnescapeDataString(parts[1].Substring(parts[1].IndexOf('?') + 1)) : "";
                    byte[] body = Answer(path, query);
                    string head = body == null
                        ? "HTTP/1.0 404 Not Found\r\nContent-Length: 0\r\n\r\n"
                        : "HTTP/1.0 200 OK\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: " + body.Length + "\r\n\r\n";
                    byte[] h = Encoding.ASCII.GetBytes(head);
                    s.Write(h, 0, h.Length);
                    if (body != null) s.Write(body, 0, body.Length);
                }
                catch (IOException) { }
            }
        }

        /// <summary>The place-name lookup's small table: name, latitude, longitude.</summary>
        static readonly (string, double, double)[] Places =
        {
            ("Chengdu, Sichuan, China", 30.66, 104.07), ("Beijing, China", 39.90, 116.41), ("Xi'an, Shaanxi, China", 34.34, 108.94),
            ("Wuhan, Hubei, China", 30.59, 114.31), ("Nanjing, Jiangsu, China", 32.06, 118.80), ("Guangzhou, Guangdong, China", 23.13, 113.26),
        };

        byte[] Answer(string path, string query)
        {
            if (path == "/maps/api/geocode/json")
            {
                // latlng=LAT,LON: the place nearest to it
                string[] at = query.Split('&').First(p => p.StartsWith("latlng=")).Substring(7).Split(',');
                double lat = double.Parse(at[0], CultureInfo.InvariantCulture), lon = double.Parse(at[1], CultureInfo.InvariantCulture);
                string place = Places.OrderBy(p => (p.Item2 - lat) * (p.Item2 - lat) + (p.Item3 - lon) * (p.Item3 - lon)).First().Item1;
                JsonObject answer = new JsonObject { ["results"] = new JsonArray(new JsonObject { ["formatted_address"] = place }), ["status"] = "OK" };
                return Encoding.UTF8.GetBytes(answer.ToJsonString());
            }
            if (path == "/servers.txt")
            {
                // the world's list when it has one (an entry without a port is this server), else this server alone
                JsonArray servers = m_server.World["servers"] as JsonArray;
                if (servers == null)
                    servers = new JsonArray(new JsonObject { ["serverid"] = 1, ["servername"] = "Local", ["status"] = 0, ["reason"] = "",
                        ["qq"] = "", ["minclintversion"] = 1, ["minclintversionstring"] = "1.0" });
                JsonArray list = new JsonArray();
                foreach (JsonNode n in servers)
                {
                    JsonObject e = (JsonObject)n.DeepClone();
                    if (!e.ContainsKey("serverip")) e["serverip"] = "127.0.0.1";
                    if (!e.ContainsKey("port")) e["port"] = m_server.Port;
                    list.Add(e);
                }
                JsonObject answer = new JsonObject { ["servers"] = list, ["currentversioncode"] = 1, ["url"] = "", ["bgVersion"] = m_server.World["bgVersion"].DeepClone() };
                return Encoding.UTF8.GetBytes(answer.ToJsonString());
            }
            // the loading background's bundle (the path Resources/TxtFiles/BackgroundResource.txt names): its art is not written, so it is blank
            if (path == "/Background/LoadingBG.unity3d") return new byte[0];
            const string prefix = "/SanGuo/WindowsEditor/";
            if (!path.StartsWith(prefix)) return null;
            string root = Path.GetFullPath(m_server.UpdateFolder) + Path.DirectorySeparatorChar;
            string file = Path.GetFullPath(Path.Combine(root, path.Substring(prefix.Length).TrimStart('/')));
            return file.StartsWith(root) && File.Exists(file) ? File.ReadAllBytes(file) : null;
        }
    }
}
