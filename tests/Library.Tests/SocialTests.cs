/*
 * xUnit tests that log several GameStates into the in-process server and drive chat, players,
 * corporations, alliances, research and auctions through GameState's Do methods. Most steps follow
 * one pattern: a Do call opens a confirmation window, Accept sends that window's request, and Pump
 * runs the client until the expected state shows on the client being checked. Assertions read both
 * client objects and the requests the server recorded in _server.Received, which tells refusals
 * made by the client from requests that reached the server. Recruit and Ally build the corporation
 * and alliance setups that several tests start from.
 */
using System;
using System.Linq;
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;
using TheInfiniteBlack.Library.Client.Settings;
using TheInfiniteBlack.Library.Entities;
using TheInfiniteBlack.Library.Items;
using Xunit;

namespace TheInfiniteBlack.Library.Tests
{
    /// <summary>
    /// Chat, players, corporations, alliances, research and auctions through GameState against
    /// the stand-in, which charges no credits for corporations and alliances (a new player's
    /// credits pass the client's own checks for them), makes an invited player a recruit at once,
    /// and holds three auctions: a common Mass Driver (bid 1,000, buyout 5,000) and a common
    /// Ripper (no buyout) on the common weapons page, and an uncommon armor on another page.
    /// </summary>
    public class SocialTests : StandInTests
    {
        /// <summary>
        /// Scans every chat event recorded so far, not only new ones, so it also matches lines
        /// heard earlier in the test; the match is on a fragment of the text.
        /// </summary>
        private static bool Heard(RecordingUI ui, ChatType type, string text)
        {
            return ui.Events.OfType<ChatEventArgs>().Any(c => c.Type == type && c.Text.Contains(text));
        }

        // Waits until the stand-in has read the chat line, whether it acted on it or not.
        private void Sent(GameState state, string fields)
        {
            // Matches on a prefix of the raw request fields, so a longer text after the given one
            // still counts; Pump fails with "timed out" if nothing arrives within ten seconds.
            Pump(state, () => _server.Received.Any(r => r.Name == "RequestChat" && r.Fields.StartsWith(fields)));
        }

        // The leader's corporation takes in the other player; gives that member as the leader sees it.
        private static ClientPlayer Recruit(GameState leader, RecordingUI ui, GameState other)
        {
            CreateCorp(leader, ui, "Star Fleet");
            leader.DoCorpInvite(other.MyPlayer.Name);
            // DoCorpInvite only opens a window; Accept sends the invite it holds.
            Accept(leader, ui);
            // The leader's record for the new member may still be a placeholder here, so the wait
            // below checks the name as well as the corporation.
            ClientPlayer member = leader.Players.Get(other.MyPlayer.ID);
            Pump(leader, () => member.MyCorporation == leader.MyPlayer.MyCorporation && member.Name == other.MyPlayer.Name);
            // The recruit's own client must also learn of its corporation before a test acts from
            // that side.
            Pump(other, () => other.MyPlayer.MyCorporation != null);
            return member;
        }

        // The leader's corporation "Star Fleet" leads an alliance that the other's "Blue Moon" is
        // in; gives Blue Moon as the leader sees it.
        private static ClientCorporation Ally(GameState leader, RecordingUI ui, GameState other, RecordingUI otherUi)
        {
            CreateCorp(leader, ui, "Star Fleet");
            CreateCorp(other, otherUi, "Blue Moon");
            leader.DoAllianceCreate();
            Accept(leader, ui);
            // DoAllianceInvite takes a ClientCorporation, so the leader's client has to know Blue
            // Moon before it can be invited.
            Pump(leader, () => leader.MyPlayer.IsAllianceLeader && leader.Corporations.Get("Blue Moon") != null);

            ClientCorporation blueMoon = leader.Corporations.Get("Blue Moon");
            leader.DoAllianceInvite(blueMoon);
            Accept(leader, ui);
            // Both clients are waited on, so the caller can assert from either side without racing
            // the updates.
            Pump(other, () => other.MyPlayer.MyAlliance?.Name == "Star Fleet");
            Pump(leader, () => blueMoon.Alliance == leader.MyPlayer.MyAlliance);
            return blueMoon;
        }

        [Fact]
        public void Chat_ReachesThePlayersItIsMeantFor()
        {
            RecordingUI aliceUi = new RecordingUI(), bobUi = new RecordingUI();
            GameState alice = LogIn(aliceUi, "Alice");
            GameState bob = LogIn(bobUi, "Bob");
            // The surrounding spaces are trimmed before sending; the sector line Bob hears is just
            // "hello sector".
            alice.DoChat("  hello sector  ", ChatType.SECTOR);
            // A leading "/Alice " turns a sector line into a private message, which Alice receives
            // as PRIVATE with Bob as sender and herself as recipient.
            bob.DoChat("/Alice psst", ChatType.SECTOR);
            // Bob has no corporation, so this comes back to him as an ALERT instead of reaching
            // anyone.
            bob.DoChat("hi corp", ChatType.CORP);
            Pump(alice, () => Heard(aliceUi, ChatType.PRIVATE, "psst") && Heard(aliceUi, ChatType.SECTOR, "hello sector"));

            ChatEventArgs whisper = aliceUi.Events.OfType<ChatEventArgs>().Single(c => c.Type == ChatType.PRIVATE);
            Assert.Equal(new[] { "Bob", "Alice" }, new[] { whisper.Sender, whisper.Recipient });
            // Receiving Bob's whisper put him on the reply list, so the next reply is "/Bob "
            // ready to type after.
            Assert.Equal("/Bob ", alice.GetNextReply());
            alice.DoPrivateChat("back at you", "Bob");
            // An upper-case colon command is passed to the server unchanged; the count of two
            // sector lines at Bob below shows it reached him as no sector chat.
            alice.DoChat(":WAVE", ChatType.SECTOR);
            alice.DoChat("bye", ChatType.SECTOR);
            Pump(bob, () => Heard(bobUi, ChatType.PRIVATE, "back at you") && Heard(bobUi, ChatType.SECTOR, "bye")
                && Heard(bobUi, ChatType.ALERT, "You are not in a Corporation!"));
            ChatEventArgs hello = bobUi.Events.OfType<ChatEventArgs>().First(c => c.Type == ChatType.SECTOR);
            Assert.Equal(new[] { "hello sector", "Alice" }, new[] { hello.Text, hello.Sender });
            Assert.Equal(2, bobUi.Events.OfType<ChatEventArgs>().Count(c => c.Type == ChatType.SECTOR));
            Assert.Contains(_server.Received, r => r.Name == "RequestChat" && r.Fields == "type=SECTOR text=:WAVE");
        }

        [Theory]
        [InlineData(":friend", "[b]Friending 'Zed'", "[b]No longer friending 'Zed'")]
        [InlineData(":ignore", "[r]Ignoring 'Zed'", "[r]No longer ignoring 'Zed'")]
        public void FriendAndIgnore_ToggleLocally(string command, string on, string off)
        {
            RecordingUI ui = new RecordingUI();
            GameState state = LogIn(ui, "Social");
            SocialSettings social = state.MySettings.Social;
            // The lookup with lower-case "zed" passes after typing "Zed", so the lists do not
            // depend on the typed case.
            Func<bool> listed = () => command == ":friend" ? social.IsFriend("zed") : social.IsIgnore("zed");
            state.DoChat(command + " Zed", ChatType.SECTOR);
            Assert.True(listed());
            // The same command a second time removes the name again, so each command toggles.
            state.DoChat(command + " Zed", ChatType.SECTOR);
            Assert.False(listed());
            // Both confirmations are local chat events with these exact texts, in order.
            Assert.Equal(new[] { on, off }, ui.Events.OfType<ChatEventArgs>().Where(c => c.Text.Contains("Zed")).Select(c => c.Text));

            // Since the server is created anew for each test, this RequestChat being the only one
            // shows the friend and ignore commands never left the client.
            state.DoChat(":PING", ChatType.SECTOR);
            Sent(state, "type=SECTOR text=:PING");
            Assert.Single(_server.Received, r => r.Name == "RequestChat");
        }

        [Fact]
        public void Replies_CycleNewestFirstAndWrap()
        {
            // Eleven senders overflow the ten kept, the own name is skipped and a repeat moves to
            // the front; the list is shared by every GameState, so this fills all of it.
            GameState state = LogIn(new RecordingUI(), "Replier");
            // Adds p0 to p10, eleven names, so p0 is the one that falls out of the ten.
            for (int i = 0; i <= 10; i++)
                state.AddReply("p" + i);
            // The own name with spaces and other casing is still recognised and not added.
            state.AddReply(" replier ");
            // Matches p5 without regard to case, moves it to the front, and keeps the new casing
            // "P5" without leaving the old entry behind.
            state.AddReply("P5");

            // Trace: P5 first, then p10 down to p6, p5 gone from its old place, p4 to p1, and p0
            // dropped; the eleventh call wraps round to P5 again.
            string[] expected = { "P5", "p10", "p9", "p8", "p7", "p6", "p4", "p3", "p2", "p1", "P5" };
            Assert.Equal(expected.Select(n => "/" + n + " ").ToArray(), expected.Select(n => state.GetNextReply()).ToArray());
        }

        [Fact]
        public void UnknownPlayer_IsAskedForOnce()
        {
            GameState roamer = LogIn(new RecordingUI(), "Roamer");
            // Roamer moves to (40, 39) so its location, once reported, differs from where Seeker
            // arrives.
            roamer.Course.Set(roamer.Map.Get(false, 40, 39));
            roamer.Course.Resume();
            Pump(roamer, () => roamer.MyLoc == roamer.Map.Get(false, 40, 39));
            GameState state = LogIn(new RecordingUI(), "Seeker");

            Func<int> asked = () => _server.Received.Count(r => r.Name == "RequestPlayer" && r.Fields == "player=" + roamer.MyPlayer.ID);
            // Taken before the lookup so requests from the logins and the flight do not count.
            int before = asked();
            // The first Get for an unknown ID makes a placeholder and asks the server; the second
            // returns the same object without asking again.
            ClientPlayer player = state.Players.Get(roamer.MyPlayer.ID);
            Assert.Same(player, state.Players.Get(roamer.MyPlayer.ID));
            Assert.Equal("Unknown?", player.Name);
            // The reply fills the existing object in place, which is why the held reference sees
            // the name and location.
            Pump(state, () => player.Name == "Roamer" && player.Location != null);
            Assert.True(player.Online);
            Assert.Same(state.Map.Get(false, 40, 39), player.Location);
            state.DoRequestStats(player);
            Pump(state, () => _server.Received.Any(r => r.Name == "RequestPlayerStats" && r.Fields == "player=" + player.ID));
            // Two lookups and a stats request together added one RequestPlayer, so a known or
            // pending player is not asked for twice.
            Assert.Equal(before + 1, asked());
        }

        [Fact]
        public void Corporation_MemberAndGarrison_ComeAndGo()
        {
            RecordingUI ui = new RecordingUI();
            GameState leader = LogIn(ui, "Admiral");
            GameState other = LogIn(new RecordingUI(), "Ensign");
            ClientPlayer member = Recruit(leader, ui, other);
            ClientCorporation corp = leader.MyPlayer.MyCorporation;

            // A fresh member joins at the lowest rank and, as a corporation mate, counts as a
            // friend.
            Assert.Equal(CorpRankType.Recruit, member.Rank);
            Assert.Equal(RelationType.FRIEND, member.Relation);
            Assert.Equal("Star Fleet", other.MyPlayer.MyCorporation.Name);
            Assert.Contains(member, corp.GetRoster(CorpRankType.Recruit, true));
            // The roster request carries the corporation's ID and the rank, and is matched by
            // prefix since more fields may follow.
            Pump(leader, () => _server.Received.Any(r => r.Name == "RequestCorpRoster" && r.Fields.StartsWith("corp=" + corp.ID + " rank=Recruit")));

            Deploy(leader, ui, leader.DoCorpDeployGarrison, () => corp.Location == leader.MyLoc && leader.Local.Garrison != null);
            Assert.Same(corp, leader.Local.Garrison.Corporation);
            // A newly deployed garrison starts at level 1.
            Assert.Equal(1, leader.Local.Garrison.Level);
            // The other member's client sees the garrison as friendly through the shared
            // corporation.
            Pump(other, () => other.Local.Garrison?.Relation == RelationType.FRIEND);
            leader.DoCorpDeployGarrison();
            // A second deploy is refused by the client with a closable popup and opens no window.
            Assert.StartsWith("Garrison already deployed in ", Popup(ui));

            leader.DoCorpPromote(member);
            Accept(leader, ui);
            Pump(other, () => other.MyPlayer.Rank == CorpRankType.Member);
            // One promotion moves the member from Recruit to Member on both clients.
            Pump(leader, () => member.Rank == CorpRankType.Member);

            leader.DoCorpRecallGarrison();
            Accept(leader, ui);
            Pump(leader, () => corp.Location == null && leader.Local.Garrison == null);
            Pump(other, () => other.Local.Garrison == null);

            leader.DoCorpKick(member);
            Accept(leader, ui);
            Pump(other, () => other.MyPlayer.MyCorporation == null);
            Pump(leader, () => !corp.Contains(member));
            // Once kicked, the former member counts as an enemy on the leader's client.
            Assert.Equal(RelationType.ENEMY, member.Relation);
        }

        [Fact]
        public void Leadership_PassesByPromotion_AndMembersLeave()
        {
            RecordingUI ui = new RecordingUI(), otherUi = new RecordingUI();
            GameState leader = LogIn(ui, "Founder");
            GameState other = LogIn(otherUi, "Heir");
            ClientPlayer heir = Recruit(leader, ui, other);
            // One promotion per pass from Member up to Leader; each wait lets the client see the
            // new rank before the next promotion, whose window depends on it.
            for (CorpRankType rank = CorpRankType.Member; rank <= CorpRankType.Leader; rank++)
            {
                leader.DoCorpPromote(heir);
                Accept(leader, ui);
                Pump(leader, () => heir.Rank == rank);
            }
            // Making the heir Leader drops the old leader to Commander.
            Assert.Equal(CorpRankType.Commander, leader.MyPlayer.Rank);
            Pump(other, () => other.MyPlayer.IsCorpLeader);

            ClientPlayer founder = other.Players.Get(leader.MyPlayer.ID);
            Pump(other, () => founder.Name == "Founder" && founder.Rank == CorpRankType.Commander);
            // The new leader demotes the founder one step, Commander to Captain.
            other.DoCorpDemote(founder);
            Accept(other, otherUi);
            Pump(leader, () => leader.MyPlayer.Rank == CorpRankType.Captain);

            // Kicking oneself is how the founder leaves here; the heir, as leader, leaves with
            // DoCorpLeave.
            leader.DoCorpKick(leader.MyPlayer);
            Accept(leader, ui);
            Pump(leader, () => leader.MyPlayer.MyCorporation == null);
            other.DoCorpLeave();
            Accept(other, otherUi);
            Pump(other, () => other.MyPlayer.MyCorporation == null);
        }

        [Fact]
        public void Bank_TakesDepositsAndPaysOut()
        {
            RecordingUI ui = new RecordingUI();
            GameState state = LogIn(ui, "Treasurer");
            CreateCorp(state, ui, "Star Fleet");
            // Starting balances are kept so the checks do not depend on what a new account holds.
            int credits = state.Bank.Credits, blackDollars = state.Bank.BlackDollars;
            state.DoCorpDeposit(CurrencyType.Credits, 500);
            // Each Do is followed by its own Accept, because Accept sends only the last window
            // opened.
            Accept(state, ui);
            state.DoCorpDeposit(CurrencyType.BlackDollars, 5);
            Accept(state, ui);
            Pump(state, () => state.Bank.Credits == credits - 500 && state.Bank.BlackDollars == blackDollars - 5);

            state.DoCorpWithdraw(CurrencyType.Credits, 500);
            Accept(state, ui);
            state.DoCorpWithdraw(CurrencyType.BlackDollars, 5);
            Accept(state, ui);
            Pump(state, () => state.Bank.Credits == credits && state.Bank.BlackDollars == blackDollars);
        }

        [Fact]
        public void RenameAndShipColor_CostBlackDollars_ButTheFirstRename()
        {
            RecordingUI ui = new RecordingUI();
            GameState state = LogIn(ui, "Painter");
            GameState other = LogIn(new RecordingUI(), "Watcher");
            CreateCorp(state, ui, "Star Fleet");
            ClientCorporation corp = state.MyPlayer.MyCorporation;
            int blackDollars = state.Bank.BlackDollars;

            state.DoCorpRename("Red Dawn");
            Accept(state, ui);
            state.DoCorpSetShipColor(7);
            Accept(state, ui);
            // The rename and the colour together cost 1,000 BlackDollars; the second rename below
            // costs another 1,000, for 2,000 in all.
            Pump(state, () => corp.Name == "Red Dawn" && corp.ShipColor == 7 && state.Bank.BlackDollars == blackDollars - 1000);
            state.DoCorpRename("Blue Moon");
            Accept(state, ui);
            Pump(state, () => corp.Name == "Blue Moon");
            Assert.Equal(blackDollars - 2000, state.Bank.BlackDollars);
            ClientCorporation seen = other.Corporations.Get(corp.ID);
            // Another player's client sees both the new name and the colour for the same
            // corporation ID.
            Pump(other, () => seen.Name == "Blue Moon" && seen.ShipColor == 7);
        }

        [Fact]
        public void Alliance_CorporationsAndPlanet_ComeAndGo()
        {
            RecordingUI ui = new RecordingUI(), otherUi = new RecordingUI();
            GameState leader = LogIn(ui, "Chancellor");
            GameState other = LogIn(otherUi, "Consul");
            ClientCorporation blueMoon = Ally(leader, ui, other, otherUi);
            ClientPlayer consul = leader.Players.Get(other.MyPlayer.ID);
            // The consul's corporation is in the leader's alliance, so the consul counts as a
            // friend.
            Pump(leader, () => consul.Relation == RelationType.FRIEND);

            // The planet is deployed at (40, 39), not where the leader arrived after login.
            leader.Course.Set(leader.Map.Get(false, 40, 39));
            leader.Course.Resume();
            Pump(leader, () => leader.MyLoc == leader.Map.Get(false, 40, 39));
            ClientAlliance alliance = leader.MyPlayer.MyAlliance;
            Deploy(leader, ui, leader.DoAllianceDeployPlanet, () => alliance.Location == leader.MyLoc && leader.Local.Planet != null);
            Assert.Same(alliance, leader.Local.Planet.Alliance);
            // A newly deployed alliance planet is of class OUTPOST.
            Assert.Equal(PlanetClass.OUTPOST, leader.Local.Planet.Class);

            leader.DoAllianceRecallPlanet();
            Accept(leader, ui);
            Pump(leader, () => alliance.Location == null && leader.Local.Planet == null);
            // Leadership passes to Blue Moon; both clients are checked to see it.
            leader.DoAllianceLeader(blueMoon);
            Accept(leader, ui);
            Pump(other, () => other.MyPlayer.IsAllianceLeader);
            Pump(leader, () => alliance.Leader == blueMoon && !leader.MyPlayer.IsAllianceLeader);

            // Blue Moon, now leading, removes Star Fleet; the leader's client then has no alliance
            // and the consul turns enemy.
            other.DoAllianceKick(other.Corporations.Get("Star Fleet"));
            Accept(other, otherUi);
            Pump(leader, () => leader.MyPlayer.MyAlliance == null && consul.Relation == RelationType.ENEMY);
        }

        [Fact]
        public void Corporations_LeaveTheAlliance()
        {
            RecordingUI ui = new RecordingUI(), otherUi = new RecordingUI();
            GameState leader = LogIn(ui, "Chancellor");
            GameState other = LogIn(otherUi, "Consul");
            ClientCorporation blueMoon = Ally(leader, ui, other, otherUi);

            // The member corporation leaves first; the leading corporation then leaves on its own.
            other.DoAllianceLeave();
            Accept(other, otherUi);
            Pump(leader, () => blueMoon.Alliance == null);
            leader.DoAllianceLeave();
            Accept(leader, ui);
            Pump(leader, () => leader.MyPlayer.MyAlliance == null);
        }

        [Fact]
        public void Research_AtTheOwnGarrisonUpToItsRank()
        {
            RecordingUI ui = new RecordingUI();
            GameState state = LogIn(ui, "Scientist");
            CreateCorp(state, ui, "Star Fleet");
            Deploy(state, ui, state.DoCorpDeployGarrison, () => state.Local.Garrison != null);
            Garrison garrison = state.Local.Garrison;

            // The first technology opens a confirmation window whose first line names it.
            Assert.Equal("Research Technology: Scanners", Shown(ui, () => state.DoResearch(TechnologyType.Scanners)));
            Accept(state, ui);
            Pump(state, () => garrison.Tech.Scanners);
            // With Scanners researched, Critical is refused by the client with this popup and no
            // window.
            Assert.Equal("Increase Garrison rank to support more technology!", Shown(ui, () => state.DoResearch(TechnologyType.Critical)));
            // One RequestSetTechnology in all shows the refused research never reached the server.
            Assert.Single(_server.Received, r => r.Name == "RequestSetTechnology");
        }

        [Fact]
        public void Auctions_ArriveAndTakeBidsFromBothPlayers()
        {
            RecordingUI ui = new RecordingUI(), otherUi = new RecordingUI();
            GameState state = LogIn(ui, "Buyer");
            GameState other = LogIn(otherUi, "Rival");
            state.DoAuctionRequestPage(ItemType.WEAPON, ItemRarity.COMMON);
            // The owners start as "Unknown?" placeholders, so the wait covers their names as well
            // as both auctions.
            Pump(state, () => state.Auctions.Count() == 2 && state.Auctions.All(a => a.Owner.Name != "Unknown?"));
            Assert.Equal(new[] { "Broker", "Trader" }, state.Auctions.Select(a => a.Owner.Name).OrderBy(n => n));
            // Only the Mass Driver has a buyout, so this picks it.
            ClientAuction auction = state.Auctions.Single(a => a.BuyoutCredits > 0);
            // The remaining time lies just under an hour, allowing for the seconds the test has
            // taken.
            Assert.InRange(auction.Time.RemainingSeconds, 3500, 3600);

            state.DoAuctionBid(auction);
            // With no bids yet, the first bid is the minimum of 1,000.
            Assert.Contains("Bid $1,000 Credits", Windows(ui).Single().Text);
            Accept(state, ui);
            Pump(state, () => auction.Bidder == state.MyPlayer);
            // Already the top bidder, a second bid opens no new window; the next bid after 1,000
            // is 1,100.
            state.DoAuctionBid(auction);
            Assert.Single(Windows(ui));
            Assert.Equal(1100, auction.NextBid);

            other.DoAuctionRequestPage(ItemType.WEAPON, ItemRarity.COMMON);
            // Rival's copy of the auction is a separate object, so the wait is for his client to
            // see the existing bid.
            Pump(other, () => other.Auctions.Get(auction.ID).Bidder != null);
            other.DoAuctionBid(other.Auctions.Get(auction.ID));
            Accept(other, otherUi);
            // Rival outbids at 1,100, and Buyer's client sees both the new bidder and the amount.
            Pump(state, () => auction.Bidder?.Name == "Rival" && auction.Bid == 1100);

            auction.IsWatched = true;
            // Setting IsWatched puts the auction in the watch list kept in the settings.
            Assert.Contains(auction, state.MySettings.AuctionWatch);
            EquipmentItem item = state.MyShip.Inventory[0];
            int credits = state.Bank.Credits;
            state.DoAuctionPost(item, 100, 50);
            // A minimum bid above the buyout is refused by the client with an alert.
            Assert.True(Heard(ui, ChatType.ALERT, "Minimum bid may not be higher than the buyout!"));
            state.DoAuctionPost(item, 100, 5000);
            Accept(state, ui);
            Pump(state, () => state.Auctions.Any(a => a.Owner == state.MyPlayer));
            ClientAuction mine = state.Auctions.Single(a => a.Owner == state.MyPlayer);
            Assert.Same(item, mine.Item);
            Assert.Empty(state.MyShip.Inventory);
            // Posting removes the item from the ship and takes its AuctionPostCost from the
            // credits.
            Assert.Equal(credits - item.AuctionPostCost, state.Bank.Credits);

            // The Rival holds the same starting item, so the bought one makes two.
            ClientAuction seen = other.Auctions.Get(mine.ID);
            Pump(other, () => seen.Owner?.Name == "Buyer");
            other.DoAuctionBuyout(seen, CurrencyType.BlackDollars);
            Accept(other, otherUi);
            // The count is of items equal to the posted one, so Rival's own starting copy plus the
            // bought one make two.
            Pump(other, () => other.MyShip.Inventory.Count(i => i == item) == 2);
            Assert.True(seen.Time.IsFinished);
            // Assumes Rival started with 5,000 BlackDollars and paid only the buyout.
            Assert.Equal(5000 - seen.BuyoutBlackDollars, other.Bank.BlackDollars);
            Pump(state, () => mine.Time.IsFinished);
        }

        [Fact]
        public void OwnAuction_CancelGivesTheBankedItemBack()
        {
            RecordingUI ui = new RecordingUI();
            GameState state = LogIn(ui, "Seller");
            EquipmentItem engine = state.Bank.Items.Single(i => i.Type == ItemType.ENGINE);
            // Posted with a minimum of 1,000 and a buyout of 0, taken from the bank items.
            state.DoAuctionPost(engine, 1000, 0);
            Accept(state, ui);
            Pump(state, () => state.Auctions.Any(a => a.Owner == state.MyPlayer));
            ClientAuction auction = state.Auctions.Single(a => a.Owner == state.MyPlayer);
            Assert.DoesNotContain(engine, state.Bank.Items);
            Assert.False(auction.Time.IsFinished);

            state.DoAuctionCancel(auction);
            Accept(state, ui);
            // Cancelling puts the engine into the ship's inventory and finishes the auction.
            Pump(state, () => state.MyShip.Inventory.Contains(engine));
            Assert.True(auction.Time.IsFinished);
        }

        [Fact]
        public void EachPage_IsRequestedOnce()
        {
            GameState state = LogIn(new RecordingUI(), "Browser");
            state.DoAuctionRequestPage(ItemType.WEAPON, ItemRarity.COMMON);
            // A repeated page is not requested again.
            state.DoAuctionRequestPage(ItemType.WEAPON, ItemRarity.COMMON);
            state.DoAuctionRequestPage(ItemType.ARMOR, ItemRarity.UNCOMMON);
            // The NULL type sends no request, which leaves two RequestAuctionPage in all for three
            // auctions.
            state.DoAuctionRequestPage(ItemType.NULL, ItemRarity.COMMON);
            Pump(state, () => state.Auctions.Count() == 3);
            Assert.Equal(2, _server.Received.Count(r => r.Name == "RequestAuctionPage"));
        }

        [Theory]
        [InlineData(null, true, 1000, 0, "Bid $1,000 Credits")]
        [InlineData(null, true, 999, 500, null)]
        [InlineData(CurrencyType.Credits, true, 5000, 0, "Buyout for $5,000 Credits")]
        [InlineData(CurrencyType.Credits, true, 4999, 500, null)]
        [InlineData(CurrencyType.Credits, false, 25000, 500, null)]
        [InlineData(CurrencyType.BlackDollars, true, 0, 6, "Buyout for 6 BlackDollars")]
        [InlineData(CurrencyType.BlackDollars, true, 0, 5, null)]
        public void BidAndBuyout_WithinTheMoneyAndTheBuyout(CurrencyType? buyout, bool hasBuyout, int credits, int blackDollars, string shown)
        {
            RecordingUI ui = new RecordingUI();
            GameState state = LogIn(ui, "Bidder");
            state.DoAuctionRequestPage(ItemType.WEAPON, ItemRarity.COMMON);
            Pump(state, () => state.Auctions.Count() == 2);
            // hasBuyout picks the Mass Driver when true and the Ripper when false.
            ClientAuction auction = state.Auctions.Single(a => (a.BuyoutCredits > 0) == hasBuyout);
            // The balances are set on the client only, so its own money checks decide whether a
            // window opens.
            state.Bank.Credits = credits;
            state.Bank.BlackDollars = blackDollars;

            if (buyout == null)
                state.DoAuctionBid(auction);
            else
                state.DoAuctionBuyout(auction, buyout.Value);
            // The second line of the window, or null if none opened; e.g. 999 credits against a
            // 1,000 minimum opens nothing, the Ripper offers no buyout even with 25,000, and a
            // buyout of 6 BlackDollars fails with 5.
            Assert.Equal(shown, Windows(ui).Select(w => w.Text.Split('\n')[1]).SingleOrDefault());
        }

        [Theory]
        [InlineData(false, "  Star   Fleet ", "Create 'Star Fleet' for $1,000,000 Credits")]
        [InlineData(false, "Stellar Cartographers", "Create 'Stellar Cartograph' for $1,000,000 Credits")]
        [InlineData(false, "A!b?", "'Ab' is too short! (3 letters minimum)")]
        [InlineData(true, " Red  Dawn", "Rename Corporation to 'Red Dawn'")]
        [InlineData(true, "x", "'x' is too short! (3 letters minimum)")]
        [InlineData(true, "star fleet", "'star fleet' is already taken!")]
        public void CorporationNames_AreCleanedAndChecked(bool rename, string name, string shown)
        {
            RecordingUI ui = new RecordingUI();
            GameState state = LogIn(ui, "Founder");
            if (rename)
                CreateCorp(state, ui, "Star Fleet");

            // Rows trace the cleaning: runs of spaces collapse, "Stellar Cartographers" is cut to
            // its first 18 characters, and "A!b?" loses its punctuation to "Ab", below the
            // three-letter minimum.
            Assert.Equal(shown, Shown(ui, () =>
            {
                // A rename to "star fleet" is refused as taken even though it differs in case from
                // the existing "Star Fleet".
                if (rename)
                    state.DoCorpRename(name);
                else
                    state.DoCorpCreate(name);
            }));
        }

        [Theory]
        [InlineData("kick", CorpRankType.Captain, CorpRankType.Member, null)]
        [InlineData("kick", CorpRankType.Captain, CorpRankType.Captain, "You are not high enough rank to kick Crew!")]
        [InlineData("kick", CorpRankType.Officer, CorpRankType.Recruit, "You are not high enough rank to kick Crew!")]
        [InlineData("promote", CorpRankType.Leader, CorpRankType.Commander, null)]
        [InlineData("promote", CorpRankType.Commander, CorpRankType.Officer, null)]
        [InlineData("promote", CorpRankType.Commander, CorpRankType.Commander, "You are not high enough rank to promote Crew!")]
        [InlineData("promote", CorpRankType.Leader, CorpRankType.Leader, "Crew cannot be promoted further!")]
        [InlineData("demote", CorpRankType.Captain, CorpRankType.Member, null)]
        [InlineData("demote", CorpRankType.Officer, CorpRankType.Member, "You are not high enough rank to demote Crew!")]
        [InlineData("demote", CorpRankType.Captain, CorpRankType.Recruit, "Crew cannot be demoted further!")]
        public void KickPromoteDemote_FollowTheRanks(string action, CorpRankType mine, CorpRankType theirs, string refusal)
        {
            RecordingUI ui = new RecordingUI();
            GameState state = LogIn(ui, "Boss");
            ClientPlayer crew = Recruit(state, ui, LogIn(new RecordingUI(), "Crew"));
            // Both ranks are set on the client only, so the rows test the client's own rank
            // checks.
            state.MyPlayer.Rank = mine;
            crew.Rank = theirs;

            string shown = Shown(ui, () =>
            {
                if (action == "kick")
                    state.DoCorpKick(crew);
                else if (action == "promote")
                    state.DoCorpPromote(crew);
                else
                    state.DoCorpDemote(crew);
            });
            // Rows show the rules: kicking and promoting need a rank above the target's, demoting
            // here needs Captain, Leader cannot be promoted and Recruit cannot be demoted.
            if (refusal != null)
                Assert.Equal(refusal, shown);
            else
            {
                Assert.StartsWith(char.ToUpper(action[0]) + action.Substring(1) + " Crew", shown);
                Accept(state, ui);
                // An accepted action reaches the server as a sector chat command, e.g. ":KICK
                // Crew".
                Sent(state, "type=SECTOR text=:" + action.ToUpperInvariant() + " Crew");
            }
        }
    }
}
