// Part of the plain stand-in game server: soldiers, technology, generals, the tavern and the
// generals' equipment and skill books. Generals are the player's "heros"; per-player army data
// (hero limit, tavern, soldiers, technology) is under World["army"][player id].
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed partial class Server
    {
        /// <summary>The player's army data, made empty on first use.</summary>
        JsonObject ArmyOf(Session s)
        {
            JsonObject army = World["army"].AsObject();
            string key = Int(s.Player, "id").ToString();
            if (army[key] == null) army[key] = new JsonObject();
            return army[key].AsObject();
        }

        JsonArray Heros(Session s)
        {
            if (s.Player["heros"] == null) s.Player["heros"] = new JsonArray();
            return s.Player["heros"].AsArray();
        }

        JsonObject HeroById(Session s, int id) { return Heros(s).OfType<JsonObject>().FirstOrDefault(h => Int(h, "id") == id); }

        /// <summary>The generals and the limit; without any general the list is left out.</summary>
        [Op(501)]
        JsonObject HeroInfo(Session s, JsonObject req)
        {
            JsonObject r = new JsonObject { ["heronumlimit"] = Int(ArmyOf(s), "heronumlimit") };
            if (Heros(s).Count > 0) r["heros"] = Heros(s).DeepClone();
            return r;
        }
    }
}
