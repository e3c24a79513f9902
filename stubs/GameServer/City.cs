// Part of the plain stand-in game server: the main city. Each manor's "houses" (the keys the client
// reads) change as requests change them: a building added, moved, sold, upgraded, its timers run,
// its product collected into the manor. The "city" area holds the tables (building menu, upgrade
// costs, production, land expansion) and, per player, the treasure box.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed partial class Server
    {
        JsonObject City { get { return World["city"].AsObject(); } }

        static IEnumerable<JsonObject> Houses(JsonObject manor) { return manor["houses"].AsArray().OfType<JsonObject>(); }

        static bool IsFactory(JsonObject h) { int t = Int(h, "housetype"); return t == 200 || t == 210; }

        /// <summary>The player's building with this id, and its manor.</summary>
        JsonObject OwnHouse(Session s, int id, out JsonObject manor)
        {
            foreach (JsonObject m in s.Player["manors"].AsArray().OfType<JsonObject>())
                foreach (JsonObject h in Houses(m))
                    if (Int(h, "id") == id) { manor = m; return h; }
            manor = null;
            return null;
        }

        /// <summary>The status the timers give: 1 upgrading, 3 working, 2 done (to be collected).</summary>
        static void RefreshStatus(JsonObject h)
        {
            if (h["upgrade"] != null) h["status"] = Int(h["upgrade"].AsObject(), "etime") <= Now ? 2 : 1;
            else if (h["harvest"] != null) h["status"] = Int(h["harvest"].AsObject(), "etime") > Now ? 3 : (IsFactory(h) ? 0 : 2);
        }

        /// <summary>The cost of the house's next upgrade, or none at the top level.</summary>
        void SetNextUpgrade(JsonObject h)
        {
            JsonNode cost = City["upgrades"][Str(h, "houseid")];
            h["upgraderequire"] = cost == null ? new JsonArray() : cost.DeepClone();
            h["canupgrade"] = cost == null ? 1 : 0;
            h["reason"] = cost == null ? "Top level reached" : "";
        }

        /// <summary>Takes gold, food and diamonds, or says which is short.</summary>
        string Pay(Session s, JsonObject manor, int gold, int food, int emoney)
        {
            if (Int(manor, "gold") < gold) return "Not enough gold";
            if (Int(manor, "food") < food) return "Not enough food";
            if (Int(s.Player, "emoney") < emoney) return "Not enough diamonds";
            manor["gold"] = Int(manor, "gold") - gold;
            manor["food"] = Int(manor, "food") - food;
            s.Player["emoney"] = Int(s.Player, "emoney") - emoney;
            return null;
        }

        /// <summary>Collects a finished upgrade (type 5) or product (type 0 gold, 1 food, 3 other), or null.
        /// A factory's product may be collected ten minutes after it started, as the client shows it.</summary>
        JsonObject Collect(Session s, JsonObject manor, JsonObject h)
        {
            JsonObject up = h["upgrade"] as JsonObject, harvest = h["harvest"] as JsonObject;
            JsonObject r = new JsonObject { ["id"] = Int(h, "id"), ["type"] = 5, ["num"] = 0 };
            if (up != null && Int(up, "etime") <= Now)
            {
                h.Remove("upgrade");
                h["houseid"] = Int(h, "houseid") + 1;
                h["houselv"] = Int(h, "houselv") + 1;
                h["status"] = 0;
                SetNextUpgrade(h);
                if (Int(h, "housetype") == 100)
                {
                    manor["lev"] = Int(h, "houselv");
                    Push(s, 307, new JsonObject { ["newlev"] = Int(h, "houselv") });
                }
                return r;
            }
            if (harvest == null || (Int(harvest, "etime") > Now && !(IsFactory(h) && Int(harvest, "stime") <= Now - 600))) return null;
            int num = Int(harvest, "num"), type = Int(h, "housetype");
            if (type == 200) manor["gold"] = Int(manor, "gold") + num;
            if (type == 210) manor["food"] = Int(manor, "food") + num;
            h.Remove("harvest");
            h["status"] = 0;
            r["type"] = type == 200 ? 0 : type == 210 ? 1 : 3;
            r["num"] = num;
            return r;
        }

        /// <summary>The building menu.</summary>
        [Op(410)]
        JsonObject ArchitectureList(Session s, JsonObject req)
        {
            return new JsonObject { ["houses"] = new JsonArray(City["buildable"].AsArray().Select(b => (JsonNode)Without(b.AsObject(), "sellmoney")).ToArray()) };
        }

        /// <summary>A new building of the menu at x, y (tenths of a cell), paid from the manor.</summary>
        [Op(402)]
        JsonObject CreateBuilding(Session s, JsonObject req)
        {
            JsonObject m = OwnManor(s, req);
            JsonObject b = City["buildable"].AsArray().OfType<JsonObject>().FirstOrDefault(x => Int(x, "buildtype") == Int(req, "housetype"));
            if (b == null) return Error("No such building");
            if (Int(b, "can") == 1) return Error(Str(b, "reason"));
            string shortOf = Pay(s, m, Int(b, "gold"), Int(b, "food"), Int(b, "emoney"));
            if (shortOf != null) return Error(shortOf);
            JsonObject h = new JsonObject
            {
                ["id"] = NextId(), ["houseid"] = Int(b, "buildid"), ["houselv"] = 1, ["housetype"] = Int(b, "buildtype"),
                ["pos"] = Array(Int(req, "x"), Int(req, "y")), ["angle"] = Int(req, "angle"), ["status"] = 0,
                ["sellmoney"] = b["sellmoney"].DeepClone(),
            };
            SetNextUpgrade(h);
            m["houses"].AsArray().Add(h);
            return new JsonObject { ["id"] = Int(h, "id") };
        }

        /// <summary>confirm 0: what the upgrade brings; confirm 1: pays and starts it.</summary>
        [Op(403)]
        JsonObject UpgradeBuilding(Session s, JsonObject req)
        {
            JsonObject m, h = OwnHouse(s, Int(req, "id"), out m);
            if (h == null) return Error("No such building");
            if (Int(req, "confirm") == 0)
                return new JsonObject { ["id"] = Int(h, "id"), ["effect"] = City["effects"][Str(h, "housetype")]?.DeepClone() ?? new JsonArray() };
            if (h["upgrade"] != null) return Error("This building is already upgrading");
            if (Int(h, "canupgrade") != 0) return Error(Str(h, "reason"));
            JsonArray cost = h["upgraderequire"].AsArray();
            string shortOf = Pay(s, m, (int)cost[0], (int)cost[1], 0);
            if (shortOf != null) return Error(shortOf);
            int etime = Now + (int)cost[2];
            h["upgrade"] = new JsonObject { ["stime"] = Now, ["etime"] = etime };
            h["status"] = 1;
            return new JsonObject { ["id"] = Int(h, "id"), ["etime"] = etime };
        }

        /// <summary>One building as it is now.</summary>
        [Op(413)]
        JsonObject UpdateBuilding(Session s, JsonObject req)
        {
            JsonObject m, h = OwnHouse(s, Int(req, "houseid"), out m);
            if (h == null) return Error("No such building");
            RefreshStatus(h);
            return new JsonObject { ["houses"] = Array(h.DeepClone()) };
        }

        [Op(404)]
        JsonObject Harvest(Session s, JsonObject req)
        {
            JsonObject m, h = OwnHouse(s, Int(req, "id"), out m);
            JsonObject r = h == null ? null : Collect(s, m, h);
            return r ?? Error("Nothing to collect");
        }

        [Op(405)]
        JsonObject HarvestAll(Session s, JsonObject req)
        {
            JsonObject m = OwnManor(s, req);
            JsonArray list = new JsonArray();
            foreach (JsonObject h in Houses(m).ToList())
            {
                JsonObject r = Collect(s, m, h);
                if (r != null) list.Add(r);
            }
            return new JsonObject { ["houses"] = list };
        }

        /// <summary>New places and angles: pos [[id, x, y, angle], ...].</summary>
        [Op(406)]
        JsonObject UpdateBuildingsPosition(Session s, JsonObject req)
        {
            JsonObject m = OwnManor(s, req);
            foreach (JsonArray p in req["pos"].AsArray().OfType<JsonArray>())
            {
                JsonObject h = Houses(m).FirstOrDefault(x => Int(x, "id") == (int)p[0]);
                if (h == null) return Error("No such building");
                h["pos"] = Array((int)p[1], (int)p[2]);
                h["angle"] = (int)p[3];
            }
            return new JsonObject();
        }

        /// <summary>The building goes, its sellmoney [food, gold] comes in.</summary>
        [Op(407)]
        JsonObject SellBuilding(Session s, JsonObject req)
        {
            JsonObject m, h = OwnHouse(s, Int(req, "id"), out m);
            if (h == null) return Error("No such building");
            if (Int(h, "housetype") == 100) return Error("The Main City cannot be sold");
            JsonArray money = h["sellmoney"].AsArray();
            m["food"] = Int(m, "food") + (int)money[0];
            m["gold"] = Int(m, "gold") + (int)money[1];
            m["houses"].AsArray().Remove(h);
            return new JsonObject { ["id"] = Int(h, "id") };
        }

        /// <summary>A building's info: a factory's production choices [amount, hours], what the army offers there, a prison's work crews.</summary>
        [Op(401)]
        JsonObject BuildingInfo(Session s, JsonObject req)
        {
            JsonObject m, h = OwnHouse(s, Int(req, "houseid"), out m);
            if (h == null) return Error("No such building");
            JsonObject r = new JsonObject { ["id"] = Int(h, "id"), ["type"] = Int(h, "housetype"), ["level"] = Int(h, "houselv") };
            JsonNode production = City["production"][Str(h, "housetype")];
            if (production != null) r["production"] = production.DeepClone();
            ArmyInfo(s, h, r);
            PrisonWorks(h, r);
            return r;
        }

        /// <summary>A factory starts the chosen production (num of the 401 list); a prisoner works (type 200); other buildings recruit.</summary>
        [Op(408)]
        JsonObject ManorsWork(Session s, JsonObject req)
        {
            JsonObject m, h = OwnHouse(s, Int(req, "houseid"), out m);
            if (h == null) return Error("No such building");
            if (Int(req, "type") == 200) return PrisonWork(h, req);
            if (City["production"][Str(h, "housetype")] == null) return Recruit(s, req);
            JsonArray choice = (City["production"][Str(h, "housetype")] as JsonArray)?.OfType<JsonArray>().FirstOrDefault(c => (int)c[0] == Int(req, "num"));
            if (choice == null) return Error("No such production");
            if (h["harvest"] != null) return Error("This building is already working");
            int etime = Now + (int)choice[1] * 3600;
            h["harvest"] = new JsonObject { ["stime"] = Now, ["etime"] = etime, ["soldierid"] = 0, ["num"] = Int(req, "num") };
            h["status"] = 3;
            return new JsonObject { ["id"] = Int(h, "id"), ["etime"] = etime };
        }

        /// <summary>confirm 0: the price in diamonds; confirm 1: pays and ends the running timer.</summary>
        [Op(412)]
        JsonObject SpeedUp(Session s, JsonObject req)
        {
            JsonObject m, h = OwnHouse(s, Int(req, "buildingid"), out m);
            JsonObject timer = h == null ? null : (h["upgrade"] ?? h["harvest"]) as JsonObject;
            if (timer == null || Int(timer, "etime") <= Now) return Error("Nothing to speed up");
            int price = Int(City, "speedupprice");
            if (Int(req, "confirm") == 0) return new JsonObject { ["price"] = price };
            string shortOf = Pay(s, m, 0, 0, price);
            if (shortOf != null) return Error(shortOf);
            timer["etime"] = Now;
            if (timer == h["harvest"] && IsFactory(h)) timer["stime"] = Now - 600;
            RefreshStatus(h);
            return new JsonObject { ["price"] = price };
        }

        /// <summary>The expansions larger than the manor's land.</summary>
        [Op(309)]
        JsonObject ExpandList(Session s, JsonObject req)
        {
            JsonObject m = OwnManor(s, req);
            JsonObject[] list = City["expand"].AsArray().OfType<JsonObject>().Where(e => Int(e, "size") > Int(m, "currentcross")).ToArray();
            return new JsonObject
            {
                ["canexpand"] = list.Any(e => Int(e, "canexpand") == 1) ? 1 : 0,
                ["list"] = new JsonArray(list.Select(e => e.DeepClone()).ToArray()),
            };
        }

        /// <summary>The next expansion, paid [gold, food]: the land grows to its size.</summary>
        [Op(303)]
        JsonObject Expand(Session s, JsonObject req)
        {
            JsonObject m = OwnManor(s, req);
            JsonObject next = City["expand"].AsArray().OfType<JsonObject>().FirstOrDefault(e => Int(e, "size") > Int(m, "currentcross"));
            if (next == null) return Error("Your land cannot grow any more");
            if (Int(next, "canexpand") != 1) return Error(Str(next, "reason"));
            JsonArray cost = next["upgraderequire"].AsArray();
            string shortOf = Pay(s, m, (int)cost[0], (int)cost[1], 0);
            if (shortOf != null) return Error(shortOf);
            m["currentcross"] = Int(next, "size");
            return new JsonObject { ["currentcross"] = Int(next, "size") };
        }

        JsonObject Treasure(Session s) { return City[Str(s.Player, "id")]?["treasure"] as JsonObject; }

        /// <summary>Whether a treasure box waits in the city (ret 0, at pos) or not.</summary>
        [Op(313)]
        JsonObject ManorTreasure(Session s, JsonObject req)
        {
            JsonObject t = Treasure(s);
            return t == null ? Error("No treasure") : new JsonObject { ["pos"] = t["pos"].DeepClone() };
        }

        /// <summary>The box is opened: what it held goes to the player and the manor.</summary>
        [Op(314)]
        JsonObject PickUpTreasure(Session s, JsonObject req)
        {
            JsonObject t = Treasure(s), m = OwnManor(s, req);
            if (t == null) return Error("No treasure");
            s.Player["emoney"] = Int(s.Player, "emoney") + Int(t, "emoney");
            m["food"] = Int(m, "food") + Int(t, "food");
            m["gold"] = Int(m, "gold") + Int(t, "gold");
            City[Str(s.Player, "id")].AsObject().Remove("treasure");
            return Without(t, "pos");
        }
    }
}
