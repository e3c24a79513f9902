/*
 * Checks the shop, the Tavern's lottery wheel, VIP cards, march-order buying, the warehouse and
 * charging. Each test runs in a fresh GameSession whose world lambda sets the money or timers the
 * case needs. A test clicks through the views and checks the op and fields of the requests the
 * server recorded. It then waits for the screen and the server's player record to agree on the new
 * balances. The numbers traced below start from 500 diamonds (emoney) and 5000 gold in the first
 * manor, the values these tests read when the lambda leaves them alone.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

namespace Game.Tests
{
    /// <summary>Shop, lottery wheel, VIP, march orders, warehouse, charge.</summary>
    public class ShopTests
    {
        /// <summary>
        /// AsObject gives player 0 of the server's live world, so a balance changed by the server
        /// is read as it now stands.
        /// </summary>
        static JsonObject Player(GameSession game) { return game.Server.World["players"][0].AsObject(); }

        /// <summary>
        /// Diamonds are the player's "emoney" field; the top bar shows them as lab_goldNumber.
        /// </summary>
        static int Emoney(GameSession game) { return (int)Player(game)["emoney"]; }

        /// <summary>The news closed, the Tavern tapped and its Lottery option clicked.</summary>
        static void OpenWheel(GameSession game)
        {
            game.CloseNews();
            game.Do("click Tavern(Clone)");
            // Checking that option [2] is the lottery button before clicking it makes a reordered
            // menu fail here instead of opening another view.
            Assert.Contains("OptionItem(Clone)[2] [button] btn_lottery", game.WaitFor("OptionItem(Clone)"));
            game.Do("click OptionItem(Clone)[2]");
        }

        [Fact]
        public void ShopSellsAnItemForPriceTimesCount()
        {
            using (GameSession game = new GameSession())
            {
                game.LoginToCity();
                game.Do("click MainMenuButtons/Shop");
                // Opening the shop asks for tab 1; choosing Item asks for tab 3 in the second 901,
                // hence skip: 1.
                Assert.Equal(1, (int)game.WaitForRequest(901)["tab"]);
                game.Do("click Pms/Item");
                Assert.Equal(3, (int)game.WaitForRequest(901, skip: 1)["tab"]);
                game.WaitFor("go_ItemsView/ShopItem(Clone)");
                game.Do("click go_ItemsView/ShopItem(Clone)");
                Assert.Contains("Name: Gold Pouch", game.Show());
                game.Do("click ShopView(Clone)/go_Buy");
                game.WaitFor("lab_Title: Buy Gold Pouch");
                game.Do("type ShopConfigWindow(Clone)/go_Input 3");
                game.Do("click btn_Ok");

                JsonObject buy = game.WaitForRequest(902);
                // The chosen Gold Pouch goes out as id 2 with the typed count 3.
                Assert.Equal(2, (int)buy["id"]);
                Assert.Equal(3, (int)buy["num"]);
                game.WaitFor("Purchase successful!");
                // 440 is 500 less 3 × 20; the shop label and the top bar both update.
                game.WaitFor("lab_GoldNum: 440");
                game.WaitFor("lab_goldNumber: 440");
                Assert.Equal(440, Emoney(game));
                // 6 is the 3 Gold Pouches the player already holds (the warehouse test shows
                // three) plus the 3 bought.
                Assert.Equal(6, (int)Player(game)["items"].AsArray().First(i => (int)i["itemid"] == 90100101)["num"]);
            }
        }

        [Fact]
        public void ShopWantsAChoiceAndTheMoney()
        {
            // With only 50 diamonds, three pouches at 20 each (60) cost more than the player has.
            using (GameSession game = new GameSession(world => world["players"][0]["emoney"] = 50))
            {
                game.LoginToCity();
                game.Do("click MainMenuButtons/Shop");
                game.WaitForRequest(901);
                game.Do("click ShopView(Clone)/go_Buy");
                // Buy with nothing chosen only shows this prompt; no purchase dialog opens.
                game.WaitFor("Please choose an item first.");

                game.Do("click Pms/Item");
                game.WaitFor("go_ItemsView/ShopItem(Clone)");
                game.Do("click go_ItemsView/ShopItem(Clone)");
                game.Do("click ShopView(Clone)/go_Buy");
                game.WaitFor("lab_Title: Buy Gold Pouch");
                game.Do("type ShopConfigWindow(Clone)/go_Input 3");
                game.Do("click btn_Ok");
                // The client still sends the 902; the refusal comes back from the server, and both
                // the label and the saved emoney stay at 50.
                Assert.Equal(3, (int)game.WaitForRequest(902)["num"]);
                string screen = game.WaitFor("not enough money");
                Assert.Contains("lab_GoldNum: 50", screen);
                Assert.Equal(50, Emoney(game));
            }
        }

        [Fact]
        public void WheelGivesTheFreeSpinThenAPaidOne()
        {
            // notice = 1 on the first prize makes winning it send a 1704 request whose content
            // names the winner.
            using (GameSession game = new GameSession(world => world["shop"]["lottery"]["prizes"][0]["notice"] = 1))
            {
                game.LoginToCity();
                OpenWheel(game);
                // Opening the wheel asks with type 0.
                Assert.Equal(0, (int)game.WaitForRequest(1701)["type"]);
                game.WaitFor("Drag the wheel to spin it!");
                Assert.Contains("go_Item/Item1/lab_Num: 1000", game.Show());

                // The spin is a drag across the wheel from one screen point to another.
                game.Do("drag LotteryView(Clone)/go_Rotate 760 320 660 420");
                Assert.Contains("Gold 1000", game.WaitFor("pre_ConfigWindow(Clone)/lab_Text: You won"));
                Assert.Contains("Liu Bei", (string)game.WaitForRequest(1704, skip: 1)["content"]);
                game.Do("click pre_ConfigWindow(Clone)/go_Close");
                // 6000 gold is the 5000 start plus the 1000 won.
                game.WaitFor("lab_moneyNumber: 6000");

                game.Do("click go_OnceMore");
                game.WaitFor("Spend 20 diamonds to spin again?");
                game.Do("click btnConfig");
                // After the confirm dialog, the third 1701 asks for a paid spin (type 1, confirm
                // 1); diamonds go from 500 by 20 to 480.
                JsonObject paid = game.WaitForRequest(1701, skip: 2);
                Assert.Equal(1, (int)paid["type"]);
                Assert.Equal(1, (int)paid["confirm"]);
                game.WaitFor("lab_goldNumber: 480");
                game.WaitFor("lab_foodNumber: 6000");
            }
        }

        [Fact]
        public void WheelWaitsForTheFreeTimeAndWantsDiamonds()
        {
            using (GameSession game = new GameSession(world =>
            {
                world["players"][0]["emoney"] = 10;
                // The next free spin is set an hour ahead, so the timer reads 00:59 and some
                // seconds.
                world["players"][0]["nextlotterytime"] = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 3600;
            }))
            {
                game.LoginToCity();
                OpenWheel(game);
                game.WaitFor("Next free spin in 00:59:");
                game.Do("click go_OnceMore");
                game.WaitFor("Spend 20 diamonds to spin again?");
                game.Do("click btnConfig");
                game.WaitForRequest(1701, skip: 2);
                // 10 diamonds are fewer than the 20 a spin costs: the wheel stays on its once-more
                // button with no drag prompt, and neither diamonds nor gold change.
                string screen = game.WaitFor("not enough diamonds");
                Assert.Contains("LotteryView(Clone)/go_OnceMore", screen);
                Assert.DoesNotContain("Drag the wheel", screen);
                Assert.Equal(10, Emoney(game));
                Assert.Equal(5000, (int)Player(game)["manors"][0]["gold"]);
            }
        }

        [Fact]
        public void VipCardAndDailyPack()
        {
            using (GameSession game = new GameSession())
            {
                game.LoginToCity();
                game.Do("click go_MonarchButton");
                game.WaitForRequest(906);
                // Before a card is bought the reward button uses its unselected background; it
                // turns to btnBg once the card is active.
                Assert.Contains("go_GetVipReward [button] btnUnSelBg", game.WaitFor("lab_RewardGold: X 2000"));
                game.Do("click go_BuyVip");
                game.WaitFor("Please choose a VIP card first.");

                game.Do("click VipButtons/Card1");
                game.Do("click go_BuyVip");
                // Card 1 costs 100 diamonds, leaving 400 after the 907 request.
                Assert.Contains("lab_Cost: 100", game.WaitFor("lab_Title: Buy VIP Card"));
                game.Do("click btn_Ok");
                Assert.Equal(1, (int)game.WaitForRequest(907)["id"]);
                game.WaitFor("VIP time left: 6d 23:");
                Assert.Contains("lab_goldNumber: 400", game.WaitFor("lab_vipLevel: 1"));

                game.WaitFor("go_GetVipReward [button] btnBg");
                game.Do("click go_GetVipReward");
                // The daily pack is claimed with op 221 type 1; its 2000 gold on the 5000 start
                // gives 7000.
                Assert.Equal(1, (int)game.WaitForRequest(221, skip: 2)["type"]);
                game.WaitFor("Reward claimed!");
                game.WaitFor("lab_moneyNumber: 7000");
            }
        }

        [Fact]
        public void MarchOrdersAreBoughtAfterTheQuote()
        {
            using (GameSession game = new GameSession())
            {
                game.LoginToCity();
                game.Do("click go_addToken");
                // The first 714 only asks for the price (confirm 0); after OK a second one with
                // confirm 1 buys 10 orders, taking the count to 20 and diamonds from 500 to 480.
                Assert.Equal(0, (int)game.WaitForRequest(714)["confirm"]);
                game.WaitFor("Spend 20 diamonds to buy 10 march orders?");
                game.Do("click btn_Ok");
                Assert.Equal(1, (int)game.WaitForRequest(714, skip: 1)["confirm"]);
                string screen = game.WaitFor("lab_tokenNumber: 20");
                Assert.Contains("lab_goldNumber: 480", screen);
                Assert.Contains("Purchase successful!", screen);
            }
        }

        [Fact]
        public void WarehouseSellsEquipmentAndUsesItems()
        {
            using (GameSession game = new GameSession())
            {
                game.LoginToCity();
                game.Do("click MainMenuButtons/Bag");
                // The bag opens on tab 1, where the Bronze Sword sells for 25 gold (5000 to 5025)
                // and then the helmet for 50 (5025 to 5075).
                Assert.Equal(1, (int)game.WaitForRequest(1001)["tab"]);
                game.WaitFor("WarehouseView(Clone)/Pms/Props");
                game.Do("click ItemListView/item(Clone)");
                Assert.Contains("Name: Bronze Sword", game.Show());
                game.Do("click WarehouseView(Clone)/Sell");
                game.WaitFor("lab_Gold: 25");
                game.Do("click btnConfig");
                // Sell sends the chosen entries' ids as an array, here one id each time.
                Assert.Equal(30002, (int)game.WaitForRequest(1206)["ids"][0]);
                game.WaitFor("Item sold.");
                game.WaitFor("lab_moneyNumber: 5025");
                game.Do("click ItemListView/item(Clone)");
                Assert.Contains("Description: A plain iron helmet.", game.Show());
                game.Do("click WarehouseView(Clone)/Sell");
                game.WaitFor("lab_Gold: 50");
                game.Do("click btnConfig");
                Assert.Equal(40001, (int)game.WaitForRequest(1206, skip: 1)["ids"][0]);
                game.WaitFor("lab_moneyNumber: 5075");

                game.Do("click Pms/Props");
                // The Props tab shows three Gold Pouches; using one sends 1101 with num 1, leaves
                // two and adds 1000 gold, 5075 to 6075.
                game.WaitFor("item(Clone)/Num: 3");
                game.Do("click ItemListView/item(Clone)");
                Assert.Contains("Name: Gold Pouch", game.Show());
                game.Do("click WarehouseView(Clone)/Use");
                JsonObject use = game.WaitForRequest(1101);
                Assert.Equal(30001, (int)use["id"]);
                Assert.Equal(1, (int)use["num"]);
                string screen = game.WaitFor("Item used.");
                Assert.Contains("item(Clone)/Num: 2", screen);
                game.WaitFor("lab_moneyNumber: 6075");
            }
        }

        [Fact]
        public void ChargeThroughUcLeavesMoneyUnchangedUntilPaidThenRefreshes()
        {
            using (GameSession game = new GameSession())
            {
                game.LoginToCity();
                game.Do("click go_chargeButton");
                game.WaitFor("Go to the payment page to buy diamonds?");
                game.Do("click btnConfig");
                game.WaitUntil(_ => game.Log.ToString().Contains("UC pay result: unpaid"), what: "the UC answer");
                // Reads the static Calls list of the Plugins UCAndroidGameSdk type through
                // reflection; the pay( entry must hold the order fragment checked below.
                var calls = (System.Collections.Generic.List<string>)game.SessionType("Plugins", "UCAndroidGameSdk").GetField("Calls").GetValue(null);
                Assert.Contains(calls, c => c.StartsWith("pay(") && c.Contains("003,001,0000010001,10"));
                // A second after the unpaid answer, diamonds are still 500 both on screen and on
                // the server.
                game.Wait(1);
                Assert.Contains("lab_goldNumber: 500", game.Show());
                Assert.Equal(500, Emoney(game));

                // Setting the static PayAnswersPaid makes the next pay call answer paid.
                game.SessionType("Plugins", "UCAndroidGameSdk").GetProperty("PayAnswersPaid").SetValue(null, true);
                game.Do("click go_chargeButton");
                game.WaitFor("Go to the payment page to buy diamonds?");
                game.Do("click btnConfig");
                game.WaitUntil(_ => game.Log.ToString().Contains("UC pay result: paid"), what: "the UC answer");
                // Counting the 310 requests now lets the wait below skip those already sent and
                // catch the refresh that the 117 push causes.
                int refreshes = game.Server.Received.Count(r => (int)r["op"] == 310);

                // UC's servers tell the game server of the paid order; it credits and pushes 117.
                Player(game)["emoney"] = 600;
                // The 117 push to player 10001 makes the client ask for a refresh (310), which
                // brings the 600 into the top bar.
                game.Server.PushNow(10001, 117, new JsonObject());
                game.WaitForRequest(310, skip: refreshes);
                game.WaitFor("Recharge complete!");
                game.WaitFor("lab_goldNumber: 600");
            }
        }
    }
}
