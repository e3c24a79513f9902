// Part of the plain stand-in game server: log-in, the player's info, manors, heartbeat.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed partial class Server
    {
        /// <summary>The login reply: the account's ids, and its userid/pwd only when it is new.</summary>
        JsonObject LoginReply(Session s, JsonObject player, bool isNew)
        {
            if (s.Player != player) PushNow(Int(player, "id"), 104, new JsonObject()); // the account's other sessions: logged in elsewhere
            s.Player = player;
            s.LoginTime = Now;
            DayOfWeek day = DateTime.Now.DayOfWeek;
            int weekday = World.ContainsKey("weekday") ? Int(World, "weekday") : (day == DayOfWeek.Saturday || day == DayOfWeek.Sunday ? 1 : 0);
            JsonObject r = new JsonObject
            {
                ["id"] = Int(player, "id"),
                ["ucid"] = Int(player, "ucid"),
                ["festivaltype"] = 0,
                ["weekday"] = weekday,
                ["allonlinetime"] = Int(player, "allonlinetime"),
                ["onlinelist"] = player["onlinelist"] == null ? new JsonArray() : player["onlinelist"].DeepClone(),
            };
            if (isNew)
            {
                r["userid"] = Str(player, "userid");
                r["pwd"] = Str(player, "pwd");
            }
            return r;
        }

        /// <summary>A new player from the world's template, with its own ids.</summary>
        JsonObject NewPlayer(string userid, string pwd, int ucid)
        {
            JsonObject p = (JsonObject)World["newplayer"].DeepClone();
            int id = NextId();
            p["id"] = id;
            p["ucid"] = ucid;
            p["userid"] = userid ?? ("guest" + id);
            p["pwd"] = pwd ?? "";
            p["name"] = Str(p, "name") + id;
            p["creattime"] = Now;
            foreach (JsonObject m in p["manors"].AsArray().OfType<JsonObject>())
            {
                m["id"] = NextId();
                foreach (JsonObject h in m["houses"].AsArray().OfType<JsonObject>()) h["id"] = NextId();
            }
            Players.Add(p);
            return p;
        }

        /// <summary>
        /// UC sign-in: the session id names the UC account ("account:session"). The account view's
        /// log-in and register go out on the same op, with userid and pwd.
        /// </summary>
        [Op(121)]
        JsonObject UcLogin(Session s, JsonObject req)
        {
            if (req.ContainsKey("userid")) return Login(s, req);
            string sid = Str(req, "sid");
            int ucid;
            if (!int.TryParse(sid.Split(':')[0], out ucid)) return Error("invalid session");
            JsonObject player = Players.OfType<JsonObject>().FirstOrDefault(p => Int(p, "ucid") == ucid);
            bool isNew = player == null;
            if (isNew) player = NewPlayer(null, null, ucid);
            return LoginReply(s, player, isNew);
        }

        /// <summary>Account log-in (loginmode 0) or register (1); "no"/"no" registers a guest.</summary>
        [Op(101)]
        JsonObject Login(Session s, JsonObject req)
        {
            string userid = Str(req, "userid"), pwd = Str(req, "pwd");
            JsonObject player;
            if (userid.StartsWith("PT_SGMZ "))
            {
                int ucid = int.Parse(userid.Substring(8));
                player = Players.OfType<JsonObject>().FirstOrDefault(p => Int(p, "ucid") == ucid);
                return player == null ? Error("no such account") : LoginReply(s, player, false);
            }
            player = Players.OfType<JsonObject>().FirstOrDefault(p => Str(p, "userid") == userid);
            if (Int(req, "loginmode") == 1)
            {
                if (userid == "no" && pwd == "no") return LoginReply(s, NewPlayer(null, Guid.NewGuid().ToString("N").Substring(0, 12), 0), true);
                if (player != null) return Error("account exists");
                return LoginReply(s, NewPlayer(userid, pwd, 0), true);
            }
            if (player == null || Str(player, "pwd") != pwd) return Error("wrong account or password");
            return LoginReply(s, player, false);
        }

        [Op(103)]
        JsonObject Heartbeat(Session s, JsonObject req) { return new JsonObject(); }

        /// <summary>The player's info (UserInfo keys), or another player's when id names one.</summary>
        [Op(201)]
        JsonObject UserInfo(Session s, JsonObject req)
        {
            JsonObject p = req.ContainsKey("id") ? PlayerById(Int(req, "id")) : s.Player;
            if (p == null) return Error("no such player");
            return Without(p, "manors", "pwd", "userid", "ucid", "onlinelist", "items", "heros");
        }

        [Op(301)]
        JsonObject ManorsInfo(Session s, JsonObject req)
        {
            JsonArray list = new JsonArray();
            foreach (JsonObject m in s.Player["manors"].AsArray().OfType<JsonObject>())
                list.Add(new JsonObject { ["id"] = Int(m, "id"), ["name"] = Str(m, "name"), ["level"] = Int(m, "lev") });
            return new JsonObject { ["manors"] = list };
        }

        /// <summary>A manor and its buildings (Manors keys), any player's.</summary>
        [Op(302)]
        JsonObject ManorBuildings(Session s, JsonObject req)
        {
            JsonObject m = ManorById(Int(req, "manorid"));
            if (m == null) return Error("no such manor");
            foreach (JsonObject h in Houses(m)) RefreshStatus(h);
            JsonObject r = Without(m);
            r["now"] = Now;
            return r;
        }

        /// <summary>The manor's resources and level, and the player's money.</summary>
        [Op(310)]
        JsonObject ManorBasicInfo(Session s, JsonObject req)
        {
            JsonObject m = OwnManor(s, req);
            JsonObject r = new JsonObject { ["id"] = Int(m, "id") };
            foreach (string k in new[] { "food", "gold", "lev", "levexp", "nextlevexp", "lastlevexp", "popnow", "popmax" }) r[k] = Int(m, k);
            r["castleexp"] = Int(m, "levexp");
            r["emoney"] = Int(s.Player, "emoney");
            r["prosurplus"] = Int(s.Player, "prosurplus");
            r["buffs"] = s.Player["buffs"] == null ? new JsonArray() : s.Player["buffs"].DeepClone();
            return r;
        }

        /// <summary>The player's location (LBS): kept.</summary>
        [Op(115)]
        JsonObject Location(Session s, JsonObject req)
        {
            if (req.ContainsKey("lbs")) s.Player["lbs"] = req["lbs"].DeepClone();
            if (req.ContainsKey("address")) s.Player["address"] = req["address"].DeepClone();
            return new JsonObject();
        }
    }
}
