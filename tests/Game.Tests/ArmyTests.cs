/*
 * Drives the game end to end through a GameSession: each test logs into the city, clicks UI paths,
 * waits for text in the screen dump, and then checks three things. These are what the screen
 * shows, which requests the server received (looked up by op number in game.Server.Received), and
 * what the server's world JSON holds afterwards. InCity, Click, FromBuilding and Generals build on
 * each other, so most tests only add their own clicks and assertions. Tests of refusals look for
 * an error window and expect zero requests of the refused op.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

namespace Game.Tests
{
    /// <summary>Soldiers, research, the army, and the generals (list, tavern, training, skills, equipment, dismissal).</summary>
    public class ArmyTests
    {
        /// <summary>Logged in to the city with the news window closed.</summary>
        static GameSession InCity(Action<JsonObject> world = null)
        {
            // The optional callback gets the world JSON that the session is built from; tests use
            // it to add a manor, remove the generals, lower gold or raise a skill level before
            // login.
            GameSession game = new GameSession(world);
            game.LoginToCity();
            // Every test starts after this, so its screen checks and clicks begin with the news
            // window already closed.
            game.CloseNews();
            return game;
        }

        static void Click(GameSession game, string path)
        {
            // Any non-empty reply to the click fails the test at this step; the 0.3 second pause
            // then gives the UI time to react before the next command.
            Assert.Equal("", game.Do("click " + path));
            game.Wait(0.3);
        }

        /// <summary>Taps a building and its option box's first button (the job's), then waits for the window.</summary>
        static string FromBuilding(GameSession game, string building, string option, string window)
        {
            Click(game, "buildings/" + building);
            // The option box's buttons are found by text: the first screen line that ends in
            // "[button] " plus the option is taken, and everything before " [button]" on that line
            // is the path clicked next.
            string line = game.WaitFor("[button] " + option).Split('\n').First(l => l.EndsWith("[button] " + option));
            Click(game, line.Substring(0, line.IndexOf(" [button]")));
            // Returns the screen once the window's text appears, so callers can assert on it
            // directly.
            return game.WaitFor(window);
        }

        /// <summary>The generals window from the main menu.</summary>
        static string Generals(GameSession game)
        {
            Click(game, "MainMenuButtons/General");
            // Waiting for Head1 rather than Head0 means the list is drawn with at least its second
            // general before the caller goes on.
            return game.WaitFor("glc_HeroList/Head1/lab_Name");
        }

        /// <summary>
        /// Reads the server's stored world, not the screen, so assertions built on it check what
        /// the server actually kept.
        /// </summary>
        static JsonObject Player(GameSession game) { return game.Server.World["players"][0].AsObject(); }

        /// <summary>
        /// Yields null when no general has that id, which the dismissal test relies on.
        /// </summary>
        static JsonObject Hero(GameSession game, int id) { return Player(game)["heros"].AsArray().OfType<JsonObject>().FirstOrDefault(h => (int)h["id"] == id); }

        /// <summary>
        /// Counts every request with that op received so far; refusal tests expect zero.
        /// </summary>
        static int Count(GameSession game, int op) { return game.Server.Received.Count(r => (int)r["op"] == op); }

        [Fact]
        public void RecruitSoldiersInTheBarracks()
        {
            using (GameSession game = InCity())
            {
                string view = FromBuilding(game, "Barrack1(Clone)", "btn_recruit", "RecruiView(Clone)/lbl_des: Trains infantry.");
                Assert.Contains("Arms/Arm0/m_Title: Rattan Shield  Lv1", view);
                Assert.Contains("Arms/Arm0/Demand/Gold/Value: 20", view);
                Assert.Equal(30004, (int)game.WaitForRequest(401)["houseid"]);
                Click(game, "Arms/Arm0");
                // Box3 picks three soldiers (num 3 in the request below): 3 × 20 gold per Rattan
                // Shield gives the 60 shown.
                Click(game, "Boxes/Box3");
                string costs = game.Show();
                Assert.Contains("Cost/Gold/Value: 60", costs);
                Assert.Contains("Cost/Food/Value: 30", costs);
                Assert.Contains("Cost/Time/Value: 00:01:30", costs);
                Click(game, "RecruiView(Clone)/Ok");
                JsonObject work = game.WaitForRequest(408);
                Assert.Equal((30004, 1, 3), ((int)work["houseid"], (int)work["type"], (int)work["num"]));
                // 4940 and 4970 are 5000 less the 60 gold and 30 food of the three soldiers.
                string city = game.WaitFor("lab_moneyNumber: 4940");
                Assert.Contains("lab_foodNumber: 4970", city);
                Assert.Contains("lab_population: 123/300", city);
                // The timer label may carry an index suffix such as [1]; the pattern accepts both
                // forms and only needs the countdown to start with 00:01:, since 00:01:30 may
                // already have ticked down.
                Assert.Matches(@"SceneUIParent/PublicLabel\(Clone\)(\[\d+\])?: 00:01:", city);
                Assert.DoesNotContain("RecruiView(Clone)", city);
            }
        }

        [Fact]
        public void LockedSoldierShowsWhyAndCannotBeChosen()
        {
            using (GameSession game = InCity())
            {
                string view = FromBuilding(game, "Barrack1(Clone)", "btn_recruit", "Arms/Arm1/m_Reason: Upgrade the Barracks to level 3.");
                // A locked soldier has no "[button]" mark; clicking it anyway leaves the cost at 0
                // and shows no Ok button.
                Assert.DoesNotContain("Arms/Arm1 [button]", view);
                Click(game, "Arms/Arm1");
                string after = game.Show();
                Assert.Contains("Cost/Gold/Value: 0", after);
                Assert.DoesNotContain("RecruiView(Clone)/Ok", after);
            }
        }

        [Fact]
        public void ResearchInTheAcademy()
        {
            using (GameSession game = InCity())
            {
                string view = FromBuilding(game, "Archer1(Clone)", "btn_training", "TechnologyView(Clone)/Title: Archery Academy");
                Assert.Contains("Techs/Tech0/Name: Longbowman  Lv1", view);
                Assert.Contains("Techs/Tech2/Reason: Needs an Archery Academy of level 5.", view);
                Assert.DoesNotContain("Techs/Tech2 [button]", view);
                Click(game, "Techs/Tech0");
                Assert.Contains("ItemInfoView/Effect: Ranged:[648C00]25->30[-]", game.WaitFor("ItemInfoView/Name: Longbowman  Lv1->  Lv2"));
                Click(game, "ItemInfoView/Ok");
                JsonObject up = game.WaitForRequest(409);
                Assert.Equal((20001, 30007, 3), ((int)up["farmid"], (int)up["playbuildid"], (int)up["soldiertype"]));
                // The research takes 300 gold (5000 to 4700) and 200 food (5000 to 4800), and the
                // academy window closes.
                string city = game.WaitFor("lab_moneyNumber: 4700");
                Assert.Contains("lab_foodNumber: 4800", city);
                Assert.DoesNotContain("TechnologyView(Clone)", city);
            }
        }

        [Fact]
        public void ResearchBeyondTheGoldIsRefused()
        {
            using (GameSession game = InCity())
            {
                // The red markup around 9000 marks a price above the gold in hand; clicking that
                // research shows the error instead of the info window, and no 409 request is sent.
                Assert.Contains("Tech1/Demand/Gold: [FF0000]9000[-]", FromBuilding(game, "Archer1(Clone)", "btn_training", "Techs/Tech1/Name"));
                Click(game, "Techs/Tech1");
                string after = game.WaitFor("ErrorMsgWindow(Clone)/label: Not enough gold or food.");
                Assert.DoesNotContain("ItemInfoView/Ok", after);
                Assert.Equal(0, Count(game, 409));
            }
        }

        [Fact]
        public void ArmyOverviewFromTheMainCity()
        {
            // Adds a second manor so the Cities tab has Fancheng to list.
            using (GameSession game = InCity(world => world["players"][0]["manors"].AsArray().Add(new JsonObject
                { ["id"] = 20002, ["name"] = "Fancheng", ["lev"] = 2, ["food"] = 100, ["gold"] = 100, ["houses"] = new JsonArray() })))
            {
                string army = FromBuilding(game, "MainCity(Clone)", "btn_info", "go_SoldierView/Soldier1/lab_SoldierName: Longbowman");
                Assert.Contains("go_SoldierView/Soldier0/lab_SoldierName: Rattan Shield", army);
                Assert.Contains("go_SoldierView/Soldier0/lab_SoldierNum: 120", army);
                Assert.Contains("go_SoldierView/lab_HPValue: 300", army);
                // Opened from the main city, the 401 request carries house id 30001, where the
                // barracks sent 30004.
                Assert.Equal(30001, (int)game.WaitForRequest(401)["houseid"]);
                Click(game, "go_SoldierView/Soldier1");
                string archers = game.Show();
                Assert.Contains("go_SoldierView/lab_Name: Longbowman", archers);
                Assert.Contains("go_SoldierView/lab_AttackLengthValue: 6", archers);
                Click(game, "pms_Menu/Cities");
                string cities = game.Show();
                Assert.Contains("go_CityView/City0/lab_Name: Fancheng", cities);
                Assert.DoesNotContain("go_SoldierView", cities);
            }
        }

        [Fact]
        public void GeneralsListStrongestFirstWithDetails()
        {
            using (GameSession game = InCity())
            {
                string list = Generals(game);
                // Before any click the details read Lv.12 and force 82; clicking Head1 switches
                // them to Pang Tong's Lv.5 and his intelligence and description.
                Assert.Contains("glc_HeroList/Head0/lab_Name: [3A5FCD]Huang Zhong[-]", list);
                Assert.Contains("glc_HeroList/Head1/lab_Name: [66CD00]Pang Tong[-]", list);
                Assert.Contains("gss_GeneralShow/lab_Level: Lv.12", list);
                Assert.Contains("gps_PropertyView/lbl_baseForce: 82", list);
                Assert.Equal(20001, (int)game.WaitForRequest(501)["manorid"]);
                Click(game, "glc_HeroList/Head1");
                string pang = game.Show();
                Assert.Contains("gss_GeneralShow/lab_Level: Lv.5", pang);
                Assert.Contains("gps_PropertyView/lbl_baseIntelligence: 92", pang);
                Assert.Contains("gps_PropertyView/lab_Description: A strategist known as the Young Phoenix.", pang);
            }
        }

        [Fact]
        public void WithoutGeneralsTheTavernIsNamed()
        {
            // With the heros key removed, the generals button opens a window pointing to the
            // Tavern and never opens the generals window.
            using (GameSession game = InCity(world => world["players"][0].AsObject().Remove("heros")))
            {
                Click(game, "MainMenuButtons/General");
                string screen = game.WaitFor("ConfigWindow(Clone)/lblTitle: You have no generals yet. Recruit some at the Tavern.");
                Assert.DoesNotContain("GeneralView(Clone)", screen);
            }
        }

        [Fact]
        public void RecruitGeneralInTheTavern()
        {
            using (GameSession game = InCity())
            {
                string tavern = FromBuilding(game, "Tavern(Clone)", "btn_recruitgenerals", "BigHero/lblheroName: [9400D3]Zhao Yun[-]");
                Assert.Contains("udgp_dragPanel/Normal/lab_price: 10", tavern);
                Assert.Contains("udgp_dragPanel/BigHero/lab_price: 1000", tavern);
                Click(game, "Normal/go_Find");
                Assert.Equal(0, (int)game.WaitForRequest(510)["type"]);
                Assert.Contains("Normal/lab_price: 100", game.WaitFor("Normal/lblheroName: [3A5FCD]Diao Chan[-]"));
                // The search costs 10 gold (5000 to 4990) and turns up Diao Chan at a hire price
                // of 100.
                game.WaitFor("lab_moneyNumber: 4990");
                Click(game, "Normal/go_Zhao");
                game.WaitFor("lblContent: Spend 100 gold to recruit [3A5FCD]Diao Chan[-]?");
                // Cancelling first shows that no 511 request goes out until the dialog is
                // confirmed.
                Click(game, "btnCancel");
                Assert.Equal(0, Count(game, 511));
                Click(game, "Normal/go_Zhao");
                Click(game, "btnConfig");
                JsonObject hire = game.WaitForRequest(511);
                Assert.Equal((30011, 0), ((int)hire["id"], (int)hire["recruit"]));
                game.WaitFor("ErrorMsgWindow(Clone)/label: The general joined you!");
                // The Find button returns once the hire is done; the new general is then in the
                // world and 100 more gold is gone (4990 to 4890).
                game.WaitFor("udgp_dragPanel/Normal/go_Find [button]");
                Assert.Equal("Diao Chan", (string)Hero(game, 30011)["name"]);
                game.WaitFor("lab_moneyNumber: 4890");
            }
        }

        [Fact]
        public void SearchBeyondTheGoldIsRefused()
        {
            // Gold of 5 is below the 10 gold search price; after the refusal the world still holds
            // 5 and the Find button stays.
            using (GameSession game = InCity(world => world["players"][0]["manors"][0]["gold"] = 5))
            {
                FromBuilding(game, "Tavern(Clone)", "btn_recruitgenerals", "udgp_dragPanel/Normal/lab_price: 10");
                Click(game, "Normal/go_Find");
                string after = game.WaitFor("ErrorMsgWindow(Clone)/label: not enough money");
                Assert.Contains("udgp_dragPanel/Normal/go_Find [button]", after);
                Assert.Equal(5, (int)Player(game)["manors"][0]["gold"]);
            }
        }

        /// <summary>Opens the training window and rolls Advanced Training: +5, 0, +3, +2.</summary>
        static void Train(GameSession game)
        {
            Generals(game);
            Click(game, "btnWash");
            game.WaitFor("Train1/lab_Text: Advanced Training(       50)");
            // Opening the training window already sends one 504 with confirm 3, so the roll is the
            // second 504 (skip: 1) and keeping or dropping it is the third (skip: 2).
            Assert.Equal(3, (int)game.WaitForRequest(504)["confirm"]);
            Click(game, "rb_RadioButtons/Train1");
            Click(game, "GeneralTrainView(Clone)/go_TrainButton");
            game.WaitFor("GeneralTrainView(Clone)/lab_AddFroce: [469149]+5[-]");
            JsonObject roll = game.WaitForRequest(504, skip: 1);
            Assert.Equal((30001, 1, 0), ((int)roll["id"], (int)roll["washingtype"], (int)roll["confirm"]));
            // Advanced Training costs 50 gold: 5000 to 4950.
            game.WaitFor("lab_moneyNumber: 4950");
        }

        [Fact]
        public void TrainAGeneralAndKeepTheNewStats()
        {
            using (GameSession game = InCity())
            {
                Train(game);
                Click(game, "GeneralTrainView(Clone)/go_SaveButton");
                // Confirm 1 keeps the roll: force 82 + 5 = 87, both on screen and in the stored
                // general.
                Assert.Equal(1, (int)game.WaitForRequest(504, skip: 2)["confirm"]);
                string saved = game.WaitFor("gps_PropertyView/lbl_baseForce: 87");
                Assert.Contains("gps_PropertyView/lbl_baseGoverning: 73", saved);
                Assert.Contains("GeneralTrainView(Clone)/go_TrainButton", saved);
                Assert.Equal(87, (int)Hero(game, 30001)["force"]);
            }
        }

        [Fact]
        public void DroppingBetterStatsAsksFirst()
        {
            using (GameSession game = InCity())
            {
                Train(game);
                Click(game, "GeneralTrainView(Clone)/go_CancleButton");
                game.WaitFor("lblContent: The new stats are better. Discard them anyway?");
                // The question comes before any request: only the two earlier 504s exist until it
                // is confirmed.
                Assert.Equal(2, Count(game, 504));
                Click(game, "btnConfig");
                // Confirm 2 drops the roll, so force is back to 82 and the general's four point
                // values are all 0.
                Assert.Equal(2, (int)game.WaitForRequest(504, skip: 2)["confirm"]);
                string after = game.WaitFor("GeneralTrainView(Clone)/go_TrainButton");
                Assert.Contains("GeneralTrainView(Clone)/lab_BaseForce: 82", after);
                Assert.Equal(new[] { 0, 0, 0, 0 }, Hero(game, 30001)["point"].AsArray().Select(p => (int)p).ToArray());
            }
        }

        [Fact]
        public void LearnASkillFromABook()
        {
            using (GameSession game = InCity())
            {
                Generals(game);
                Click(game, "pms_Menu/Skill");
                // The skill tab's 1001 request carries tab 3, where the equipment tab's carries
                // tab 1.
                Assert.Equal(3, (int)game.WaitForRequest(1001)["tab"]);
                game.WaitFor("gss_SkillView/dp_PackageItemList/go_PackageItemPrefab(Clone) [button]");
                Click(game, "go_PackageItemPrefab(Clone)");
                game.WaitFor("PackageTip(Clone)/Name: Arrow Rain II");
                Click(game, "gss_SkillView/go_LearnBtn");
                JsonObject learn = game.WaitForRequest(514);
                Assert.Equal((30001, 40002), ((int)learn["heroid"], (int)learn["skillbookid"]));
                // A second 1001 follows the 514; the test waits for it and settles before reading
                // the current skill icon.
                game.WaitForRequest(1001, skip: 1);
                game.Settle();
                Click(game, "spr_CurrentSkillIcon");
                Assert.Contains("PackageTip(Clone)/Name: [3A5FCD]Arrow Rain[-]", game.WaitFor("PackageTip(Clone)/Infos: Level: 3"));
                // Learning used up book 40002, so no item with that id is left in the world.
                Assert.Null(Player(game)["items"].AsArray().OfType<JsonObject>().FirstOrDefault(i => (int)i["id"] == 40002));
            }
        }

        [Fact]
        public void SkillBookBelowTheGeneralsSkillIsRefused()
        {
            // With that skill already at level 3, the same book is refused and no 514 request is
            // sent.
            using (GameSession game = InCity(world => world["players"][0]["heros"][1]["skills"][0]["level"] = 3))
            {
                Generals(game);
                Click(game, "pms_Menu/Skill");
                game.WaitFor("gss_SkillView/dp_PackageItemList/go_PackageItemPrefab(Clone) [button]");
                Click(game, "go_PackageItemPrefab(Clone)");
                Click(game, "gss_SkillView/go_LearnBtn");
                game.WaitFor("ErrorMsgWindow(Clone)/label: This skill book is too low level for your general.");
                Assert.Equal(0, Count(game, 514));
            }
        }

        /// <summary>The equipment tab of the general shown first, with the bag's first item chosen.</summary>
        static void ChooseEquipment(GameSession game, string head = null)
        {
            Generals(game);
            // Clicking a head first picks another general; either way the bag's first item in this
            // world is the Iron Helmet.
            if (head != null) Click(game, head);
            Click(game, "pms_Menu/Equipment");
            game.WaitFor("ges_EquipmentView/dp_PackageItemList/go_PackageItemPrefab(Clone) [button]");
            Click(game, "go_PackageItemPrefab(Clone)");
            game.WaitFor("PackageTip(Clone)/Name: Iron Helmet");
        }

        [Fact]
        public void EquipAndUnequipAGeneral()
        {
            using (GameSession game = InCity())
            {
                ChooseEquipment(game);
                Assert.Equal(1, (int)game.WaitForRequest(1001)["tab"]);
                Click(game, "ges_EquipmentView/go_EquipBtn");
                JsonObject equip = game.WaitForRequest(1201);
                Assert.Equal((30001, 40001), ((int)equip["heroid"], (int)equip["id"]));
                game.WaitForRequest(1001, skip: 1);
                // The helmet is the only bag item, so equipping it leaves no item buttons in the
                // bag; Slot1 then holds it.
                game.WaitUntil(s => !s.Contains("go_PackageItemPrefab(Clone) [button]"), what: "the bag emptied");
                Click(game, "Equipments/Slot1");
                game.WaitFor("ges_EquipmentView/go_UnEquipBtn [button]");
                Click(game, "ges_EquipmentView/go_UnEquipBtn");
                JsonObject unload = game.WaitForRequest(1202);
                Assert.Equal((30001, 40001), ((int)unload["heroid"], (int)unload["id"]));
                game.WaitFor("dp_PackageItemList/go_PackageItemPrefab(Clone) [button]");
                // After unequipping, the helmet is back in the bag and the stored general has no
                // equipment.
                Assert.Empty(Hero(game, 30001)["equipments"].AsArray());
            }
        }

        [Fact]
        public void EquipmentAboveTheGeneralsLevelIsRefused()
        {
            using (GameSession game = InCity())
            {
                // Head1 is Pang Tong at Lv.5, whose level the equip rule rejects, so no 1201
                // request is sent.
                ChooseEquipment(game, "glc_HeroList/Head1");
                Click(game, "ges_EquipmentView/go_EquipBtn");
                game.WaitFor("ErrorMsgWindow(Clone)/label: Your general's level is too low for this equipment.");
                Assert.Equal(0, Count(game, 1201));
            }
        }

        [Fact]
        public void SecondEquipClickWaitsForTheReply()
        {
            using (GameSession game = InCity())
            {
                ChooseEquipment(game);
                // Two clicks without waiting between them; their replies are not checked, and
                // exactly one 1201 must reach the server.
                game.Do("click ges_EquipmentView/go_EquipBtn");
                game.Do("click ges_EquipmentView/go_EquipBtn");
                game.WaitForRequest(1001, skip: 1);
                game.Settle();
                Assert.Equal(1, Count(game, 1201));
            }
        }

        [Fact]
        public void DismissAGeneralAfterConfirming()
        {
            using (GameSession game = InCity())
            {
                Generals(game);
                Click(game, "glc_HeroList/Head1");
                Click(game, "btnAbandon");
                game.WaitFor("lblContent: Dismiss general [[66CD00]Pang Tong[-]]");
                Click(game, "btnCancel");
                Assert.Equal(0, Count(game, 507));
                Click(game, "btnAbandon");
                Click(game, "btnConfig");
                JsonObject fire = game.WaitForRequest(507);
                // 30002 is Pang Tong's id; after dismissal the list is requested again (the second
                // 501) and redrawn without Head1.
                Assert.Equal((30002, 20001), ((int)fire["id"], (int)fire["manorid"]));
                game.WaitForRequest(501, skip: 1);
                string list = game.WaitUntil(s => !s.Contains("Head1/lab_Name"), what: "Pang Tong gone");
                Assert.Contains("glc_HeroList/Head0/lab_Name: [3A5FCD]Huang Zhong[-]", list);
                Assert.Null(Hero(game, 30002));
            }
        }
    }
}
