// Part of the plain stand-in game server: soldiers, technology, generals, the tavern, and the
// generals' equipment and skill books. Generals are the player's "heros", the bag its "items";
// the rest (troops, what each kind of building offers by houseid, the tavern, training) is per
// player under World["army"][player id].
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

        /// <summary>A list under o, made empty on first use.</summary>
        static JsonArray List(JsonObject o, string key)
        {
            if (o[key] == null) o[key] = new JsonArray();
            return o[key].AsArray();
        }

        static JsonObject ById(JsonArray list, int id) { return list.OfType<JsonObject>().FirstOrDefault(x => Int(x, "id") == id); }

        static JsonObject HouseById(JsonObject manor, int id) { return ById(List(manor, "houses"), id); }

        /// <summary>To a building's info (401): what it offers (the main city: the troops).</summary>
        void ArmyInfo(Session s, JsonObject house, JsonObject r)
        {
            if (Int(house, "housetype") == 100) r["soldiers"] = List(ArmyOf(s), "soldiers").DeepClone();
            JsonNode offers = ArmyOf(s)["buildings"]?[Int(house, "houseid").ToString()];
            if (offers != null) foreach (var kv in offers.AsObject()) r[kv.Key] = kv.Value.DeepClone();
        }

        /// <summary>The building starts its work until etime; the manor pays for it.</summary>
        JsonObject StartWork(JsonObject manor, JsonObject house, int gold, int food, int seconds, int soldierid, int num)
        {
            manor["gold"] = Int(manor, "gold") - gold;
            manor["food"] = Int(manor, "food") - food;
            int etime = Now + seconds;
            house["status"] = 3;
            house["harvest"] = new JsonObject { ["stime"] = Now, ["etime"] = etime, ["soldierid"] = soldierid, ["num"] = num };
            return new JsonObject { ["id"] = Int(house, "id"), ["etime"] = etime };
        }

        /// <summary>Recruits num soldiers of a type in a barracks (408 of a building that is no factory).</summary>
        JsonObject Recruit(Session s, JsonObject req)
        {
            JsonObject manor = OwnManor(s, req), house = HouseById(manor, Int(req, "houseid"));
            JsonNode offers = house == null ? null : ArmyOf(s)["buildings"]?[Int(house, "houseid").ToString()]?["soldiers"];
            JsonObject soldier = offers == null ? null : offers.AsArray().OfType<JsonObject>().FirstOrDefault(x => Int(x, "soldierid") / 100 == Int(req, "type"));
            if (soldier == null) return Error("this building cannot recruit them");
            int num = Int(req, "num");
            manor["popnow"] = Int(manor, "popnow") + Int(soldier, "pop") * num;
            return StartWork(manor, house, Int(soldier, "gold") * num, Int(soldier, "food") * num, Int(soldier, "time") * num, Int(soldier, "soldierid"), num);
        }

        /// <summary>Researches a soldier type's next level in an academy.</summary>
        [Op(409)]
        JsonObject TechnologyUp(Session s, JsonObject req)
        {
            JsonObject manor = OwnManor(s, req), house = HouseById(manor, Int(req, "playbuildid"));
            JsonNode techs = house == null ? null : ArmyOf(s)["buildings"]?[Int(house, "houseid").ToString()]?["tech"];
            JsonObject tech = techs == null ? null : techs.AsArray().OfType<JsonObject>().FirstOrDefault(x => Int(x, "soldierid") / 100 == Int(req, "soldiertype"));
            if (tech == null) return Error("this building cannot research it");
            JsonArray cost = tech["upgraderequire"].AsArray();
            return StartWork(manor, house, (int)cost[0], (int)cost[1], (int)cost[3], Int(tech, "soldierid"), 0);
        }

        JsonArray Heros(Session s) { return List(s.Player, "heros"); }

        /// <summary>The generals and their limit; without any general the list is left out.</summary>
        [Op(501)]
        JsonObject HeroInfo(Session s, JsonObject req)
        {
            JsonObject r = new JsonObject { ["heronumlimit"] = Int(ArmyOf(s), "heronumlimit") };
            if (Heros(s).Count > 0) r["heros"] = Heros(s).DeepClone();
            return r;
        }

        /// <summary>Training (confirm 3: the costs; 0: new points, for the kind's cost in gold; 1: keep them; 2: drop them).</summary>
        [Op(504)]
        JsonObject HeroWash(Session s, JsonObject req)
        {
            JsonObject hero = ById(Heros(s), Int(req, "id"));
            if (hero == null) return Error("no such general");
            JsonObject army = ArmyOf(s), r = new JsonObject { ["id"] = Int(hero, "id") };
            JsonArray points = List(hero, "point");
            switch (Int(req, "confirm"))
            {
                case 3:
                    r["moneycost"] = List(army, "washcost").DeepClone();
                    break;
                case 0:
                    if (!Pay(s, OwnManor(s, req), 1, (int)List(army, "washcost")[Int(req, "washingtype")])) return Error("not enough money");
                    hero["point"] = List(army, "washpoints")[Int(req, "washingtype")].DeepClone();
                    r["value"] = hero["point"].DeepClone();
                    break;
                case 1:
                    string[] stats = { "force", "intelligence", "control", "politics" };
                    for (int i = 0; i < stats.Length && i < points.Count; i++) hero[stats[i]] = Int(hero, stats[i]) + (int)points[i];
                    hero["point"] = new JsonArray(0, 0, 0, 0);
                    break;
                case 2:
                    hero["point"] = new JsonArray(0, 0, 0, 0);
                    break;
            }
            return r;
        }

        /// <summary>Dismisses a general.</summary>
        [Op(507)]
        JsonObject HeroFire(Session s, JsonObject req)
        {
            JsonObject hero = ById(Heros(s), Int(req, "id"));
            if (hero == null) return Error("no such general");
            Heros(s).Remove(hero);
            return new JsonObject { ["id"] = Int(hero, "id") };
        }

        JsonObject Tavern(Session s)
        {
            JsonObject army = ArmyOf(s);
            if (army["tavern"] == null) army["tavern"] = new JsonObject();
            return army["tavern"].AsObject();
        }

        /// <summary>The tavern's three slots: a general on offer, or the price of a search.</summary>
        [Op(509)]
        JsonObject GeneralList(Session s, JsonObject req)
        {
            return new JsonObject { ["heroes"] = List(Tavern(s), "heroes").DeepClone() };
        }

        /// <summary>A search in a slot, for its moneysearch (slot 0 in gold, the others in diamonds, as the window shows them):
        /// the next general of the pool is offered there.</summary>
        [Op(510)]
        JsonObject GeneralUpdate(Session s, JsonObject req)
        {
            JsonArray slots = List(Tavern(s), "heroes"), pool = List(Tavern(s), "pool");
            int type = Int(req, "type");
            if (type < 0 || type >= slots.Count) return Error("no such slot");
            if (pool.Count == 0) return Error("no general answered");
            if (!Pay(s, OwnManor(s, req), type == 0 ? 1 : 0, Int(slots[type].AsObject(), "moneysearch"))) return Error("not enough money");
            JsonNode hero = pool[0];
            pool.RemoveAt(0);
            JsonObject search = Without(slots[type].AsObject());
            slots[type] = hero;
            hero["moneysearch"] = Int(search, "moneysearch");
            return new JsonObject { ["type"] = type };
        }

        /// <summary>Hires (recruit 0, for his money, or the big hero's cost, of his moneytype) or sends away (1) the general
        /// on offer; the slot is searchable again.</summary>
        [Op(511)]
        JsonObject GeneralRecruit(Session s, JsonObject req)
        {
            JsonArray slots = List(Tavern(s), "heroes");
            JsonObject hero = slots.OfType<JsonObject>().FirstOrDefault(x => x.ContainsKey("id") && Int(x, "id") == Int(req, "id"));
            JsonObject big = Tavern(s)["bighero"] as JsonObject;
            if (hero == null && big != null && Int(big, "id") == Int(req, "id")) hero = big;
            if (hero == null) return Error("no such general on offer");
            int recruit = Int(req, "recruit");
            if (recruit == 0 && !Pay(s, OwnManor(s, req), Int(hero, "moneytype"), hero == big ? Int(Tavern(s), "bigherocost") : Int(hero, "money"))) return Error("not enough money");
            if (hero == big) Tavern(s).Remove("bighero");
            else slots[slots.IndexOf(hero)] = new JsonObject { ["moneysearch"] = Int(hero, "moneysearch") };
            if (recruit == 0) Heros(s).Add(Without(hero, "money", "moneytype", "moneysearch"));
            return new JsonObject { ["id"] = Int(hero, "id"), ["recruit"] = recruit };
        }

        /// <summary>The big hero on offer for a while, and his price.</summary>
        [Op(516)]
        JsonObject BigHero(Session s, JsonObject req)
        {
            JsonObject tavern = Tavern(s);
            JsonArray heroes = new JsonArray();
            if (tavern["bighero"] != null) heroes.Add(tavern["bighero"].DeepClone());
            return new JsonObject { ["heroes"] = heroes, ["bigherocost"] = Int(tavern, "bigherocost"), ["bigheroendtime"] = Int(tavern, "bigheroendtime") };
        }

        JsonArray Items(Session s) { return List(s.Player, "items"); }

        /// <summary>The bag tab of an item: its "tab", else by its category (1, 2 equipment; others props).</summary>
        static int TabOf(JsonObject item)
        {
            if (item.ContainsKey("tab")) return Int(item, "tab");
            int category = Int(item, "itemid") / 10000000;
            return category == 1 || category == 2 ? 1 : 2;
        }

        /// <summary>Puts on an equipment; what the general wore in that slot goes back to the bag.</summary>
        [Op(1201)]
        JsonObject EquipmentEquip(Session s, JsonObject req)
        {
            JsonObject hero = ById(Heros(s), Int(req, "heroid")), item = ById(Items(s), Int(req, "id"));
            if (hero == null || item == null) return Error("no such general or equipment");
            JsonArray worn = List(hero, "equipments");
            int slot = Int(item, "itemid") / 1000 % 10;
            foreach (JsonObject old in worn.OfType<JsonObject>().Where(x => Int(x, "itemid") / 1000 % 10 == slot).ToArray())
            {
                worn.Remove(old);
                Items(s).Add(old);
            }
            Items(s).Remove(item);
            worn.Add(item);
            return new JsonObject { ["heroid"] = Int(hero, "id"), ["id"] = Int(item, "id") };
        }

        /// <summary>Takes off an equipment, back to the bag.</summary>
        [Op(1202)]
        JsonObject EquipmentUnload(Session s, JsonObject req)
        {
            JsonObject hero = ById(Heros(s), Int(req, "heroid"));
            JsonObject item = hero == null ? null : ById(List(hero, "equipments"), Int(req, "id"));
            if (item == null) return Error("no such equipment on the general");
            List(hero, "equipments").Remove(item);
            Items(s).Add(item);
            return new JsonObject { ["heroid"] = Int(hero, "id"), ["id"] = Int(item, "id") };
        }

        /// <summary>A general learns the skill a book teaches; the book is used up.</summary>
        [Op(514)]
        JsonObject SkillStudy(Session s, JsonObject req)
        {
            JsonObject hero = ById(Heros(s), Int(req, "heroid")), book = ById(Items(s), Int(req, "skillbookid"));
            if (hero == null || book == null || book["skill"] == null) return Error("no such general or skill book");
            hero["skills"] = new JsonArray(book["skill"].DeepClone());
            if (Int(book, "num") > 1) book["num"] = Int(book, "num") - 1;
            else Items(s).Remove(book);
            return new JsonObject { ["heroid"] = Int(hero, "id") };
        }
    }
}
