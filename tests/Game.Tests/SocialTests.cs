/*
 * Drives the game client through chat, mail, battle reports and friends, checking each feature
 * from three sides: the rendered screen text, the requests the client sends (looked up by op
 * number with WaitForRequest) and the server's World JSON. Each test opens a GameSession in a
 * using block, calls Arrive first so that the log-in pushes are handled before any click, and then
 * issues "click" and "type" commands. Social reads the per-player arrays under World["social"],
 * such as queued offline chats, friend lists and requests. Chat builds the body of a chat the
 * server pushes to the client.
 */
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

namespace Game.Tests
{
    /// <summary>Chat, mail and battle reports, friends.</summary>
    public class SocialTests
    {
        /// <summary>
        /// World keys are strings, so the player id is converted before indexing. A missing area or
        /// player key is not turned into an empty array: the lookup yields null or throws.
        /// </summary>
        static JsonArray Social(GameSession game, string area, int playerId) { return (JsonArray)game.Server.World["social"][area][playerId.ToString()]; }

        /// <summary>Logs in and waits for what the server sends on arrival (118 with 130, 809, 1404).</summary>
        static void Arrive(GameSession game)
        {
            game.LoginToCity();
            // The ticker text marks that the arrival pushes have been handled. The half-second
            // wait gives the remaining pushes time to reach their windows before the test starts
            // clicking.
            game.WaitFor("lab_systemMessage: The spring festival begins today.");
            game.Wait(0.5);
        }

        static JsonObject Chat(int channel, string sender, int id, string content)
        {
            // The msg field is serialised to a string, so the content travels as JSON text inside
            // JSON, in the same shape the client sends. For example, content "To arms!" gives msg
            // {"content":"To arms!"}. An empty receiver is the broadcast case.
            return new JsonObject { ["sender"] = sender, ["id"] = id, ["channel"] = channel, ["receiver"] = "", ["msg"] = new JsonObject { ["content"] = content }.ToJsonString() };
        }

        /// <summary>
        /// Public chat goes out as a 102 request on channel 1 with an empty receiver. Private chat
        /// goes out on channel 2 and names the friend chosen on the private tab.
        /// </summary>
        [Fact]
        public void ChatJob()
        {
            using (GameSession game = new GameSession())
            {
                // on arrival: the private chat kept while away (118) on the chat line, the notice (130) in the ticker
                Arrive(game);
                Assert.Contains("ChatInfoView(Clone)/Content/pre_Content(Clone): [4F92D6]Guan Yu [-]: Brother, the river is guarded.", game.WaitFor("Guan Yu [-]"));

                game.Do("click MainMenuButtons/Chat");
                game.WaitFor("go_PublicText/Send");
                game.Do("type contentInput Hello all");
                game.Do("click go_PublicText/Send");
                string screen = game.WaitFor("Hello all");
                Assert.Contains("/Name: [World][73BDFC]You[-] said:", screen);
                // WaitForRequest returns the first matching request, which here is the public
                // send.
                JsonObject sent = game.WaitForRequest(102);
                Assert.Equal(1, (int)sent["channel"]);
                Assert.Equal("", (string)sent["receiver"]);

                game.Do("click Tabs/Private");
                game.WaitFor("FriendList/ChatFriendItem(Clone)/name: Guan Yu");
                game.Do("click FriendList/ChatFriendItem(Clone)");
                game.Do("type toInput Meet at the gate");
                game.Do("click PrivateSend");
                screen = game.WaitFor("Meet at the gate");
                Assert.Contains("/Name: [Private]You to [4F92D8]Guan Yu[-] said:", screen);
                Assert.Contains("/Name: [Private][73BDFC]Guan Yu[-] to You said:", screen);
                // Opening the private tab asks for the friend list with a 1401 request of type 0,
                // and that list is where the receiver is picked.
                Assert.Equal(0, (int)game.WaitForRequest(1401)["type"]);
                // skip: 1 passes over the public 102 sent earlier, so this is the private send.
                sent = game.WaitForRequest(102, skip: 1);
                Assert.Equal(2, (int)sent["channel"]);
                Assert.Equal("Guan Yu", (string)sent["receiver"]);
                // Guan Yu is away: the chat waits for him
                Assert.Equal("Meet at the gate", (string)JsonNode.Parse((string)Social(game, "offline", 10002)[0]["msg"])["content"]);
            }
        }

        /// <summary>
        /// The typed text holds a double quote and a backslash. It must come back unchanged after
        /// being parsed out of the nested msg string, and it must show unescaped on the label.
        /// </summary>
        [Fact]
        public void ChatMessageIsJsonInsideJsonBothWays()
        {
            using (GameSession game = new GameSession())
            {
                Arrive(game);
                game.Do("click MainMenuButtons/Chat");
                game.WaitFor("go_PublicText/Send");
                const string text = "He said \"hold\" \\ then left";
                game.Do("type contentInput " + text);
                game.Do("click go_PublicText/Send");
                string msg = (string)game.WaitForRequest(102)["msg"];
                Assert.Equal(text, (string)JsonNode.Parse(msg)["content"]);
                Assert.Contains("pre_Label(Clone): " + text, game.WaitFor("pre_Label(Clone): He said"));

                // pushed chats: a player's shows with its sender, a system one (channel 3) bare
                game.Server.PushNow(10001, 102, Chat(1, "Guan Yu", 10002, "To arms!"));
                // A pushed chat from a player shows on both the chat window and the main chat
                // line.
                Assert.Contains("/Name: [World][73BDFC]Guan Yu[-] said:", game.WaitFor("pre_Label(Clone): To arms!"));
                Assert.Contains("pre_Content(Clone): [4F92D6]Guan Yu [-]: To arms!", game.Show());
                // Channel 3 with an empty sender and id 0 is the system case. It shows a [System]
                // tag, and the main line shows it without any name prefix.
                game.Server.PushNow(10001, 102, Chat(3, "", 0, "The lottery is open."));
                string screen = game.WaitFor("pre_Label(Clone): The lottery is open.");
                Assert.Contains("/Name: [System]", screen);
                Assert.Contains("pre_Content(Clone): The lottery is open.", screen);
            }
        }

        /// <summary>
        /// Each refusal is shown locally. The final check proves that no 102 request reached the
        /// server.
        /// </summary>
        [Fact]
        public void EmptyChatOrNoReceiverIsRefused()
        {
            using (GameSession game = new GameSession())
            {
                Arrive(game);
                game.Do("click MainMenuButtons/Chat");
                game.WaitFor("go_PublicText/Send");
                game.Do("click go_PublicText/Send");
                Assert.Contains("ErrorMsgWindow(Clone)/label: Failed to send the message.", game.Show());

                // whisper from the public tab: a receiver's name is needed
                game.Do("click go_TabLab");
                game.Do("type contentInput psst");
                game.Do("click go_PublicText/Send");
                Assert.Contains("label: Please choose who to send it to.", game.Show());

                game.Do("click Tabs/Private");
                game.WaitFor("FriendList/ChatFriendItem(Clone)");
                // With neither text nor a friend, the empty message is reported first. The missing
                // friend is reported only once text has been typed.
                game.Do("click PrivateSend");
                Assert.Contains("label: Please enter a message.", game.Show());
                game.Do("type toInput hello");
                game.Do("click PrivateSend");
                Assert.Contains("label: Please choose a friend to talk to.", game.Show());
                // The one-second wait lets any stray request arrive, so the absence check cannot
                // pass just because it ran too early.
                game.Wait(1);
                Assert.DoesNotContain(game.Server.Received, r => (int)r["op"] == 102);
            }
        }

        /// <summary>
        /// Covers reading, replying to and deleting a player mail. Reading sends 805 and the server
        /// marks the mail read=1; the reply is sent as 802 and stored with the receiver as owner;
        /// deleting confirms and then sends 803.
        /// </summary>
        [Fact]
        public void MailJob()
        {
            using (GameSession game = new GameSession())
            {
                Arrive(game);
                game.Do("click MainMenuButtons/Mail");
                string screen = game.WaitFor("SysMailList/30001/_titleValue: Welcome");
                Assert.Contains("lab_SysMailJBiao: 1", screen);
                Assert.Contains("lab_UserMailJBiao: 1", screen);

                game.Do("click Tabs/Player");
                Assert.Contains("UserMailList/30002/_fromValue: Guan Yu", game.WaitFor("UserMailList/30002/_titleValue: Supplies"));
                game.Do("click UserMailList/30002");
                screen = game.WaitFor("SeeMailView(Clone)/Content: The grain arrived safely.");
                // After the only unread player mail is opened, the badge is hidden entirely rather
                // than showing 0.
                Assert.DoesNotContain("lab_UserMailJBiao", screen);
                Assert.Equal(30002, (int)game.WaitForRequest(805)["ids"][0]);
                Assert.Equal(1, (int)game.Server.World["social"]["mails"].AsArray().First(m => (int)m["id"] == 30002)["read"]);

                game.Do("click m_ButtonReply");
                Assert.Contains("WriteMailView(Clone)/lab_Receiver: Guan Yu", game.WaitFor("WriteMailView(Clone)/go_OKBtn"));
                game.Do("type WriteMailView(Clone)/Title Thanks");
                game.Do("type WriteMailView(Clone)/Text Well done, brother.");
                game.Do("click go_OKBtn");
                game.WaitFor("label: Mail sent.");
                JsonObject sent = game.WaitForRequest(802);
                // The receiver goes out as an array of player ids, here holding the single id
                // 10002.
                Assert.Equal(10002, (int)sent["receiver"][0]);
                Assert.Equal("Thanks", (string)sent["title"]);
                Assert.Contains(game.Server.World["social"]["mails"].AsArray(), m => (int)m["owner"] == 10002 && (string)m["content"] == "Well done, brother.");

                game.Do("click m_ButtonDelete");
                game.WaitFor("MailConfigWindow(Clone)/Title: Delete this mail?");
                game.Do("click MailConfigWindow(Clone)/OKBtn");
                Assert.Equal(30002, (int)game.WaitForRequest(803)["ids"][0]);
                // Both the list entry and the open mail view must be gone before the test ends.
                game.WaitUntil(s => !s.Contains("UserMailList/30002") && !s.Contains("SeeMailView"), what: "the mail gone");
            }
        }

        /// <summary>
        /// Opening report 30003 sends 804 with the report's id. The replay then asks 701 for battle
        /// 40001, which is a different id from the report.
        /// </summary>
        [Fact]
        public void BattleReportJob()
        {
            using (GameSession game = new GameSession())
            {
                Arrive(game);
                game.Do("click MainMenuButtons/Mail");
                game.WaitFor("SysMailList/30001");
                game.Do("click Tabs/Attack");
                Assert.Contains("AttackReportList/30003/m_Area: Xuchang", game.WaitFor("m_PlayerName: [4f92d6]Cao Cao[-] [ff6733]Lv. 9[-]"));
                game.Do("click AttackReportList/30003/See");
                string report = game.WaitFor("BattlefieldReport(Clone)/lab_PlunderMoney: 120");
                Assert.Contains("BattlefieldReport(Clone)/lab_PlunderFood: 80", report);
                Assert.Contains("BattlefieldReport(Clone)/lblRewardGold: 300", report);
                Assert.Contains("mySoliderList/pre_SoliderItem(Clone)/SoldierNumber: 5", report);
                Assert.Contains("enemySoliderList/pre_SoliderItem(Clone)/SoldierNumber: 12", report);
                Assert.Equal(30003, (int)game.WaitForRequest(804)["id"]);

                // the replay asks for the recorded battle of the report, and it plays
                game.Do("click btnLookBack");
                Assert.Equal(40001, (int)game.WaitForRequest(701)["id"]);
                Assert.Contains("m_leftheroInfo/lbl_heroName: Zhang Fei", game.WaitFor("m_rightheroInfo/lbl_heroName: Xiahou Dun"));
                // A partial right-side HP of 300/500 shows that the replay has advanced, not just
                // loaded.
                game.WaitFor("m_lblRightHp: 300/500");
            }
        }

        /// <summary>
        /// The 809 push sets the tab badges. With newmailnums [5,2,3,0,0], the system tab shows 2
        /// and the player tab shows 3.
        /// </summary>
        [Fact]
        public void UnreadCountsComeFrom809()
        {
            using (GameSession game = new GameSession())
            {
                Arrive(game);
                game.Server.PushNow(10001, 809, new JsonObject { ["newmailnums"] = new JsonArray(5, 2, 3, 0, 0) });
                // the mail list comes after the push: once it shows, the counts are in; they show when the window opens
                game.Do("click MainMenuButtons/Mail");
                game.WaitFor("SysMailList/30001");
                // The counts are applied only when the window opens. The first opening just
                // confirms that the push came in, so the window is closed and opened again.
                game.Do("click MailView(Clone)/Cancel");
                game.Do("click MainMenuButtons/Mail");
                string screen = game.WaitFor("SysMailList/30001");
                Assert.Contains("lab_SysMailJBiao: 2", screen);
                Assert.Contains("lab_UserMailJBiao: 3", screen);
                // reading an unread mail takes one off its tab's count
                game.Do("click SysMailList/30001");
                // Reading the unread system mail takes its badge from 2 down to 1.
                Assert.Contains("lab_SysMailJBiao: 1", game.WaitFor("SeeMailView(Clone)/Title: Welcome"));
            }
        }

        /// <summary>
        /// An empty title stops the reply, so no 802 is ever sent. Clearing sends 803 with the
        /// player id and type 2 but no ids, and the player tab empties.
        /// </summary>
        [Fact]
        public void MailNeedsATitleAndClearingEmptiesTheTab()
        {
            using (GameSession game = new GameSession())
            {
                Arrive(game);
                game.Do("click MainMenuButtons/Mail");
                game.WaitFor("SysMailList/30001");
                game.Do("click Tabs/Player");
                game.WaitFor("UserMailList/30002");
                game.Do("click UserMailList/30002");
                game.WaitFor("SeeMailView(Clone)/Form: Guan Yu");
                game.Do("click m_ButtonReply");
                game.WaitFor("WriteMailView(Clone)/go_OKBtn");
                game.Do("click go_OKBtn");
                Assert.Contains("label: Please enter a title.", game.Show());
                game.Do("click WriteMailView(Clone)/go_CloseBtn");
                game.Do("click SeeMailView(Clone)/Cancel");

                game.Do("click MailView(Clone)/go_ClearButton");
                game.WaitFor("ConfigWindow(Clone)/btnConfig");
                game.Do("click btnConfig");
                JsonObject del = game.WaitForRequest(803);
                Assert.Equal(10001, (int)del["playerid"]);
                Assert.Equal(2, (int)del["type"]);
                Assert.Null(del["ids"]);
                game.WaitUntil(s => !s.Contains("UserMailList/30002"), what: "the tab emptied");
                Assert.DoesNotContain(game.Server.Received, r => (int)r["op"] == 802);
            }
        }

        /// <summary>
        /// Accepting the pending request sends 1402 with type 0. Removing a friend confirms and
        /// sends 1403.
        /// </summary>
        [Fact]
        public void FriendsJob()
        {
            using (GameSession game = new GameSession())
            {
                // Cao Cao's request waits (1404 on arrival): the friends window opens on the requests
                Arrive(game);
                game.Do("click MainMenuButtons/Friend");
                game.WaitFor("RequestList/RequestItem(Clone)/Name: Cao Cao [e06731]Lv9[-]");
                game.Do("click RequestItem(Clone)/AddItem");
                game.WaitFor("label: Success!");
                JsonObject add = game.WaitForRequest(1402);
                Assert.Equal(0, (int)add["type"]);
                // The requester's id goes out as a string, not a number.
                Assert.Equal("10003", (string)add["id"]);

                game.Do("click SubTabs/List");
                string screen = game.WaitFor("/Name: Cao Cao");
                Assert.Contains("FriendList/FriendItem(Clone)/Name: Guan Yu [e06731]Lv5[-]", screen);
                game.Do("click FriendList/FriendItem(Clone)");
                game.WaitFor("FriendWindow(Clone)/lblTitle: Guan Yu");
                game.Do("click btnFriend");
                game.WaitFor("lblTitle: Remove Guan Yu from your friends?");
                game.Do("click btnConfig");
                Assert.Equal(10002, (int)game.WaitForRequest(1403)["ids"][0]);
                game.WaitUntil(s => s.Contains("/Name: Cao Cao") && !s.Contains("Name: Guan Yu"), what: "Guan Yu gone");
                // Server side, the accepted requester is now the only friend of player 10001.
                Assert.Equal(new[] { 10003 }, Social(game, "friends", 10001).Select(n => (int)n));
            }
        }

        /// <summary>
        /// The world is altered so that player 10001 has no friends and no requests. That makes the
        /// friends window open on the list tab without fetching requests (no 1401 of type 1).
        /// </summary>
        [Fact]
        public void FriendsFromChatAndMail()
        {
            using (GameSession game = new GameSession(w => { w["social"]["friends"]["10001"] = new JsonArray(); w["social"]["requests"]["10001"] = new JsonArray(); }))
            {
                // no request waiting: the friends window opens on the (empty) list; a friend is asked by name
                Arrive(game);
                game.Do("click MainMenuButtons/Friend");
                game.WaitFor("SubTabs/AddByName");
                Assert.Equal(0, (int)game.WaitForRequest(1401)["type"]);
                Assert.DoesNotContain(game.Server.Received, r => (int)r["op"] == 1401 && (int)r["type"] == 1);
                game.Do("click SubTabs/AddByName");
                game.Do("type AddFriend/Name Guan Yu");
                game.Do("click AddFriend/Add");
                JsonObject ask = game.WaitForRequest(1402);
                Assert.Equal("Guan Yu", (string)ask["name"]);
                // Asking by name sends 1402 with the name, and the server adds 10001 to the
                // requests of 10002.
                Assert.Contains(10001, Social(game, "requests", 10002).Select(n => (int)n));
                game.Do("click MyFriendView(Clone)/Cancel");

                // a name in the chat: add as a friend, or whisper to them
                game.Do("click MainMenuButtons/Chat");
                game.WaitFor("List/ChatItem(Clone)/go_Name");
                // A sender's name in the chat list opens the friend window. Its message button
                // makes that player the private-chat target.
                game.Do("click List/ChatItem(Clone)/go_Name");
                game.WaitFor("FriendWindow(Clone)/lblTitle: Guan Yu");
                game.Do("click btnMsg");
                Assert.Contains("PrivateMsgTarget:  to [4F92D8]Guan Yu[-] said:", game.WaitFor("PrivateMsgTarget"));
                game.Do("type toInput hi");
                game.Do("click PrivateSend");
                Assert.Equal("Guan Yu", (string)game.WaitForRequest(102)["receiver"]);
                game.Do("click ChatView(Clone)/Cancel");

                // the sender of a mail: write to them from the mail's friend window
                game.Do("click MainMenuButtons/Mail");
                game.WaitFor("SysMailList/30001");
                game.Do("click Tabs/Player");
                game.WaitFor("UserMailList/30002");
                game.Do("click UserMailList/30002");
                game.WaitFor("SeeMailView(Clone)/Form: Guan Yu");
                // From a mail, the sender's friend window offers writing back, which opens the
                // writer with the receiver already filled in.
                game.Do("click m_ButtonAddFriend");
                game.WaitFor("MailFriendWindow(Clone)/Title: Write to Guan Yu");
                game.Do("click MailFriendWindow(Clone)/MsgBtn");
                Assert.Contains("WriteMailView(Clone)/lab_Receiver: Guan Yu", game.WaitFor("WriteMailView(Clone)/go_OKBtn"));
            }
        }
    }
}
