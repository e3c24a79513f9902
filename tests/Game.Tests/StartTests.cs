/*
 * Drives whole game sessions through starting up: the version update, the server list, logging in,
 * registering and the loading background's download. Each test opens a GameSession and acts on it
 * through Do commands that click or type on a named object. It checks what the session shows
 * through WaitFor and Show, and checks the requests the session's server recorded, with
 * WaitForRequest returning a request's JSON by its op. Each session is disposed at the end of its
 * using block. The background test runs two sessions on one data folder to check what the first
 * one left behind.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

namespace Game.Tests
{
    /// <summary>The update check, the server list, log-in and register.</summary>
    public class StartTests
    {
        [Fact]
        public void ReturningPlayerLogsInToTheMainCity()
        {
            using (GameSession game = new GameSession())
            {
                // LoginToCity goes through the start to the city and returns the shown text, which
                // lists each label as name: text.
                string city = game.LoginToCity();
                Assert.Contains("lab_name: Liu Bei", city);
                Assert.Contains("lab_level: Lv.3", city);
                Assert.Contains("lab_foodNumber: 5000", city);
                // Op 121 carries this log-in and, in the register test, the register too; here
                // only the sid's prefix is checked.
                Assert.StartsWith("1:", (string)game.WaitForRequest(121)["sid"]);
                // After log-in, op 302 is sent with manorid 20001.
                Assert.Equal(20001, (int)game.WaitForRequest(302)["manorid"]);
            }
        }

        [Fact]
        public void NewerVersionUpdatesTheTextsThenLoadsTheLogin()
        {
            // A fresh temp folder serves as the update source, with versionInfo.txt at its root
            // and the texts under TxtFiles.
            string update = Directory.CreateTempSubdirectory("update-").FullName;
            Directory.CreateDirectory(Path.Combine(update, "TxtFiles"));
            // The list is version 2. Language, at version 2, is expected to replace the installed
            // text, and Task, listed at version 1, is added.
            File.WriteAllText(Path.Combine(update, "versionInfo.txt"), "{\"version\":2,\"basedll\":[],\"txts\":[{\"name\":\"Language\",\"path\":\"/TxtFiles/Language\",\"version\":2},"
                + "{\"name\":\"Task\",\"path\":\"/TxtFiles/Task\",\"version\":1}],"
                + "\"resources\":{\"name\":\"resources\",\"path\":\"/TxtFiles/resources\",\"version\":1}}");
            File.WriteAllText(Path.Combine(update, "TxtFiles", "Language.txt"), "1000001 = updated");
            // a text that this version's list doesn't hold yet
            File.WriteAllText(Path.Combine(update, "TxtFiles", "Task.txt"), "new tasks");
            // updateFolder points the session's update check at this folder.
            using (GameSession game = new GameSession(updateFolder: update))
            {
                game.Start();
                // The play button appearing means the update has finished and the login has
                // loaded, so the texts can now be checked.
                game.WaitFor("StartView/PlayBtn");
                // Updated texts land in the data folder's TxtFiles, not in the update folder.
                Assert.Equal("1000001 = updated", File.ReadAllText(Path.Combine(game.DataFolder, "TxtFiles", "Language.txt")));
                Assert.Equal("new tasks", File.ReadAllText(Path.Combine(game.DataFolder, "TxtFiles", "Task.txt")));
            }
        }

        [Fact]
        public void ChosenServerIsTheOneLoggedInto()
        {
            using (GameSession game = new GameSession())
            {
                game.Start();
                // the list has come (its first server is chosen) but stays closed
                Assert.DoesNotContain("go_PreService", game.WaitFor("lab_LoginLab: Luoyang"));
                game.Do("click StartView/go_LoginBtn");
                // Clones are indexed from 0, so [1] is the second server in the list.
                game.WaitFor("go_PreService(Clone)[1]: Chang'an");
                game.Do("click go_ServiceList/go_PreService(Clone)[1]");
                Assert.Contains("lab_LoginLab: Chang'an", game.Show());
                game.Do("click StartView/PlayBtn");
                game.WaitFor("MainMenuButtons/Build");
                // The choice is saved to LGLoginConfig.txt, where index 1, Chang'an, is saved as
                // server ID 2.
                Assert.Contains("lastServerID = 2", File.ReadAllText(Path.Combine(game.DataFolder, "LGLoginConfig.txt")));
            }
        }

        [Fact]
        public void ServerNotOpenIsRefusedWithItsReason()
        {
            using (GameSession game = new GameSession())
            {
                game.Start();
                game.WaitFor("lab_LoginLab: Luoyang");
                game.Do("click StartView/go_LoginBtn");
                game.WaitFor("go_PreService(Clone)[2]: Chengdu");
                game.Do("click go_ServiceList/go_PreService(Clone)[2]");
                game.Do("click StartView/PlayBtn");
                // The refusal shows the server's own reason text.
                game.WaitFor("Chengdu is closed for upkeep until noon.");
                // No log-in request (op 121) reaches the server when the chosen server is closed.
                Assert.DoesNotContain(game.Server.Received, r => (int)r["op"] == 121);
            }
        }

        [Fact]
        public void RegisterRefusesAnEmptyAccountThenSendsThePasswordsMd5()
        {
            using (GameSession game = new GameSession())
            {
                game.Start();
                game.WaitFor("StartView/go_RegisterBtn");
                game.Do("click StartView/go_RegisterBtn");
                // Confirm with both inputs empty is refused.
                game.Do("click UserInputView/Confirm");
                game.WaitFor("Account must be 4-16 letters or digits.");
                // type puts text into a named input: Input1 for the account and Input2 for the
                // password.
                game.Do("type UserInputView/Input1 newlord");
                game.Do("type UserInputView/Input2 secret1");
                game.Do("click UserInputView/Confirm");
                JsonObject register = game.WaitForRequest(121);
                Assert.Equal("newlord", (string)register["userid"]);
                // pwd holds a 32-digit hex digest, not the typed password.
                Assert.Equal("e52d98c459819a11775936d8dfbb7929", (string)register["pwd"]);
                // The register goes out on op 121 with loginmode 1.
                Assert.Equal(1, (int)register["loginmode"]);
            }
        }

        /// <summary>The name of the log-in's loading view's backdrop atlas.</summary>
        static string BackdropAtlas(GameSession game)
        {
            // The session's types are looked up by name through SessionType, so each step goes
            // through reflection: the login script found in the scene, then its loading view, the
            // view's backdrop sprite, that sprite's atlas and the name of the atlas's game object.
            object login = game.SessionType("UnityEngine", "UnityEngine.Object").GetMethod("FindObjectOfType", new[] { typeof(Type) })
                .Invoke(null, new object[] { game.SessionType("Game", "LoginMainViewScript") });
            object view = login.GetType().GetField("m_LoadingViewScript").GetValue(login);
            object sprite = view.GetType().GetField("spr_SpecialBG1").GetValue(view);
            object atlas = sprite.GetType().GetProperty("atlas").GetValue(sprite);
            object go = atlas.GetType().GetProperty("gameObject").GetValue(atlas);
            return (string)go.GetType().GetProperty("name").GetValue(go);
        }

        /// <summary>The list's newer bgVersion: the loading background is downloaded once into the data
        /// folder, and the next start shows it.</summary>
        [Fact]
        public void NewerLoadingBackgroundIsDownloadedOnceThenShown()
        {
            // Both sessions share this data folder, so what the first one downloads is still there
            // for the second.
            string data = Directory.CreateTempSubdirectory("game-").FullName;
            string list = Path.Combine(data, "BackgroundResource.txt");
            using (GameSession game = new GameSession(dataFolder: data))
            {
                game.LoginToCity();
                // The test waits for the list file and then expects the bundle to be there as
                // well.
                game.WaitUntil(_ => File.Exists(list), what: "the background's list");
                Assert.True(File.Exists(Path.Combine(data, "Background", "LoadingBG.unity3d")));
            }
            // The list's write time is compared at the end to show whether the second session
            // downloaded again.
            DateTime saved = File.GetLastWriteTimeUtc(list);
            // the next session's server is at another port than the one these saved
            foreach (string f in new[] { "LGLoginConfig.txt", "servers.txt" }) File.Delete(Path.Combine(data, f));
            using (GameSession game = new GameSession(dataFolder: data))
            {
                game.Start();
                game.WaitFor("StartView/PlayBtn");
                game.Do("click StartView/PlayBtn");
                // LoadingBG is the atlas name of the downloaded bundle's backdrop, which the
                // second start shows while loading.
                game.WaitUntil(_ => BackdropAtlas(game) == "LoadingBG", what: "the downloaded backdrop");
                game.WaitFor("MainMenuButtons/Build");
                // The extra wait gives any late download a chance to rewrite the list before its
                // time is compared.
                game.Wait(1);
                Assert.Equal(saved, File.GetLastWriteTimeUtc(list));
            }
        }
    }
}
