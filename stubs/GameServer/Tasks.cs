// Part of the plain stand-in game server: tasks (1601, pushes 1602/1609), daily tasks and chests
// (1604-1606, 1608), sign-in (1605 type 1, 1607), online rewards (1611, 1612), weekend trade (1610),
// rankings (1801), activities (2101), the monarch profile (218, 206, 1802, 119) and account binding
// (208). Data: world "tasks" (per player under "players", keyed by player id). A task or daily task
// names the request ("op") that finishes it; that request's reply carries the push.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed partial class Server
    {
        JsonObject TasksArea { get { return World["tasks"].AsObject(); } }

        /// <summary>The player's own task data; a copy of "start" at the player's first request.</summary>
        JsonObject TaskData(JsonObject player)
        {
            JsonObject players = TasksArea["players"].AsObject();
            string id = Int(player, "id").ToString();
            if (players[id] == null) players[id] = TasksArea["start"].DeepClone();
            return players[id].AsObject();
        }

        static int At(JsonArray a, int i)
        {
            int v;
            return i < a.Count && a[i] is JsonValue n && n.TryGetValue(out v) ? v : 0;
        }

        /// <summary>Adds resources: gold and food to the player's first manor, emoney to the player.</summary>
        void Give(Session s, int gold, int food, int emoney)
        {
            JsonObject m = (JsonObject)s.Player["manors"][0];
            m["gold"] = Int(m, "gold") + gold;
            m["food"] = Int(m, "food") + food;
            s.Player["emoney"] = Int(s.Player, "emoney") + emoney;
        }

        /// <summary>The tasks and daily tasks that this request finishes: 1602 / 1609 with its reply.</summary>
        void Finished(Session s, int op)
        {
            JsonObject mine = TaskData(s.Player);
            foreach (JsonObject t in List(mine, "tasks").OfType<JsonObject>().Where(t => Int(t, "op") == op && Int(t, "status") == 0).ToList())
            {
                t["status"] = 2;
                t["isget"] = 1;
                JsonArray r = t["reward"].AsArray();
                Give(s, At(r, 0), At(r, 1), At(r, 2));
                Push(s, 1602, Without(t, "op"));
            }
            foreach (JsonObject d in List(mine, "daytasks").OfType<JsonObject>().Where(d => Int(d, "op") == op && Int(d, "daytaskstate") == 0).ToList())
            {
                d["currenttimes"] = Int(d, "currenttimes") + 1;
                if (Int(d, "currenttimes") < Int(d, "taskvolume")) continue;
                d["daytaskstate"] = 1;
                JsonObject chests = mine["daychests"].AsObject();
                chests["integral"] = Int(chests, "integral") + Int(d, "taskstar");
                Push(s, 1609, new JsonObject { ["daytaskid"] = Int(d, "daytaskid") });
            }
        }

        // ---------- tasks ----------

        [Op(1601)]
        JsonObject TaskList(Session s, JsonObject req)
        {
            JsonArray tasks = new JsonArray();
            foreach (JsonObject t in List(TaskData(s.Player), "tasks").OfType<JsonObject>().Where(t => Int(t, "status") != 2)) tasks.Add(Without(t, "op"));
            return new JsonObject { ["tasks"] = tasks };
        }

        [Op(1604)]
        JsonObject DayTasks(Session s, JsonObject req)
        {
            JsonArray list = new JsonArray();
            foreach (JsonObject d in List(TaskData(s.Player), "daytasks").OfType<JsonObject>()) list.Add(Without(d, "op"));
            return new JsonObject { ["playerdaytask"] = list };
        }

        /// <summary>Type 0: the daily chests' record; type 1: the sign-in days.</summary>
        [Op(1605)]
        JsonObject DayRewards(Session s, JsonObject req)
        {
            JsonObject mine = TaskData(s.Player);
            JsonArray list = Int(req, "type") == 0
                ? (mine["daychests"] == null ? new JsonArray() : Array(Without(mine["daychests"].AsObject(), "prizes")))
                : (JsonArray)List(mine, "signin").DeepClone();
            if (Int(req, "type") == 0 && list.Count > 0) list[0]["playerid"] = Int(s.Player, "id");
            return new JsonObject { ["type"] = Int(req, "type"), ["playerdayreward"] = list };
        }

        /// <summary>Opens a daily chest (boxid 1-5) that is ready (state 1).</summary>
        [Op(1606)]
        JsonObject DayRewardGet(Session s, JsonObject req)
        {
            JsonObject chests = TaskData(s.Player)["daychests"] as JsonObject;
            int box = Int(req, "boxid");
            if (Int(req, "type") != 0 || chests == null || box < 1 || box > 5) return Error("no such chest");
            if (Int(chests, "reward" + box + "state") != 1) return Error("this chest cannot be opened");
            chests["reward" + box + "state"] = 2;
            JsonObject prize = chests["prizes"][box - 1].AsObject();
            Give(s, Int(prize, "gold"), Int(prize, "food"), Int(prize, "emoney"));
            return new JsonObject { ["itemid"] = Int(prize, "itemid"), ["itemdescription"] = chests["itemdescription"][box - 1].DeepClone() };
        }

        /// <summary>Signs a day in (onlinenum, else the first day that can be signed; the wallet pushed, 310).</summary>
        [Op(1607)]
        JsonObject Sign(Session s, JsonObject req)
        {
            JsonArray days = List(TaskData(s.Player), "signin");
            JsonObject day = days.OfType<JsonObject>().FirstOrDefault(d => req.ContainsKey("onlinenum") ? Int(d, "time") == Int(req, "onlinenum") : Int(d, "state") == 1);
            if (day == null || Int(day, "state") != 1) return Error(day != null && Int(day, "state") == 2 ? "already signed in for this day" : "this day cannot be signed in yet");
            day["state"] = 2;
            Give(s, Int(day, "gold"), Int(day, "food"), Int(day, "emoney"));
            s.Player["lastsigntime"] = Now;
            Finished(s, 1607);
            Push(s, 310, ManorBasicInfo(s, req));
            return new JsonObject();
        }

        /// <summary>confirm 0 asks the price of new daily tasks; confirm 1 pays it (the wallet pushed, 310).</summary>
        [Op(1608)]
        JsonObject DayTasksRefresh(Session s, JsonObject req)
        {
            int price = Int(TaskData(s.Player), "refreshprice");
            if (Int(req, "confirm") == 0) return new JsonObject { ["value"] = price };
            if (Int(s.Player, "emoney") < price) return Error("not enough diamonds");
            s.Player["emoney"] = Int(s.Player, "emoney") - price;
            foreach (JsonObject d in List(TaskData(s.Player), "daytasks").OfType<JsonObject>().Where(d => Int(d, "daytaskstate") == 0)) d["currenttimes"] = 0;
            Push(s, 310, ManorBasicInfo(s, req));
            return new JsonObject();
        }

        /// <summary>The time served (seconds): before this log-in, and since.</summary>
        int OnlineTime(Session s) { return Int(TaskData(s.Player), "onlinetime") + Now - s.LoginTime; }

        /// <summary>The online-time rewards and the time served (seconds).</summary>
        [Op(1612)]
        JsonObject OnlineRewards(Session s, JsonObject req)
        {
            JsonObject mine = TaskData(s.Player);
            return new JsonObject { ["list"] = List(mine, "online").DeepClone(), ["time"] = OnlineTime(s) };
        }

        /// <summary>Claims an online-time reward (index) once its minutes are served (the wallet pushed, 310).</summary>
        [Op(1611)]
        JsonObject OnlineRewardGet(Session s, JsonObject req)
        {
            JsonObject r = List(TaskData(s.Player), "online").OfType<JsonObject>().FirstOrDefault(x => Int(x, "index") == Int(req, "index"));
            if (r == null) return Error("no such reward");
            if (Int(r, "state") != 0) return Error("already claimed");
            if (OnlineTime(s) < Int(r, "mine") * 60) return Error("not online long enough yet");
            r["state"] = 1;
            Give(s, Int(r, "gold"), Int(r, "food"), Int(r, "emoney"));
            Push(s, 310, ManorBasicInfo(s, req));
            return new JsonObject();
        }

        // ---------- trade, rankings, activities ----------

        /// <summary>Weekend trade: type 0 asks the state; 1 takes the normal reward, 2 the multiplied one.</summary>
        [Op(1610)]
        JsonObject Trade(Session s, JsonObject req)
        {
            JsonObject t = TaskData(s.Player)["trade"].AsObject();
            int type = Int(req, "type");
            if (type != 0)
            {
                if (Now < Int(t, "next")) return Error("the next trade is not ready yet");
                int times = type == 2 ? Int(t, "multiple") : 1;
                Give(s, Int(t, "money") * times, Int(t, "food") * times, 0);
                t["next"] = Now + Int(t, "period");
            }
            int next = Math.Max(Int(t, "next"), Now);
            return new JsonObject
            {
                ["state"] = Now >= Int(t, "next") ? 0 : 1,
                ["stime"] = next, ["etime"] = next + Int(t, "period"), ["ntime"] = Now,
                ["money"] = Int(t, "money"), ["food"] = Int(t, "food"), ["multiple"] = Int(t, "multiple"),
            };
        }

        /// <summary>A page of a ranking board (type 1 heroes, 2 resources, 3 manor level, 4 attack), best first.</summary>
        /// <summary>The boards (type 0: the arena's).</summary>
        [Op(1801)]
        JsonObject Rank(Session s, JsonObject req)
        {
            const int perpage = 10;
            int type = Int(req, "type"), page = Math.Max(1, Int(req, "page"));
            if (type == 0) return ArenaBoard(s, req);
            JsonArray board = TasksArea["rankings"][type.ToString()] as JsonArray ?? new JsonArray();
            JsonArray rows = new JsonArray();
            for (int i = (page - 1) * perpage; i < board.Count && i < page * perpage; i++)
            {
                JsonObject row = (JsonObject)board[i].DeepClone();
                row["rank"] = i + 1;
                rows.Add(row);
            }
            string key = type == 1 ? "heros" : type == 2 ? "resources" : type == 3 ? "manorslev" : "playeratk";
            return new JsonObject
            {
                ["type"] = type, [key] = rows, ["nexttime"] = Now + 3600,
                ["pageinfo"] = new JsonObject { ["now"] = page, ["max"] = Math.Max(1, (board.Count + perpage - 1) / perpage), ["perpage"] = perpage, ["total"] = board.Count },
            };
        }

        [Op(2101)]
        JsonObject Activities(Session s, JsonObject req)
        {
            return new JsonObject { ["quests"] = TasksArea["activities"].DeepClone() };
        }

        // ---------- monarch profile, account ----------

        [Op(218)]
        JsonObject MonarchInfo(Session s, JsonObject req)
        {
            JsonObject p = PlayerById(Int(req, "id"));
            if (p == null) return Error("no such player");
            JsonObject mine = TaskData(p);
            return new JsonObject
            {
                ["id"] = Int(p, "id"), ["name"] = Str(p, "name"), ["picid"] = Int(p, "icon"),
                ["officialname"] = Str(mine, "officialname"),
                ["heronumber"] = p["heros"] is JsonArray h ? h.Count : 0,
                ["manornumber"] = p["manors"].AsArray().Count,
                ["lbs"] = Str(p, "address"), ["mail"] = Str(mine, "mail"), ["context"] = Str(mine, "context"),
            };
        }

        /// <summary>Signature (desc) and head icon.</summary>
        [Op(206)]
        JsonObject UpdateInfo(Session s, JsonObject req)
        {
            TaskData(s.Player)["context"] = Str(req, "desc");
            s.Player["icon"] = Int(req, "icon", Int(s.Player, "icon"));
            Finished(s, 206);
            return new JsonObject();
        }

        /// <summary>Today's salary: resource [gold, food, prestige]; UserInfo salary 0 = not yet taken.</summary>
        [Op(1802)]
        JsonObject Salary(Session s, JsonObject req)
        {
            if (Int(s.Player, "salary") != 0) return Error("salary already taken today");
            JsonArray pay = List(TaskData(s.Player), "salary");
            int gold = At(pay, 0), food = At(pay, 1), prestige = At(pay, 2);
            s.Player["salary"] = 1;
            s.Player["prestige"] = Int(s.Player, "prestige") + prestige;
            Give(s, gold, food, 0);
            return new JsonObject { ["resource"] = Array(gold, food, prestige) };
        }

        /// <summary>A gift code, once per player.</summary>
        [Op(119)]
        JsonObject GiftCode(Session s, JsonObject req)
        {
            string code = Str(req, "code");
            JsonObject gift = TasksArea["giftcodes"][code] as JsonObject;
            if (gift == null) return Error("invalid code");
            JsonArray used = List(TaskData(s.Player), "usedcodes");
            if (used.Any(u => u.ToString() == code)) return Error("code already used");
            used.Add(code);
            Give(s, Int(gift, "gold"), Int(gift, "food"), Int(gift, "emoney"));
            return new JsonObject { ["gold"] = Int(gift, "gold"), ["food"] = Int(gift, "food"), ["emoney"] = Int(gift, "emoney") };
        }

        /// <summary>Binds the account: mail address as user id, nickname, password (MD5).</summary>
        [Op(208)]
        JsonObject ChangeInfo(Session s, JsonObject req)
        {
            string account = Str(req, "accountid");
            if (Players.OfType<JsonObject>().Any(p => p != s.Player && Str(p, "userid") == account)) return Error("this account is already bound");
            s.Player["userid"] = account;
            s.Player["pwd"] = Str(req, "pwd");
            s.Player["name"] = Str(req, "name");
            TaskData(s.Player)["mail"] = account;
            Finished(s, 208);
            return new JsonObject();
        }
    }
}
