using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs 3, 48, 49: staying connected, settings and help, the beginners' guide.</summary>
    public class SessionTests
    {
        static int Count(GameSession game, int op) { return game.Server.Received.Count(r => (int)r["op"] == op); }

        /// <summary>Job 3: a heartbeat every 20 s; when the connection drops, the game reconnects and logs in again.</summary>
        [Fact]
        public void HeartbeatKeepsTheConnectionAndADropReconnectsAndLogsInAgain()
        {
            using (GameSession game = new GameSession())
            {
                game.LoginToCity();
                int beats = Count(game, 103);
                game.WaitForRequest(103, skip: beats);
                game.Wait(19);
                Assert.Equal(beats + 1, Count(game, 103));
                game.Wait(2);
                Assert.True(SpinWait.SpinUntil(() => Count(game, 103) == beats + 2, 5000));

                game.Server.DropConnections();
                JsonObject login = game.WaitForRequest(101);
                Assert.Equal("PT_SGMZ 1", (string)login["userid"]);
                Assert.Equal(0, (int)login["loginmode"]);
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
                game.WaitFor("Connection lost. Reconnect?", 30);
                game.Do("click go_MonarchButton");
                game.RestartServer();
                game.Do("click ConfigWindow(Clone)/btnConfig");
                game.WaitForRequest(221);
                Assert.Equal(new[] { 101, 218, 906, 221 }, game.Server.Received.Select(r => (int)r["op"]).Take(4));
                Assert.Equal(10001, (int)game.Server.Received[1]["id"]);
            }
        }

        /// <summary>Job 3: logged in elsewhere (104) returns to the login screen, which stays offline until the player plays again.</summary>
        [Fact]
        public void LoggedInElsewhereReturnsToTheLoginScreen()
        {
            using (GameSession game = new GameSession())
            {
                game.LoginToCity();
                game.Server.PushNow(10001, 104, new JsonObject());
                game.WaitFor("StartView/PlayBtn");
                Assert.Contains("lblContent: Your account has logged in elsewhere.", game.Show());
                game.Do("click ConfigWindow(Clone)/btnConfig");
                game.Do("click StartView/PlayBtn");
                game.WaitFor("MainMenuButtons/Build");
            }
        }

        /// <summary>Job 48: settings: music off is saved to LGLoginConfig.txt on closing; the help tab shows one page per topic.</summary>
        [Fact]
        public void SettingsSaveTheMusicAndTheHelpTabShowsItsPages()
        {
            using (GameSession game = new GameSession())
            {
                game.LoginToCity();
                game.Do("click MainMenuButtons/Setup");
                game.Do("click go_BackgroundEffect/Off");
                game.Do("click go_SoundEffect/Off");
                game.Do("click go_SettingView/go_OKBtn");
                string config = File.ReadAllText(Path.Combine(game.DataFolder, "LGLoginConfig.txt"));
                Assert.Contains("iMuisicBgOn=0", config);
                Assert.Contains("iMuisicClickOn=0", config);
                Assert.Contains("iGravitySensorOn=1", config);

                game.Do("click MainMenuButtons/Setup");
                game.Do("click tbc_tapButtons/Help");
                string help = game.Show();
                Assert.Contains("ResourcePage/lab_Text: ", help);
                Assert.DoesNotContain("go_SoundEffect", help);
                game.Do("click shv_HelpView/Hero");
                help = game.Show();
                Assert.Contains("HeroPage/lab_Text: ", help);
                Assert.DoesNotContain("ResourcePage", help);
            }
        }

        /// <summary>Job 48: switching account (settings) returns to the login screen, where another account plays.</summary>
        [Fact]
        public void SwitchingAccountReturnsToTheLoginScreen()
        {
            using (GameSession game = new GameSession(world =>
            {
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
                game.Account(2).Do("click StartView/PlayBtn");
                Assert.Contains("lab_name: Cao Cao", game.WaitFor("MainMenuButtons/Build"));
            }
        }
    }
}
