// Part of the plain stand-in game server: the beginners' guide's progress (the player's isteached).
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed partial class Server
    {
        /// <summary>The guide's saved key step, where it goes on.</summary>
        [Op(2002)]
        JsonObject GuideStep(Session s, JsonObject req) { return new JsonObject { ["isteached"] = Int(s.Player, "isteached") }; }

        /// <summary>Saves the guide's key step (99: finished or skipped).</summary>
        [Op(2001)]
        JsonObject GuideInfo(Session s, JsonObject req)
        {
            s.Player["isteached"] = Int(req, "isteached");
            return new JsonObject();
        }
    }
}
