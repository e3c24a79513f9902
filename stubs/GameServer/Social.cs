// Part of the plain stand-in game server: chat, mail and battle reports, friends (world "social").
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed partial class Server
    {
        JsonObject Social { get { return World["social"].AsObject(); } }

        /// <summary>The list under social[area][player id], made as needed.</summary>
        JsonArray SocialList(string area, int playerId)
        {
            JsonObject a = Social[area] as JsonObject;
            if (a == null) Social[area] = a = new JsonObject();
            JsonArray list = a[playerId.ToString()] as JsonArray;
            if (list == null) a[playerId.ToString()] = list = new JsonArray();
            return list;
        }

        JsonObject PlayerByName(string name) { return Players.OfType<JsonObject>().FirstOrDefault(p => Str(p, "name") == name); }

        /// <summary>The logged-in sessions of a player (every logged-in session when playerId is 0).</summary>
        Session[] SessionsOf(int playerId)
        {
            lock (m_sessions) return m_sessions.Where(x => x.Player != null && (playerId == 0 || Int(x.Player, "id") == playerId)).ToArray();
        }

        static bool Contains(JsonArray list, int id) { return list.Any(n => (int)n == id); }

        static void Remove(JsonArray list, int id)
        {
            foreach (JsonNode n in list.Where(n => (int)n == id).ToList()) list.Remove(n);
        }

        // ---------- chat ----------

        /// <summary>A chat (msg: its JSON as a string): back to the sender, on to its receivers
        /// (public: every other session; private: the receiver's, or kept until the receiver pulls).</summary>
        [Op(102)]
        JsonObject Chat(Session s, JsonObject req)
        {
            JsonObject chat = new JsonObject
            {
                ["sender"] = Str(s.Player, "name"),
                ["id"] = Int(s.Player, "id"),
                ["channel"] = Int(req, "channel"),
                ["receiver"] = Str(req, "receiver"),
                ["msg"] = Str(req, "msg"),
            };
            if (Int(req, "channel") == 2)
            {
                JsonObject to = PlayerByName(Str(req, "receiver"));
                if (to == null) return Error("no such player");
                if (!SessionsOf(Int(to, "id")).Any()) SocialList("offline", Int(to, "id")).Add(chat.DeepClone());
                else PushNow(Int(to, "id"), 102, (JsonObject)chat.DeepClone());
            }
            else
            {
                JsonObject push = (JsonObject)chat.DeepClone();
                push["op"] = 102;
                push["ret"] = 0;
                foreach (Session o in SessionsOf(0).Where(o => o != s)) Send(o, new List<JsonObject> { (JsonObject)push.DeepClone() });
            }
            return chat;
        }

        /// <summary>What came while the player was away: chats kept for them, and with them the
        /// notices (130), the unread mail counts (809) and the waiting friend requests (1404).</summary>
        [Op(118)]
        JsonObject OfflineChats(Session s, JsonObject req)
        {
            int me = Int(s.Player, "id");
            JsonArray chats = SocialList("offline", me);
            JsonObject r = new JsonObject();
            if (chats.Count > 0) r["chats"] = chats.DeepClone();
            chats.Clear();
            if (Social["notices"] is JsonArray notices)
                foreach (JsonNode n in notices) Push(s, 130, new JsonObject { ["noticebody"] = n.DeepClone() });
            Push(s, 809, MailCounts(me));
            int requests = SocialList("requests", me).Count;
            if (requests > 0) Push(s, 1404, new JsonObject { ["num"] = requests });
            return r;
        }

        // ---------- mail and battle reports ----------

        IEnumerable<JsonObject> MailsOf(int playerId) { return Social["mails"].AsArray().OfType<JsonObject>().Where(m => Int(m, "owner") == playerId); }

        /// <summary>809: newmailnums = unread total, then by type 1..4.</summary>
        JsonObject MailCounts(int playerId)
        {
            List<JsonObject> unread = MailsOf(playerId).Where(m => Int(m, "read") == 0).ToList();
            JsonArray nums = Array(unread.Count);
            for (int type = 1; type <= 4; type++) nums.Add(unread.Count(m => Int(m, "type") == type));
            return new JsonObject { ["newmailnums"] = nums };
        }

        /// <summary>One page of the player's mails of a type; no "mails" when there are none.</summary>
        [Op(801)]
        JsonObject MailList(Session s, JsonObject req)
        {
            int type = Int(req, "type");
            JsonArray mails = new JsonArray();
            foreach (JsonObject m in MailsOf(Int(s.Player, "id")).Where(m => Int(m, "type") == type))
                mails.Add(Without(m, "owner", "content", "warid", "istar"));
            JsonObject r = new JsonObject { ["type"] = type };
            if (mails.Count > 0) r["mails"] = mails;
            return r;
        }

        /// <summary>A mail or a battle report with its content.</summary>
        [Op(804)]
        JsonObject MailContent(Session s, JsonObject req)
        {
            JsonObject m = MailsOf(Int(s.Player, "id")).FirstOrDefault(x => Int(x, "id") == Int(req, "id"));
            if (m == null) return Error("no such mail");
            return Without(m, "owner");
        }

        [Op(805)]
        JsonObject MailRead(Session s, JsonObject req)
        {
            int me = Int(s.Player, "id");
            HashSet<int> ids = new HashSet<int>((req["ids"] as JsonArray ?? new JsonArray()).Select(n => (int)n));
            foreach (JsonObject m in MailsOf(me).Where(m => ids.Contains(Int(m, "id")))) m["read"] = 1;
            Push(s, 809, MailCounts(me));
            return new JsonObject();
        }

        /// <summary>Deletes the mails named by ids, or else all of the type.</summary>
        [Op(803)]
        JsonObject MailDelete(Session s, JsonObject req)
        {
            int me = Int(s.Player, "id");
            JsonArray ids = req["ids"] as JsonArray;
            JsonArray all = Social["mails"].AsArray();
            foreach (JsonObject m in MailsOf(me).Where(m => ids != null ? Contains(ids, Int(m, "id")) : Int(m, "type") == Int(req, "type")).ToList())
                all.Remove(m);
            Push(s, 809, MailCounts(me));
            return new JsonObject();
        }

        /// <summary>A mail from the player to each receiver id; their unread counts go to them.</summary>
        [Op(802)]
        JsonObject MailSend(Session s, JsonObject req)
        {
            foreach (JsonNode n in req["receiver"] as JsonArray ?? new JsonArray())
            {
                JsonObject to = PlayerById((int)n);
                if (to == null) return Error("no such player");
                Social["mails"].AsArray().Add(new JsonObject
                {
                    ["id"] = NextId(), ["owner"] = Int(to, "id"), ["type"] = 2, ["subtype"] = 0,
                    ["sender"] = Str(s.Player, "name"), ["senderID"] = Int(s.Player, "id"), ["icon"] = Int(s.Player, "icon"),
                    ["title"] = Str(req, "title"), ["content"] = Str(req, "content"), ["time"] = Now, ["read"] = 0,
                });
                PushNow(Int(to, "id"), 809, MailCounts(Int(to, "id")));
            }
            return new JsonObject();
        }

        // ---------- friends ----------

        JsonObject FriendEntry(JsonObject p, int status)
        {
            JsonArray manors = p["manors"] as JsonArray;
            return new JsonObject
            {
                ["id"] = Int(p, "id"), ["name"] = Str(p, "name"), ["pic"] = Int(p, "icon"),
                ["citylv"] = manors != null && manors.Count > 0 ? Int((JsonObject)manors[0], "lev") : 0,
                ["corps"] = "", ["lbs"] = Str(p, "lbs"),
                ["status"] = Array(0, 0, status),
            };
        }

        /// <summary>type 0 friends, 1 requests to the player, 3 friends to invite (and the sub-city's helper), 4 others to meet.</summary>
        [Op(1401)]
        JsonObject FriendList(Session s, JsonObject req)
        {
            int me = Int(s.Player, "id"), type = Int(req, "type");
            JsonArray friends = SocialList("friends", me), requests = SocialList("requests", me);
            IEnumerable<JsonObject> list;
            if (type == 1) list = requests.Select(n => PlayerById((int)n));
            else if (type == 4) list = Players.OfType<JsonObject>().Where(p => Int(p, "id") != me && !Contains(friends, Int(p, "id")));
            else list = friends.Select(n => PlayerById((int)n));
            JsonArray result = new JsonArray();
            foreach (JsonObject p in list.Where(p => p != null)) result.Add(FriendEntry(p, type == 1 || type == 4 ? 0 : 1));
            if (type == 3) result.Add(SubCityHelper());
            return new JsonObject { ["type"] = type, ["friends"] = result };
        }

        /// <summary>type 0: accepts the other's request, or else asks them (1404 to them);
        /// type 1: ignores their request. The other is named by id, or by name when id is 0.</summary>
        [Op(1402)]
        JsonObject FriendAdd(Session s, JsonObject req)
        {
            int me = Int(s.Player, "id");
            JsonObject other = Int(req, "id") != 0 ? PlayerById(Int(req, "id")) : PlayerByName(Str(req, "name"));
            if (other == null || Int(other, "id") == me) return Error("no such player");
            int id = Int(other, "id");
            JsonArray mine = SocialList("requests", me);
            if (Int(req, "type") == 1) Remove(mine, id);
            else if (Contains(mine, id))
            {
                Remove(mine, id);
                SocialList("friends", me).Add(id);
                SocialList("friends", id).Add(me);
            }
            else if (!Contains(SocialList("friends", me), id))
            {
                JsonArray theirs = SocialList("requests", id);
                if (!Contains(theirs, me)) theirs.Add(me);
                PushNow(id, 1404, new JsonObject { ["num"] = theirs.Count });
            }
            return new JsonObject { ["id"] = id };
        }

        [Op(1403)]
        JsonObject FriendDelete(Session s, JsonObject req)
        {
            int me = Int(s.Player, "id");
            foreach (JsonNode n in req["ids"] as JsonArray ?? new JsonArray())
            {
                Remove(SocialList("friends", me), (int)n);
                Remove(SocialList("friends", (int)n), me);
            }
            return new JsonObject();
        }
    }
}
