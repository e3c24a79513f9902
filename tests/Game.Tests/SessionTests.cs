/*
 * Drives the game client end to end through a GameSession and its test server. Each test builds a
 * world, sometimes edited by a lambda before start, then logs in or starts an account. It clicks,
 * types and waits on the rendered screen text while checking the JSON requests the server
 * recorded. Requests are matched by their "op" number, and skip counts let a wait pass over
 * earlier requests with the same op. The server's World is live, so tests read what the client
 * saved from the player entries there.
 */
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using Xunit;

namespace Game.Tests
{
    /// <summary>Staying connected, settings and help, the beginners' guide.</summary>
    public class SessionTests
    {
        /// <summary>
        /// Counts recorded requests whose "op" equals op; taken at one moment, it gives a baseline
        /// that a later skip argument waits past.
        /// </summary>
        static int Count(GameSession game, int op) { return game.Server.Received.Count(r => (int)r["op"] == op); }

        /// <summary>A heartbeat every 20 s; when the connection drops, the game reconnects and logs in again.</summary>
        [Fact]
        public void HeartbeatKeepsTheConnectionAndADropReconnectsAndLogsInAgain()
        {
            using (GameSession game = new GameSession())
            {
                game.LoginToCity();
                // Heartbeats (op 103) sent during login are the baseline; waiting with skip: beats
                // lines the clock up with a fresh beat, so the next 19 s stop just short of the
                // following one.
                int beats = Count(game, 103);
                game.WaitForRequest(103, skip: beats);
                game.Wait(19);
                // Exactly one more than the baseline: the beat waited for above, and none yet from
                // the 19 s wait.
                Assert.Equal(beats + 1, Count(game, 103));
                game.Wait(2);
                // Two more seconds pass the 20 s mark; the spin allows up to 5 s for the second
                // beat to be recorded.
                Assert.True(SpinWait.SpinUntil(() => Count(game, 103) == beats + 2, 5000));

                game.Server.DropConnections();
                // The first 101 after the drop is the automatic relogin, which must carry the same
                // userid and loginmode 0.
                JsonObject login = game.WaitForRequest(101);
                Assert.Equal("PT_SGMZ 1", (string)login["userid"]);
                Assert.Equal(0, (int)login["loginmode"]);
                // A beat beyond the two counted shows heartbeats restarted on the new connection,
                // and the lord's name shows the login completed.
                game.WaitForRequest(103, skip: beats + 2);
                Assert.Contains("lab_name: Liu Bei", game.Show());
            }
        }

        /// <summary>While the server is down, what the player asks is queued; after the reconnect it goes out after the login.</summary>
        [Fact]
        public void MessagesSentWhileDisconnectedAreQueuedAndResentAfterTheReconnect()
        {
            using (GameSession game = new GameSession())
            {
                game.LoginToCity();
                game.StopServer();
                // The click below happens while this prompt is up, so its request has no
                // connection to go out on.
                game.WaitFor("Connection lost. Reconnect?", 30);
                game.Do("click go_MonarchButton");
                game.RestartServer();
                game.Do("click ConfigWindow(Clone)/btnConfig");
                game.WaitForRequest(221);
                // 906 is what the monarch button sends (VipCardAndDailyPack waits for it), so
                // finding it third, after 101 and 218, shows the queued click went out only after
                // the relogin.
                Assert.Equal(new[] { 101, 218, 906, 221 }, game.Server.Received.Select(r => (int)r["op"]).Take(4));
                // The second request, the 218 that follows the login, carries the player id 10001.
                Assert.Equal(10001, (int)game.Server.Received[1]["id"]);
            }
        }

        /// <summary>Logged in elsewhere (104) returns to the login screen with its notice; playing again logs in.</summary>
        [Fact]
        public void LoggedInElsewhereReturnsToTheLoginScreen()
        {
            using (GameSession game = new GameSession())
            {
                game.LoginToCity();
                // Pushes op 104 to player 10001 at once, as the server would when the same account
                // logs in somewhere else.
                game.Server.PushNow(10001, 104, new JsonObject());
                game.WaitFor("StartView/PlayBtn");
                Assert.Contains("lblContent: Your account has logged in elsewhere.", game.Show());
                // Closes the notice dialog; Play is then clicked to log in again, and the city's
                // Build button shows it worked.
                game.Do("click ConfigWindow(Clone)/btnConfig");
                game.Do("click StartView/PlayBtn");
                game.WaitFor("MainMenuButtons/Build");
            }
        }

        /// <summary>Settings: music off is saved to LGLoginConfig.txt on closing; the help tab shows one page per topic.</summary>
        [Fact]
        public void SettingsSaveTheMusicAndTheHelpTabShowsItsPages()
        {
            using (GameSession game = new GameSession())
            {
                game.LoginToCity();
                game.Do("click MainMenuButtons/Setup");
                // Both sound switches go off and OK closes the view, which writes the file, so it
                // can be read straight after.
                game.Do("click go_BackgroundEffect/Off");
                game.Do("click go_SoundEffect/Off");
                game.Do("click go_SettingView/go_OKBtn");
                string config = File.ReadAllText(Path.Combine(game.DataFolder, "LGLoginConfig.txt"));
                Assert.Contains("iMuisicBgOn=0", config);
                Assert.Contains("iMuisicClickOn=0", config);
                // The gravity sensor was not touched, so it stays 1; this shows each flag is saved
                // from its own switch.
                Assert.Contains("iGravitySensorOn=1", config);

                game.Do("click MainMenuButtons/Setup");
                game.Do("click tbc_tapButtons/Help");
                string help = game.Show();
                Assert.Contains("ResourcePage/lab_Text: ", help);
                // The settings controls are gone once Help is chosen, so the tab replaces the
                // settings page rather than covering it.
                Assert.DoesNotContain("go_SoundEffect", help);
                game.Do("click shv_HelpView/Hero");
                help = game.Show();
                Assert.Contains("HeroPage/lab_Text: ", help);
                // Choosing Hero swaps pages: HeroPage shows and ResourcePage leaves the screen,
                // one page at a time.
                Assert.DoesNotContain("ResourcePage", help);
            }
        }

        /// <summary>Switching account (settings) returns to the login screen, where another account plays.</summary>
        [Fact]
        public void SwitchingAccountReturnsToTheLoginScreen()
        {
            using (GameSession game = new GameSession(world =>
            {
                // DeepClone makes the edits below change only the copy, not Liu Bei's entry; id,
                // ucid, userid, name and manor id all differ so the server sees two accounts.
                JsonObject other = (JsonObject)world["players"][0].DeepClone();
                other["id"] = 10002;
                other["ucid"] = 2;
                other["userid"] = "lord2";
                other["name"] = "Cao Cao";
                other["manors"][0]["id"] = 20002;
                world["players"].AsArray().Add(other);
            }))
            {
                game.LoginToCity();
                game.Do("click MainMenuButtons/Setup");
                game.Do("click go_GOBack");
                Assert.Contains("lblContent: Return to the login screen?", game.Show());
                game.Do("click ConfigWindow(Clone)/btnConfig");
                game.WaitFor("StartView/PlayBtn");
                // The clone's ucid is 2, the number given to Account here; the city then names Cao
                // Cao, not Liu Bei.
                game.Account(2).Do("click StartView/PlayBtn");
                Assert.Contains("lab_name: Cao Cao", game.WaitFor("MainMenuButtons/Build"));
            }
        }

        /// <summary>Liu Bei with the guide at this key step (and his city at this level).</summary>
        static GameSession GuideSession(int isteached, int level = 3)
        {
            return new GameSession(world =>
            {
                // isteached holds the guide's saved key step; the tests below read 99 as the guide
                // being finished.
                world["players"][0]["isteached"] = isteached;
                world["players"][0]["manors"][0]["lev"] = level;
            });
        }

        /// <summary>
        /// Returns player 0 of the server's live world, so fields the client saved can be read
        /// after it acts.
        /// </summary>
        static JsonObject Player(GameSession game) { return (JsonObject)game.Server.World["players"][0]; }

        /// <summary>A new player, after the intro cartoon, gets the guide from the server's saved step and its steps from TxtFiles/Guide; skipping part one saves key step 11.</summary>
        [Fact]
        public void GuideGoesStepByStepFromItsDataAndSkippingPartOneSavesTheKeyStep()
        {
            using (GameSession game = new GameSession())
            {
                // Account 77 is not among the world's players, so it starts as a new player the
                // server appends; hence the last player, not player 0, is read at the end.
                game.Account(77).Start();
                game.WaitFor("StartView/PlayBtn");
                game.Do("click StartView/PlayBtn");
                game.WaitFor("m_label: -300");
                // While the guide's first prompt is up, the city's Build button is not yet on
                // screen.
                Assert.DoesNotContain("MainMenuButtons/Build", game.WaitFor("lab_PromptLab: Shall I show you how to rule it?", 40));
                game.Do("click go_StartButton");
                game.WaitForRequest(2002);
                game.Settle(); // the saved step's reply (2002) sets the step again
                Assert.Contains("buildings/MainCity(Clone)", game.WaitFor("lab_Description: Tap Build to choose a building."));
                game.Do("click MainMenuButtons/Build");
                game.WaitFor("lab_Description: Choose the Gold Mine.");

                game.Do("click go_PassButton");
                Assert.Contains("Skip the tutorial?", game.Show());
                game.Do("click ConfigWindow(Clone)/btnConfig");
                JsonObject saved = game.WaitForRequest(2001);
                // Skipping part one saves key step 11 with jump 0, where finishing the last part
                // saves 99 with jump 1.
                Assert.Equal(11, (int)saved["isteached"]);
                Assert.Equal(0, (int)saved["jump"]);
                string city = game.WaitFor("MainMenuButtons/Build");
                // After the skip the city comes back with no guide objects left on screen.
                Assert.DoesNotContain("BeginnersGuide", city);
                Assert.Equal(11, (int)game.Server.World["players"].AsArray().Last()["isteached"]);
            }
        }

        /// <summary>A step advances on a click on what it points at, not on the mask around it (whose tap finds no building), the skip button or while a dialog is open.</summary>
        [Fact]
        public void GuideStepAdvancesOnlyOnTheRightClick()
        {
            using (GameSession game = GuideSession(0))
            {
                game.Start();
                game.WaitFor("StartView/PlayBtn");
                game.Do("click StartView/PlayBtn");
                game.WaitFor("go_StartButton");
                game.Do("click go_StartButton");
                game.WaitFor("lab_Description: Tap Build to choose a building.");
                game.Settle(); // the saved step's reply (2002) sets the step again
                // Tapping the mask, then the skip button whose dialog is cancelled, must each
                // leave the step where it was.
                game.Do("click GuideMask(Clone)/spr_BG");
                game.Do("click go_PassButton");
                game.Do("click ConfigWindow(Clone)/btnCancel");
                Assert.Contains("lab_Description: Tap Build to choose a building.", game.Show());
                game.Do("click MainMenuButtons/Build");
                game.WaitFor("lab_Description: Choose the Gold Mine.");
                // The mask tap finds no building; the log check makes sure that path ends without
                // an exception.
                Assert.DoesNotContain("NullReferenceException", game.Log.ToString());
            }
        }

        /// <summary>The last part (key step 12, city level 8) ends with the guide finished (99).</summary>
        [Fact]
        public void FinishingTheLastPartOfTheGuideSaves99()
        {
            using (GameSession game = GuideSession(12, 8))
            {
                game.Start();
                game.WaitFor("StartView/PlayBtn");
                game.Do("click StartView/PlayBtn");
                game.WaitFor("lab_PromptLab: Ready for your first real battle?");
                game.Do("click go_StartButton");
                // The last part starts at key step 12 with the city at level 8; its tip points at
                // Build, whose click completes the part.
                Assert.Contains("lab_TipLab: Upgrade your Main City to unlock more buildings.", game.Show());
                game.Do("click MainMenuButtons/Build");
                JsonObject saved = game.WaitForRequest(2001);
                Assert.Equal(99, (int)saved["isteached"]);
                Assert.Equal(1, (int)saved["jump"]);
                game.WaitFor("lab_PromptLab: The tutorial is complete. Good luck, my lord!");
                game.Do("click go_EndButton");
                // Closing the end prompt removes the guide, and the server's world holds 99 for
                // the player.
                Assert.DoesNotContain("BeginnersGuide", game.Show());
                Assert.Equal(99, (int)Player(game)["isteached"]);
            }
        }

        /// <summary>Skipping the last part saves 99 and the guide goes.</summary>
        [Fact]
        public void SkippingTheLastPartOfTheGuideSaves99()
        {
            using (GameSession game = GuideSession(12, 8))
            {
                game.Start();
                game.WaitFor("StartView/PlayBtn");
                game.Do("click StartView/PlayBtn");
                game.WaitFor("go_PassButton");
                game.Do("click go_PassButton");
                game.Do("click ConfigWindow(Clone)/btnConfig");
                Assert.Equal(99, (int)game.WaitForRequest(2001)["isteached"]);
                // WaitUntil polls the screen until the predicate holds and returns that screen,
                // which the assert then checks.
                Assert.DoesNotContain("BeginnersGuide", game.WaitUntil(s => !s.Contains("BeginnersGuide"), what: "the guide to go"));
                Assert.Equal(99, (int)Player(game)["isteached"]);
            }
        }
    }
}
