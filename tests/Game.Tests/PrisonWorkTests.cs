/*
 * Drives one prison-work scenario through a GameSession signed in as UC account 6. It opens the
 * prison's option box, picks the work item, checks the crews' offered times, and sets a crew to
 * work. It then checks the deadline stored in the server's world and the option box that follows,
 * including after a levy. Each step waits on screen text or on a request the in-process server
 * received, so the clicks only work in this order.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

namespace Game.Tests
{
    /// <summary>A prisoner set to work from the prison's option box.</summary>
    public class PrisonWorkTests
    {
        /// <summary>Yuan Shao (UC account 6) sets Lu Bu, the prisoner in his prison, to work.</summary>
        [Fact]
        public void PrisonerIsSetToWork()
        {
            // Read before the session starts, so it is a lower bound for the stored deadline: the
            // work's end must fall 3600 to 3660 seconds after it, leaving up to a minute for
            // log-in and frames.
            int now = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            using (GameSession game = new GameSession())
            {
                game.Account(6).LoginToCity();
                game.CloseNews();
                game.Do("click Prison(Clone)");
                // While nobody works, the second item ([1]) of the prison's box carries btn_work;
                // clicking it sends op 401 with this prison's house id.
                Assert.Contains("OptionItem(Clone)[1] [button] btn_work", game.WaitFor("OptionItem(Clone)"));
                game.Do("click OptionItem(Clone)[1]");
                Assert.Equal(2000602, (int)game.WaitForRequest(401)["houseid"]);
                // Crew2 offers 60 minutes and Crew1 30. No countdown (": 00:59:") may show yet,
                // since no crew has been chosen.
                string crews = game.WaitFor("Crew2/lab_WorkTime: 60 min");
                Assert.Contains("Crew1/lab_WorkTime: 30 min", crews);
                Assert.DoesNotContain(": 00:59:", crews);

                game.Do("click Crews/Crew2");
                // Choosing Crew2 sends op 408 for this prison with type 200 and num 1.
                JsonObject work = game.WaitForRequest(408);
                Assert.Equal((2000602, 200, 1), ((int)work["houseid"], (int)work["type"], (int)work["num"]));
                // The optional [n] suffix accepts whichever PublicLabel clone carries the
                // countdown; "00:59:" is just under an hour left, matching Crew2's 60 minutes.
                string city = game.WaitUntil(s => System.Text.RegularExpressions.Regex.IsMatch(s, @"PublicLabel\(Clone\)(\[\d+\])?: 00:59:"), what: "the work's countdown");
                Assert.DoesNotContain("SlaveWorkView", city);
                // Read straight from the server's world: player 10006's first manor, house
                // 2000602.
                JsonObject prison = game.Server.World["players"].AsArray().OfType<JsonObject>().First(p => (int)p["id"] == 10006)["manors"][0]["houses"]
                    .AsArray().OfType<JsonObject>().First(h => (int)h["id"] == 2000602);
                Assert.InRange((int)prison["harvest"]["etime"] - now, 3600, 3660);

                // while he works, the prison offers its master's buttons, not the prisoner's
                game.Wait(0.5);
                game.Do("click Prison(Clone)");
                string box = game.WaitFor("OptionItem(Clone)");
                Assert.Contains("[button] btn_release", box);
                Assert.DoesNotContain("btn_ransom", box);

                // a levy asks for the prison again (413), which keeps the work's deadline
                game.Do("click " + System.Text.RegularExpressions.Regex.Match(box, @"(OptionItem\(Clone\)(\[\d+\])?) \[button\] btn_levy").Groups[1].Value);
                game.WaitForRequest(413);
                // A countdown still beginning "00:5" after the 413 reply shows the work's deadline
                // was not reset by the levy.
                game.WaitUntil(s => System.Text.RegularExpressions.Regex.IsMatch(s, @"PublicLabel\(Clone\)(\[\d+\])?: 00:5"), what: "the work's countdown after the levy");
                game.Wait(0.5);
                game.Do("click Prison(Clone)");
                box = game.WaitFor("OptionItem(Clone)");
                Assert.Contains("btn_levy", box);
                Assert.Contains("btn_release", box);
            }
        }
    }
}
