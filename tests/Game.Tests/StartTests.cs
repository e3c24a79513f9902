using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs 1 and 2: the start, the server list, log-in to the main city.</summary>
    public class StartTests
    {
        [Fact]
        public void ReturningPlayerLogsInToTheMainCity()
        {
            using (GameSession game = new GameSession())
            {
                string city = game.LoginToCity();
                Assert.Contains("lab_name: Liu Bei", city);
                Assert.Contains("lab_level: Lv.3", city);
                Assert.StartsWith("1:", (string)game.WaitForRequest(121)["sid"]);
                Assert.Equal(20001, (int)game.WaitForRequest(302)["manorid"]);
            }
        }
    }
}
