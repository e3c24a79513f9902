// Entry of the plain stand-in game server: dotnet run --project stubs/GameServer -- [PORT]
using System;
using System.Threading;

namespace GameServer
{
    static class Program
    {
        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8700;
            using (Server server = new Server(port))
            {
                server.Start();
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
