// Part of the plain stand-in game server: the arena (712, 702, 714 types 1-2, 1801 type 0), another
// lord's city (308), plunder and marches (711, 706, 713, 707, 716, 1101 on a march; a march that has
// arrived takes its target prisoner: push 717 to the attacker, 417 to the prisoner), prisoners (414,
// 415, 416), mines (718, 719) and sub-cities (304, 305, 306, 810). World key "pvp" (world.json).
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed partial class Server
    {
        JsonObject PvpWorld { get { return World["pvp"].AsObject(); } }

        /// <summary>The entry under pvp[key] for a player, made (by make) when missing.</summary>
        T PvpOf<T>(string key, int playerId, System.Func<T> make) where T : JsonNode
        {
            JsonObject table = PvpWorld[key] as JsonObject;
            if (table == null) PvpWorld[key] = table = new JsonObject();
            T node = table[playerId.ToString()] as T;
            if (node == null) table[playerId.ToString()] = node = make();
            return node;
        }

        JsonObject PvpObject(string key, int playerId) { return PvpOf(key, playerId, () => new JsonObject()); }

        JsonArray PvpList(string key, int playerId) { return PvpOf(key, playerId, () => new JsonArray()); }

        /// <summary>A lord as the arena lists show him (ArenaData keys).</summary>
        JsonObject ArenaEntry(JsonObject p)
        {
            JsonObject a = PvpObject("arena", Int(p, "id"));
            return new JsonObject
            {
                ["id"] = Int(p, "id"), ["name"] = Str(p, "name"), ["icon"] = Int(p, "icon"), ["prestige"] = Int(p, "prestige"),
                ["rank"] = Int(a, "rank"), ["win"] = Int(a, "win"), ["lose"] = Int(a, "lose"), ["officialname"] = Str(a, "officialname"), ["type"] = 0,
            };
        }

        /// <summary>Arena: the player's record first, then the opponents (type 1: challenged since the last
        /// refresh, 705); type 1 refreshes them (the free refresh closes for a while).</summary>
        [Op(712)]
        JsonObject ArenaInfo(Session s, JsonObject req)
        {
            int me = Int(s.Player, "id"), type = Int(req, "type");
            JsonObject mine = PvpObject("arena", me);
            if (type == 1) mine["nextfreshopptime"] = Now + Int(PvpWorld, "arenarefreshtime");
            if (type == 1) mine.Remove("challenged");
            if (type != 0) return new JsonObject { ["type"] = type };
            JsonArray players = Array(ArenaEntry(s.Player));
            foreach (string id in PvpWorld["arena"].AsObject().Select(kv => kv.Key).Where(id => id != me.ToString()))
            {
                JsonObject p = PlayerById(int.Parse(id));
                if (p == null) continue;
                JsonObject entry = ArenaEntry(p);
                if (mine["challenged"] is JsonArray done && Contains(done, Int(p, "id"))) entry["type"] = 1;
                players.Add(entry);
            }
            return new JsonObject
            {
                ["type"] = type, ["players"] = players, ["num"] = mine["num"] == null ? Array(0, 0) : mine["num"].DeepClone(),
                ["nextfreshopptime"] = Int(mine, "nextfreshopptime"),
            };
        }

        /// <summary>The arena board (1801 type 0), 20 a page from page 1, best rank first.</summary>
        JsonObject ArenaBoard(Session s, JsonObject req)
        {
            int page = System.Math.Max(1, Int(req, "page"));
            JsonArray players = new JsonArray();
            foreach (JsonObject p in PvpWorld["arena"].AsObject().Select(kv => PlayerById(int.Parse(kv.Key))).Where(p => p != null)
                .OrderBy(p => Int(PvpObject("arena", Int(p, "id")), "rank")).Skip((page - 1) * 20).Take(20))
                players.Add(ArenaEntry(p));
            return new JsonObject { ["type"] = 0, ["players"] = players };
        }

        [Op(702)]
        JsonObject ArenaReports(Session s, JsonObject req)
        {
            return new JsonObject { ["type"] = Int(req, "type"), ["reports"] = PvpList("arenareports", Int(s.Player, "id")).DeepClone() };
        }

        /// <summary>714 types 1 (arena challenges) and 2 (an arena refresh): confirm 0 quotes (count, price), 1 pays
        /// (the wallet pushed, 310).</summary>
        JsonObject ArenaBuy(Session s, JsonObject req)
        {
            int type = Int(req, "type"), confirm = Int(req, "confirm");
            JsonObject quote = PvpWorld["buy"][type.ToString()] as JsonObject;
            if (quote == null) return Error("nothing to buy");
            JsonObject r = new JsonObject { ["type"] = type, ["confirm"] = confirm, ["count"] = Int(quote, "count"), ["price"] = Int(quote, "price") };
            if (confirm == 0) return r;
            if (Int(s.Player, "emoney") < Int(quote, "price")) return Error("Not enough diamonds.");
            s.Player["emoney"] = Int(s.Player, "emoney") - Int(quote, "price");
            JsonObject mine = PvpObject("arena", Int(s.Player, "id"));
            if (type == 2) mine["nextfreshopptime"] = 0;
            else if (mine["num"] is JsonArray) mine["num"][0] = (int)mine["num"][0] + Int(quote, "count");
            Push(s, 310, ManorBasicInfo(s, req));
            return r;
        }

        /// <summary>The city of a lord: his first manor.</summary>
        [Op(308)]
        JsonObject PlayerManorId(Session s, JsonObject req)
        {
            JsonObject p = PlayerById(Int(req, "id"));
            if (p == null) return Error("no such player");
            return new JsonObject { ["id"] = Int(p, "id"), ["manorid"] = Int((JsonObject)p["manors"][0], "id") };
        }

        /// <summary>The lords within reach, with distance and march time (PlunderItemData keys).</summary>
        [Op(711)]
        JsonObject WarList(Session s, JsonObject req)
        {
            JsonArray players = new JsonArray();
            foreach (var kv in PvpWorld["plunder"].AsObject().Where(kv => kv.Key != Int(s.Player, "id").ToString()))
            {
                JsonObject p = PlayerById(int.Parse(kv.Key));
                if (p == null) continue;
                JsonObject m = (JsonObject)p["manors"][0];
                players.Add(new JsonObject
                {
                    ["id"] = Int(p, "id"), ["name"] = Str(p, "name"), ["pic"] = Int(p, "icon"), ["manorid"] = Int(m, "id"),
                    ["citytype"] = 0, ["citylv"] = Int(m, "lev"), ["farmlev"] = Int(m, "lev"), ["corps"] = "", ["lbs"] = Str(p, "lbs"),
                    ["type"] = 0, ["distance"] = Int(kv.Value.AsObject(), "distance"), ["duration"] = Int(kv.Value.AsObject(), "duration"),
                    ["context"] = Str(p, "context"),
                });
            }
            return new JsonObject { ["type"] = Int(req, "type"), ["players"] = players };
        }

        /// <summary>The plunder line-up from the battle window: a march to the target, as long as its march time.</summary>
        [Op(706)]
        JsonObject WarTroopSet(Session s, JsonObject req)
        {
            JsonObject target = PlayerById(Int(req, "attackeid"));
            JsonObject way = PvpWorld["plunder"][Int(req, "attackeid").ToString()] as JsonObject;
            if (target == null || way == null) return Error("no such city");
            PvpList("marches", Int(s.Player, "id")).Add(new JsonObject
            {
                ["marchid"] = NextId(), ["marchtype"] = 0, ["opponentid"] = Int(target, "id"), ["oppmanorid"] = Int(req, "defdendcity"),
                ["name"] = Str(target, "name"), ["lev"] = Int((JsonObject)target["manors"][0], "lev"), ["picid"] = Int(target, "icon"),
                ["lbs"] = Str(target, "lbs"), ["starttime"] = Now, ["endtime"] = Now + Int(way, "duration"), ["acceleratetype"] = 0,
                ["battlefield"] = new JsonObject { ["heroid"] = Int(req, "heroid"), ["ltroops"] = req["ltroops"] == null ? new JsonArray() : req["ltroops"].DeepClone() },
            });
            return new JsonObject();
        }

        /// <summary>The player's marches; those that have arrived end here (an attack takes its target prisoner).</summary>
        [Op(713)]
        JsonObject TroopQueryList(Session s, JsonObject req)
        {
            JsonArray marches = PvpList("marches", Int(s.Player, "id"));
            foreach (JsonObject m in marches.OfType<JsonObject>().Where(m => Int(m, "endtime") <= Now).ToList())
            {
                marches.Remove(m);
                if (Int(m, "marchtype") == 0) TakePrisoner(s, m);
            }
            if (marches.Count == 0) return new JsonObject();
            return new JsonObject { ["list"] = new JsonArray(marches.OfType<JsonObject>().Select(m => (JsonNode)Without(m, "battlefield", "oppmanorid")).ToArray()) };
        }

        /// <summary>The march's target goes to the attacker's first free prison (pushes 717 and 417).</summary>
        void TakePrisoner(Session s, JsonObject march)
        {
            JsonObject own = OwnManor(s, new JsonObject());
            JsonObject prison = own["houses"].AsArray().OfType<JsonObject>().FirstOrDefault(h => Int(h, "housetype") == 310 && h["conqueredid"] == null);
            JsonObject target = PlayerById(Int(march, "opponentid"));
            if (prison == null || target == null) return;
            int release = Now + Int(PvpWorld, "prisontime");
            JsonObject caught = new JsonObject
            {
                ["conqueredfarmid"] = Int(march, "oppmanorid"), ["conqueredid"] = Int(target, "id"), ["conqueredname"] = Str(target, "name"),
                ["conqueredpic"] = Int(target, "icon"), ["conqueredreleasetime"] = release, ["endtime"] = release, ["nextcollecttime"] = Now,
                ["conqueredownerid"] = Int(s.Player, "id"), ["conqueredownerfarmid"] = Int(own, "id"),
            };
            foreach (var kv in caught) prison[kv.Key] = kv.Value.DeepClone();
            JsonObject push = (JsonObject)caught.DeepClone();
            push["buildid"] = Int(prison, "id");
            Push(s, 717, push);
            JsonObject master = new JsonObject
            {
                ["masterid"] = Int(s.Player, "id"), ["masterfarmid"] = Int(own, "id"), ["mastername"] = Str(s.Player, "name"),
                ["masterpic"] = Int(s.Player, "icon"), ["masterreleasetime"] = release,
            };
            foreach (var kv in master) target[kv.Key] = kv.Value.DeepClone();
            PushNow(Int(target, "id"), 417, master);
        }

        JsonObject March(Session s, int marchId)
        {
            return PvpList("marches", Int(s.Player, "id")).OfType<JsonObject>().FirstOrDefault(m => Int(m, "marchid") == marchId);
        }

        /// <summary>A march's troops (BattleData keys).</summary>
        [Op(707)]
        JsonObject TroopQuery(Session s, JsonObject req)
        {
            JsonObject m = March(s, Int(req, "marchid"));
            if (m == null || m["battlefield"] == null) return Error("no such march");
            JsonObject r = (JsonObject)m["battlefield"].DeepClone();
            r["marchid"] = Int(m, "marchid");
            // the line-up sends a march's soldiers by kind (id / 100): each is the player's soldier of that kind
            JsonObject soldiers = BattlePlayer(s)["soldiers"].AsObject();
            foreach (JsonArray t in r["ltroops"].AsArray().OfType<JsonArray>().Where(t => (int)t[1] == 0))
                t[4] = soldiers.Select(kv => int.Parse(kv.Key)).FirstOrDefault(id => id / 100 == (int)t[4], (int)t[4]);
            AddBaseRows(r, r["ltroops"].AsArray(), Int(r, "heroid"));
            return r;
        }

        /// <summary>The player's bag row of the speed-up item (March Scroll); null when he holds none.</summary>
        JsonObject MarchScroll(Session s)
        {
            return Items(s).OfType<JsonObject>().FirstOrDefault(x => Int(x, "itemid") == Int(PvpWorld["marchspeedup"].AsObject(), "itemid"));
        }

        /// <summary>The speed-up item for a march (id: its bag row) and the time it takes off.</summary>
        [Op(716)]
        JsonObject MarchTime(Session s, JsonObject req)
        {
            if (March(s, Int(req, "targetid")) == null) return Error("no such march");
            JsonObject scroll = MarchScroll(s);
            if (scroll == null) return Error("You have no March Scroll.");
            JsonObject r = (JsonObject)PvpWorld["marchspeedup"].DeepClone();
            r["id"] = Int(scroll, "id");
            r["targetid"] = Int(req, "targetid");
            return r;
        }

        /// <summary>1101 with the speed-up item on a march (targetid): one is taken from the bag and the
        /// march ends that much sooner.</summary>
        JsonObject MarchSpeedUp(Session s, JsonObject req)
        {
            JsonObject m = March(s, Int(req, "targetid"));
            JsonObject scroll = MarchScroll(s);
            if (m == null || scroll == null || Int(req, "id") != Int(scroll, "id")) return Error("no such item");
            m["endtime"] = System.Math.Max(Now, Int(m, "endtime") - Int(PvpWorld["marchspeedup"].AsObject(), "speeduptime"));
            scroll["num"] = Int(scroll, "num") - 1;
            if (Int(scroll, "num") == 0) Items(s).Remove(scroll);
            return new JsonObject { ["id"] = Int(req, "id") };
        }

        /// <summary>A house of any manor, by its id.</summary>
        JsonObject House(int id)
        {
            return AllManors().SelectMany(m => m["houses"].AsArray().OfType<JsonObject>()).FirstOrDefault(h => Int(h, "id") == id);
        }

        static readonly string[] PrisonKeys = { "conqueredfarmid", "conqueredid", "conqueredname", "conqueredpic", "conqueredreleasetime",
            "endtime", "nextcollecttime", "conqueredownerid", "conqueredownerfarmid" };
        static readonly string[] MasterKeys = { "masterid", "masterfarmid", "mastername", "masterpic", "masterreleasetime" };

        /// <summary>Frees a prison's prisoner (his master goes too): push 414 tells the prisoner (type 0,
        /// ioppid = his master) and the master (type 1, ioppid = the prisoner) unless the master asked.</summary>
        void Free(JsonObject prison, int asker = 0)
        {
            int prisonerId = Int(prison, "conqueredid"), masterId = Int(prison, "conqueredownerid");
            JsonObject prisoner = PlayerById(prisonerId);
            foreach (string k in PrisonKeys) prison.Remove(k);
            if (prisoner != null) foreach (string k in MasterKeys) prisoner.Remove(k);
            PushNow(prisonerId, 414, new JsonObject { ["type"] = 0, ["ioppid"] = masterId });
            if (masterId != asker) PushNow(masterId, 414, new JsonObject { ["type"] = 1, ["ioppid"] = prisonerId });
        }

        /// <summary>Release: reply type 1 with the prisoner (ioppid); he hears type 0 (push 414).</summary>
        [Op(414)]
        JsonObject SlaveFree(Session s, JsonObject req)
        {
            JsonObject prison = OwnManor(s, new JsonObject())["houses"].AsArray().OfType<JsonObject>().FirstOrDefault(h => Int(h, "id") == Int(req, "id"));
            if (prison == null || prison["conqueredid"] == null) return Error("no prisoner");
            int prisoner = Int(prison, "conqueredid");
            Free(prison, Int(s.Player, "id"));
            return new JsonObject { ["id"] = Int(req, "id"), ["type"] = 1, ["ioppid"] = prisoner };
        }

        /// <summary>Levy: the prisoner's tribute goes to the manor; the next levy opens later.</summary>
        [Op(415)]
        JsonObject SlaveCollect(Session s, JsonObject req)
        {
            JsonObject own = OwnManor(s, new JsonObject());
            JsonObject prison = own["houses"].AsArray().OfType<JsonObject>().FirstOrDefault(h => Int(h, "id") == Int(req, "id"));
            if (prison == null || prison["conqueredid"] == null) return Error("no prisoner");
            if (Int(prison, "nextcollecttime") > Now) return Error("Not yet.");
            JsonObject levy = PvpWorld["levy"].AsObject();
            own["gold"] = Int(own, "gold") + Int(levy, "gold");
            prison["nextcollecttime"] = Now + Int(levy, "interval");
            return new JsonObject { ["id"] = Int(req, "id"), ["gold"] = Int(levy, "gold") };
        }

        /// <summary>Ransom from the master's prison (id): confirm 0 gives the price, 1 pays it and frees the player.</summary>
        [Op(416)]
        JsonObject SlaveRansom(Session s, JsonObject req)
        {
            JsonObject prison = House(Int(req, "id"));
            if (prison == null || Int(prison, "conqueredid") != Int(req, "slaveid")) return Error("no prisoner");
            int price = Int(PvpWorld, "ransom");
            if (Int(req, "confirm") == 0) return new JsonObject { ["id"] = Int(req, "id"), ["price"] = price };
            if (Int(s.Player, "emoney") < price) return Error("Not enough diamonds.");
            s.Player["emoney"] = Int(s.Player, "emoney") - price;
            Free(prison);
            return new JsonObject { ["id"] = Int(req, "id") };
        }

        JsonObject Mine(int id) { return PvpWorld["mines"].AsArray().OfType<JsonObject>().FirstOrDefault(m => Int(m, "id") == id); }

        [Op(718)]
        JsonObject MineList(Session s, JsonObject req)
        {
            return new JsonObject { ["list"] = PvpWorld["mines"].DeepClone() };
        }

        /// <summary>Giving up a mine the player holds.</summary>
        [Op(719)]
        JsonObject MineQuit(Session s, JsonObject req)
        {
            JsonObject mine = Mine(Int(req, "mine"));
            if (mine == null || Int(mine, "oppid") != Int(s.Player, "id")) return Error("not your mine");
            foreach (string k in new[] { "oppid", "oppfarmid", "stime", "etime" }) mine[k] = 0;
            mine["oppname"] = "";
            return new JsonObject { ["mine"] = Int(req, "mine") };
        }

        /// <summary>The player's sub-city: stage, progress, status and the friends in its slots.</summary>
        [Op(304)]
        JsonObject SubCityInfo(Session s, JsonObject req)
        {
            return (JsonObject)PvpObject("subcities", Int(s.Player, "id")).DeepClone();
        }

        /// <summary>The hireable helper as a row of the invite list (1401 type 3): type 2.</summary>
        JsonObject SubCityHelper()
        {
            JsonObject h = PvpWorld["helper"].AsObject();
            return new JsonObject { ["id"] = Int(h, "id"), ["name"] = Str(h, "name"), ["pic"] = Int(h, "icon"), ["type"] = 2 };
        }

        /// <summary>Filling a slot: a friend is invited by a mail (type 2, subtype 2) and his slot waits
        /// for his answer (810); the helper (isnpc 1) is quoted (confirm 0: value) and then paid for
        /// (the wallet pushed, 310).</summary>
        [Op(306)]
        JsonObject SubCityInvite(Session s, JsonObject req)
        {
            JsonObject city = PvpObject("subcities", Int(s.Player, "id"));
            bool npc = Int(req, "isnpc") == 1;
            int price = Int(PvpWorld, "helperprice");
            if (npc && Int(req, "confirm") == 0) return new JsonObject { ["value"] = price };
            if (npc && Int(s.Player, "emoney") < price) return Error("Not enough diamonds.");
            JsonObject who = npc ? PvpWorld["helper"].AsObject() : PlayerById(Int(req, "invitedid"));
            JsonArray friends = city["friends"] as JsonArray;
            if (friends == null) city["friends"] = friends = new JsonArray();
            JsonObject old = friends.OfType<JsonObject>().FirstOrDefault(f => Int(f, "id") == Int(req, "replaceid"));
            if (old != null) friends.Remove(old);
            friends.Add(new JsonObject { ["id"] = Int(req, "invitedid"), ["icon"] = Int(who, "icon"), ["name"] = who == null ? "" : Str(who, "name"), ["status"] = 0 });
            if (npc)
            {
                s.Player["emoney"] = Int(s.Player, "emoney") - price;
                Joined(city, Int(req, "invitedid"));
                Push(s, 310, ManorBasicInfo(s, req));
            }
            else if (who != null)
            {
                Social["mails"].AsArray().Add(new JsonObject
                {
                    ["id"] = NextId(), ["owner"] = Int(who, "id"), ["type"] = 2, ["subtype"] = 2,
                    ["sender"] = Str(s.Player, "name"), ["senderID"] = Int(s.Player, "id"), ["icon"] = Int(s.Player, "icon"),
                    ["title"] = Str(PvpWorld, "invitetitle"), ["content"] = Str(PvpWorld, "invitetitle"), ["time"] = Now, ["read"] = 0,
                });
                PushNow(Int(who, "id"), 809, MailCounts(Int(who, "id")));
            }
            return new JsonObject();
        }

        /// <summary>A slot's friend has joined: progress, and status 2 (ready) when it is full.</summary>
        static void Joined(JsonObject city, int friendId)
        {
            JsonObject f = city["friends"].AsArray().OfType<JsonObject>().FirstOrDefault(x => Int(x, "id") == friendId);
            if (f == null || Int(f, "status") == 1) return;
            f["status"] = 1;
            JsonArray process = city["process"].AsArray();
            process[0] = (int)process[0] + 1;
            if ((int)process[0] >= (int)process[1]) city["status"] = 2;
        }

        /// <summary>A friend accepts the invitation (mail) into the inviter's (id) sub-city.</summary>
        [Op(810)]
        JsonObject MailInvited(Session s, JsonObject req)
        {
            JsonObject city = PvpWorld["subcities"][Int(req, "id").ToString()] as JsonObject;
            if (city == null || city["friends"] == null || !city["friends"].AsArray().OfType<JsonObject>().Any(f => Int(f, "id") == Int(s.Player, "id")))
                return Error("The invitation has expired.");
            Joined(city, Int(s.Player, "id"));
            return new JsonObject();
        }

        /// <summary>Activating a ready sub-city.</summary>
        [Op(305)]
        JsonObject SubCityCreate(Session s, JsonObject req)
        {
            JsonObject city = PvpObject("subcities", Int(s.Player, "id"));
            if (Int(city, "status") != 2) return Error("The sub-city is not ready.");
            city["status"] = 3;
            return new JsonObject();
        }
    }
}
