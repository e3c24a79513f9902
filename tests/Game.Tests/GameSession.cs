using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Text.Json.Nodes;
using System.Threading;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The game started as the Player starts it (its scene table and typed commands), in a fresh
    /// load of the engine, plug-ins, scripts and Player (so no static state leaks between tests),
    /// against the stand-in server in-process. Frames run without waiting in real time.
    /// </summary>
    sealed class GameSession : IDisposable
    {
        sealed class Context : AssemblyLoadContext
        {
            static readonly string[] Fresh = { "UnityEngine", "Plugins", "Game", "Player" };
            public Context() : base(true) { }
            protected override Assembly Load(AssemblyName name)
            {
                if (!Fresh.Contains(name.Name)) return null;
                return LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"));
            }
        }

        public GameServer.Server Server { get; private set; }
        public readonly string DataFolder;
        public readonly StringWriter Log = new StringWriter();
        readonly Context m_context = new Context();
        readonly object m_host;
        readonly MethodInfo m_execute, m_frame;

        /// <param name="world">changes to the seed world before the server starts</param>
        /// <param name="dataFolder">the device's storage (a new empty folder when null)</param>
        /// <param name="updateFolder">the server's update folder (its own when null)</param>
        public GameSession(Action<JsonObject> world = null, string dataFolder = null, string updateFolder = null)
        {
            GameServer.Server.LogOutput = null;
            Server = new GameServer.Server(FreePort(), null, updateFolder);
            if (world != null) world(Server.World);
            Server.Start();
            DataFolder = dataFolder ?? Directory.CreateTempSubdirectory("game-").FullName;
            Assembly engine = m_context.LoadFromAssemblyName(new AssemblyName("UnityEngine"));
            engine.GetType("UnityEngine.Debug").GetField("Output").SetValue(null, TextWriter.Synchronized(Log));
            engine.GetType("UnityEngine.Resources").GetProperty("Root").SetValue(null, ResourcesFor(Server.Port));
            Type host = m_context.LoadFromAssemblyName(new AssemblyName("Player")).GetType("PlayerHost");
            m_host = Activator.CreateInstance(host, DataFolder, false);
            m_execute = host.GetMethod("Execute");
            m_frame = host.GetMethod("Frame");
            // the place-name lookup's and the loading background's hosts, answered by this test's server
            Device("host maps.google.com", "127.0.0.1:" + (Server.Port + 1));
            Device("host 203.0.113.22", "127.0.0.1:" + (Server.Port + 1));
        }

        /// <summary>Stops the server: connections drop and new ones are refused until RestartServer.</summary>
        public void StopServer() { Server.Dispose(); }

        /// <summary>A new server on the same port, with the world as the stopped one left it.</summary>
        public void RestartServer()
        {
            string world = Path.Combine(Directory.CreateTempSubdirectory("world-").FullName, "world.json");
            File.WriteAllText(world, Server.World.ToJsonString());
            Server = new GameServer.Server(Server.Port, world);
            Server.Start();
        }

        /// <summary>Loads the first scene (after any device setting).</summary>
        public GameSession Start()
        {
            m_host.GetType().GetMethod("Start").Invoke(m_host, null);
            return this;
        }

        /// <summary>The UC account signed in on the device (1 is a returning player in the seed world).</summary>
        public GameSession Account(int account)
        {
            Type sdk = m_context.Assemblies.First(a => a.GetName().Name == "Plugins").GetType("UCAndroidGameSdk");
            sdk.GetField("Account").SetValue(null, account);
            return this;
        }

        /// <summary>A device setting, as a line of the Player's device.txt gives it.</summary>
        public GameSession Device(string key, string value)
        {
            m_host.GetType().GetMethod("Device").Invoke(null, new object[] { key, value });
            return this;
        }

        /// <summary>A type of the session's own load of an assembly (Game, Plugins, UnityEngine, Player).</summary>
        public Type SessionType(string assembly, string name)
        {
            return m_context.Assemblies.First(a => a.GetName().Name == assembly).GetType(name, true);
        }

        /// <summary>Starts, signs in with the UC account and waits for the main city.</summary>
        public string LoginToCity()
        {
            Start();
            WaitFor("StartView/PlayBtn");
            Do("click StartView/PlayBtn");
            return WaitFor("MainMenuButtons/Build");
        }

        /// <summary>Closes the news window that opens after log-in (it keeps taps off the city).</summary>
        public void CloseNews()
        {
            Do("click ActivityView(Clone)/go_CloseBtn");
            Wait(0.5);
        }

        /// <summary>A TCP port with the next one free too (the server's HTTP).</summary>
        static int FreePort()
        {
            while (true)
            {
                System.Net.Sockets.TcpListener a = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
                a.Start();
                int port = ((System.Net.IPEndPoint)a.LocalEndpoint).Port;
                a.Stop();
                if (port >= 65535) continue;
                try
                {
                    System.Net.Sockets.TcpListener b = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, port + 1);
                    b.Start();
                    b.Stop();
                    return port;
                }
                catch (System.Net.Sockets.SocketException) { }
            }
        }

        /// <summary>A copy of the game's Resources whose settings point at this test's server.</summary>
        static string ResourcesFor(int port)
        {
            string from = Path.Combine(RepoRoot, "Resources");
            string to = Path.Combine(Directory.CreateTempSubdirectory("res-").FullName, "Resources");
            foreach (string f in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                string dest = Path.Combine(to, Path.GetRelativePath(from, f));
                Directory.CreateDirectory(Path.GetDirectoryName(dest));
                File.Copy(f, dest);
            }
            foreach (string name in new[] { "LGLoginConfig.txt", "servers.txt" })
            {
                string f = Path.Combine(to, "TxtFiles", name);
                File.WriteAllText(f, File.ReadAllText(f).Replace("127.0.0.1:8701", "127.0.0.1:" + (port + 1)).Replace("\"port\":8700", "\"port\":" + port));
            }
            return to;
        }

        public static string RepoRoot
        {
            get
            {
                DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory);
                while (!File.Exists(Path.Combine(d.FullName, "Game.slnx"))) d = d.Parent;
                return d.FullName;
            }
        }

        /// <summary>A typed command, as in the Player; returns what it prints.</summary>
        public string Do(string command) { return (string)m_execute.Invoke(m_host, new object[] { command }); }

        public string Show() { return Do("show"); }

        /// <summary>Runs frames (a little real time each, for the network) until the screen shows what is asked.</summary>
        public string WaitFor(string text, double seconds = 20) { return WaitUntil(s => s.Contains(text), seconds, text); }

        /// <summary>Runs frames for this much game time (a little real time each, for the network).</summary>
        public void Wait(double gameSeconds)
        {
            for (int i = 0; i < gameSeconds * 30; i++)
            {
                m_frame.Invoke(m_host, null);
                if (i % 5 == 0) Thread.Sleep(1);
            }
        }

        /// <summary>Runs frames until every request sent has had its reply handled.</summary>
        public void Settle(double seconds = 20)
        {
            Type sm = m_context.Assemblies.First(a => a.GetName().Name == "Game").GetType("SocketManager");
            object events = sm.GetProperty("EventManager").GetValue(sm.GetMethod("GetInstance").Invoke(null, null));
            BindingFlags f = BindingFlags.Instance | BindingFlags.NonPublic;
            System.Collections.IDictionary requests = (System.Collections.IDictionary)events.GetType().GetField("m_requests", f).GetValue(events);
            System.Collections.ICollection received = (System.Collections.ICollection)events.GetType().GetField("m_received", f).GetValue(events);
            WaitUntil(_ =>
            {
                lock (events.GetType().GetField("m_lock", f).GetValue(events))
                    return received.Count == 0 && requests.Values.Cast<System.Collections.ICollection>().All(q => q.Count == 0);
            }, seconds, "the replies");
        }

        public string WaitUntil(Func<string, bool> done, double seconds = 20, string what = "condition")
        {
            Stopwatch watch = Stopwatch.StartNew();
            string screen = Show();
            while (!done(screen))
            {
                if (watch.Elapsed.TotalSeconds > seconds)
                    Assert.Fail("timed out waiting for " + what + "\n--- screen ---\n" + screen + "\n--- log (end) ---\n" + Tail(Log.ToString()));
                for (int i = 0; i < 5; i++) m_frame.Invoke(m_host, null);
                Thread.Sleep(2);
                screen = Show();
            }
            return screen;
        }

        /// <summary>Runs frames until the server has received a request with this op.</summary>
        public JsonObject WaitForRequest(int op, double seconds = 20, int skip = 0)
        {
            JsonObject found = null;
            WaitUntil(_ => (found = Server.Received.Where(r => (int)r["op"] == op).Skip(skip).FirstOrDefault()) != null, seconds, "op " + op);
            return found;
        }

        static string Tail(string s) { return s.Length > 4000 ? s.Substring(s.Length - 4000) : s; }

        public void Dispose()
        {
            try
            {
                Type sm = m_context.Assemblies.First(a => a.GetName().Name == "Game").GetType("SocketManager");
                object socket = sm.GetMethod("GetInstance").Invoke(null, null);
                sm.GetMethod("DisConnect").Invoke(socket, null);
                m_context.Assemblies.First(a => a.GetName().Name == "UnityEngine").GetType("UnityEngine.EngineHost").GetMethod("Reset").Invoke(null, null);
            }
            finally
            {
                Server.Dispose();
                m_context.Unload();
            }
        }
    }
}
