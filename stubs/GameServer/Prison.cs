// Part of the plain stand-in game server: a prisoner's work. A prison holding a prisoner lists the
// work crews in its 401 reply; 408 type 200 sets him to work with one (num = its row) for its
// minutes. World key "pvp" (slaveworks).
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed partial class Server
    {
        /// <summary>The crews a prison with a prisoner offers (401).</summary>
        void PrisonWorks(JsonObject house, JsonObject r)
        {
            if (Int(house, "housetype") == 310 && house["conqueredid"] != null) r["slaveworks"] = PvpWorld["slaveworks"].DeepClone();
        }

        /// <summary>The prisoner works until etime, the prison's deadline (408 type 200).</summary>
        JsonObject PrisonWork(JsonObject house, JsonObject req)
        {
            if (house["conqueredid"] == null) return Error("no prisoner");
            JsonObject crew = PvpWorld["slaveworks"].AsArray().OfType<JsonObject>().ElementAtOrDefault(Int(req, "num"));
            if (crew == null) return Error("No such work");
            int etime = Now + Int(crew, "timeinterval") * 60;
            house["status"] = 3;
            house["endtime"] = etime;
            house["harvest"] = new JsonObject { ["stime"] = Now, ["etime"] = etime, ["soldierid"] = 0, ["num"] = Int(req, "num") };
            return new JsonObject { ["id"] = Int(house, "id"), ["etime"] = etime };
        }
    }
}
