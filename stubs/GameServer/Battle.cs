// Part of the plain stand-in game server: line-ups (601 own city, 602), dungeon checkpoints (709,
// 710, 601 type 1, 705), fights against another lord (601/705 types 2 arena, 3 plunder, 6 prison,
// 7 mine), recorded fights (701, 708) and the end of a won fight (715). World key "battle" (see
// world.json): base rows, per-player line-ups, checkpoints with their recorded fight, the recorded
// fight against a lord, kept fights.
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed partial class Server
    {
        JsonObject BattleWorld { get { return World["battle"].AsObject(); } }

        /// <summary>The player's battle data (soldiers, generals, saved line-up); null when it has none.</summary>
        JsonObject BattlePlayer(Session s)
        {
            return BattleWorld["players"][Int(s.Player, "id").ToString()] as JsonObject;
        }

        JsonObject Checkpoint(int copyid)
        {
            return BattleWorld["checkpoints"].AsArray().OfType<JsonObject>().FirstOrDefault(c => Int(c, "copyid") == copyid);
        }

        /// <summary>heroinfo and soldierinfo rows for the heroes and soldiers the troops and ids name.</summary>
        void AddBaseRows(JsonObject to, JsonArray troops, params int[] heroes)
        {
            JsonArray heroRows = to["heroinfo"] as JsonArray ?? new JsonArray();
            JsonArray soldierRows = to["soldierinfo"] as JsonArray ?? new JsonArray();
            to["heroinfo"] = heroRows;
            to["soldierinfo"] = soldierRows;
            foreach (JsonArray t in troops.OfType<JsonArray>())
                if ((int)t[1] == 1) AddRow(heroRows, "heroinfo", (int)t[4]);
                else AddRow(soldierRows, "soldierinfo", (int)t[4]);
            foreach (int h in heroes) AddRow(heroRows, "heroinfo", h);
        }

        void AddRow(JsonArray rows, string table, int id)
        {
            JsonNode row = BattleWorld[table][id.ToString()];
            if (row != null && !rows.Any(r => (int)r[0] == id)) rows.Add(row.DeepClone());
        }

        /// <summary>The player's side as 601 gives it: generals, soldiers not placed, the saved line-up.</summary>
        JsonObject LeftSide(Session s, JsonObject req)
        {
            JsonObject m = OwnManor(s, req);
            JsonObject r = new JsonObject
            {
                ["manorname"] = Str(m, "name"),
                ["manorlev"] = Int(m, "lev"),
                ["lplayerinfo"] = Array(Str(s.Player, "name"), Int(s.Player, "icon")),
            };
            JsonObject p = BattlePlayer(s);
            if (p == null)
            {
                r["herostandby"] = new JsonArray();
                return r;
            }
            JsonArray ltroops = (JsonArray)p["ltroops"].DeepClone();
            JsonArray standby = new JsonArray();
            foreach (var kv in p["soldiers"].AsObject())
            {
                int placed = ltroops.OfType<JsonArray>().Count(t => (int)t[1] == 0 && (int)t[4] == int.Parse(kv.Key));
                standby.Add(Array(int.Parse(kv.Key), (int)kv.Value - placed));
            }
            r["lhp"] = Int(p, "lhp");
            r["heroid"] = Int(p, "heroid");
            r["herostandby"] = p["herostandby"].DeepClone();
            r["standby"] = standby;
            r["ltroops"] = ltroops;
            AddBaseRows(r, ltroops, p["herostandby"].AsArray().Select(h => (int)h).ToArray());
            foreach (string id in p["soldiers"].AsObject().Select(kv => kv.Key)) AddRow((JsonArray)r["soldierinfo"], "soldierinfo", int.Parse(id));
            return r;
        }

        /// <summary>Adds the right side of a fight against a lord (type, id as 601's): arena and plunder
        /// name him, a prison's fight is against its owner, a mine's against its holder; his line-up
        /// defends. A free mine has no right side. False when there is no such lord or line-up.</summary>
        bool AddOpponentSide(JsonObject to, int type, int id)
        {
            int lordId = id;
            if (type == 6) lordId = House(id) == null ? 0 : Int(House(id), "conqueredownerid");
            if (type == 7)
            {
                if (Mine(id) == null) return false;
                lordId = Int(Mine(id), "oppid");
                if (lordId == 0) return true;
            }
            JsonObject lord = PlayerById(lordId);
            JsonObject p = BattleWorld["players"][lordId.ToString()] as JsonObject;
            if (lord == null || p == null) return false;
            JsonObject m = (JsonObject)lord["manors"][0];
            to["rplayerid"] = lordId;
            to["rplayerinfo"] = Array(Str(lord, "name"), Int(lord, "icon"));
            to["rmanorid"] = Int(m, "id");
            to["rmanorname"] = Str(m, "name");
            to["rmanorlev"] = Int(m, "lev");
            to["rheroid"] = Int(p, "heroid");
            to["rhp"] = Int(p, "lhp");
            to["rtroops"] = p["ltroops"].DeepClone();
            AddBaseRows(to, to["rtroops"].AsArray(), Int(p, "heroid"));
            return true;
        }

        /// <summary>The battlefield for a line-up: own city (type 0), a checkpoint (type 1, id = copyid)
        /// or a lord's city, prison or mine (types 2, 3, 6, 7; a free mine has no right side).</summary>
        [Op(601)]
        JsonObject BattlefieldInfo(Session s, JsonObject req)
        {
            int type = Int(req, "type");
            if (type != 0 && type != 1 && type != 2 && type != 3 && type != 6 && type != 7) return new JsonObject();
            JsonObject r = LeftSide(s, req);
            if (type == 1)
            {
                JsonObject c = Checkpoint(Int(req, "id"));
                if (c == null) return Error("no such checkpoint");
                JsonObject enemy = c["battlefield"].AsObject();
                foreach (var kv in enemy) r[kv.Key] = kv.Value.DeepClone();
                AddBaseRows(r, enemy["rtroops"].AsArray());
            }
            else if (type != 0 && !AddOpponentSide(r, type, Int(req, "id"))) return Error("no such lord");
            return r;
        }

        /// <summary>Saves the own city's line-up.</summary>
        [Op(602)]
        JsonObject TroopSet(Session s, JsonObject req)
        {
            JsonObject p = BattlePlayer(s);
            if (p == null) return Error("no troops");
            p["ltroops"] = req["ltroops"] == null ? new JsonArray() : req["ltroops"].DeepClone();
            p["heroid"] = Int(req, "heroid");
            return new JsonObject();
        }

        /// <summary>Dungeon checkpoints with the player's challenges left.</summary>
        [Op(709)]
        JsonObject CheckpointInfo(Session s, JsonObject req)
        {
            JsonObject p = BattlePlayer(s);
            JsonArray list = new JsonArray();
            foreach (JsonObject c in BattleWorld["checkpoints"].AsArray().OfType<JsonObject>())
            {
                JsonObject row = Without(c, "battlefield", "war", "raiders");
                row["lefttimes"] = p == null ? Int(c, "totaltimes") : Int(p["lefttimes"] as JsonObject, Int(c, "copyid").ToString(), Int(c, "totaltimes"));
                list.Add(row);
            }
            return new JsonObject { ["checkpoints"] = list };
        }

        [Op(710)]
        JsonObject Raiders(Session s, JsonObject req)
        {
            JsonObject c = Checkpoint(Int(req, "copyid"));
            if (c == null) return Error("no such checkpoint");
            return new JsonObject { ["copyid"] = Int(c, "copyid"), ["raiders"] = c["raiders"].DeepClone() };
        }

        /// <summary>A fight (type, id as 601's): a checkpoint's spends a march order and a challenge; the
        /// fight with both sides is kept for 701.</summary>
        [Op(705)]
        JsonObject Challenge(Session s, JsonObject req)
        {
            int type = Int(req, "type");
            JsonObject field = req["battlefield"] == null ? new JsonObject() : (JsonObject)req["battlefield"].DeepClone();
            field["playerid"] = Int(s.Player, "id");
            field["lplayerinfo"] = Array(Str(s.Player, "name"), Int(s.Player, "icon"));
            JsonObject war = new JsonObject { ["type"] = type, ["id"] = Int(req, "id") };
            if (type == 1)
            {
                JsonObject c = Checkpoint(Int(req, "id"));
                JsonObject p = BattlePlayer(s);
                if (c == null || p == null) return Error("no such checkpoint");
                string copy = Int(c, "copyid").ToString();
                int left = Int(p["lefttimes"] as JsonObject, copy, Int(c, "totaltimes"));
                if (Int(s.Player, "prosurplus") <= 0) return Error("No march orders left.");
                if (left <= 0) return Error("No challenges left today.");
                s.Player["prosurplus"] = Int(s.Player, "prosurplus") - 1;
                (p["lefttimes"] ??= new JsonObject())[copy] = left - 1;
                war["copyid"] = Int(c, "copyid");
            }
            else if (type != 2 && type != 6 && type != 7) return Error("unsupported fight");
            else if (!AddOpponentSide(field, type, Int(req, "id"))) return Error("no such lord");
            if (type == 2)
            {
                // an arena challenge spent; the opponent shows as challenged until the list is refreshed (712)
                JsonObject arena = PvpObject("arena", Int(s.Player, "id"));
                if (arena["num"] is JsonArray num) num[0] = (int)num[0] - 1;
                if (!(arena["challenged"] is JsonArray)) arena["challenged"] = new JsonArray();
                arena["challenged"].AsArray().Add(Int(req, "id"));
            }
            war["battlefield"] = field;
            int warid = NextId();
            BattleWorld["wars"][warid.ToString()] = war;
            return new JsonObject { ["warid"] = warid };
        }

        /// <summary>A kept fight's recorded steps and end: its checkpoint's, or else the fight against a lord.</summary>
        JsonObject Recorded(JsonObject war)
        {
            if (war == null) return null;
            if (war["copyid"] == null) return BattleWorld["lordwar"].AsObject();
            JsonObject c = Checkpoint(Int(war, "copyid"));
            return c == null ? null : c["war"].AsObject();
        }

        /// <summary>A kept fight: its recorded fight with its battlefield (a checkpoint's right side added).</summary>
        JsonObject War(int warid)
        {
            JsonObject w = BattleWorld["wars"][warid.ToString()] as JsonObject;
            JsonObject recorded = Recorded(w);
            if (recorded == null) return Error("no such battle");
            JsonObject r = (JsonObject)recorded.DeepClone();
            JsonObject field = (JsonObject)w["battlefield"].DeepClone();
            if (w["copyid"] != null)
                foreach (var kv in Checkpoint(Int(w, "copyid"))["battlefield"].AsObject()) field[kv.Key] = kv.Value.DeepClone();
            AddBaseRows(field, field["ltroops"] as JsonArray ?? new JsonArray(), Int(field, "heroid"));
            AddBaseRows(field, field["rtroops"] as JsonArray ?? new JsonArray(), Int(field, "rheroid"));
            if (field["ltroops"] is JsonArray sent) r["steps"] = PlayedBy(r["steps"].AsArray(), sent);
            // a free mine's fight has no right side: none of its steps, nor its losses
            if (field["rtroops"] == null)
            {
                r["steps"] = new JsonArray(r["steps"].AsArray().Where(st => (int)st[1] == 0).Select(st => st.DeepClone()).ToArray());
                r.Remove("rdead");
            }
            r["id"] = warid;
            r["battlefield"] = field;
            return r;
        }

        /// <summary>The recorded steps played by the line-up sent (ltroops): each sent general and soldier
        /// plays the recording's left general or soldier in its turn (the recording's soldiers in a round
        /// when more are sent), and the other side's blows at those land on it.</summary>
        static JsonArray PlayedBy(JsonArray steps, JsonArray ltroops)
        {
            JsonArray played = new JsonArray();
            System.Collections.Generic.Dictionary<int, int> map = new System.Collections.Generic.Dictionary<int, int>();
            foreach (bool hero in new[] { true, false })
            {
                // a soldier's object id is 1000 or more, a general's is below
                JsonArray[] from = steps.OfType<JsonArray>().Where(st => (int)st[1] == 0 && ((int)st[0] < 1000) == hero).ToArray();
                int[] to = ltroops.OfType<JsonArray>().Where(t => ((int)t[1] == 1) == hero).Select(t => (int)t[0]).ToArray();
                for (int i = 0; i < from.Length && to.Length > 0; i++) map[(int)from[i][0]] = to[i % to.Length];
                for (int i = 0; i < to.Length && from.Length > 0; i++)
                {
                    JsonArray step = (JsonArray)from[i % from.Length].DeepClone();
                    step[0] = to[i];
                    played.Add(step);
                }
            }
            foreach (JsonArray step in steps.OfType<JsonArray>().Where(st => (int)st[1] != 0).Select(st => st.DeepClone()))
            {
                foreach (JsonArray target in step.Skip(2).OfType<JsonArray>().SelectMany(action => action.OfType<JsonArray>()))
                    if (map.ContainsKey((int)target[0])) target[0] = map[(int)target[0]];
                played.Add(step);
            }
            return played;
        }

        [Op(701)]
        JsonObject WarObj(Session s, JsonObject req) { return War(Int(req, "id")); }

        [Op(708)]
        JsonObject FbBattleInfo(Session s, JsonObject req) { return War(Int(req, "id")); }

        /// <summary>The end of a won fight: its rewards (settlement [legion,heroexp,gold,food,exp]) go to
        /// the manor; a prison's fight frees its prisoner, a mine's takes the mine.</summary>
        [Op(715)]
        JsonObject WarEnd(Session s, JsonObject req)
        {
            JsonObject w = BattleWorld["wars"][Int(req, "warid").ToString()] as JsonObject;
            if (Recorded(w) == null || w["ended"] != null) return Error("no such battle");
            w["ended"] = true;
            JsonArray reward = Recorded(w)["settlement"].AsArray();
            JsonObject m = OwnManor(s, new JsonObject());
            m["gold"] = Int(m, "gold") + (int)reward[2];
            m["food"] = Int(m, "food") + (int)reward[3];
            m["levexp"] = Int(m, "levexp") + (int)reward[4];
            if (Int(w, "type") == 6 && House(Int(w, "id"))?["conqueredid"] != null) Free(House(Int(w, "id")));
            JsonObject mine = Int(w, "type") == 7 ? Mine(Int(w, "id")) : null;
            if (mine != null)
            {
                mine["oppid"] = Int(s.Player, "id");
                mine["oppname"] = Str(s.Player, "name");
                mine["oppfarmid"] = Int(m, "id");
                mine["stime"] = Now;
                mine["etime"] = Now + Int(mine, "continuetime") * 60;
            }
            return new JsonObject { ["warid"] = Int(req, "warid") };
        }
    }
}
