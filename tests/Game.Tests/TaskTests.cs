/*
 * Drives the task-side windows after log-in and asserts on the screen text, on the requests the
 * client sends (looked up by op number) and on the server's World JSON. The windows covered are
 * activities, tasks, binding, daily tasks, sign-in, online rewards, trade, rankings and the
 * profile. City starts a session, optionally after editing the initial world, and logs straight
 * into the city. Rows strips list indexes so that assertions do not depend on row position, and
 * Count counts matching screen lines. Md5 recomputes the hash expected in the binding request and
 * in the saved config. One test uses reflection through SessionType to run the handler of a hidden
 * button.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Activities, tasks and their rewards, daily tasks, sign-in, online rewards,
    /// weekend trade, rankings, the monarch profile and account binding.
    /// </summary>
    public class TaskTests
    {
        /// <summary>
        /// The optional action edits the world JSON before the session starts, and null keeps the
        /// default world. The caller owns the returned session and disposes of it.
        /// </summary>
        static GameSession City(Action<JsonObject> world = null)
        {
            GameSession game = new GameSession(world);
            game.LoginToCity();
            return game;
        }

        /// <summary>Opens the own profile and lets its replies (218 and the VIP ones, 906/221) arrive.</summary>
        static string OpenProfile(GameSession game)
        {
            game.Do("click go_MonarchButton");
            string screen = game.WaitFor("MonarchInfoView(Clone)/lab_Rank: County Magistrate");
            // Waiting for 221 and then settling keeps the profile assertions from racing replies
            // that are still being applied.
            game.WaitForRequest(221);
            game.Settle();
            return screen;
        }

        /// <summary>
        /// Counts lines rather than occurrences, so two matches on one line count once. For
        /// example, "a x x\nb x" counted for "x" gives 2.
        /// </summary>
        static int Count(string screen, string text) { return screen.Split('\n').Count(l => l.Contains(text)); }

        /// <summary>The screen with a list's rows unnumbered (row(Clone)[n] as row(Clone)).</summary>
        static string Rows(string screen) { return System.Text.RegularExpressions.Regex.Replace(screen, @"\(Clone\)\[\d+\]", "(Clone)"); }

        /// <summary>
        /// The condition is checked on the unnumbered screen, and that same unnumbered screen is
        /// returned. The text passed in must therefore leave out row indexes.
        /// </summary>
        static string WaitRow(GameSession game, string text) { return Rows(game.WaitUntil(s => Rows(s).Contains(text), what: text)); }

        static string Md5(string s)
        {
            // Gives the lower-case hex form of MD5 over the string's UTF-8 bytes, which is 32
            // characters long.
            return Convert.ToHexString(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(s))).ToLowerInvariant();
        }

        /// <summary>
        /// The activities window opens by itself after log-in and sends 2101.
        /// </summary>
        [Fact]
        public void ActivitiesWindowShowsTheNewsAfterLogin()
        {
            using (GameSession game = City())
            {
                string screen = WaitRow(game, "ActivityView(Clone)/lab_Content: Sign in every day of the festival");
                Assert.Contains("ActivityView(Clone)/lab_Title: Spring Festival", screen);
                Assert.Contains("ActivityView(Clone)/lab_Date: Feb 10 - Feb 17", screen);
                Assert.Contains("pre_ActivityItem(Clone)/lab_Title: Arena Season", screen);
                Assert.DoesNotContain("currentActivityItem", screen);
                game.WaitForRequest(2101);
            }
        }

        /// <summary>
        /// Opening tasks sends 1601 for tab 1 and manor 20001. A single Reward1 button means one
        /// item reward.
        /// </summary>
        [Fact]
        public void TaskTabShowsTheTasksAndGoesToTheTasksWindow()
        {
            using (GameSession game = City())
            {
                game.Do("click MainMenuButtons/Task");
                string screen = Rows(game.WaitFor("rtv_taskView/lab_taskName: Bind Your Account"));
                Assert.Contains("go_taskItemPrefab(Clone)/lab_taskName: A Growing City", screen);
                Assert.Contains("rtv_taskView/lab_Money: 500", screen);
                Assert.Contains("rtv_taskView/lab_Food: 300", screen);
                Assert.Contains("rtv_taskView/lab_Exp: 50", screen);
                Assert.Contains("rtv_taskView/Reward1 [button]", screen);
                Assert.DoesNotContain("rtv_taskView/Reward2", screen);
                JsonObject req = game.WaitForRequest(1601);
                Assert.Equal(1, (int)req["tab"]);
                Assert.Equal(20001, (int)req["manorid"]);

                // The task's go button opens the binding form, not a reward view.
                game.Do("click go_toDoTask");
                screen = game.WaitFor("CompleteData(Clone)/Mail [input]");
                Assert.DoesNotContain("RewardView(Clone)", screen);
            }
        }

        [Fact]
        public void TaskDetailsComeFromTheReply()
        {
            // Replaces the start tasks with one task whose reward array is [1000,0,7,100,0]. Its
            // first, second and fourth entries show as money, food and experience.
            using (GameSession game = City(w => w["tasks"]["start"]["tasks"] = JsonNode.Parse(
                "[{\"id\":9,\"taskid\":100103,\"taskname\":\"A Growing City\",\"taskstar\":3,\"taskexplain\":\"Level 5.\",\"status\":0,\"isget\":0,\"reward\":[1000,0,7,100,0]}]")))
            {
                game.Do("click MainMenuButtons/Task");
                string screen = game.WaitFor("rtv_taskView/lab_taskName: A Growing City");
                Assert.Contains("rtv_taskView/lab_Money: 1000", screen);
                Assert.Contains("rtv_taskView/lab_Food: 0", screen);
                Assert.Contains("rtv_taskView/lab_Exp: 100", screen);
                // no window for this task in TxtFiles/Task, and no item rewards
                Assert.DoesNotContain("go_toDoTask", screen);
                Assert.DoesNotContain("rtv_taskView/Reward1", screen);
            }
        }

        /// <summary>
        /// The password leaves the client only as its MD5 hash, in request 208 and in the saved
        /// log-in config. The new nickname shows on the main menu, and the task list moves on to
        /// the next task.
        /// </summary>
        [Fact]
        public void BindingTheAccountSendsTheMd5PasswordAndFinishesItsTask()
        {
            using (GameSession game = City())
            {
                game.Do("click MainMenuButtons/Task");
                game.WaitFor("rtv_taskView/lab_taskName: Bind Your Account");
                game.Do("click go_toDoTask");
                game.WaitFor("CompleteData(Clone)/Mail [input]");
                game.Do("type CompleteData(Clone)/Mail liubei@example.com");
                game.Do("type CompleteData(Clone)/NickName Xuande");
                game.Do("type CompleteData(Clone)/NewPassword abc123");
                game.Do("type CompleteData(Clone)/RePassword abc123");
                game.Do("click CompleteData(Clone)/go_ConfirmButton");

                string screen = game.WaitFor("TaskFinishView(Clone)/Name: Bind Your Account");
                JsonObject req = game.WaitForRequest(208);
                Assert.Equal("liubei@example.com", (string)req["accountid"]);
                Assert.Equal("Xuande", (string)req["name"]);
                Assert.Equal(Md5("abc123"), (string)req["pwd"]);
                Assert.Contains("MainMenuView(Clone)/lab_name: Xuande", screen);
                Assert.DoesNotContain("CompleteData(Clone)", screen);
                // the pushed task's rewards: only those above zero are shown
                Assert.Contains("TaskFinishView(Clone)/lbl_gold: 500", screen);
                Assert.Contains("TaskFinishView(Clone)/lbl_exp: 50", screen);
                Assert.DoesNotContain("lbl_money", screen);
                Assert.Contains("TaskFinishView(Clone)/0 [button]", screen);
                string config = File.ReadAllText(Path.Combine(game.DataFolder, "LGLoginConfig.txt"));
                Assert.Contains("userid=liubei@example.com", config);
                Assert.Contains("password=" + Md5("abc123"), config);

                game.Do("click TaskFinishView(Clone)/Cancel");
                game.Do("click MainMenuButtons/Task");
                screen = game.WaitFor("rtv_taskView/lab_taskName: Your Signature");
                Assert.DoesNotContain("Bind Your Account", screen);
            }
        }

        [Fact]
        public void BindingChecksItsInputAndShowsTheServersRefusal()
        {
            // Adds a second player who already holds the address used later, so the server refuses
            // that binding.
            using (GameSession game = City(w => ((JsonArray)w["players"]).Add(JsonNode.Parse("{\"id\":10002,\"userid\":\"taken@example.com\",\"manors\":[]}"))))
            {
                game.Do("click MainMenuButtons/Task");
                game.WaitFor("rtv_taskView/lab_taskName: Bind Your Account");
                game.Do("click go_toDoTask");
                game.WaitFor("CompleteData(Clone)/Mail [input]");
                game.Do("type CompleteData(Clone)/Mail not-a-mail");
                game.Do("type CompleteData(Clone)/NickName Xuande");
                game.Do("type CompleteData(Clone)/NewPassword abc123");
                game.Do("type CompleteData(Clone)/RePassword abc124");
                // The checks run in order: email format, then nickname length ("Xu" is below 4
                // characters), then password match. Each is refused locally.
                game.Do("click CompleteData(Clone)/go_ConfirmButton");
                game.WaitFor("Please enter a valid email address.");

                game.Do("type CompleteData(Clone)/Mail taken@example.com");
                game.Do("type CompleteData(Clone)/NickName Xu");
                game.Do("click CompleteData(Clone)/go_ConfirmButton");
                game.WaitFor("Nickname must be 4-12 characters.");

                game.Do("type CompleteData(Clone)/NickName Xuande");
                game.Do("click CompleteData(Clone)/go_ConfirmButton");
                string screen = game.WaitFor("The passwords do not match.");
                // After a mismatch, the password field is cleared.
                Assert.DoesNotContain("lab_NewPassword: abc123", screen);

                game.Do("type CompleteData(Clone)/NewPassword abc123");
                game.Do("type CompleteData(Clone)/RePassword abc123");
                game.Do("click CompleteData(Clone)/go_ConfirmButton");
                screen = game.WaitFor("this account is already bound");
                Assert.Contains("CompleteData(Clone)/go_ConfirmButton", screen);
                // Only the final, locally valid attempt reaches the server, and the form stays
                // open after the refusal.
                Assert.Single(game.Server.Received, r => (int)r["op"] == 208);
            }
        }

        /// <summary>
        /// Daily tasks are fetched with 1605 of type 0. Opening chest 2 sends 1606 and raises food,
        /// and a second open is refused. A refresh costs 10 and, once confirmed, refetches the
        /// list.
        /// </summary>
        [Fact]
        public void DailyTasksShowProgressAndOpenAReadyChest()
        {
            using (GameSession game = City())
            {
                game.Do("click MainMenuButtons/Task");
                game.WaitFor("rtv_taskView/lab_taskName");
                game.Do("click Tabs/DailyTasks");
                string screen = game.WaitFor("rdtv_dailyTaskView/Task2/lab_comple: 3/5");
                Assert.Contains("rdtv_dailyTaskView/Task2/lab_description: Harvest resources", screen);
                Assert.Contains("rdtv_dailyTaskView/Task3/lab_score: Points: 40", screen);
                Assert.DoesNotContain("rdtv_dailyTaskView/Task4", screen);
                Assert.Equal(0, (int)game.WaitForRequest(1605)["type"]);

                game.Do("click rdtv_dailyTaskView/Point2");
                game.WaitFor("lab_foodNumber: 5300");
                JsonObject req = game.WaitForRequest(1606);
                Assert.Equal(0, (int)req["type"]);
                Assert.Equal(2, (int)req["boxid"]);
                game.Do("click rdtv_dailyTaskView/Point2");
                game.WaitFor("You have already claimed this reward.");

                game.Do("click rdtv_dailyTaskView/go_Refresh");
                game.WaitFor("pre_ConfigWindow(Clone)/lab_Cost: 10");
                game.Do("click pre_ConfigWindow(Clone)/btn_Ok");
                // skip: 1 takes the second 1604 and the second 1608, the ones that follow the
                // confirmation.
                game.WaitForRequest(1604, skip: 1);
                Assert.Equal(1, (int)game.WaitForRequest(1608, skip: 1)["confirm"]);
                // Gold shows 490 once the cost of 10 has been paid.
                game.WaitFor("lab_goldNumber: 490");
            }
        }

        [Fact]
        public void SignInTakesTodaysRewardOncePerDay()
        {
            using (GameSession game = City())
            {
                game.Do("click MainMenuButtons/Task");
                game.WaitFor("rtv_taskView/lab_taskName");
                game.Do("click Tabs/SignIn");
                // WaitRow is used because the rows are numbered on screen.
                string screen = WaitRow(game, "go_deailyRewardItemPrefab(Clone)/go_getRewardButton");
                // five days: only today (state 1) has its button; days not yet due have none
                Assert.Equal(5, Count(screen, "go_deailyRewardItemPrefab(Clone)/go_rewardItem"));
                Assert.Equal(1, Count(screen, "go_getRewardButton"));
                Assert.Equal(1, (int)game.WaitForRequest(1605)["type"]);

                game.Do("click go_deailyRewardItemPrefab(Clone)/go_getRewardButton");
                game.WaitFor("Reward claimed!");
                game.WaitFor("lab_moneyNumber: 5100");
                // Claiming the day sends 1607 and raises money to 5100. A second claim on the same
                // day is refused.
                Assert.Equal(1, (int)game.WaitForRequest(1607)["onlinenum"]);
                game.Do("click go_deailyRewardItemPrefab(Clone)/go_getRewardButton");
                game.WaitFor("already signed in for this day");

                // signing in was a daily task
                game.Do("click Tabs/DailyTasks");
                // The sign-in counts toward the first daily task.
                game.WaitFor("rdtv_dailyTaskView/Task1/lab_comple: 1/1");
            }
        }

        [Fact]
        public void OnlineRewardsCountDownAndAreClaimedOnce()
        {
            using (GameSession game = City())
            {
                game.Do("click MainMenuButtons/Task");
                game.WaitFor("rtv_taskView/lab_taskName");
                game.Do("click Tabs/Online");
                // The first reward's countdown starts from 00:04:. Two rows are already claimable,
                // and the rewards are fetched with 1612.
                string screen = WaitRow(game, "go_onlineRewardItemPrefab(Clone)/lab_time: 00:04:");
                Assert.Contains("lab_description: Online 30 min", screen);
                Assert.Equal(2, Count(screen, "go_getRewardButton"));
                Assert.Equal(10001, (int)game.WaitForRequest(1612)["playerid"]);

                game.Do("click go_onlineRewardItemPrefab(Clone)/go_getRewardButton");
                game.WaitFor("Reward claimed!");
                game.WaitFor("lab_moneyNumber: 5200");
                // The claim sends index 1 with mine 10.
                JsonObject req = game.WaitForRequest(1611);
                Assert.Equal(1, (int)req["index"]);
                Assert.Equal(10, (int)req["mine"]);
                // A repeat claim still reaches the server as a 1611, so the refused third-row
                // claim is the third 1611 (skip: 2).
                game.Do("click go_onlineRewardItemPrefab(Clone)/go_getRewardButton");
                game.WaitFor("already claimed");

                // the 30-minute row's claim, sent as its hidden button would send it, is refused
                object row = game.SessionType("Player", "PlayerHost").GetMethod("Find").Invoke(null, new object[] { "go_onlineRewardItemPrefab(Clone)[2]" });
                object item = row.GetType().GetMethod("GetComponent", new[] { typeof(string) }).Invoke(row, new object[] { "OnlineRewardItem" });
                item.GetType().GetMethod("GetRewardOnClickHandler", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(item, new object[] { null });
                game.WaitFor("not online long enough yet");
                Assert.Equal(3, (int)game.WaitForRequest(1611, skip: 2)["index"]);
            }
        }

        [Fact]
        public void OnlineTimeCountsOnFromTheLogin()
        {
            // 1799 seconds is one second under 1800, the 30 minutes that the third row needs.
            using (GameSession game = City(w => w["tasks"]["start"]["onlinetime"] = 1799))
            {
                game.Do("click MainMenuButtons/Task");
                game.WaitFor("rtv_taskView/lab_taskName");
                game.Do("click Tabs/Online");
                // a second short at the log-in: claimable a second later (or already, on a slow run)
                game.WaitUntil(s => Count(s, "go_getRewardButton") == 3, what: "the third row's button");
                // Row [2] is the third row, and its claim goes out as index 3.
                game.Do("click go_onlineRewardItemPrefab(Clone)[2]/go_getRewardButton");
                game.WaitFor("Reward claimed!");
                Assert.Equal(3, (int)game.WaitForRequest(1611)["index"]);
            }
        }

        [Fact]
        public void WeekendTradeTakesTheRewardAndCountsDown()
        {
            // Weekday 1 opens trade. Its data is fetched with 1610 type 0 and claimed with type 2,
            // after which the button counts down and money reaches 6600.
            using (GameSession game = City(w => w["weekday"] = 1))
            {
                game.Do("click MainMenuButtons/Trade");
                string screen = game.WaitFor("TradeView(Clone)/lab_NextTimeAtButton: Claim");
                Assert.Contains("TradeView(Clone)/lab_GoldNum: 800", screen);
                Assert.Contains("TradeView(Clone)/lab_FoodPlus: x2", screen);
                Assert.Equal(0, (int)game.WaitForRequest(1610)["type"]);

                game.Do("click TradeView(Clone)/go_BtnPlus");
                game.WaitFor("TradeView(Clone)/lab_NextTimeAtButton: 01:59:");
                game.WaitFor("lab_moneyNumber: 6600");
                Assert.Equal(2, (int)game.WaitForRequest(1610, skip: 1)["type"]);
            }
        }

        [Fact]
        public void TradeIsClosedOnWeekdays()
        {
            // On weekday 0 the client refuses before any window opens. The one-second wait lets
            // any stray 1610 arrive.
            using (GameSession game = City(w => w["weekday"] = 0))
            {
                game.Do("click MainMenuButtons/Trade");
                string screen = game.WaitFor("Trading is not open yet.");
                Assert.DoesNotContain("TradeView(Clone)", screen);
                game.Wait(1);
                Assert.DoesNotContain(game.Server.Received, r => (int)r["op"] == 1610);
            }
        }

        [Fact]
        public void RankingsShowEachBoard()
        {
            // The hero board is the default, fetched with 1801 type 1, page 1. On that board
            // lab_Lev holds the owner's name. The level button fetches type 3 and hides the hero
            // group.
            using (GameSession game = City())
            {
                game.Do("click MainMenuButtons/Rank");
                string screen = WaitRow(game, "go_RankHeroItemGroup/pre_RankItem(Clone)/lab_Name: Zhang Fei");
                Assert.Contains("go_RankHeroItemGroup/pre_RankItem(Clone)/lab_Score: 980", screen);
                Assert.Contains("go_RankHeroItemGroup/pre_RankItem(Clone)/lab_Lev: Liu Bei", screen);
                JsonObject req = game.WaitForRequest(1801);
                Assert.Equal(1, (int)req["type"]);
                Assert.Equal(1, (int)req["page"]);

                game.Do("click RankView(Clone)/LevBtn");
                screen = WaitRow(game, "go_RankLevItemGroup/pre_RankItem(Clone)/lab_Name: Yuan Shao");
                Assert.Contains("go_RankLevItemGroup/pre_RankItem(Clone)/lab_Lev: 9", screen);
                Assert.DoesNotContain("go_RankHeroItemGroup", screen);
                Assert.Equal(3, (int)game.WaitForRequest(1801, skip: 1)["type"]);
            }
        }

        [Fact]
        public void MonarchProfileEditsSignatureAndHead()
        {
            using (GameSession game = new GameSession())
            {
                // The location service is switched off before log-in, so relocating is cancelled
                // and no 115 is sent.
                game.Device("location", "off").LoginToCity();
                string screen = OpenProfile(game);
                Assert.Contains("MonarchInfoView(Clone)/lab_Name: Liu Bei", screen);
                Assert.Contains("MonarchInfoView(Clone)/lab_CityNum: 1", screen);
                Assert.Contains("Signature/lab_Signature: No signature yet.", screen);
                Assert.Equal(10001, (int)game.WaitForRequest(218)["id"]);

                // the device's location service is off
                game.Do("click go_relocate");
                game.WaitFor("Location request cancelled.");
                Assert.DoesNotContain(game.Server.Received, r => (int)r["op"] == 115);

                game.Do("type MonarchInfoView(Clone)/Signature For the people");
                game.Do("click go_ChangeSignature");
                game.WaitFor("TaskFinishView(Clone)/Name: Your Signature");
                // The signature change goes out as 206 with the current head, icon 1, and finishes
                // the signature task.
                JsonObject req = game.WaitForRequest(206);
                Assert.Equal("For the people", (string)req["desc"]);
                Assert.Equal(1, (int)req["icon"]);

                game.Do("click srp_HeadIcon");
                game.Do("click UpdateHeadIconView(Clone)/Heads/Head3");
                game.Do("click UpdateHeadIconView(Clone)/go_OkBtn");
                // The head change is the second 206. The profile is then refetched, which is the
                // third 218, and the server stores icon 3.
                Assert.Equal(3, (int)game.WaitForRequest(206, skip: 1)["icon"]);
                game.WaitForRequest(218, skip: 2);
                game.WaitFor("Signature/lab_Signature: For the people");
                Assert.Equal(3, (int)game.Server.World["players"][0]["icon"]);
            }
        }

        /// <summary>At log-in the device's position goes to the place-name lookup (the stand-in server's nearest place) and to the server (115), and the profile shows the place; relocating names the device's new position.</summary>
        [Fact]
        public void TheProfileShowsThePlaceNearestToTheDevice()
        {
            using (GameSession game = new GameSession())
            {
                // The device string is "latitude, longitude", but lbs is sent longitude first:
                // "39.8, 116.5" becomes [116.5,39.8].
                game.Device("location", "39.8, 116.5").LoginToCity();
                JsonObject sent = game.WaitForRequest(115);
                Assert.Equal("Beijing, China", (string)sent["address"]);
                Assert.Equal("[116.5,39.8]", sent["lbs"].ToJsonString());
                Assert.Contains("MonarchInfoView(Clone)/lab_Address: Beijing, China", OpenProfile(game));

                game.Device("location", "30.5, 114.2");
                game.Do("click go_relocate");
                Assert.Contains("MonarchInfoView(Clone)/lab_Address: Wuhan, Hubei, China", game.WaitFor("Location updated."));
                // The relocation sends a second 115, and after settling the server holds the new
                // address.
                game.WaitForRequest(115, skip: 1);
                game.Settle();
                Assert.Equal("Wuhan, Hubei, China", (string)game.Server.World["players"][0]["address"]);
            }
        }

        [Fact]
        public void SalaryAndGiftCodesAreTakenOnce()
        {
            // The salary is sent once as 1802, and the second click is refused without a request.
            // A used code is refused and stays in the input, while a successful one clears it. Of
            // the two 119 requests, the second carries the code and the first the player id.
            using (GameSession game = City())
            {
                OpenProfile(game);
                game.Do("click go_GetPayButton");
                game.WaitFor("Gold: +300，Food: +200，Prestige: 5");
                game.Do("click go_GetPayButton");
                game.WaitFor("You have already claimed today's salary.");
                Assert.Single(game.Server.Received, r => (int)r["op"] == 1802);

                game.Do("type go_ActiveCodeInput WELCOME2024");
                game.Do("click go_GetReward");
                string screen = game.WaitFor("Reward claimed! / Gold: 1000 / Food: 1000 / Diamonds: 50");
                Assert.Contains("go_ActiveCodeInput [input]: \n", screen);
                game.Do("type go_ActiveCodeInput WELCOME2024");
                game.Do("click go_GetReward");
                screen = game.WaitFor("code already used");
                Assert.Contains("go_ActiveCodeInput [input]: WELCOME2024", screen);
                Assert.Equal("WELCOME2024", (string)game.WaitForRequest(119, skip: 1)["code"]);
                Assert.Equal(10001, (int)game.WaitForRequest(119)["playerid"]);
            }
        }
    }
}
