// Plain stand-in for the game's server (a game's server is not rebuilt): it keeps no game rules.
// It answers each op the client sends with a reply of the shape the client's handler reads (ret 0,
// the fields the handler reads, the request's ids echoed), from a small seed world (world.json)
// that it updates as requests change it; pushes go out with the reply to the request that causes
// them. TCP on 127.0.0.1: a 4-byte little-endian length that counts itself, a zlib body, inside it
// a 4-byte length plus the JSON. HTTP (Http.cs): the server list and the update folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
    /// <summary>
    /// Methods marked with OpAttribute are found by reflection in the constructor and mapped by op
    /// number, with a later method overwriting an earlier one for the same op. Start opens the
    /// listener and reads back the bound port, so a port of 0 becomes a real one. The HTTP side
    /// then listens on the next port. Each accepted socket gets its own reading thread. Every
    /// decoded request is recorded, then run under one world lock. An unmapped op gets an empty
    /// reply. A thrown handler error becomes a ret 1 reply. A null reply sends nothing. The reply's
    /// fields are moved under op and ret, and queued pushes are appended to the same frame.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    sealed class OpAttribute : Attribute
    {
        public readonly int[] Ops;
        public OpAttribute(params int[] ops) { Ops = ops; }
    }

    /// <summary>One client connection and the player it logged in as.</summary>
    public sealed class Session
    {
        internal Socket Socket;
        internal readonly List<JsonObject> Pending = new List<JsonObject>();
        public JsonObject Player;
        internal int LoginTime;
        internal readonly object SendLock = new object();
    }

    public sealed partial class Server : IDisposable
    {
        readonly TcpListener m_listener;
        readonly Dictionary<int, MethodInfo> m_handlers = new Dictionary<int, MethodInfo>();
        readonly List<Session> m_sessions = new List<Session>();
        readonly List<JsonObject> m_received = new List<JsonObject>();
        readonly object m_world = new object();
        Http m_http;
        volatile bool m_stopped;

        public int Port { get; private set; }
        public JsonObject World { get; private set; }
        public string UpdateFolder { get; private set; }

        /// <summary>Every request received, in order (a copy).</summary>
        public List<JsonObject> Received { get { lock (m_received) return m_received.ToList(); } }

        public Server(int port, string worldFile = null, string updateFolder = null)
        {
            string here = AppContext.BaseDirectory;
            World = JsonNode.Parse(File.ReadAllText(worldFile ?? Path.Combine(here, "world.json")), null,
                new System.Text.Json.JsonDocumentOptions { CommentHandling = System.Text.Json.JsonCommentHandling.Skip, AllowTrailingCommas = true }).AsObject();
            UpdateFolder = updateFolder ?? Path.Combine(here, "update");
            m_listener = new TcpListener(IPAddress.Loopback, port);
            Port = port;
            foreach (MethodInfo m in typeof(Server).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
            {
                OpAttribute a = m.GetCustomAttribute<OpAttribute>();
                if (a != null) foreach (int op in a.Ops) m_handlers[op] = m;
            }
        }

        public void Start()
        {
            m_listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            m_listener.Start();
            Port = ((IPEndPoint)m_listener.LocalEndpoint).Port;
            m_http = new Http(this);
            m_http.Start(Port + 1);
            new Thread(AcceptLoop) { IsBackground = true, Name = "accept" }.Start();
            Log("game server on 127.0.0.1:" + Port + ", server list on http://127.0.0.1:" + (Port + 1) + "/servers.txt");
        }

        public void Dispose()
        {
            m_stopped = true;
            m_listener.Stop();
            if (m_http != null) m_http.Stop();
            lock (m_sessions) foreach (Session s in m_sessions) s.Socket.Close();
        }

        /// <summary>Closes every client connection (the server goes away under them).</summary>
        public void DropConnections()
        {
            lock (m_sessions) { foreach (Session s in m_sessions) s.Socket.Close(); m_sessions.Clear(); }
        }

        public static TextWriter LogOutput = Console.Out;
        static void Log(string s) { TextWriter w = LogOutput; if (w != null) lock (w) w.WriteLine("[server] " + s); }

        void AcceptLoop()
        {
            while (!m_stopped)
            {
                Socket client;
                try { client = m_listener.AcceptSocket(); }
                catch (Exception) { return; }
                Session s = new Session { Socket = client };
                lock (m_sessions) m_sessions.Add(s);
                new Thread(() => ReadLoop(s)) { IsBackground = true, Name = "session" }.Start();
            }
        }

        static byte[] ReadExactly(Socket s, int n)
        {
            byte[] b = new byte[n];
            for (int got = 0; got < n;)
            {
                int r = s.Receive(b, got, n - got, SocketFlags.None);
                if (r <= 0) return null;
                got += r;
            }
            return b;
        }

        void ReadLoop(Session s)
        {
            try
            {
                while (true)
                {
                    byte[] head = ReadExactly(s.Socket, 4);
                    if (head == null) break;
                    int len = (int)BitConverter.ToUInt32(head, 0);
                    byte[] body = ReadExactly(s.Socket, len - 4);
                    if (body == null) break;
                    MemoryStream inner = new MemoryStream();
                    using (ZLibStream z = new ZLibStream(new MemoryStream(body), CompressionMode.Decompress)) z.CopyTo(inner);
                    byte[] b = inner.ToArray();
                    for (int i = 0; i + 4 <= b.Length;)
                    {
                        int n = (int)BitConverter.ToUInt32(b, i);
                        if (n < 4 || i + n > b.Length) break;
                        Handle(s, JsonNode.Parse(Encoding.UTF8.GetString(b, i + 4, n - 4)).AsObject());
                        i += n;
                    }
                }
            }
            catch (Exception ex) when (ex is SocketException || ex is ObjectDisposedException || ex is IOException) { }
            lock (m_sessions) m_sessions.Remove(s);
            s.Socket.Close();
        }

        void Handle(Session s, JsonObject req)
        {
            int op = (int)req["op"];
            lock (m_received) m_received.Add((JsonObject)req.DeepClone());
            JsonObject reply;
            lock (m_world)
            {
                MethodInfo m;
                if (m_handlers.TryGetValue(op, out m))
                {
                    try { reply = (JsonObject)m.Invoke(this, new object[] { s, req }); }
                    catch (TargetInvocationException ex) { Log("op " + op + ": " + ex.InnerException); reply = Error("server error"); }
                }
                else reply = new JsonObject();
            }
            if (reply == null) return;
            JsonObject out1 = new JsonObject { ["op"] = op };
            if (!reply.ContainsKey("ret")) out1["ret"] = 0;
            foreach (KeyValuePair<string, JsonNode> kv in reply.ToList())
            {
                reply.Remove(kv.Key);
                out1[kv.Key] = kv.Value;
            }
            if (req.ContainsKey("_oporder")) out1["_oporder"] = req["_oporder"].DeepClone();
            List<JsonObject> batch = new List<JsonObject> { out1 };
            lock (s.Pending) { batch.AddRange(s.Pending); s.Pending.Clear(); }
            Send(s, batch);
        }

        static void Send(Session s, List<JsonObject> messages)
        {
            MemoryStream inner = new MemoryStream();
            foreach (JsonObject m in messages)
            {
                byte[] j = Encoding.UTF8.GetBytes(m.ToJsonString());
                inner.Write(BitConverter.GetBytes((uint)(j.Length + 4)), 0, 4);
                inner.Write(j, 0, j.Length);
            }
            MemoryStream z = new MemoryStream();
            using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true)) inner.WriteTo(zs);
            byte[] frame = new byte[z.Length + 4];
            BitConverter.GetBytes((uint)frame.Length).CopyTo(frame, 0);
            z.ToArray().CopyTo(frame, 4);
            try { lock (s.SendLock) s.Socket.Send(frame); }
            catch (Exception ex) when (ex is SocketException || ex is ObjectDisposedException) { }
        }

        /// <summary>A push to this session, sent with the reply to the request being handled.</summary>
        void Push(Session s, int op, JsonObject msg)
        {
            msg["op"] = op;
            if (!msg.ContainsKey("ret")) msg["ret"] = 0;
            lock (s.Pending) s.Pending.Add(msg);
        }

        /// <summary>A push sent at once to the sessions of a player (or every session when playerId is 0).</summary>
        public void PushNow(int playerId, int op, JsonObject msg)
        {
            msg["op"] = op;
            if (!msg.ContainsKey("ret")) msg["ret"] = 0;
            Session[] targets;
            lock (m_sessions) targets = m_sessions.Where(x => playerId == 0 || (x.Player != null && (int)x.Player["id"] == playerId)).ToArray();
            foreach (Session t in targets) Send(t, new List<JsonObject> { (JsonObject)msg.DeepClone() });
        }

        // ---------- helpers for the handlers ----------

        static JsonObject Error(string message) { return new JsonObject { ["ret"] = 1, ["errmsg"] = message }; }

        static int Now { get { return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); } }

        static int Int(JsonObject o, string key, int def = 0)
        {
            JsonNode n;
            if (o == null || !o.TryGetPropertyValue(key, out n) || n == null) return def;
            JsonValue v = n as JsonValue;
            int i;
            if (v != null && v.TryGetValue(out i)) return i;
            double d;
            if (v != null && v.TryGetValue(out d)) return (int)d;
            string str;
            if (v != null && v.TryGetValue(out str) && int.TryParse(str, out i)) return i;
            return def;
        }

        static string Str(JsonObject o, string key)
        {
            JsonNode n;
            return o != null && o.TryGetPropertyValue(key, out n) && n != null ? (n is JsonValue ? n.ToString() : n.ToJsonString()) : "";
        }

        JsonArray Players { get { return World["players"].AsArray(); } }

        JsonObject PlayerById(int id) { return Players.OfType<JsonObject>().FirstOrDefault(p => Int(p, "id") == id); }

        IEnumerable<JsonObject> AllManors() { return Players.OfType<JsonObject>().SelectMany(p => p["manors"].AsArray().OfType<JsonObject>()); }

        JsonObject ManorById(int id) { return AllManors().FirstOrDefault(m => Int(m, "id") == id); }

        JsonObject OwnerOfManor(int manorId)
        {
            return Players.OfType<JsonObject>().FirstOrDefault(p => p["manors"].AsArray().OfType<JsonObject>().Any(m => Int(m, "id") == manorId));
        }

        /// <summary>The player's own manor that a request names (manorid/manor/farmid), or the first.</summary>
        JsonObject OwnManor(Session s, JsonObject req)
        {
            JsonArray manors = s.Player["manors"].AsArray();
            foreach (string key in new[] { "manorid", "manor", "farmid" })
            {
                int id = Int(req, key);
                JsonObject m = manors.OfType<JsonObject>().FirstOrDefault(x => Int(x, "id") == id);
                if (m != null) return m;
            }
            return (JsonObject)manors[0];
        }

        int NextId()
        {
            int id = Int(World, "nextid", 900000);
            World["nextid"] = id + 1;
            return id;
        }

        /// <summary>A copy of o without the given keys.</summary>
        static JsonObject Without(JsonObject o, params string[] keys)
        {
            JsonObject c = (JsonObject)o.DeepClone();
            foreach (string k in keys) c.Remove(k);
            return c;
        }

        static JsonArray Array(params JsonNode[] nodes) { return new JsonArray(nodes); }
    }
}
