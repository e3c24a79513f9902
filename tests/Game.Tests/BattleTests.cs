/*
 * Exercises the dungeon fight, its replay and stored result, the line-up screens, the intro
 * cartoon and one soldier's movement. Most tests open a GameSession, click or drag on screen paths
 * and wait for screen text or for server requests picked out by op number. Afterwards they check
 * the server's world or files in the session's data folder. Many tests change the seed world
 * through the GameSession delegate, for example rewriting the recorded fight's steps through War.
 * The last test does not use a session: it steps the engine by hand and reads a sprite's position.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Line-up, dungeon checkpoints and battle play, result and replay, the intro cartoon.</summary>
    public class BattleTests
    {
        /// <summary>From the city: the dungeon window, its first checkpoint, Fight, up to the line-up screen.</summary>
        static string OpenLineUp(GameSession game)
        {
            // The caller must already be in the city; every click here is followed by a wait, so
            // the next click finds its target on screen.
            game.Do("click MainMenuButtons/FB");
            game.WaitFor("FBView(Clone)/lab_Times");
            game.Do("click FBView(Clone)/go_Fight");
            // The returned text is the line-up screen at the moment armyNum appears; callers check
            // names in it or just move on to m_BtnConfig.
            return game.WaitFor("armyNum");
        }

        /// <summary>The checkpoint's recorded fight in the seed world.</summary>
        static JsonObject War(JsonObject world) { return world["battle"]["checkpoints"][0]["war"].AsObject(); }

        /// <summary>
        /// Splits the screen text into lines and counts the lines containing the text. This lets a
        /// test require, for example, exactly two "-70" labels at once rather than just one.
        /// </summary>
        static int Count(string screen, string text) { return screen.Split('\n').Count(l => l.Contains(text)); }

        [Fact]
        public void DungeonCheckpointIsFoughtAndWon()
        {
            using (GameSession game = new GameSession())
            {
                // The resource checks at the end are against the seed's 5000 gold and 5000 food
                // shown in the city.
                game.LoginToCity();
                game.Do("click MainMenuButtons/FB");
                string fb = game.WaitFor("FBView(Clone)/lab_Times");
                Assert.Contains("go_CheckpointItem(Clone): Bandit Camp", fb);
                // The dungeon starts with 5 of 5 attempts; after the won fight the same label must
                // read 4/5.
                Assert.Contains("lab_Times: 5/5", fb);
                game.Do("click FBView(Clone)/go_Fight");
                string lineUp = game.WaitFor("armyNum");
                // The dungeon path sends request 601 with type 1; the General Camp path sends type
                // 0 (see OwnLineUpIsClearedSavedAndSet).
                Assert.Equal(1, (int)game.WaitForRequest(601)["type"]);
                Assert.Contains("m_lblRightName: Bandit Chief", lineUp);
                Assert.Contains("m_LefHeroName: Guan Yu", lineUp);

                game.Do("click m_BtnConfig");
                JsonObject challenge = game.WaitForRequest(705);
                Assert.Equal(1, (int)challenge["id"]);
                // The default line-up sends four troops; FightIsPlayedByTheTroopsPlaced clears it
                // and sends two.
                Assert.Equal(4, challenge["battlefield"]["ltroops"].AsArray().Count);
                // The war id is kept so the result request (715) can be checked against it once
                // the fight ends.
                int warid = (int)game.WaitForRequest(701)["id"];
                // the general's quake hits two soldiers
                game.WaitUntil(screen => Count(screen, "m_label: -70") == 2, 20, "the skill's hits");
                string report = game.WaitFor("btnLookBack");
                // The enemy side ends at 300 of 500 hp.
                Assert.Contains("m_lblRightHp: 300/500", report);
                Assert.Contains("lblRewardGold: 300", report);
                Assert.Contains("lblRewardFood: 200", report);
                Assert.Contains("lab_EnemyHeroName: Bandit Chief", report);
                // The result request must carry the same war id as the request sent when the fight
                // began.
                Assert.Equal(warid, (int)game.WaitForRequest(715)["warid"]);

                game.Do("click btnClose");
                // Gold 5000 + 300 reward = 5300, and food 5000 + 200 = 5200, once the report is
                // closed.
                string city = game.WaitFor("lab_moneyNumber: 5300");
                game.WaitFor("FBView(Clone)/lab_Times: 4/5");
                Assert.Contains("lab_foodNumber: 5200", city);
                Assert.Contains("lab_tokenNumber: 9", city);
                // The return button is absent, so the player is back in their own city.
                Assert.DoesNotContain("go_ReturnOwnCityButton", city);
            }
        }

        [Fact]
        public void ResultIsReplayedAndRaidersFightsArePlayedBack()
        {
            using (GameSession game = new GameSession())
            {
                game.LoginToCity();
                OpenLineUp(game);
                game.Do("click m_BtnConfig");
                game.WaitFor("btnLookBack");
                // The fight is written to Battle.txt in the device folder, including its steps,
                // which the look-back plays from.
                string saved = File.ReadAllText(Path.Combine(game.DataFolder, "Battle.txt"));
                Assert.Contains("\"steps\"", saved);

                game.Do("click btnLookBack");
                // Look-back removes the report at once; the replay then ends on a report with the
                // same reward.
                Assert.DoesNotContain("btnLookBack", game.Show());
                string again = game.WaitFor("btnLookBack");
                Assert.Contains("lblRewardGold: 300", again);
                // Exactly one 701 and one 715: watching the replay sends neither request again.
                Assert.Single(game.Server.Received, r => (int)r["op"] == 701);
                Assert.Single(game.Server.Received, r => (int)r["op"] == 715);
                game.Do("click btnClose");
                game.WaitFor("MainMenuButtons/FB");

                game.Do("click FBView(Clone)/go_Raiders");
                Assert.Contains("go_RaidersItem(Clone): Cao Cao", game.WaitFor("go_RaidersItem(Clone)"));
                game.Do("click go_RaidersItem(Clone)");
                // Picking the raiders entry asks the server for that recorded fight (id 800001)
                // through request 708.
                Assert.Equal(800001, (int)game.WaitForRequest(708)["id"]);
                string replay = game.WaitFor("m_lblLefhtName: Cao Cao");
                // The playback runs without the city's menu on screen.
                Assert.DoesNotContain("MainMenuButtons", replay);
                game.WaitFor("m_lblRightHp: 300/500");
                game.Wait(2);
                // Two seconds after the enemy reaches 300/500, no report is shown. Skip returns
                // straight to the city, and no second 715 is sent.
                Assert.DoesNotContain("btnLookBack", game.Show());
                game.Do("click m_btnSkip");
                game.WaitFor("MainMenuButtons/FB");
                Assert.Single(game.Server.Received, r => (int)r["op"] == 715);
            }
        }

        [Fact]
        public void FightIsPlayedByTheTroopsPlaced()
        {
            using (GameSession game = new GameSession())
            {
                game.LoginToCity();
                OpenLineUp(game);
                // Clearing empties the field, so only the soldier and general dragged next are
                // sent: two troops.
                game.Do("click m_BtnClear");
                game.Do("drag stroageTemplate(Clone)[1]/soldier2 100 100 600 320");
                game.Do("drag go_battleUI/m_hero 100 100 700 380");
                game.Do("click m_BtnConfig");
                Assert.Equal(2, game.WaitForRequest(705)["battlefield"]["ltroops"].AsArray().Count);
                // the spearman strikes as the recording's first soldier does
                game.WaitFor("m_label: -60");
                game.WaitFor("btnLookBack");
                // The session log must not contain the "can no" text during this fight.
                Assert.DoesNotContain("can no", game.Log.ToString());
            }
        }

        /// <summary>Logged in, the news closed, the General Camp tapped and its Line-up option clicked.</summary>
        static string OpenOwnLineUp(GameSession game)
        {
            game.LoginToCity();
            game.CloseNews();
            game.Do("click GeneralCamp(Clone)");
            // The line-up button is the third option item; the assertion confirms it before the
            // click at index [2].
            Assert.Contains("OptionItem(Clone)[2] [button] btn_lineup", game.WaitFor("OptionItem(Clone)"));
            game.Do("click OptionItem(Clone)[2]");
            return game.WaitFor("armyNum");
        }

        [Fact]
        public void OwnLineUpIsClearedSavedAndSet()
        {
            string device;
            using (GameSession game = new GameSession())
            {
                device = game.DataFolder;
                string lineUp = OpenOwnLineUp(game);
                // Opened from the General Camp, request 601 carries type 0, not the dungeon's 1.
                Assert.Equal(0, (int)game.WaitForRequest(601)["type"]);
                Assert.Contains("armyNum: 3", lineUp);
                Assert.Contains("m_LefHeroName: Guan Yu", lineUp);
                // Saves the current line-up into the troop2 slot; the copied BattleArray.data
                // later carries it into a new session.
                game.Do("click m_BtnSave");
                game.Do("click go_saveTroop/go_troop2");
                Assert.Contains("Line-up saved.", game.Show());
                game.Do("click m_BtnClear");
                string cleared = game.Show();
                // Clearing puts the placed soldiers back: armyNum rises from 3 to 6.
                Assert.Contains("armyNum: 6", cleared);
                Assert.DoesNotContain("armyNum: 3", cleared);
                game.Do("click m_BtnConfig");
                // With no general on the field, m_BtnConfig only shows this message.
                Assert.Contains("Place a general on the battlefield first.", game.Show());
                game.Do("click btnHeroSelect");
                Assert.Contains("HeroItem(Clone)[1]/lbl_Name: [66CD00]Zhang Fei[-]", game.WaitFor("HeroItem(Clone)[1]"));
                game.Do("click HeroItem(Clone)[1]");
                game.Do("click HeroSelectView(Clone)/btnOK");
                Assert.Contains("m_LefHeroName: Zhang Fei", game.Show());
                // Nothing in this session sends request 602, so the server's line-up is unchanged.
                Assert.DoesNotContain(game.Server.Received, r => (int)r["op"] == 602);
            }
            // Another start on the device, with the line-ups it keeps (the server list it keeps would name the first server).
            string again = Directory.CreateTempSubdirectory("game-").FullName;
            File.Copy(Path.Combine(device, "BattleArray.data"), Path.Combine(again, "BattleArray.data"));
            // The server's line-up for player 10001 is emptied, so the troops sent later come from
            // this session's actions.
            using (GameSession game = new GameSession(w => w["battle"]["players"]["10001"]["ltroops"] = new JsonArray(), again))
            {
                Assert.Contains("armyNum: 6", OpenOwnLineUp(game));
                // Two clicks of m_BtnArm bring armyNum from 6 to 3.
                game.Do("click m_BtnArm");
                game.Do("click m_BtnArm");
                Assert.Contains("armyNum: 3", game.Show());
                game.Do("click m_BtnConfig");
                JsonObject set = game.WaitForRequest(602);
                Assert.Equal(0, (int)set["type"]);
                Assert.Equal(1, (int)set["heroid"]);
                Assert.Equal(1, (int)set["herostate"]);
                // [ishero, x, y, soldier or general] of each troop
                Assert.Equal(new[] { "0,0,0,101", "0,0,1,101", "0,0,2,101", "1,1,2,1" },
                    set["ltroops"].AsArray().Select(t => string.Join(",", t.AsArray().Skip(1).Select(v => (int)v))).OrderBy(x => x));
                Assert.Contains("GeneralCamp(Clone)", game.WaitFor("MainMenuButtons/Build"));
                // After the 602 request, the server world holds the four troops sent.
                Assert.Equal(4, game.Server.World["battle"]["players"]["10001"]["ltroops"].AsArray().Count);
            }
        }

        [Fact]
        public void NewPlayerSeesTheIntroCartoonThenTheCity()
        {
            // The seed sets isteached to 99 for this test; account 77 then starts from the start
            // screen, not the city.
            using (GameSession game = new GameSession(w => w["newplayer"]["isteached"] = 99))
            {
                game.Account(77).Start();
                game.WaitFor("StartView/PlayBtn");
                game.Do("click StartView/PlayBtn");
                game.WaitFor("SceneOne/lab_description: Your small army marches out");
                game.WaitFor("SceneTwo/lab_Description");
                // The pre-fight talk shows the enemy general's name next to its line.
                string talk = game.WaitFor("beforTalk/lbl_talkWords: This road is ours. Turn back!");
                Assert.Contains("m_rightheroInfo/lbl_heroName: Bandit Chief", talk);
                game.WaitFor("m_label: -300");
                // The cartoon runs until the city menu appears, with 40 given as the wait limit.
                string city = game.WaitFor("MainMenuButtons/Build", 40);
                Assert.Contains("lab_level: Lv.1", city);
                // No object under a battle/ path is left in the city view.
                Assert.DoesNotContain("battle/", city);
            }
        }

        [Fact]
        public void PlayerWithoutGeneralsCannotLineUp()
        {
            // Player 10001 is removed from the battle data, leaving the line-up with no general to
            // show.
            using (GameSession game = new GameSession(w => w["battle"]["players"].AsObject().Remove("10001")))
            {
                game.LoginToCity();
                game.Do("click MainMenuButtons/FB");
                game.WaitFor("FBView(Clone)/lab_Times");
                game.Do("click FBView(Clone)/go_Fight");
                string screen = game.WaitFor("You have no generals ready for battle.");
                // The message replaces the line-up, so there is no confirm button to press.
                Assert.DoesNotContain("m_BtnConfig", screen);
            }
        }

        [Fact]
        public void FightIsRefusedWithoutMarchOrders()
        {
            // March orders are set to 0 in the seed, so confirming is refused on the client.
            using (GameSession game = new GameSession(w => w["players"][0]["prosurplus"] = 0))
            {
                game.LoginToCity();
                OpenLineUp(game);
                game.Do("click m_BtnConfig");
                game.WaitFor("No march orders left.");
                // The extra second gives a stray 701 request time to arrive before the check.
                game.Wait(1);
                Assert.DoesNotContain(game.Server.Received, r => (int)r["op"] == 701);
            }
        }

        [Fact]
        public void BattleIsLostWhenTheLeftSideFalls()
        {
            // Every unit of the player dies; the enemy stands.
            using (GameSession game = new GameSession(w => War(w)["steps"] = JsonNode.Parse(
                "[[1000,0,[1000,2]],[1001,0,[1000,2]],[1002,0,[1200,2]],[1,0,[1500,2]],[2000,1,[3000,3]]]")))
            {
                game.LoginToCity();
                OpenLineUp(game);
                game.Do("click m_BtnConfig");
                game.WaitFor("btnLookBack");
                game.Do("click btnClose");
                string city = game.WaitFor("MainMenuButtons/FB");
                // A lost fight pays nothing: gold stays at the seed's 5000, and no result request
                // 715 is sent.
                Assert.Contains("lab_moneyNumber: 5000", city);
                Assert.DoesNotContain(game.Server.Received, r => (int)r["op"] == 715);
            }
        }

        [Fact]
        public void FallenCastleWinsTheBattleWithEnemiesStanding()
        {
            // Only the hero acts: one attack repeated three times on the castle (500 hp).
            using (GameSession game = new GameSession(w => War(w)["steps"] = JsonNode.Parse(
                "[[1,0,[500,0,40],[3500,1,1000,3,[-1,200]]]]")))
            {
                game.LoginToCity();
                OpenLineUp(game);
                game.Do("click m_BtnConfig");
                string report = game.WaitFor("btnLookBack");
                // The castle's 500 hp is drained to 0 while enemies still stand, and the fight
                // still counts as won: 715 is sent.
                Assert.Contains("m_lblRightHp: 0/500", report);
                game.WaitForRequest(715);
            }
        }

        /// <summary>How a soldier moves in a battle, which the screen's labels do not show.</summary>
        [Fact]
        public void SoldierWalksFromItsWalkStepAndStopsAtItsStandStep()
        {
            // Resets the engine host so the stepped frames drive only this sprite.
            EngineHost.Reset();
            SoldierSprite soldier = new GameObject("soldier").AddComponent<SoldierSprite>();
            SoldierInfo info = new SoldierInfo();
            // The walk step starts at 0 ms with speed 60; the stand step starts at 1000 ms.
            info.SoldierActions.Add(new SoldierAction { startTime = 0, actionSpeed = 60, actionType = 0, actionParams = new List<List<int>>() });
            info.SoldierActions.Add(new SoldierAction { startTime = 1000, actionType = AnimationType.AnimationStand, actionParams = new List<List<int>>() });
            soldier.SoldierInfos = info;
            soldier.BeginBattle();
            // 15 frames of 1/30 s is 0.5 s. The 20 to 40 range fits about 60 units a second.
            for (int i = 0; i < 15; i++) EngineHost.Step(1f / 30);
            Assert.InRange(soldier.transform.localPosition.x, 20f, 40f);
            for (int i = 0; i < 30; i++) EngineHost.Step(1f / 30);
            float stood = soldier.transform.localPosition.x;
            // After 1.5 s in all, the soldier has stopped near 60, the distance walked in the
            // first 1000 ms.
            Assert.InRange(stood, 55f, 65f);
            for (int i = 0; i < 30; i++) EngineHost.Step(1f / 30);
            // Another second of frames leaves x exactly where the stand step stopped it.
            Assert.Equal(stood, soldier.transform.localPosition.x);
        }
    }
}
