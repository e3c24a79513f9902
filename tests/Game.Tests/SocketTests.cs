/*
 * Exercises the client's socket layer end to end against a loopback listener that acts as the
 * server. The constructor connects SocketManager to a fresh listener port and accepts the one
 * server-side socket, and Dispose tears both down. Messages travel both ways in the same frame:
 * JSON texts, each with a 4-byte length prefix, are concatenated, zlib-compressed and prefixed
 * again. Replies are dispatched only when Pump steps EngineHost, so the tests can check that
 * handlers run on the test's own thread. Test parallelization is off for the whole assembly, which
 * keeps tests from overlapping on the instances that GetInstance returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>The network layer as DNMonoBehaviour uses it, against a listener on 127.0.0.1.</summary>
    public class SocketTests : IDisposable
    {
        /// <summary>
        /// Port 0 lets the OS pick a free port, and the constructor reads the real one back from
        /// LocalEndpoint.
        /// </summary>
        readonly TcpListener m_listener = new TcpListener(IPAddress.Loopback, 0);
        Socket m_server;

        public SocketTests()
        {
            // The host is reset before connecting, so each test starts from a fresh host.
            EngineHost.Reset();
            m_listener.Start();
            int port = ((IPEndPoint)m_listener.LocalEndpoint).Port;
            Assert.True(SocketManager.GetInstance().InitConnect("127.0.0.1", port).BConnected);
            // The connection is already pending once InitConnect has connected, so AcceptSocket
            // returns it rather than waiting.
            m_server = m_listener.AcceptSocket();
        }

        public void Dispose()
        {
            // The client is reset before the server socket closes, so the client side is shut down
            // first.
            SocketManager.GetInstance().ResetAll();
            m_server.Close();
            m_listener.Stop();
        }

        static byte[] Prefixed(byte[] body)
        {
            // The prefix counts its own 4 bytes, so a 10-byte body gets the value 14; BitConverter
            // writes it in the machine's byte order.
            byte[] r = new byte[body.Length + 4];
            BitConverter.GetBytes((uint)r.Length).CopyTo(r, 0);
            body.CopyTo(r, 4);
            return r;
        }

        static byte[] Frame(params string[] jsons)
        {
            MemoryStream inner = new MemoryStream();
            foreach (string j in jsons)
            {
                byte[] p = Prefixed(Encoding.UTF8.GetBytes(j));
                inner.Write(p, 0, p.Length);
            }
            MemoryStream z = new MemoryStream();
            // leaveOpen keeps z readable after zs is disposed. Disposing zs is what flushes the
            // last compressed bytes, so ToArray has to come after the using block.
            using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true)) inner.WriteTo(zs);
            return Prefixed(z.ToArray());
        }

        void Reply(params string[] jsons) { m_server.Send(Frame(jsons)); }

        byte[] ReadExactly(int n)
        {
            byte[] b = new byte[n];
            // Receive may return fewer bytes than asked, so it loops, each time offsetting by what
            // has arrived so far.
            for (int got = 0; got < n;) got += m_server.Receive(b, got, n - got, SocketFlags.None);
            return b;
        }

        string ReadRequest()
        {
            // The outer length includes its own 4 bytes, which have already been read, hence outer
            // - 4.
            int outer = (int)BitConverter.ToUInt32(ReadExactly(4), 0);
            byte[] body = ReadExactly(outer - 4);
            MemoryStream inner = new MemoryStream();
            using (ZLibStream zs = new ZLibStream(new MemoryStream(body), CompressionMode.Decompress)) zs.CopyTo(inner);
            byte[] b = inner.ToArray();
            // The inner prefix must equal the whole decompressed length, which means the request
            // holds exactly one message.
            Assert.Equal(b.Length, (int)BitConverter.ToUInt32(b, 0));
            return Encoding.UTF8.GetString(b, 4, b.Length - 4);
        }

        /// <summary>
        /// Polls until the condition holds or 5 seconds pass, stepping the engine by 0.03 each
        /// round so queued replies get dispatched. It doesn't fail on timeout and leaves that to
        /// the assertions after it.
        /// </summary>
        static void Pump(Func<bool> until)
        {
            DateTime end = DateTime.Now.AddSeconds(5);
            while (!until() && DateTime.Now < end)
            {
                EngineHost.Step(0.03f);
                Thread.Sleep(5);
            }
        }

        [Fact]
        public void RequestIsFramedAndItsReplyReachesTheSenderOnTheMainThread()
        {
            object window = new object(), other = new object();
            SocketEventManager events = SocketManager.GetInstance().EventManager;
            List<Dictionary<string, object>> got = new List<Dictionary<string, object>>();
            int gotThread = 0, otherGot = 0;
            // Both handlers listen for 1001 but are bound to different owners. Only the one bound
            // to the object passed to SendOP should get the reply.
            events.AddMsgRecveiveRequest(1001, (op, msg) => { got.Add(msg); gotThread = Thread.CurrentThread.ManagedThreadId; }, window);
            events.AddMsgRecveiveRequest(1001, (op, msg) => otherGot++, other);

            SocketController.GetInstance().SendOP(1001, new Dictionary<string, object> { { "tab", 1 }, { "ids", new List<int> { 3, 4 } } }, window);
            // op is appended after the caller's own fields in the sent JSON.
            Assert.Equal("{\"tab\":1,\"ids\":[3,4],\"op\":1001}", ReadRequest());
            // 1001 reads as not received until its reply comes, while 1002, which was never sent,
            // already reads as received.
            Assert.False(SocketController.GetInstance().BReceivedOP(1001));
            Assert.True(SocketController.GetInstance().BReceivedOP(1002));

            Reply("{\"op\":1001,\"ret\":0,\"num\":5,\"rate\":1.5}");
            Pump(() => got.Count > 0);

            Assert.Single(got);
            // Whole numbers come back as int and fractional ones as double.
            Assert.IsType<int>(got[0]["num"]);
            Assert.Equal(5, (int)got[0]["num"]);
            Assert.Equal(1.5, (double)got[0]["rate"]);
            // The handler ran on the thread that called Pump, not on a socket thread.
            Assert.Equal(Thread.CurrentThread.ManagedThreadId, gotThread);
            Assert.Equal(0, otherGot);
            Assert.True(SocketController.GetInstance().BReceivedOP(1001));
        }

        [Fact]
        public void PushReachesEveryBoundHandlerAndAnUnaskedOpNone()
        {
            SocketEventManager events = SocketManager.GetInstance().EventManager;
            int pushes = 0, unasked = 0;
            // Marking 1404 lets it reach every handler bound to it without any request being sent
            // first.
            events.AddAllReceiveMsg(1404);
            events.AddMsgRecveiveRequest(1404, (op, msg) => pushes++, new object());
            events.AddMsgRecveiveRequest(1404, (op, msg) => pushes++, new object());
            events.AddMsgRecveiveRequest(1003, (op, msg) => unasked++, new object());

            // Both messages arrive in one frame. 1003 was never requested, so its handler must not
            // run.
            Reply("{\"op\":1003,\"ret\":0}", "{\"op\":1404,\"num\":2}");
            Pump(() => pushes > 0);

            // Pump stops at the first push, and both handlers are expected to have run by then.
            Assert.Equal(2, pushes);
            Assert.Equal(0, unasked);
        }

        [Fact]
        public void PacketsSplitAcrossReadsAreEachDealtWith()
        {
            SocketEventManager events = SocketManager.GetInstance().EventManager;
            List<int> got = new List<int>();
            events.AddAllReceiveMsg(1404);
            events.AddMsgRecveiveRequest(1404, (op, msg) => got.Add((int)msg["num"]), new object());
            byte[] one = Frame("{\"op\":1404,\"num\":1}"), two = Frame("{\"op\":1404,\"num\":2}"), three = Frame("{\"op\":1404,\"num\":3}");
            // its text ends inside an escape, so dealing with it throws
            byte[] cut = Frame("{\"op\":1404,\"s\":\"\\u00");
            MemoryStream stream = new MemoryStream();
            // cut appears twice, once before two and once before the last packet, so a packet that
            // throws must not stop the ones after it.
            foreach (byte[] f in new[] { one, cut, two, three, cut, Frame("{\"op\":1404,\"num\":4}") }) stream.Write(f, 0, f.Length);
            byte[] all = stream.ToArray();
            // each read: a packet, the cut one and the start of the next; the rest of it and two bytes of the next;
            // the rest and the start of the cut one; its rest; the last
            int a = one.Length + cut.Length, b = a + two.Length, c = b + three.Length;
            // For example, a + 5 ends the first read 5 bytes into two, b + 2 ends 2 bytes into
            // three, and c + 6 ends 6 bytes into the second cut.
            int[] ends = { a + 5, b + 2, c + 6, c + cut.Length, all.Length };
            for (int i = 0, start = 0; i < ends.Length; start = ends[i++])
            {
                m_server.Send(all, start, ends[i] - start, SocketFlags.None);
                // The pause gives the client time to read each chunk on its own before the next
                // one arrives.
                Thread.Sleep(200);
            }
            // The engine is only stepped after everything has been sent.
            Pump(() => got.Count >= 4);

            // Order is kept, and neither cut packet adds an entry.
            Assert.Equal(new[] { 1, 2, 3, 4 }, got);
        }
    }
}
