/*
 * Runs the player-versus-player scenarios, each in its own GameSession signed in with a seed-world
 * UC account. Each test types clicks into the Player and waits on what the screen shows or on
 * requests the in-process server received. Small helpers read the server's world JSON (a player,
 * their first manor's houses, Yuan Shao's prison) and count received ops. This lets a test check
 * both what the client sent and what the server stored. Some tests change the seed world before
 * the server starts, edit Server.World mid-test, or push a message with PushNow. WaitForRequest's
 * skip tells a later request of an op from an earlier one, such as those sent during log-in.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

namespace Game.Tests
{
    /// <summary>Arena, plunder and marches, prisoners, mines, sub-cities, visiting.</summary>
    public class PvpTests
    {
        /// <summary>
        /// Unix seconds, read anew on each use; seeded deadlines built from it are relative to when
        /// the test runs.
        /// </summary>
        static int Now { get { return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); } }

        /// <summary>A session signed in with a UC account of the seed world, in its city: 1 Liu Bei (Lv.3),
        /// 4 Sun Quan (Lv.7), 5 Lu Bu (Lv.6, Yuan Shao's prisoner), 6 Yuan Shao (Lv.9, his prisons).</summary>
        static GameSession LogIn(int account, Action<JsonObject> world = null)
        {
            // The world callback runs on the seed world before the server starts, so its changes
            // are what the client first loads.
            GameSession game = new GameSession(world);
            // Returns the session in the main city; the caller owns it and disposes it with using.
            game.Account(account).LoginToCity();
            return game;
        }

        /// <summary>
        /// Counts every request of this op received so far, including any sent during log-in.
        /// </summary>
        static int Count(GameSession game, int op) { return game.Server.Received.Count(r => (int)r["op"] == op); }

        static JsonObject Player(JsonObject world, int id) { return world["players"].AsArray().OfType<JsonObject>().First(p => (int)p["id"] == id); }

        /// <summary>
        /// Only the player's first manor ([0]) is looked at.
        /// </summary>
        static JsonArray Houses(JsonObject world, int player) { return Player(world, player)["manors"][0]["houses"].AsArray(); }

        /// <summary>Yuan Shao's prison that holds Lu Bu.</summary>
        static JsonObject Prison(JsonObject world) { return Houses(world, 10006).OfType<JsonObject>().First(h => (int)h["id"] == 2000602); }

        /// <summary>The player's master (as 201 and push 417 give him).</summary>
        static JsonObject Master(int id, int city, string name, int pic)
        {
            // The release time is set one hour after now.
            return new JsonObject { ["masterid"] = id, ["masterfarmid"] = city, ["mastername"] = name, ["masterpic"] = pic, ["masterreleasetime"] = Now + 3600 };
        }

        /// <summary>Rank → Level → Yuan Shao → View: his city, visited from the level rankings.</summary>
        static void VisitYuanShaoFromTheRankings(GameSession game)
        {
            game.Do("click MainMenuButtons/Rank");
            game.Do("click RankView(Clone)/LevBtn");
            // The ranking rows come from the server, so the click waits until Yuan Shao's row is
            // on screen.
            game.WaitFor("go_RankLevItemGroup/pre_RankItem(Clone)/lab_Name: Yuan Shao");
            game.Do("click go_RankLevItemGroup/pre_RankItem(Clone)/lab_Name");
            game.Do("click FriendWindow(Clone)/btnView");
        }

        /// <summary>Taps a building and then one of its option box's buttons.</summary>
        static void Option(GameSession game, string building, string button)
        {
            game.Do("click " + building);
            string box = game.WaitFor("OptionItem(Clone)");
            // The item's index ([n]) in the box varies, so the line is found by its button name.
            // For example, "OptionItem(Clone)[1] [button] btn_work" yields the click path
            // "OptionItem(Clone)[1]".
            string item = box.Split('\n').First(l => l.Contains("OptionItem(Clone)") && l.EndsWith("[button] " + button));
            game.Do("click " + item.Substring(0, item.IndexOf(" [button]")));
            // Half a second of game frames after the click before the caller's next step.
            game.Wait(0.5);
        }

        [Fact]
        public void ArenaAndWarOpenOnlyAboveTheirCityLevels()
        {
            // Account 1 (Lv.3) is below the Arena's level 6, so only the notice shows and no arena
            // list (712) is requested.
            using (GameSession game = LogIn(1))
            {
                game.Do("click MainMenuButtons/Arena");
                game.WaitFor("lblTitle: The Arena opens once your city reaches level 6.");
                Assert.Equal(0, Count(game, 712));
            }
            // Account 4 (Lv.7) is below War's level 8 but above the Arena's, so the arena lists
            // opponents while no plunder list (711) is requested.
            using (GameSession game = LogIn(4))
            {
                game.Do("click MainMenuButtons/War");
                game.WaitFor("lblTitle: War opens once your city reaches level 8.");
                game.Do("click MainMenuButtons/Arena");
                game.WaitFor("ArenaItem(Clone)[1]/Name: Lu Bu");
                Assert.Equal(0, Count(game, 711));
            }
        }

        [Fact]
        public void ArenaListsOpponentsAndReplaysAReport()
        {
            using (GameSession game = LogIn(6))
            {
                game.Do("click MainMenuButtons/Arena");
                string arena = game.WaitFor("ArenaItem(Clone)/Name: Sun Quan");
                Assert.Contains("go_UserInfo/Rank: 1", arena);
                Assert.Contains("ArenaItem(Clone)[1]/lab_Office: Title: General", arena);
                // Opening the arena sends 712 with type 0; the refresh test expects type 1 for a
                // refresh.
                Assert.Equal(0, (int)game.WaitForRequest(712)["type"]);

                game.Do("click Tabs/Top");
                game.WaitFor("TopList/TopItem(Clone)[1]/m_lblname: Sun Quan");
                Assert.Equal(0, (int)game.WaitForRequest(1801)["type"]);

                game.Do("click Tabs/Reports");
                game.WaitFor("go_ReportItem(Clone)/lab_defName: Lu Bu");
                game.Do("click go_ReportItem(Clone)/go_Button");
                game.WaitFor("BattlefieldReport(Clone)/lab_Prestige: 10");
                game.Do("click BattlefieldReport(Clone)/btnLookBack");
                // The look-back asks for the recorded war by its id through 701.
                Assert.Equal(800101, (int)game.WaitForRequest(701)["id"]);
                // the recorded fight plays
                Assert.Contains("m_rightheroInfo/lbl_heroName: Gao Shun", game.WaitFor("m_lblRightName: Lu Bu"));
                game.WaitFor("m_lblRightHp: 300/500");
                game.Do("click m_btnSkip");
                game.WaitFor("ArenaView(Clone)/Tabs/Reports");
                // Skipping the replay sends no 715, which the challenge test sees with the war id
                // after a real fight.
                Assert.Equal(0, Count(game, 715));
            }
        }

        [Fact]
        public void ArenaChallengeIsFoughtToItsResultOncePerList()
        {
            using (GameSession game = LogIn(6))
            {
                game.Do("click MainMenuButtons/Arena");
                // Five challenges left; one fought challenge lowers this to four further down.
                game.WaitFor("go_UserInfo/Times: 5");
                game.Do("click ArenaList/ArenaItem(Clone)");
                game.WaitFor("FriendWindow(Clone)/lblTitle: Sun Quan");
                game.Do("click FriendWindow(Clone)/btnFriend");
                JsonObject battlefield = game.WaitForRequest(601);
                // The line-up request names the opponent: type 2 with Sun Quan's player id 10004.
                Assert.Equal((2, 10004), ((int)battlefield["type"], (int)battlefield["id"]));
                string lineUp = game.WaitFor("armyNum");
                Assert.Contains("m_lblRightName: Sun Quan", lineUp);
                Assert.Contains("m_lblRightLv: 7", lineUp);

                game.Do("click m_BtnConfig");
                JsonObject challenge = game.WaitForRequest(705);
                Assert.Equal((2, 10004), ((int)challenge["type"], (int)challenge["id"]));
                // The war id from 701 must come back as the warid of the 715 sent after the fight.
                int warid = (int)game.WaitForRequest(701)["id"];
                Assert.Contains("m_rightheroInfo/lbl_heroName: Zhou Tai", game.WaitFor("m_rightheroInfo"));
                string report = game.WaitFor("btnLookBack");
                Assert.Contains("lblRewardGold: 200", report);
                Assert.Equal(warid, (int)game.WaitForRequest(715)["warid"]);

                game.Do("click btnClose");
                string arena = game.WaitFor("go_UserInfo/Times: 4");
                Assert.Contains("lab_moneyNumber: 8200", arena);

                // A second challenge of the same opponent from the same list is refused in the
                // client, so 601 is still counted once.
                game.Do("click ArenaList/ArenaItem(Clone)");
                game.Do("click FriendWindow(Clone)/btnFriend");
                game.WaitFor("You have already challenged this opponent.");
                Assert.Equal(1, Count(game, 601));
            }
        }

        [Fact]
        public void MineHeldByALordIsWonAndTaken()
        {
            using (GameSession game = LogIn(1))
            {
                game.Do("click MainMenuButtons/Mine");
                game.WaitFor("MineItem(Clone)[1]/lab_Name: Yuan Shao");
                game.Do("click MineItem(Clone)[1]");
                game.Do("click mds_MineDetailView/go_Occupy");
                Assert.Contains("m_lblRightName: Yuan Shao", game.WaitFor("armyNum"));
                game.Do("click m_BtnConfig");
                JsonObject fight = game.WaitForRequest(705);
                // The mine fight sends type 7, the mine's id 2, and the holder's manor 20006.
                Assert.Equal((7, 2, 20006), ((int)fight["type"], (int)fight["id"], (int)fight["oppmanorid"]));
                game.WaitFor("btnLookBack");
                game.WaitForRequest(715);
                // Done when the server's second mine entry is held by Liu Bei's player id 10001.
                game.WaitUntil(_ => (int)game.Server.World["pvp"]["mines"][1]["oppid"] == 10001, what: "the mine taken");
            }
        }

        [Fact]
        public void ArenaRefreshIsFreeOnceThenBoughtWithDiamonds()
        {
            using (GameSession game = LogIn(6))
            {
                game.Do("click MainMenuButtons/Arena");
                game.WaitFor("ArenaItem(Clone)/Name: Sun Quan");
                game.Do("click ArenaView(Clone)/RefreshButton");
                // The first refresh is free and starts a countdown under ten minutes; skip 1
                // passes the 712 sent when the arena opened.
                game.WaitFor("lab_RefreshTime: Free refresh in 00:09:");
                Assert.Equal(1, (int)game.WaitForRequest(712, skip: 1)["type"]);

                game.Do("click ArenaView(Clone)/RefreshButton");
                game.WaitFor("lab_Title: Spend 10 diamonds to refresh your opponents?");
                // A refresh with no free one left first asks the price with 714 confirm 0; OK
                // sends 714 confirm 1.
                Assert.Equal(0, (int)game.WaitForRequest(714)["confirm"]);
                game.Do("click pre_ConfigWindow(Clone)/btn_Ok");
                game.WaitFor("Purchase successful!");
                Assert.Equal(1, (int)game.WaitForRequest(714, skip: 1)["confirm"]);
                // The paid refresh adds no further 712 of type 1, so exactly one such request
                // exists.
                Assert.Equal(1, game.Server.Received.Count(r => (int)r["op"] == 712 && (int)r["type"] == 1));
                game.WaitFor("lab_goldNumber: 90");
            }
        }

        [Fact]
        public void PlunderListsCitiesNearestFirstAndAttacksOne()
        {
            using (GameSession game = LogIn(6))
            {
                game.Do("click MainMenuButtons/War");
                // Rows are nearest first: the unindexed row is Sun Quan at 800m and [1] is Lu Bu.
                // The list is requested with the own manor 20006, and 713 follows.
                string list = game.WaitFor("CityItem(Clone)[1]/lab_Name: Lv6 Lu Bu");
                Assert.Contains("CityItem(Clone)/lab_Name: Lv7 Sun Quan", list);
                Assert.Contains("CityItem(Clone)/lab_Distance: Distance: 800m", list);
                Assert.Equal(20006, (int)game.WaitForRequest(711)["manorid"]);
                game.WaitForRequest(713);

                game.Do("click CityItem(Clone)/spr_CityIcon");
                string city = game.WaitFor("go_Sign/lab_UseName: Sun Quan");
                Assert.Contains("go_Sign/lab_UserContext: Sun Quan guards the realm.", city);
                game.Do("click CityItem(Clone)/go_ClickBtn/spr_Plunder");
                JsonObject attack = game.WaitForRequest(601);
                Assert.Equal(10004, (int)attack["id"]);
                Assert.Equal(3, (int)attack["type"]);
                Assert.Equal(20004, (int)attack["oppmanorid"]);
                // Once the attack is sent, the city row no longer offers plunder.
                Assert.DoesNotContain("spr_Plunder", game.Show());

                // the line-up against his city sends the attack (706) and the march starts
                Assert.Contains("m_lblRightName: Sun Quan", game.WaitFor("armyNum"));
                game.Do("click m_BtnConfig");
                JsonObject set = game.WaitForRequest(706);
                // Confirming the line-up sends 706 naming Sun Quan and his city 20004 with
                // Herostate 1, and four troop entries.
                Assert.Equal((3, 10004, 20004, 1), ((int)set["type"], (int)set["attackeid"], (int)set["defdendcity"], (int)set["Herostate"]));
                Assert.Equal(4, set["ltroops"].AsArray().Count);
                game.WaitFor("pre_MarchItem(Clone)/lab_UserName: Attacking Sun Quan");
            }
        }

        [Fact]
        public void PlunderListRefreshesOnlyOncePerMinute()
        {
            using (GameSession game = LogIn(6))
            {
                game.Do("click MainMenuButtons/War");
                game.WaitFor("CityItem(Clone)/lab_Name: Lv7 Sun Quan");
                game.Do("click PlunderView(Clone)/go_Refresh");
                // skip 1 passes the list request sent when the view opened; a second refresh
                // within the minute is refused, leaving 711 at two.
                game.WaitForRequest(711, skip: 1);
                game.Do("click PlunderView(Clone)/go_Refresh");
                game.WaitFor("You can refresh again later.");
                Assert.Equal(2, Count(game, 711));
            }
        }

        [Fact]
        public void MarchCountsDownFromTheReplyAndASpeedUpBringsItsPrisoner()
        {
            // The seeded march ends 600 seconds from now and started 660 seconds before its end,
            // so its countdown should read just under ten minutes.
            int end = Now + 600;
            using (GameSession game = LogIn(6, w => w["pvp"]["marches"]["10006"] = JsonNode.Parse("[{\"marchid\":5001,\"marchtype\":0,\"opponentid\":10004,"
                + "\"oppmanorid\":20004,\"name\":\"Sun Quan\",\"lev\":7,\"picid\":4,\"starttime\":" + (end - 660) + ",\"endtime\":" + end + ",\"acceleratetype\":0}]")))
            {
                game.Do("click MainMenuButtons/War");
                string march = game.WaitFor("pre_MarchItem(Clone)/lab_MarchInfo: Attacking:   00:");
                Assert.Contains("pre_MarchItem(Clone)/lab_UserName: Attacking Sun Quan", march);
                // The eight characters after the label are hh:mm:ss; 590 to 600 seconds leaves ten
                // seconds for log-in and frames.
                string left = march.Split("lab_MarchInfo: Attacking:   ")[1].Substring(0, 8);
                Assert.InRange(TimeSpan.Parse(left).TotalSeconds, 590, 600);

                game.Do("click pre_MarchItem(Clone)/go_SpeedUp");
                // The speed-up first asks about march 5001 with 716; confirming uses item 70001 on
                // it through 1101, and the march list is requested again.
                game.WaitFor("lblContent: Use March Scroll to shorten the march by 0:30:0?");
                Assert.Equal(5001, (int)game.WaitForRequest(716)["targetid"]);
                game.Do("click ConfigWindow(Clone)/btnConfig");
                JsonObject use = game.WaitForRequest(1101);
                Assert.Equal(70001, (int)use["id"]);
                Assert.Equal(5001, (int)use["targetid"]);
                game.WaitForRequest(713, skip: 1);
                // Thirty minutes is more than the ten left, and the march row is expected to
                // vanish.
                game.WaitUntil(s => !s.Contains("pre_MarchItem(Clone)/lab_UserName"));
                // into Yuan Shao's empty prison
                game.WaitFor("Prison(Clone)[1]/sis_SlaveIcon/lab_Name: Sun Quan");
                // On the server Sun Quan's master is now Yuan Shao (10006).
                Assert.Equal(10006, (int)Player(game.Server.World, 10004)["masterid"]);
                Assert.Empty(Player(game.Server.World, 10006)["items"].AsArray()); // the scroll is spent
            }
        }

        [Fact]
        public void MarchIsViewedAndWithoutAScrollNotSpedUp()
        {
            // Yuan Shao's items are emptied before the server starts, so he owns no March Scroll.
            using (GameSession game = LogIn(6, w => Player(w, 10006)["items"] = new JsonArray()))
            {
                game.Do("click MainMenuButtons/War");
                string list = game.WaitFor("CityItem(Clone)[1]/lab_Name: Lv6 Lu Bu");
                // The player's own city is not offered as a plunder target.
                Assert.DoesNotContain("Lv9 Yuan Shao", list);
                game.Do("click CityItem(Clone)/spr_CityIcon");
                game.Do("click CityItem(Clone)/go_ClickBtn/spr_Plunder");
                game.WaitFor("armyNum");
                game.Do("click m_BtnConfig");
                game.WaitFor("pre_MarchItem(Clone)/lab_UserName: Attacking Sun Quan");

                game.Do("click pre_MarchItem(Clone)/go_View");
                game.WaitForRequest(707);
                game.WaitFor("BattleTroop(Clone)/btnBack");
                // Viewing the march's troops (707) must log no NullReferenceException.
                Assert.DoesNotContain("NullReferenceException", game.Log.ToString());
                game.Do("click BattleTroop(Clone)/btnBack");
                game.Do("click pre_MarchItem(Clone)/go_SpeedUp");
                game.WaitFor("You have no March Scroll.");
                // Without a scroll the client refuses the speed-up and never sends the item use
                // 1101.
                Assert.Equal(0, Count(game, 1101));
            }
        }

        [Fact]
        public void VisitAnotherLordsCityAndReturnToOnesOwn()
        {
            using (GameSession game = LogIn(6))
            {
                game.Do("click MainMenuButtons/War");
                game.WaitFor("CityItem(Clone)/lab_Name: Lv7 Sun Quan");
                game.Do("click CityItem(Clone)/spr_CityIcon");
                game.Do("click CityItem(Clone)/go_ClickBtn/spr_Visit");
                string visit = game.WaitFor("buildings/Barrack1(Clone)");
                Assert.Contains("lab_name: Sun Quan", visit);
                // A visit asks for the visited player (308), then his manor (302) and his player
                // data (201). skip 1 passes the 302 and 201 sent for the own city at log-in.
                Assert.Equal(10004, (int)game.WaitForRequest(308)["id"]);
                Assert.Equal(20004, (int)game.WaitForRequest(302, skip: 1)["manorid"]);
                Assert.Equal(10004, (int)game.WaitForRequest(201, skip: 1)["id"]);
                // Every reply is handled before the screen is read, so the absence checks below do
                // not pass on a half-built city.
                game.Settle();
                visit = game.Show();
                Assert.Contains("MainControll/go_ReturnOwnCityButton [button]", visit);
                Assert.DoesNotContain("lab_level", visit);
                Assert.DoesNotContain("PlunderView", visit);
                // nor the own resources and the menu's buttons
                Assert.DoesNotContain("lab_moneyNumber", visit);
                Assert.DoesNotContain("MainMenuButtons/Build", visit);

                game.Do("click MainControll/go_ReturnOwnCityButton");
                string home = game.WaitFor("lab_name: Yuan Shao");
                Assert.Contains("lab_level: Lv.9", home);
                Assert.Contains("lab_moneyNumber", home);
                Assert.Contains("MainMenuButtons/Build", home);
                Assert.DoesNotContain("go_ReturnOwnCityButton", home);
                // Returning asks for the own manor 20006 a third time.
                Assert.Equal(20006, (int)game.WaitForRequest(302, skip: 2)["manorid"]);
            }
        }

        [Fact]
        public void MinesShowTheirHoldersAndAreGivenUpAndOccupied()
        {
            using (GameSession game = LogIn(1, w =>
            {
                // The first mine is seeded as Liu Bei's own for an hour, so the list shows him as
                // its holder.
                JsonObject mine = w["pvp"]["mines"][0].AsObject();
                mine["oppid"] = 10001; mine["oppname"] = "Liu Bei"; mine["oppfarmid"] = 20001; mine["etime"] = Now + 3600;
            }))
            {
                game.Do("click MainMenuButtons/Mine");
                Assert.DoesNotContain("mds_MineDetailView", game.WaitFor("MineItem(Clone)/lab_Name: Liu Bei"));
                // The mine list (718) is requested with Liu Bei's manor 20001.
                Assert.Equal(20001, (int)game.WaitForRequest(718)["manorid"]);
                game.Do("click MineItem(Clone)");
                string detail = game.WaitFor("mds_MineDetailView/lab_Title: Copper Mine");
                Assert.Contains("lab_Income: Time: 60  Gold: 200  Food: 300", detail);
                // A mine the player already holds offers give-up but no occupy.
                Assert.DoesNotContain("go_Occupy", detail);

                game.Do("click mds_MineDetailView/go_GiveUp");
                JsonObject quit = game.WaitForRequest(719);
                // Giving up sends 719 for mine 1 with his player id, and the list is requested
                // again before his name leaves it.
                Assert.Equal(1, (int)quit["mine"]);
                Assert.Equal(10001, (int)quit["playerid"]);
                game.WaitForRequest(718, skip: 1);
                game.WaitUntil(s => !s.Contains("lab_Name: Liu Bei"));

                game.Do("click MineItem(Clone)");
                game.Do("click mds_MineDetailView/go_Occupy");
                JsonObject attack = game.WaitForRequest(601);
                Assert.Equal(7, (int)attack["type"]);
                // The now-free mine is attacked with type 7 and id 1.
                Assert.Equal(1, (int)attack["id"]);
                // the free mine has no defender: the report names no enemy losses
                game.WaitFor("armyNum");
                game.Do("click m_BtnConfig");
                Assert.DoesNotContain("enemySoliderList/pre_SoliderItem", game.WaitFor("btnLookBack"));
            }
        }

        [Fact]
        public void PrisonerIsLeviedThenReleasedFromTheOwnPrison()
        {
            using (GameSession game = LogIn(6))
            {
                game.CloseNews();
                game.WaitFor("Prison(Clone)/sis_SlaveIcon/lab_Name: Lu Bu");
                // The levy sends 415 with the prison's id, and the release sends 414 with it.
                Option(game, "Prison(Clone)", "btn_levy");
                Assert.Equal(2000602, (int)game.WaitForRequest(415)["id"]);
                game.WaitFor("lab_moneyNumber: 8200");

                Option(game, "Prison(Clone)", "btn_release");
                Assert.Equal(2000602, (int)game.WaitForRequest(414)["id"]);
                game.WaitUntil(s => !s.Contains("sis_SlaveIcon/lab_Name: Lu Bu"));
                // After the release, the server's Lu Bu (10005) has no masterid.
                Assert.Null(Player(game.Server.World, 10005)["masterid"]);
            }
        }

        [Fact]
        public void PrisonerIsNotReleasedBeforeHisTime()
        {
            // The prison's end time is set an hour ahead, so the client refuses the release and
            // sends no 414.
            using (GameSession game = LogIn(6, w => Prison(w)["endtime"] = Now + 3600))
            {
                game.CloseNews();
                Option(game, "Prison(Clone)", "btn_release");
                game.WaitFor("This prisoner cannot be released yet.");
                Assert.Equal(0, Count(game, 414));
            }
        }

        [Fact]
        public void PrisonerVisitsHisMasterFromTheIconAndPaysHisRansom()
        {
            using (GameSession game = LogIn(5))
            {
                game.CloseNews();
                // The prisoner's own city shows his master's icon; tapping it visits the master's
                // city.
                game.WaitFor("MainCity(Clone)/sis_SlaveIcon/lab_Name: Yuan Shao");
                game.Do("click MainCity(Clone)/sis_SlaveIcon");
                game.WaitFor("lab_name: Yuan Shao");
                game.WaitFor("Prison(Clone)/sis_SlaveIcon/lab_Name: Lu Bu");
                // skip 1 passes the log-in's own 302 and 201; these name the master's manor 20006
                // and player 10006.
                Assert.Equal(20006, (int)game.WaitForRequest(302, skip: 1)["manorid"]);
                Assert.Equal(10006, (int)game.WaitForRequest(201, skip: 1)["id"]);

                Option(game, "Prison(Clone)", "btn_ransom");
                JsonObject quote = game.WaitForRequest(416);
                // The ransom is first quoted (416 confirm 0), then paid with confirm 1 after OK.
                Assert.Equal((2000602, 10005, 0), ((int)quote["id"], (int)quote["slaveid"], (int)quote["confirm"]));
                game.WaitFor("ConfigWindow(Clone)/lab_GoldCost: 50");
                game.Do("click ConfigWindow(Clone)/btnConfig");
                Assert.Equal(1, (int)game.WaitForRequest(416, skip: 1)["confirm"]);
                game.WaitUntil(s => !s.Contains("sis_SlaveIcon/lab_Name: Lu Bu"));
                // On the server Lu Bu is left with 50 emoney after paying.
                Assert.Equal(50, (int)Player(game.Server.World, 10005)["emoney"]);
                // at home his master's icon is gone (push 414)
                game.Do("click MainControll/go_ReturnOwnCityButton");
                game.WaitFor("lab_name: Lu Bu");
                // Settling lets every pending reply, push 414 included, be handled before the
                // icon's absence is checked.
                game.Settle();
                Assert.DoesNotContain("sis_SlaveIcon/lab_Name: Yuan Shao", game.Show());
            }
        }

        [Fact]
        public void PrisonerRevoltsInHisMastersCity()
        {
            using (GameSession game = LogIn(5))
            {
                game.CloseNews();
                game.Do("click MainCity(Clone)/sis_SlaveIcon");
                game.WaitFor("Prison(Clone)/sis_SlaveIcon/lab_Name: Lu Bu");
                Option(game, "Prison(Clone)", "btn_revolt");
                JsonObject battle = game.WaitForRequest(601);
                // A revolt's line-up request has type 6, the prison's id, and manor 20005.
                Assert.Equal((6, 2000602, 20005), ((int)battle["type"], (int)battle["id"], (int)battle["manorid"]));

                // the fight against the master's line-up, won: he is free
                Assert.Contains("m_lblRightName: Yuan Shao", game.WaitFor("armyNum"));
                game.Do("click m_BtnConfig");
                JsonObject fight = game.WaitForRequest(705);
                // The fight (705) has type 6 and names the prison and the prisoner 10005.
                Assert.Equal((6, 2000602, 10005), ((int)fight["type"], (int)fight["id"], (int)fight["slaveid"]));
                game.WaitFor("btnLookBack");
                game.WaitForRequest(715);
                game.WaitUntil(_ => Player(game.Server.World, 10005)["masterid"] == null, what: "the prisoner freed");
                // Once 715 is handled, the server clears both Lu Bu's masterid and the prison's
                // conqueredid.
                Assert.Null(Prison(game.Server.World)["conqueredid"]);
            }
        }

        /// <summary>Liu Bei finds Yuan Shao's city on the rankings and visits it from there.</summary>
        [Fact]
        public void PrisonerInAnotherLordsPrisonIsRescued()
        {
            using (GameSession game = LogIn(1))
            {
                game.CloseNews();
                game.WaitFor("SceneTerrain/TreasureBox(Clone)");
                VisitYuanShaoFromTheRankings(game);
                // Reaching Yuan Shao's city from the rankings asks for his player (308) by id
                // 10006.
                Assert.Equal(10006, (int)game.WaitForRequest(308)["id"]);
                // Liu Bei's own treasure box stays at home
                Assert.DoesNotContain("TreasureBox", game.WaitFor("Prison(Clone)/sis_SlaveIcon/lab_Name: Lu Bu"));
                Option(game, "Prison(Clone)", "btn_rescue");
                Assert.Contains("m_lblRightName: Yuan Shao", game.WaitFor("armyNum"));
                game.Do("click m_BtnConfig");
                JsonObject fight = game.WaitForRequest(705);
                // A rescue by a third lord sends the same fight type as a revolt, but also names
                // the master's manor 20006.
                Assert.Equal((6, 2000602, 10005, 20006), ((int)fight["type"], (int)fight["id"], (int)fight["slaveid"], (int)fight["oppmanorid"]));
                game.WaitFor("btnLookBack");
            }
        }

        /// <summary>Lu Bu is freed by another hand while Liu Bei, himself Sun Quan's prisoner, fights to
        /// rescue him: the fight's end frees nobody, and Liu Bei keeps his master.</summary>
        [Fact]
        public void RescueOfAPrisonerFreedMeanwhileFreesNobody()
        {
            // Each Master field is copied into Liu Bei's player; DeepClone is needed because a
            // JsonNode can belong to only one parent object.
            using (GameSession game = LogIn(1, w => { foreach (var k in Master(10004, 20004, "Sun Quan", 4)) Player(w, 10001)[k.Key] = k.Value.DeepClone(); }))
            {
                game.CloseNews();
                game.WaitFor("MainCity(Clone)/sis_SlaveIcon/lab_Name: Sun Quan");
                VisitYuanShaoFromTheRankings(game);
                game.WaitFor("Prison(Clone)/sis_SlaveIcon/lab_Name: Lu Bu");
                Option(game, "Prison(Clone)", "btn_rescue");
                game.Do("click m_BtnConfig");
                game.WaitForRequest(705);
                // The prison is emptied on the server after the fight is sent but before its
                // result (715), as if Lu Bu were freed by another hand.
                Prison(game.Server.World).Remove("conqueredid");
                game.WaitFor("btnLookBack");
                game.WaitForRequest(715);
                game.Do("click btnClose");
                game.WaitFor("MainControll/go_ReturnOwnCityButton");
                game.Do("click MainControll/go_ReturnOwnCityButton");
                game.WaitFor("lab_name: Liu Bei");
                game.Settle();
                // Back home, after every reply is handled, Liu Bei still shows Sun Quan as his
                // master.
                Assert.Contains("MainCity(Clone)/sis_SlaveIcon/lab_Name: Sun Quan", game.Show());
            }
        }

        [Fact]
        public void CaughtPushShowsTheMaster()
        {
            using (GameSession game = LogIn(1))
            {
                game.CloseNews();
                // Push 417 is sent to Liu Bei's player with Yuan Shao as master, and the city icon
                // must show it.
                game.Server.PushNow(10001, 417, Master(10006, 20006, "Yuan Shao", 6));
                game.WaitFor("MainCity(Clone)/sis_SlaveIcon/lab_Name: Yuan Shao");
            }
        }

        [Fact]
        public void SubCityInviteGoesByMail()
        {
            using (GameSession game = LogIn(1))
            {
                game.CloseNews();
                Option(game, "Bagua(Clone)", "btn_bagua");
                // The sub-city starts half full (1/2); Slot1 already holds head4, so tapping it is
                // refused.
                string view = game.WaitFor("BaGuaZhenView(Clone)/progressTip: Progress: 1/2");
                Assert.Contains("Slots/Slot1 [button] head4", view);
                // Opening the view asks for the sub-city with the own id through 304.
                Assert.Equal(10001, (int)game.WaitForRequest(304)["id"]);
                game.Do("click Slots/Slot1");
                game.WaitFor("This slot is already in use.");

                game.Do("click Slots/Slot5");
                string list = game.WaitFor("inviteListItem(Clone)/nameLabel: Guan Yu");
                // Opening an empty slot requests the invite list with 1401 type 3.
                Assert.Equal(3, (int)game.WaitForRequest(1401)["type"]);
                Assert.DoesNotContain("Zhuge Liang", list); // the helper's row is kept for hiring, not shown
                game.Wait(0.1);
                // a row chosen before the list was closed is not chosen when it opens again
                game.Do("click inviteListItem(Clone)");
                game.Do("click InviteFriendList(Clone)/closeBtn");
                game.Do("click Slots/Slot5");
                game.WaitForRequest(1401, skip: 1);
                game.Settle();
                game.Do("click InviteFriendList(Clone)/inviteBtn");
                game.Settle();
                Assert.DoesNotContain(game.Server.Received, r => (int)r["op"] == 306);
                game.Do("click inviteListItem(Clone)");
                game.Do("click InviteFriendList(Clone)/inviteBtn");
                JsonObject invite = game.WaitForRequest(306);
                // Choosing the row again invites player 10002 as a real player (isnpc 0); the
                // sub-city is reloaded and Slot5 shows head2.
                Assert.Equal((10001, 10002, 0), ((int)invite["id"], (int)invite["invitedid"], (int)invite["isnpc"]));
                game.WaitForRequest(304, skip: 1);
                game.WaitFor("Slots/Slot5 [button] head2");
                JsonObject mail = game.Server.World["social"]["mails"].AsArray().Last().AsObject();
                // The invitation arrives as the server's last mail, owned by the invited player
                // with type 2, subtype 2, and sender 10001.
                Assert.Equal((10002, 2, 2, 10001), ((int)mail["owner"], (int)mail["type"], (int)mail["subtype"], (int)mail["senderID"]));
            }
        }

        [Fact]
        public void SubCityHelperIsHiredForDiamonds()
        {
            using (GameSession game = LogIn(1))
            {
                game.CloseNews();
                Option(game, "Bagua(Clone)", "btn_bagua");
                game.WaitFor("BaGuaZhenView(Clone)/progressTip: Progress: 1/2");
                game.Do("click Slots/Slot5");
                game.Do("click InviteFriendList(Clone)/moneyBtn");
                game.WaitFor("MoneyConfigWindow(Clone)/costLabel: 30");
                game.Do("click MoneyConfigWindow(Clone)/okBtn");
                // Hiring costs 30 diamonds; OK sends the second 306 with confirm 1, the label
                // drops to 470, and Slot5 shows head7.
                Assert.Equal(1, (int)game.WaitForRequest(306, skip: 1)["confirm"]);
                game.WaitFor("lab_goldNumber: 470");
                game.WaitFor("Slots/Slot5 [button] head7");
            }
        }

        /// <summary>Yuan Shao accepts Liu Bei's invitation, which fills the sub-city; Liu Bei then activates it.</summary>
        [Fact]
        public void SubCityInviteIsAcceptedFromTheMailAndTheFullSubCityActivated()
        {
            using (GameSession game = LogIn(6))
            {
                game.CloseNews();
                game.Do("click MainMenuButtons/Mail");
                game.Do("click Tabs/Player");
                // Mail 30004 is Liu Bei's sub-city invitation in Yuan Shao's player tab.
                Assert.Contains("UserMailList/30004/_fromValue: Liu Bei", game.WaitFor("UserMailList/30004/_titleValue: Join my sub-city"));
                game.Do("click UserMailList/30004");
                game.Settle(); // the mail (804) names its sender
                game.WaitFor("SeeMailView(Clone)/m_ButtonAgreeInvite");
                game.Do("click SeeMailView(Clone)/m_ButtonAgreeInvite");
                JsonObject accept = game.WaitForRequest(810);
                // Accepting sends 810 naming the inviter 10001 and the invited 10006. On the
                // server, the second friend entry of Liu Bei's sub-city gets status 1.
                Assert.Equal((10001, 10006), ((int)accept["id"], (int)accept["invitedid"]));
                game.WaitFor("Invitation accepted.");
                JsonObject city = game.Server.World["pvp"]["subcities"]["10001"].AsObject();
                Assert.Equal(1, (int)city["friends"][1]["status"]);

                // Liu Bei signs in on the device and activates it
                game.Do("click SeeMailView(Clone)/Cancel");
                game.Do("click MailView(Clone)/Cancel");
                // Setup's back button with its confirmation returns to the start view. The UC
                // account is then switched to 1 before Play, so Liu Bei signs in on the same
                // device.
                game.Do("click MainMenuButtons/Setup");
                game.Do("click go_GOBack");
                game.Do("click ConfigWindow(Clone)/btnConfig");
                game.WaitFor("StartView/PlayBtn");
                game.Account(1).Do("click StartView/PlayBtn");
                game.WaitFor("lab_name: Liu Bei");
                game.CloseNews();
                Option(game, "Bagua(Clone)", "btn_bagua");
                game.WaitFor("BaGuaZhenView(Clone)/progressTip: Progress: 2/2");
                game.Do("click BaGuaZhenView(Clone)/baguaIcon");
                // With the sub-city full (2/2), tapping its icon sends 305 with Liu Bei's id, and
                // the stored sub-city's status becomes 3.
                Assert.Equal(10001, (int)game.WaitForRequest(305)["id"]);
                game.WaitFor("Sub-city activated!");
                Assert.Equal(3, (int)city["status"]);
            }
        }
    }
}
