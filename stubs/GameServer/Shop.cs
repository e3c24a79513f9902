// Part of the plain stand-in game server: the shop, lottery wheel, VIP cards and daily pack, march
// orders, the bag (list, use, sell) and billing. Data: world "shop" (goods, item kinds, cards,
// prices, wheel); the player's items are in its "items" ({id, itemid, num}; the kind's fields are
// added when listed). Billing answers unpaid.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed partial class Server
    {
        JsonObject ShopData { get { return World["shop"].AsObject(); } }

        JsonObject ItemKind(int itemid)
        {
            JsonNode k = ShopData["items"][itemid.ToString()];
            return k == null ? new JsonObject() : k.AsObject();
        }

        /// <summary>Takes the cost from diamonds (moneytype 0) or the manor's gold (1); false when short.</summary>
        bool Pay(Session s, JsonObject manor, int moneytype, int cost)
        {
            JsonObject from = moneytype == 1 ? manor : s.Player;
            string key = moneytype == 1 ? "gold" : "emoney";
            if (cost < 0 || Int(from, key) < cost) return false;
            from[key] = Int(from, key) - cost;
            return true;
        }

        void AddItem(Session s, int itemid, int num)
        {
            JsonArray items = Items(s);
            if (ItemKind(itemid)["equipment"] != null)
            {
                for (int i = 0; i < num; i++) items.Add(new JsonObject { ["id"] = NextId(), ["itemid"] = itemid, ["num"] = 1 });
                return;
            }
            JsonObject have = items.OfType<JsonObject>().FirstOrDefault(x => Int(x, "itemid") == itemid);
            if (have != null) have["num"] = Int(have, "num") + num;
            else items.Add(new JsonObject { ["id"] = NextId(), ["itemid"] = itemid, ["num"] = num });
        }

        /// <summary>Adds gold, food, emoney or prosurplus (amounts times n) to the manor or the player.</summary>
        void Grant(Session s, JsonObject manor, JsonObject what, int n)
        {
            foreach (string k in new[] { "gold", "food" }) manor[k] = Int(manor, k) + Int(what, k) * n;
            foreach (string k in new[] { "emoney", "prosurplus" }) s.Player[k] = Int(s.Player, k) + Int(what, k) * n;
        }

        /// <summary>A page of a list and its pageinfo (perpage 0: all).</summary>
        static JsonObject Page(JsonNode[] all, int page, int perpage, string key)
        {
            int per = perpage > 0 ? perpage : Math.Max(all.Length, 1);
            int max = Math.Max(1, (all.Length + per - 1) / per);
            JsonArray list = new JsonArray();
            foreach (JsonNode n in all.Skip(page * per).Take(per)) list.Add(n.DeepClone());
            return new JsonObject
            {
                [key] = list,
                ["pageinfo"] = new JsonObject { ["now"] = page, ["max"] = max, ["perpage"] = perpage, ["total"] = all.Length },
            };
        }

        // ---------- shop ----------

        [Op(901)]
        JsonObject ShopList(Session s, JsonObject req)
        {
            int tab = Int(req, "tab");
            JsonNode[] goods = ShopData["goods"].AsArray().OfType<JsonObject>().Where(g => Int(g, "tab") == tab).Select(g => (JsonNode)Without(g, "tab")).ToArray();
            JsonObject r = Page(goods, Int(req, "page"), Int(req, "perpage"), "goods");
            r["tabid"] = tab;
            return r;
        }

        [Op(902)]
        JsonObject ShopBuy(Session s, JsonObject req)
        {
            JsonObject g = ShopData["goods"].AsArray().OfType<JsonObject>().FirstOrDefault(x => Int(x, "id") == Int(req, "id"));
            int num = Int(req, "num");
            if (g == null || num <= 0) return Error("no such goods");
            if (!Pay(s, OwnManor(s, req), Int(g, "moneytype"), Int(g, "price") * num)) return Error("not enough money");
            AddItem(s, Int(g, "itemid"), num);
            return new JsonObject();
        }

        /// <summary>Billing (SMS, 91/DK orders, App Store receipts): unpaid.</summary>
        [Op(904, 905)]
        JsonObject Billing(Session s, JsonObject req) { return Error("unpaid"); }

        // ---------- march orders ----------

        /// <summary>confirm 0: the quote; confirm 1: the purchase, then the new count pushed (310).</summary>
        [Op(714)]
        JsonObject MarchOrdersBuy(Session s, JsonObject req)
        {
            if (Int(req, "type") != 0) return ArenaBuy(s, req);
            JsonObject j = ShopData["junling"].AsObject();
            int count = Int(j, "count"), price = Int(j, "price"), confirm = Int(req, "confirm");
            if (confirm == 1)
            {
                if (!Pay(s, OwnManor(s, req), 0, price)) return Error("not enough diamonds");
                s.Player["prosurplus"] = Int(s.Player, "prosurplus") + count;
                Push(s, 310, ManorBasicInfo(s, req));
            }
            return new JsonObject { ["count"] = count, ["price"] = price, ["confirm"] = confirm };
        }

        // ---------- VIP ----------

        [Op(906)]
        JsonObject VipCards(Session s, JsonObject req)
        {
            JsonArray goods = new JsonArray();
            foreach (JsonObject c in ShopData["vipcards"].AsArray().OfType<JsonObject>()) goods.Add(Without(c, "days"));
            return new JsonObject { ["goods"] = goods };
        }

        JsonObject VipBuff(Session s)
        {
            return s.Player["buffs"].AsArray().OfType<JsonObject>().FirstOrDefault(b => Int(b, "buffsubtype") == 6 && Int(b, "etime") > Now);
        }

        /// <summary>A card adds its days to the VIP buff (buffsubtype 6).</summary>
        [Op(907)]
        JsonObject VipCardBuy(Session s, JsonObject req)
        {
            JsonObject c = ShopData["vipcards"].AsArray().OfType<JsonObject>().FirstOrDefault(x => Int(x, "id") == Int(req, "id"));
            if (c == null) return Error("no such card");
            if (!Pay(s, OwnManor(s, req), Int(c, "moneytype"), Int(c, "price"))) return Error("not enough money");
            JsonObject buff = VipBuff(s);
            if (buff == null)
            {
                buff = new JsonObject { ["buffid"] = NextId(), ["bufftype"] = 1, ["buffsubtype"] = 6, ["number"] = 1, ["value"] = 0, ["stime"] = Now, ["etime"] = Now };
                s.Player["buffs"].AsArray().Add(buff);
            }
            buff["etime"] = Int(buff, "etime") + Int(c, "days") * 86400;
            s.Player["vip"] = 1;
            return new JsonObject();
        }

        /// <summary>The daily VIP pack: type 0 asks (canpick, resource [gold, food]), type 1 claims.</summary>
        [Op(221)]
        JsonObject VipDayPack(Session s, JsonObject req)
        {
            JsonObject picked = ShopData["vippicked"].AsObject();
            string pid = Str(s.Player, "id"), today = DateTime.UtcNow.ToString("yyyy-MM-dd");
            bool can = VipBuff(s) != null && Str(picked, pid) != today;
            JsonArray pack = ShopData["vippack"].AsArray();
            if (Int(req, "type") == 0)
                return new JsonObject { ["canpick"] = can ? 1 : 0, ["resource"] = pack.DeepClone() };
            if (!can) return Error("no VIP pack to claim");
            picked[pid] = today;
            Grant(s, OwnManor(s, req), new JsonObject { ["gold"] = (int)pack[0], ["food"] = (int)pack[1] }, 1);
            return new JsonObject();
        }

        // ---------- lottery wheel ----------

        /// <summary>Picks the next prize for the player and grants it.</summary>
        JsonObject Spin(Session s, JsonObject req, JsonObject wheel, int type)
        {
            JsonArray prizes = wheel["prizes"].AsArray();
            JsonObject spins = wheel["spins"].AsObject();
            string pid = Str(s.Player, "id");
            int n = Int(spins, pid);
            spins[pid] = n + 1;
            JsonObject prize = (JsonObject)prizes[n % prizes.Count];
            int ptype = Int(prize, "type"), number = Int(prize, "number");
            JsonObject manor = OwnManor(s, req);
            if (ptype == 1) manor["gold"] = Int(manor, "gold") + number;
            else if (ptype == 2) manor["food"] = Int(manor, "food") + number;
            else if (ptype == 5) s.Player["emoney"] = Int(s.Player, "emoney") + number;
            else if (ptype == 3 || ptype == 4) AddItem(s, Int(prize, "itemid"), number);
            return new JsonObject { ["type"] = type, ["getprize"] = prize.DeepClone(), ["prizes"] = prizes.DeepClone() };
        }

        /// <summary>
        /// type 0: the free spin when its time has come (else only the next time); type 1: a paid
        /// spin, confirm 0 quoting its price (value), confirm 1 paying it (ret 18 when short);
        /// type 2/3 (arena, VIP): a spin.
        /// </summary>
        [Op(1701)]
        JsonObject LotteryList(Session s, JsonObject req)
        {
            JsonObject wheel = ShopData["lottery"].AsObject();
            int type = Int(req, "type");
            if (type == 0)
            {
                int next = Int(s.Player, "nextlotterytime");
                if (next > Now) return new JsonObject { ["type"] = 0, ["time"] = next };
                s.Player["nextlotterytime"] = Now + Int(wheel, "interval");
                JsonObject r = Spin(s, req, wheel, 0);
                r["time"] = Int(s.Player, "nextlotterytime");
                return r;
            }
            if (type == 1)
            {
                int price = Int(wheel, "price");
                if (Int(req, "confirm") == 0) return new JsonObject { ["type"] = 1, ["value"] = price };
                if (!Pay(s, OwnManor(s, req), 0, price)) return new JsonObject { ["ret"] = 18, ["errmsg"] = "not enough diamonds" };
            }
            return Spin(s, req, wheel, type);
        }

        /// <summary>type 0: the notices; type 1: a player's notice (content, a JSON string) kept.</summary>
        [Op(1704)]
        JsonObject LotteryNotice(Session s, JsonObject req)
        {
            JsonArray notices = ShopData["notices"].AsArray();
            if (Int(req, "type") == 1) notices.Add(new JsonObject { ["content"] = Str(req, "content") });
            return new JsonObject { ["notices"] = notices.DeepClone() };
        }

        // ---------- bag ----------

        /// <summary>A page of a bag tab (perpage 0: the whole tab): each item with its kind's fields.</summary>
        [Op(1001)]
        JsonObject BagInfo(Session s, JsonObject req)
        {
            int tab = Int(req, "tab");
            JsonNode[] items = Items(s).OfType<JsonObject>().Select(x =>
            {
                JsonObject i = Without(ItemKind(Int(x, "itemid")), "use");
                foreach (var kv in x) i[kv.Key] = kv.Value.DeepClone();
                return i;
            }).Where(i => TabOf(i) == tab).Select(i => (JsonNode)Without(i, "tab", "skill")).ToArray();
            JsonObject r = Page(items, Int(req, "page"), Int(req, "perpage"), "items");
            r["tab"] = tab;
            return r;
        }

        /// <summary>Uses num of an item: its kind's "use" (gold, food, emoney, prosurplus) is granted.</summary>
        [Op(1101)]
        JsonObject ItemUse(Session s, JsonObject req)
        {
            if (req.ContainsKey("targetid")) return MarchSpeedUp(s, req);
            JsonObject item = Items(s).OfType<JsonObject>().FirstOrDefault(x => Int(x, "id") == Int(req, "id"));
            int num = Int(req, "num", 1);
            if (item == null || num <= 0 || Int(item, "num") < num) return Error("no such item");
            JsonObject use = ItemKind(Int(item, "itemid"))["use"] as JsonObject;
            if (use == null) return Error("this item cannot be used here");
            Grant(s, OwnManor(s, req), use, num);
            item["num"] = Int(item, "num") - num;
            if (Int(item, "num") == 0) Items(s).Remove(item);
            return new JsonObject();
        }

        /// <summary>Sells items (ids) for the sellprice the bag lists (the item's own, else its kind's) in gold.</summary>
        [Op(1206)]
        JsonObject ItemSell(Session s, JsonObject req)
        {
            JsonObject manor = OwnManor(s, req);
            JsonArray ids = req["ids"] as JsonArray ?? new JsonArray();
            JsonObject[] sold = Items(s).OfType<JsonObject>().Where(x => ids.Any(i => (int)i == Int(x, "id"))).ToArray();
            if (sold.Length == 0) return Error("no such item");
            foreach (JsonObject x in sold)
            {
                manor["gold"] = Int(manor, "gold") + Int(x, "sellprice", Int(ItemKind(Int(x, "itemid")), "sellprice")) * Int(x, "num");
                Items(s).Remove(x);
            }
            return new JsonObject();
        }
    }
}
