/*
 * Exercises the main city: its buildings and option boxes, building, moving, selling, upgrading
 * and speeding up, harvesting, production, the treasure box and land expansion. InCity opens a
 * session at the city with the news closed, and the optional delegate can change the seed world
 * first. Tap and Click wrap clicks with the waits the city needs. Manor and House reach into the
 * seed world, both to set up state before login and to read what the server stored after a
 * request. Most checks pair a server request, found by op number, with a screen label and the
 * stored world.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

namespace Game.Tests
{
    /// <summary>The main city, its buildings, their timers and resources, land and treasure.</summary>
    public class CityTests
    {
        /// <summary>Logged in to the city, the news window closed, the city ready for taps.</summary>
        static GameSession InCity(Action<JsonObject> world = null)
        {
            // A null delegate leaves the seed world as it is.
            GameSession game = new GameSession(world);
            game.LoginToCity();
            game.CloseNews();
            // The caller owns the returned session and disposes it, which is why the tests open it
            // in a using block.
            return game;
        }

        /// <summary>Taps a building: the camera slides to it and its option box opens.</summary>
        static string Tap(GameSession game, string building)
        {
            game.Do("click " + building);
            // The returned screen text is taken when the first option item appears, so callers can
            // check which options are offered.
            return game.WaitFor("OptionItem(Clone)");
        }

        /// <summary>Clicks, then lets the click settle (a tap right after a button click is not taken).</summary>
        static void Click(GameSession game, string path)
        {
            // Do must return an empty reply, so a click that fails stops the test here rather than
            // at a later wait.
            Assert.Equal("", game.Do("click " + path));
            game.Wait(0.5);
        }

        /// <summary>
        /// Reads the first manor of the first player; both the seed and the server's stored world
        /// have this shape.
        /// </summary>
        static JsonObject Manor(JsonObject world) { return world["players"][0]["manors"][0].AsObject(); }

        /// <summary>
        /// Finds the house with this id, or returns null when none matches; the sell test relies on
        /// that null.
        /// </summary>
        static JsonObject House(JsonObject world, int id) { return Manor(world)["houses"].AsArray().OfType<JsonObject>().FirstOrDefault(h => (int)h["id"] == id); }

        [Fact]
        public void ViewCityBuildingsAndResources()
        {
            using (GameSession game = InCity())
            {
                string city = game.Show();
                foreach (string b in new[] { "MainCity", "Goldmine1", "Mill1", "Barrack1", "GeneralCamp", "Tavern" })
                    Assert.Contains("SceneGameController/buildings/" + b + "(Clone) [button]", city);
                Assert.Contains("Goldmine1(Clone)/go_gainButton [button]", city);
                Assert.Contains("SceneTerrain/TreasureBox(Clone) [button]", city);
                Assert.Contains("lab_moneyNumber: 5000", city);
                Assert.Contains("lab_foodNumber: 5000", city);
                // Entering the city sends request 313 for manor 20001.
                Assert.Equal(20001, (int)game.WaitForRequest(313)["manorid"]);

                string options = Tap(game, "Mill1(Clone)");
                Assert.Contains("OptionItem(Clone) [button] btn_upgrade", options);
                Assert.Contains("OptionItem(Clone)[4] [button] btn_sell", options);
                // The second option item opens the info view, which shows the Mill at level 1.
                Click(game, "OptionItem(Clone)[2]");
                string info = game.WaitFor("BuildingInfoView(Clone)/lblLv: Lv1");
                Assert.Contains("BuildingInfoView(Clone)/Name: Mill", info);
            }
        }

        [Fact]
        public void ConstructBuildingAtTheLookAtPoint()
        {
            using (GameSession game = InCity())
            {
                Click(game, "MainMenuButtons/Build");
                string menu = game.WaitFor("lblarchitectureName: Gold Mine");
                // The Gold Mine costs 200 gold. A Needs Main City level 5 reason is also listed in
                // the same menu.
                Assert.Contains("m_prefabItem/require/lblGold: 200", menu);
                Assert.Contains("cannot/lblReason: Needs Main City level 5", menu);
                Click(game, "al_List/m_prefabItem");
                Click(game, "BuildDialogBox(Clone)/Confirm");
                JsonObject create = game.WaitForRequest(402);
                // the middle of the 20-cell land: cell 10, in tenths of a cell
                Assert.Equal((100, 100, 200, 0), ((int)create["x"], (int)create["y"], (int)create["housetype"], (int)create["angle"]));
                // Gold goes from 5000 to 4800 after the 200 cost, and the server world holds nine
                // houses instead of eight.
                string city = game.WaitFor("lab_moneyNumber: 4800");
                Assert.Contains("buildings/Goldmine1(Clone)[1] [button]", city);
                Assert.Equal(9, Manor(game.Server.World)["houses"].AsArray().Count);

                // a second one, whose place at the look-at point is taken, stays lifted until dragged to a free one
                Click(game, "MainMenuButtons/Build");
                game.WaitFor("lblarchitectureName: Gold Mine");
                Click(game, "al_List/m_prefabItem");
                Assert.DoesNotContain("BuildDialogBox(Clone)/Confirm", game.Show());
                // A 6-pixel drag moves the building two cells east, so its x becomes 120 in tenths
                // of a cell, with y still 100.
                Assert.Equal("", game.Do("drag Goldmine1(Clone)[2] 480 320 486 320"));
                game.Wait(0.5);
                Click(game, "BuildDialogBox(Clone)/Confirm");
                // skip: 1 passes over the first build request, checked above, to reach the second
                // one.
                create = game.WaitForRequest(402, skip: 1);
                Assert.Equal((120, 100), ((int)create["x"], (int)create["y"]));
            }
        }

        [Fact]
        public void ConstructWithoutEnoughGoldIsRefused()
        {
            using (GameSession game = InCity(w => Manor(w)["gold"] = 100))
            {
                Click(game, "MainMenuButtons/Build");
                // With 100 gold against a cost of 200, the cost label is shown wrapped in the red
                // colour markup.
                Assert.Contains("m_prefabItem/require/lblGold: [FF0000]200[-]", game.WaitFor("Gold Mine"));
                Click(game, "al_List/m_prefabItem");
                Click(game, "BuildDialogBox(Clone)/Confirm");
                string city = game.WaitFor("ErrorMsgWindow(Clone)/label: Not enough gold");
                Assert.DoesNotContain("Goldmine1(Clone)[1]", city);
                // The refused build leaves the world with its eight houses.
                Assert.Equal(8, Manor(game.Server.World)["houses"].AsArray().Count);
            }
        }

        /// <summary>The tapped building sits mid-screen; in move mode a screen pixel is a world unit
        /// on the ground, so 6 pixels right is two cells (3 units each) east.</summary>
        [Fact]
        public void MoveDragsAndTurnsTheBuildingAndSendsItsPlace()
        {
            using (GameSession game = InCity())
            {
                Tap(game, "Mill1(Clone)");
                // The third option item puts the Mill in move mode, so it can be dragged.
                Click(game, "OptionItem(Clone)[3]");
                Assert.Equal("", game.Do("drag Mill1(Clone) 480 320 486 320"));
                // One Rotation click leads to the angle 90 sent with the move.
                Click(game, "BuildDialogBox(Clone)/Rotation");
                Click(game, "BuildDialogBox(Clone)/Confirm");
                JsonObject move = game.WaitForRequest(406);
                // The move request lists [id, x, y, angle] for each moved house: Mill 30003 at
                // 170,100 turned to 90.
                Assert.Equal("[[30003,170,100,90]]", move["pos"].ToJsonString());
                // Waits for the second 302 request before reading the world, so the move is
                // already stored.
                game.WaitForRequest(302, skip: 1);
                Assert.Equal("[170,100]", House(game.Server.World, 30003)["pos"].ToJsonString());
                Assert.Equal(90, (int)House(game.Server.World, 30003)["angle"]);
            }
        }

        [Fact]
        public void BuildingDroppedOnAnotherGoesBack()
        {
            using (GameSession game = InCity())
            {
                Tap(game, "Mill1(Clone)");
                Click(game, "OptionItem(Clone)[3]");
                // The drop lands on the Main City, so Confirm sends no move request (406).
                game.Do("drag Mill1(Clone) 480 320 465 330"); // onto the Main City
                Click(game, "BuildDialogBox(Clone)/Confirm");
                game.Wait(1);
                Assert.DoesNotContain(game.Server.Received, r => (int)r["op"] == 406);
            }
        }

        [Fact]
        public void SellBuildingAfterConfirming()
        {
            using (GameSession game = InCity())
            {
                Tap(game, "Mill1(Clone)");
                Click(game, "OptionItem(Clone)[4]");
                string box = game.WaitFor("lblTitle: Sell this building? You will get:");
                // The sell box offers 80 gold and 40 food; selling brings gold from 5000 to 5080.
                Assert.Contains("lab_Gold: 80", box);
                Assert.Contains("lab_Food: 40", box);
                Click(game, "btnConfig");
                Assert.Equal(30003, (int)game.WaitForRequest(407)["id"]);
                string city = game.WaitFor("lab_moneyNumber: 5080");
                Assert.DoesNotContain("Mill1(Clone)", city);
                // After the sale, the server world no longer has house 30003, so House returns
                // null.
                Assert.Null(House(game.Server.World, 30003));
            }
        }

        [Fact]
        public void UpgradeRunsItsTimerFromEtime()
        {
            using (GameSession game = InCity())
            {
                Tap(game, "MainCity(Clone)");
                Click(game, "OptionItem(Clone)");
                string view = game.WaitFor("m_lblupdateDes: Upgrade to level 4");
                Assert.Contains("m_lbllvAndName: LV3  Main City", view);
                Assert.Contains("m_lblrequireGold: 1000", view);
                // The upgrade to level 4 costs 1000 gold and lasts five minutes.
                Assert.Contains("m_lblrequireTime: 00:05:00", view);
                Assert.Contains("Value: More buildings and a larger population", view);
                Click(game, "BuildingUpView(Clone)/UpBtn");
                // The second 403 request is the one checked, and it carries confirm 1.
                Assert.Equal(1, (int)game.WaitForRequest(403, skip: 1)["confirm"]);
                // The timer counts down from 00:05:00, so a label starting 00:04:5 shows it has
                // started.
                game.WaitFor("SceneUIParent/PublicLabel(Clone): 00:04:5");
                // 5000 - 1000 = 4000 gold.
                game.WaitFor("lab_moneyNumber: 4000");
                // already upgrading: the building offers a speed-up instead
                string options = Tap(game, "MainCity(Clone)");
                Assert.Contains("OptionItem(Clone) [button] btn_speedup", options);
                Assert.DoesNotContain("btn_upgrade", options);
            }
        }

        [Fact]
        public void UpgradeRefusedShowsTheReason()
        {
            using (GameSession game = InCity())
            {
                Tap(game, "Barrack1(Clone)");
                Click(game, "OptionItem(Clone)");
                game.WaitFor("ErrorMsgWindow(Clone)/label: Upgrade your Main City to level 4 first");
                Assert.DoesNotContain(game.Server.Received, r => (int)r["op"] == 403);
            }
        }

        /// <summary>The main city with an upgrade that runs for an hour.</summary>
        static void Upgrading(JsonObject w)
        {
            int now = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            // The upgrade starts now and ends 3600 seconds later, so it is still running when the
            // test taps the building.
            House(w, 30001)["upgrade"] = new JsonObject { ["stime"] = now, ["etime"] = now + 3600 };
        }

        [Fact]
        public void SpeedUpWithDiamondsFinishesTheUpgradeAndTheCityLevelsUp()
        {
            using (GameSession game = InCity(Upgrading))
            {
                Tap(game, "MainCity(Clone)");
                Click(game, "OptionItem(Clone)");
                // With the upgrade running, the first option asks to spend 10 diamonds to finish
                // it.
                game.WaitFor("lblTitle: Spend 10 diamonds to finish now?");
                Click(game, "btnConfig");
                JsonObject speedUp = game.WaitForRequest(412, skip: 1);
                Assert.Equal((30001, 12, 1), ((int)speedUp["buildingid"], (int)speedUp["type"], (int)speedUp["confirm"]));
                // The diamond label drops by the 10 spent, to 490.
                game.WaitFor("lab_goldNumber: 490");
                // Once the upgrade is finished, the gain button on the Main City collects it
                // through request 404.
                Click(game, "MainCity(Clone)/go_gainButton");
                Assert.Equal(30001, (int)game.WaitForRequest(404)["id"]);
                string up = game.WaitFor("UpView(Clone)/m_Level: Congratulations! Your city reached level 4.");
                Assert.Contains("Value: Tavern can be upgraded", up);
                // After collecting, house 30001 is stored with houseid 10004.
                Assert.Equal(10004, (int)House(game.Server.World, 30001)["houseid"]);
            }
        }

        [Fact]
        public void SpeedUpWithoutDiamondsIsRefused()
        {
            // Five diamonds are fewer than the 10 asked, so the speed-up is refused and the stored
            // emoney stays 5.
            using (GameSession game = InCity(w => { Upgrading(w); w["players"][0]["emoney"] = 5; }))
            {
                Tap(game, "MainCity(Clone)");
                Click(game, "OptionItem(Clone)");
                Click(game, "btnConfig");
                string city = game.WaitFor("ErrorMsgWindow(Clone)/label: Not enough diamonds");
                Assert.DoesNotContain("MainCity(Clone)/go_gainButton", city);
                Assert.Equal(5, (int)game.Server.World["players"][0]["emoney"]);
            }
        }

        [Fact]
        public void HarvestOneBuilding()
        {
            using (GameSession game = InCity())
            {
                // The default world has no GainAll button, so this harvest is done through the
                // Gold Mine's own gain button.
                Assert.DoesNotContain("MainMenuButtons/GainAll", game.Show());
                Click(game, "Goldmine1(Clone)/go_gainButton");
                Assert.Equal(30002, (int)game.WaitForRequest(404)["id"]);
                string city = game.WaitFor("HarvestEffectScript/go_Effect(Clone): +500");
                Assert.DoesNotContain("go_gainButton", city);
                // The +500 harvest brings gold from 5000 to 5500.
                game.WaitFor("lab_moneyNumber: 5500");
            }
        }

        [Fact]
        public void HarvestAllCollectsEveryReadyBuilding()
        {
            using (GameSession game = InCity(w =>
            {
                // With this buff and a finished Mill harvest of 300 seeded, the city shows the
                // GainAll button that the default world lacks.
                w["players"][0]["buffs"] = JsonNode.Parse("[{\"buffid\":1,\"bufftype\":1,\"buffsubtype\":6,\"number\":1,\"value\":0,\"stime\":0,\"etime\":2000000000}]");
                House(w, 30003)["harvest"] = JsonNode.Parse("{\"stime\":1700000000,\"etime\":1700003600,\"soldierid\":0,\"num\":300}");
            }))
            {
                Assert.Contains("Mill1(Clone)/go_gainButton", game.Show());
                Click(game, "MainMenuButtons/GainAll");
                Assert.Equal(20001, (int)game.WaitForRequest(405)["manor"]);
                // One 405 request for manor 20001 collects both buildings: food 5000 + 300 = 5300
                // and gold 5000 + 500 = 5500.
                string city = game.WaitFor("lab_foodNumber: 5300");
                Assert.Contains("lab_moneyNumber: 5500", city);
                Assert.DoesNotContain("go_gainButton", city);
            }
        }

        [Fact]
        public void ProductionQueueStartsAndCountsDown()
        {
            using (GameSession game = InCity())
            {
                Tap(game, "Mill1(Clone)");
                // The first option item opens the Mill's production choices; the first choice
                // makes 1200 food in 2 hours.
                Click(game, "OptionItem(Clone)[1]");
                string choices = game.WaitFor("Title: Food Production");
                Assert.Contains("Item(Clone)[1]/Num: X1200", choices);
                Assert.Contains("Item(Clone)[1]/Time: 2 h", choices);
                Click(game, "ItemList/Item(Clone)[1]");
                JsonObject work = game.WaitForRequest(408);
                Assert.Equal((30003, 1200), ((int)work["houseid"], (int)work["num"]));
                // The two-hour timer shows 01:59:5 once it starts, on the second public label.
                game.WaitFor("SceneUIParent/PublicLabel(Clone)[2]: 01:59:5");
                string options = Tap(game, "Mill1(Clone)");
                Assert.Contains("OptionItem(Clone) [button] btn_speedup", options);
                // While producing, the Mill offers a speed-up option and no produce option.
                Assert.DoesNotContain("btn_produce", options);
            }
        }

        [Fact]
        public void TreasureBoxAndLandExpansion()
        {
            using (GameSession game = InCity())
            {
                Click(game, "SceneTerrain/TreasureBox(Clone)");
                string treasure = game.WaitFor("TreasureView(Clone)/lab_Food: ×300");
                Assert.Contains("TreasureView(Clone)/lab_Money: ×20", treasure);
                Click(game, "TreasureView(Clone)/go_Button");
                // The treasure's ×300 food brings food from 5000 to 5300, and the box leaves the
                // terrain.
                Assert.DoesNotContain("TreasureBox", game.WaitFor("lab_foodNumber: 5300"));

                Click(game, "MainMenuButtons/Build");
                game.WaitFor("Gold Mine");
                // Tab4 of the build menu lists the land expansion.
                Click(game, "tbc_TapButtons/Tab4");
                string land = game.WaitFor("lblarchitectureName: Land Expansion Lv1");
                Assert.Contains("m_prefabItem/require/lblGold: 2000", land);
                Assert.Contains("m_prefabItem(Clone)/cannot/lblReason: Needs Main City level 6", land);
                Click(game, "al_List/m_prefabItem");
                game.WaitFor("lblTitle: Expand your land?");
                Click(game, "btnConfig");
                game.WaitForRequest(303);
                // Expanding costs 2000 gold, 5000 - 2000 = 3000. The stored manor's currentcross
                // then reads 24.
                game.WaitFor("lab_moneyNumber: 3000");
                Assert.Equal(24, (int)Manor(game.Server.World)["currentcross"]);
            }
        }
    }
}
