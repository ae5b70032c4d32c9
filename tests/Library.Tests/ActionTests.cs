using System;
using System.Linq;
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;
using TheInfiniteBlack.Library.Entities;
using TheInfiniteBlack.Library.Items;
using Xunit;

namespace TheInfiniteBlack.Library.Tests
{
    /// <summary>
    /// The player's actions on resources, items, ships, purchases and boosts, through GameState
    /// against the stand-in. A new player starts at Earth beside a starport: 8 gas, 5 metals,
    /// 4 radioactives (hold 15), an uncommon weapon in the inventory, one item of each type in
    /// the bank (harvester and special no-drop, armor and engine bind-on-equip), 20,000,000
    /// credits, 5,000 BlackDollars, 120.5 reward and 1,200 combat points, shuttle and interceptor
    /// unlocked, hyper drive and super charge off, tactics on.
    /// </summary>
    public class ActionTests : StandInTests
    {
        /// <summary>
        /// Returns the decoded fields of every recorded request with exactly this name, in arrival
        /// order. Tests compare whole arrays, so an extra or repeated request of that name fails
        /// them.
        /// </summary>
        private string[] Got(string name)
        {
            return _server.Received.Where(r => r.Name == name).Select(r => r.Fields).ToArray();
        }

        // Waits for the answer to a request sent after all before it: the stand-in has handled
        // those and the player has been shown what it sent back (the inventory list is new).
        private static void Settle(GameState state)
        {
            // Keeps the list reference. The condition below compares references, so it holds only
            // once a new list has been assigned, even if the items are the same.
            var inventory = state.MyShip.Inventory;
            state.DoRequestInventory(state.MyShip);
            Pump(state, () => state.MyShip.Inventory != inventory);
        }

        // An item as the stand-in prints it.
        private static string Item(EquipmentItem item)
        {
            // No-drop is checked first, so an item with both flags shows only " (no-drop)". An
            // item with neither gets no suffix.
            return "item=" + item.LongName + (item.NoDrop ? " (no-drop)" : item.BindOnEquip ? " (bind-on-equip)" : string.Empty);
        }

        /// <summary>
        /// Takes the first bank item of the type; First throws if the bank has none. Pumps until
        /// the ship's inventory holds it, so the RequestItemRemoveFromBank it causes is already
        /// recorded.
        /// </summary>
        private static EquipmentItem FromBank(GameState state, ItemType type)
        {
            EquipmentItem item = state.Bank.Items.First(i => i.Type == type);
            state.DoItemFromBank(item);
            Pump(state, () => state.MyShip.Inventory.Contains(item));
            return item;
        }

        private static string[] AlertsSince(RecordingUI ui, int events)
        {
            // Skipping by index keeps only alerts raised after the event count was taken. The
            // texts keep their colour prefix, as in "[y]…".
            return ui.Events.Skip(events).OfType<ChatEventArgs>().Where(c => c.Type == ChatType.ALERT).Select(c => c.Text).ToArray();
        }

        /// <summary>
        /// Trace: jettisoning 1 gas and giving 1 gas and 2 metals leaves 6 gas and 3 metals.
        /// Selling all but metals sends 6 gas and 4 radioactives. Developing with metals then uses
        /// the last 3.
        /// </summary>
        [Fact]
        public void Resources_LeaveTheHoldAndComeIn()
        {
            GameState state = LogIn(new RecordingUI(), "Merchant");
            GameState other = LogIn(new RecordingUI(), "Hauler");
            // The transfer needs the hauler's ship as a target, so the test waits until the ship
            // shows in the local sector.
            Pump(state, () => state.Local.Values.Any(e => e.ID == other.MyShip.ID));
            Ship hauler = (Ship)state.Local.Values.Single(e => e.ID == other.MyShip.ID);
            state.DoResourcesJettison(0, 1, 0, 0, 0);
            state.DoResourcesTransfer(hauler, 0, 1, 2, 0, 0);
            // Waits for the jettison and the transfer first, so that selling all except metals
            // sees 6 gas rather than 8.
            Pump(state, () => state.MyShip.Gas == 6 && state.MyShip.Metals == 3);
            state.DoResourcesSellAllExceptMetals();
            state.DoResourcesBuy(2, 0, 0, 0, 0);
            state.DoDevelopment(state.Local.Planet, ResourceType.METAL);
            state.DoDevelopment(state.Local.Planet, 10);
            Pump(state, () => state.Bank.BlackDollars == 4990 && state.MyShip.Organics == 2 && state.Local.Planet.Progress > 0);

            Assert.Equal(new[] { 0, 0, 0 }, new[] { state.MyShip.Gas, state.MyShip.Metals, state.MyShip.Radioactives });
            // 10 units sold (6 gas and 4 radioactives) and 2 organics bought. The expected figure
            // prices each at 100 credits.
            Assert.Equal(20000000 + 10 * 100 - 2 * 100, state.Bank.Credits);
            // The hauler's client is pumped on its own; its gas goes from 8 to 9 and its metals
            // from 5 to 7.
            Pump(other, () => other.MyShip.Gas == 9 && other.MyShip.Metals == 7);
            Assert.Equal(new[] { "organics=0 gas=1 metals=0 radioactives=0 darkMatter=0" }, Got("RequestJettison"));
            Assert.Equal(new[] { "organics=0 gas=1 metals=2 radioactives=0 darkMatter=0 target=" + hauler.ID }, Got("RequestTransfer"));
            Assert.Equal(new[] { "resource=GAS amount=6", "resource=RADIOACTIVE amount=4" }, Got("RequestResourceSell"));
            Assert.Equal(new[] { "resource=ORGANIC amount=2" }, Got("RequestResourceBuy"));
            Assert.Equal(new[] { "target=0 resource=METAL" }, Got("RequestDevelopResources"));
            Assert.Equal(new[] { "target=0 blackDollars=10" }, Got("RequestDevelopBlackDollars"));
        }

        /// <summary>
        /// Deploying a garrison requires a corporation, so one is created first.
        /// </summary>
        [Fact]
        public void Development_RaisesAGarrisonsProgress()
        {
            RecordingUI ui = new RecordingUI();
            GameState state = LogIn(ui, "Builder");
            CreateCorp(state, ui, "Masons");
            Deploy(state, ui, state.DoCorpDeployGarrison, () => state.Local.Garrison != null);
            Garrison garrison = state.Local.Garrison;
            state.DoDevelopment(garrison, ResourceType.GAS);
            Pump(state, () => garrison.Progress > 0);
            // Recorded after the resource development, so the BlackDollar development must raise
            // the progress further.
            float progress = garrison.Progress;
            state.DoDevelopment(garrison, 10);
            Pump(state, () => garrison.Progress > progress);

            Assert.Equal(new[] { "target=" + garrison.ID + " resource=GAS" }, Got("RequestDevelopResources"));
            Assert.Equal(new[] { "target=" + garrison.ID + " blackDollars=10" }, Got("RequestDevelopBlackDollars"));
        }

        /// <summary>
        /// Each case asks 3 organics, 100 gas, -5 metals and 2 radioactives. Negatives become 0 and
        /// removals stop at what the hold has. The buy line fits a limit of 15 for each resource,
        /// as in 8 gas + 7 = 15. Several resources in one sale or purchase give one request each,
        /// joined here with "|".
        /// </summary>
        [Theory]
        [InlineData("jettison", "RequestJettison", "organics=0 gas=8 metals=0 radioactives=2 darkMatter=0")]
        [InlineData("sell", "RequestResourceSell", "resource=GAS amount=8|resource=RADIOACTIVE amount=2")]
        [InlineData("buy", "RequestResourceBuy", "resource=ORGANIC amount=3|resource=GAS amount=7|resource=RADIOACTIVE amount=2")]
        [InlineData("nothing", "RequestJettison", "")]
        public void Amounts_AreClampedToTheHoldAndItsRoom(string action, string request, string expected)
        {
            // Asked: 3 organics, 100 gas, -5 metals, 2 radioactives, no dark matter.
            GameState state = LogIn(new RecordingUI(), "Clamper");
            // "nothing" asks for no positive amounts. string.Join of no entries gives the empty
            // string that this case expects.
            if (action == "jettison")
                state.DoResourcesJettison(3, 100, -5, 2, 0);
            else if (action == "sell")
                state.DoResourcesSell(3, 100, -5, 2, 0);
            else if (action == "buy")
                state.DoResourcesBuy(3, 100, -5, 2, 0);
            else
                state.DoResourcesJettison(-1, 0, -5, 0, 0);
            // Makes sure any clamped request has been recorded before Got reads it.
            Settle(state);

            Assert.Equal(expected, string.Join("|", Got(request)));
        }

        /// <summary>
        /// Trace: the storage comes from the bank, the starting weapon goes to the bank, the
        /// storage is sold and the fitted weapon is unequipped. The inventory then holds only the
        /// fitted weapon, which is jettisoned.
        /// </summary>
        [Fact]
        public void Items_MoveBetweenBankInventorySlotsAndStarPort()
        {
            RecordingUI ui = new RecordingUI();
            GameState state = LogIn(ui, "Steward");
            StarPort port = state.Local.StarPort;
            EquipmentItem cannon = state.MyShip.Inventory.Single();
            EquipmentItem fitted = state.MyShip.GetEquippedItem(ItemType.WEAPON);
            EquipmentItem storage = FromBank(state, ItemType.STORAGE);
            state.DoItemToBank(cannon);
            state.DoItemSell(port, storage);
            state.DoItemUnequip(fitted);
            Pump(state, () => state.MyShip.Inventory.SequenceEqual(new[] { fitted }) && state.Bank.Items.Contains(cannon));
            state.DoItemJettison(fitted);
            // Counts the starport's inventory events before asking for its inventory, so the pump
            // can tell when a fresh listing has arrived.
            int shown = ui.Events.OfType<InventoryChangedEventArgs>().Count(e => e.Entity == port);
            state.DoRequestInventory(port);
            state.DoRequestInventory(state.MyShip);
            Pump(state, () => state.MyShip.Inventory.Count == 0 && ui.Events.OfType<InventoryChangedEventArgs>().Count(e => e.Entity == port) > shown);

            Assert.Null(state.MyShip.GetEquippedItem(ItemType.WEAPON));
            // The only credit change is the storage's sell value.
            Assert.Equal(20000000 + storage.StarPortSellValue, state.Bank.Credits);
            Assert.True(Alerted(ui, "Un-Equipping"));
            Assert.Equal(new[] { Item(storage) }, Got("RequestItemRemoveFromBank"));
            Assert.Equal(new[] { Item(cannon) }, Got("RequestItemMoveToBank"));
            Assert.Equal(new[] { Item(storage) + " starport=" + port.ID }, Got("RequestItemSell"));
            Assert.Equal(new[] { Item(fitted) }, Got("RequestItemUnequip"));
            Assert.Equal(new[] { Item(fitted) }, Got("RequestItemJettison"));
            // The two inventory requests are recorded in the order they were issued.
            Assert.Equal(new[] { "entity=" + port.ID, "entity=" + state.MyShip.ID }, Got("RequestInventory"));
        }

        [Fact]
        public void Items_GoToAndFromAFriendlyGarrison()
        {
            RecordingUI ui = new RecordingUI();
            GameState state = LogIn(ui, "Keeper");
            CreateCorp(state, ui, "Vault");
            // Item moves need the garrison to be seen as friendly, not merely present.
            Deploy(state, ui, state.DoCorpDeployGarrison, () => state.Local.Garrison?.Relation == RelationType.FRIEND);
            Garrison garrison = state.Local.Garrison;
            EquipmentItem cannon = state.MyShip.Inventory.Single();
            state.DoItemToGarrison(cannon);
            Pump(state, () => garrison.Inventory.Contains(cannon) && state.MyShip.Inventory.Count == 0);
            state.DoItemFromGarrison(cannon);
            state.DoRequestInventory(garrison);
            // Waits until three inventory events for the garrison have been counted.
            Pump(state, () => ui.Events.OfType<InventoryChangedEventArgs>().Count(e => e.Entity == garrison) == 3);

            Assert.Empty(garrison.Inventory);
            Assert.Equal(new[] { cannon }, state.MyShip.Inventory);
            Assert.Equal(new[] { Item(cannon) }, Got("RequestItemMoveToGarrison"));
            Assert.Equal(new[] { Item(cannon) }, Got("RequestItemRemoveFromGarrison"));
            // One RequestInventory, the explicit one, is expected for the garrison.
            Assert.Equal(new[] { "entity=" + garrison.ID }, Got("RequestInventory"));
        }

        [Theory]
        [InlineData(true, "[y]Request Failed - Bank is full!")]
        [InlineData(false, "[y]Request Failed - Inventory is full!")]
        public void FullBankOrInventory_KeepsTheItem(bool toBank, string alert)
        {
            RecordingUI ui = new RecordingUI();
            GameState state = LogIn(ui, "Hoarder");
            state.Buyables.BankCap = state.Bank.ItemCount;
            state.Buyables.InventoryCap = state.MyShip.Inventory.Count;
            if (toBank)
                state.DoItemToBank(state.MyShip.Inventory[0]);
            else
                state.DoItemFromBank(state.Bank.Items.First());
            // Settle's RequestInventory does not start with "RequestItem", so it never trips the
            // check below.
            Settle(state);

            Assert.Equal(alert, AlertsSince(ui, 0).Last());
            Assert.DoesNotContain(_server.Received, r => r.Name.StartsWith("RequestItem"));
        }

        /// <summary>
        /// The harvester is no-drop and is refused locally. The special is no-drop but still
        /// equips, with an "Equipping" alert. The bind-on-equip engine first asks for confirmation.
        /// </summary>
        [Theory]
        [InlineData("jettison", ItemType.HARVESTER, "Request Failed - Item is NO DROP", null)]
        [InlineData("garrison", ItemType.HARVESTER, "Request Failed - Item is NO DROP", null)]
        [InlineData("equip", ItemType.SPECIAL, "[g]Equipping ", "RequestItemEquip")]
        [InlineData("equip", ItemType.ENGINE, "WARNING - Bind On Equip", "RequestItemEquip")]
        public void NoDropAndBindOnEquip(string action, ItemType type, string shown, string request)
        {
            RecordingUI ui = new RecordingUI();
            GameState state = LogIn(ui, "Binder");
            EquipmentItem item = FromBank(state, type);
            int events = ui.Events.Count;
            if (action == "jettison")
                state.DoItemJettison(item);
            else if (action == "garrison")
                state.DoItemToGarrison(item);
            else
                state.DoItemEquip(item);
            // SingleOrDefault throws if more than one window opened. A window, if any, is accepted
            // before settling.
            AcceptDeclineWindowEventArgs window = ui.Events.Skip(events).OfType<AcceptDeclineWindowEventArgs>().SingleOrDefault();
            if (window != null)
                Accept(state, ui);
            Settle(state);

            Assert.StartsWith(shown, window != null ? window.Title : AlertsSince(ui, events).Single());
            // RequestItemRemoveFromBank is left out because FromBank itself sent it.
            Assert.Equal(request == null ? new string[0] : new[] { request + " " + Item(item) },
                _server.Received.Where(r => r.Name.StartsWith("RequestItem") && r.Name != "RequestItemRemoveFromBank").Select(r => r.ToString()));
            if (request != null)
                Pump(state, () => state.MyShip.GetEquippedItem(type) == item);
        }

        /// <summary>
        /// The weapon slot starts filled and the computer slot empty. Equipping into a filled slot
        /// must send the unequip of the old item first.
        /// </summary>
        [Theory]
        [InlineData(ItemType.WEAPON, true)]
        [InlineData(ItemType.COMPUTER, false)]
        public void Equip_UnequipsTheFilledSlotFirst(ItemType type, bool filled)
        {
            RecordingUI ui = new RecordingUI();
            GameState state = LogIn(ui, "Fitter");
            EquipmentItem old = state.MyShip.GetEquippedItem(type);
            EquipmentItem item = FromBank(state, type);
            int events = ui.Events.Count;
            state.DoItemEquip(item);
            Pump(state, () => state.MyShip.GetEquippedItem(type) == item && state.MyShip.Inventory.Contains(old) == filled);

            // Only the first word of each alert is compared, so the item names after it don't
            // matter.
            Assert.Equal(filled ? new[] { "[g]Un-Equipping", "[g]Equipping" } : new[] { "[g]Equipping" }, AlertsSince(ui, events).Select(a => a.Split(' ')[0]));
            string[] sent = filled ? new[] { "RequestItemUnequip " + Item(old), "RequestItemEquip " + Item(item) } : new[] { "RequestItemEquip " + Item(item) };
            // "quip" matches both RequestItemEquip and RequestItemUnequip, and so checks their
            // order.
            Assert.Equal(sent, _server.Received.Where(r => r.Name.Contains("quip")).Select(r => r.ToString()));
        }

        [Fact]
        public void SwapShips_ChangesClassAndSkinOnce()
        {
            RecordingUI ui = new RecordingUI();
            GameState state = LogIn(ui, "Swapper");
            Settle(state); // the answer to the login's own RequestPlayer carries the old skin
            // Shuttle is unlocked. The second swap to the ship already flown and the swap to the
            // still-locked Corvette must send nothing and raise no alert.
            state.DoSwapShips(ShipClass.Shuttle, 2);
            Pump(state, () => state.MyShip.Class == ShipClass.Shuttle);
            state.DoSwapShips(ShipClass.Shuttle, 2);
            state.DoSwapShips(ShipClass.Corvette, 2);
            Settle(state);

            Assert.Equal(new[] { "[g]Changing to the Shuttle..." }, AlertsSince(ui, 0).Where(a => a.Contains("Changing")));
            Assert.Equal(2, state.MyPlayer.ShipSkin);
            Assert.Equal(new[] { "ship=Shuttle" }, Got("RequestSwapShip"));
            Assert.Equal(new[] { "skin=2 rest=0,0,0,0,0,0,0" }, Got("RequestSetAccountVariables"));
        }

        /// <summary>
        /// Credits and BlackDollars for standard ships go through RequestBuyShip. The Wyrd Invader
        /// bought with BlackDollars goes through Purchase, and point payments go through a
        /// ":UNLOCK" chat command. The Flagship fails on 150 needed against 120.5 held. The
        /// already-unlocked Shuttle shows nothing and sends nothing.
        /// </summary>
        [Theory]
        [InlineData(ShipClass.Corvette, CurrencyType.Credits, false, "Unlock the Corvette for $25,000 Credits", "RequestBuyShip ship=Corvette blackDollars=False")]
        [InlineData(ShipClass.Frigate, CurrencyType.BlackDollars, false, "Unlock the Frigate for 60 BlackDollars", "RequestBuyShip ship=Frigate blackDollars=True")]
        [InlineData(ShipClass.WyrdInvader, CurrencyType.BlackDollars, true, "Unlock the Wyrd Invader for 2,000 BlackDollars", "Purchase item=Wyrd Invader")]
        [InlineData(ShipClass.Titan, CurrencyType.RewardPoints, false, "Unlock the Titan for 100.0 :REWARD Points", "RequestChat type=SECTOR text=:UNLOCK Buyer Titan")]
        [InlineData(ShipClass.WyrdInvader, CurrencyType.CombatPoints, false, "Unlock the Wyrd Invader for 1,000 :COMBAT Points", "RequestChat type=SECTOR text=:UNLOCK Buyer WyrdInvader")]
        [InlineData(ShipClass.Flagship, CurrencyType.RewardPoints, false, "The Flagship costs 150 Reward Points!\nYou only have 120.5...\nType :REWARD in chat for details!", null)]
        [InlineData(ShipClass.Devastator, CurrencyType.Credits, false, "The Devastator can not be purchased with Credits!", null)]
        [InlineData(ShipClass.Corvette, CurrencyType.Credits, true, "You may only do that at a friendly planet!", null)]
        [InlineData(ShipClass.Shuttle, CurrencyType.Credits, false, null, null)]
        public void BuyShip_InEachCurrency(ShipClass ship, CurrencyType currency, bool away, string shown, string request)
        {
            RecordingUI ui = new RecordingUI();
            GameState state = LogIn(ui, "Buyer");
            if (away)
                Fly(state, 40, 39);

            // CanBuyShip must be true exactly in the cases that send a request.
            Assert.Equal(request != null, state.CanBuyShip(ship, currency));
            Assert.Equal(shown, Shown(ui, () => state.DoBuyShip(ship, currency)));
            if (request != null)
            {
                Accept(state, ui);
                Pump(state, () => state.Ships[ship] && _server.Received.Any(r => r.ToString() == request));
            }
            Settle(state);
            // When request is null, every buy, purchase or chat request fails this check, so a
            // refusal must send none of them.
            Assert.DoesNotContain(_server.Received, r => r.ToString() != request && (r.Name == "RequestBuyShip" || r.Name == "Purchase" || r.Name == "RequestChat"));
        }

        [Fact]
        public void Purchases_JumpRepairAndUnlock()
        {
            RecordingUI ui = new RecordingUI();
            GameState state = LogIn(ui, "Jumper");
            // Starts away from Sol so that the Earth Jump is allowed.
            Fly(state, 40, 39);
            int events = ui.Events.Count;
            state.DoPurchase(PurchaseItem.EarthJump);
            Pump(state, () => state.MyLoc.IsSol);
            state.DoPurchase(PurchaseItem.CorpJump);
            state.DoPurchase(PurchaseItem.FullRepair);
            state.DoPurchase(PurchaseItem.WyrdReaper);
            // Only the ship unlock opens a window; the jump and repair purchases raise alerts
            // instead.
            Assert.Equal("Purchase 'Wyrd Reaper' for 4,500 BlackDollars", Windows(ui).Single().Text);
            Accept(state, ui);
            // The expected balance takes 4,500 for the Reaper and leaves 100 for the other
            // purchases together.
            Pump(state, () => state.Ships[ShipClass.WyrdReaper] && state.Bank.BlackDollars == 5000 - 100 - 4500);

            Assert.Equal(new[] { "[g]Requesting Earth Jump...", "[g]Requesting Corp Jump...", "[g]Requesting Full Repair..." }, AlertsSince(ui, events));
            // StartsWith lets the corporation jump carry further fields after its flag.
            Assert.Collection(Got("RequestEarthJump"), f => Assert.Equal("corpJump=False", f), f => Assert.StartsWith("corpJump=True", f));
            Assert.Single(Got("RequestRepairBlackDollar"));
            Assert.Equal(new[] { "item=Wyrd Reaper" }, Got("Purchase"));
        }

        /// <summary>
        /// Cases: an Earth Jump while at Earth sends nothing. A second Full Repair right after the
        /// first is refused while the first goes out. A Corp Jump with 249 BlackDollars, one short
        /// of 250, sends nothing.
        /// </summary>
        [Theory]
        [InlineData(0, 1, 5000, "[y]Earth Jump Failed - You're already at Earth!", 0)]
        [InlineData(2, 2, 5000, "[y]Repair Failed - Wait 3 seconds!", 1)]
        [InlineData(1, 1, 249, "[y]Corp Jump Failed - Requires 250 BlackDollars!", 0)]
        public void Purchase_Refusals(int purchase, int times, int blackDollars, string alert, int sent)
        {
            RecordingUI ui = new RecordingUI();
            GameState state = LogIn(ui, "Spender");
            PurchaseItem item = new[] { PurchaseItem.EarthJump, PurchaseItem.CorpJump, PurchaseItem.FullRepair }[purchase];
            // Only the client's balance is changed, so the client's own check is what refuses the
            // Corp Jump.
            state.Bank.BlackDollars = blackDollars;
            for (int i = 0; i < times; i++)
                state.DoPurchase(item);
            Settle(state);

            Assert.Equal(alert, AlertsSince(ui, 0).Last());
            Assert.Equal(sent, _server.Received.Count(r => r.Name == "RequestEarthJump" || r.Name == "RequestRepairBlackDollar"));
        }

        /// <summary>
        /// Hyper drive and super charge start off and tactics on, so one toggle of each shows the
        /// opposite. Mind surge ends suspended and raises no alert.
        /// </summary>
        [Fact]
        public void Boosts_ToggleWithTheirAlerts()
        {
            RecordingUI ui = new RecordingUI();
            GameState state = LogIn(ui, "Booster");
            int events = ui.Events.Count;
            state.Buyables.ToggleHyperDrive();
            state.Buyables.ToggleSuperCharge();
            state.Buyables.ToggleTactics();
            state.Buyables.ToggleMindSurge();
            Settle(state);

            ClientBuyables b = state.Buyables;
            Assert.Equal(new[] { "[y]Hyper Drive is ON!", "[y]Super Charge is ON!", "[y]Tactics is OFF!" }, AlertsSince(ui, events));
            Assert.Equal(new[] { false, false, true, true }, new[] { b.SuspendHyperDrive, b.SuspendSuperCharge, b.SuspendTactics, b.SuspendMindSurge });
            // Each toggle sends its colon command as sector chat, in the order toggled.
            Assert.Equal(new[] { ":hyperdrive", ":supercharge", ":tactics", ":mindsurge" }.Select(t => "type=SECTOR text=" + t), Got("RequestChat"));
        }

        /// <summary>
        /// Each action opens a confirmation. Nothing is sent before it is accepted. After
        /// acceptance the ship keeps 0 items after a jettison or sale, 1 (the upgrade) after
        /// engineering, or 2 after a buy.
        /// </summary>
        [Theory]
        [InlineData("jettison", "Item - Jettison", "RequestItemJettison", "", 0)]
        [InlineData("sell", "Item - StarPort - Sell", "RequestItemSell", " starport={port}", 0)]
        [InlineData("engineer", "Item - Engineering - Rank Up", "RequestItemEngineer", " type=RANK_UP", 1)]
        [InlineData("buy", "Item - StarPort - Buy", "RequestItemBuy", " starport={port} blackDollars=False", 2)]
        [InlineData("buy with BlackDollars", "Item - StarPort - Buy", "RequestItemBuy", " starport={port} blackDollars=True", 2)]
        public void AcceptedConfirmation_ReachesTheStandIn(string action, string title, string request, string rest, int left)
        {
            RecordingUI ui = new RecordingUI();
            GameState state = LogIn(ui, "Confirmer");
            StarPort port = state.Local.StarPort;
            // The starport's stock has three items, and buying uses the second.
            Pump(state, () => port.Inventory?.Count == 3);
            EquipmentItem item = action.StartsWith("buy") ? port.Inventory[1] : state.MyShip.Inventory[0];
            if (action == "jettison")
                state.DoItemJettison(item);
            else if (action == "sell")
                state.DoItemSell(port, item);
            else if (action == "engineer")
                state.DoItemEngineer(EngineeringType.RANK_UP, item);
            else
                state.DoItemBuy(port, item, action == "buy" ? CurrencyType.Credits : CurrencyType.BlackDollars);
            Assert.Equal(title, Windows(ui).Single().Title);
            Settle(state);
            // Settle has already answered, so an empty result proves the request waits for
            // acceptance.
            Assert.Empty(Got(request));

            int events = ui.Events.Count;
            Accept(state, ui);
            Pump(state, () => ui.Events.Skip(events).OfType<InventoryChangedEventArgs>().Any(e => e.Entity == state.MyShip));
            Assert.Equal(left, state.MyShip.Inventory.Count);
            Assert.Equal(action == "engineer", state.MyShip.Inventory.Contains(item.GetUpgrade(EngineeringType.RANK_UP)));
            // "{port}" is filled in here because InlineData takes only constants and the port id
            // is known only at run time.
            Assert.Equal(Item(item) + rest.Replace("{port}", port.ID.ToString()), Got(request).Single());
        }
    }
}
