// Stand-in game server: not the real server, only enough of one for the library to run.
using System;
using System.Collections.Generic;
using System.Linq;

using TheInfiniteBlack.Library;
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Entities;
using TheInfiniteBlack.Library.Items;
using TheInfiniteBlack.Library.Network;

namespace TheInfiniteBlack.StandIn
{
    /// <summary>
    /// The player's actions. Each request is printed with its decoded fields and
    /// done when the stand-in's few rules allow it, or printed with its refusal. Resources trade
    /// at a starport for 100 credits each; transfers top up the other ship's hold and lose the
    /// rest; developing a planet or garrison in the sector takes the whole resource or the
    /// BlackDollars and raises its progress. Items move between the inventory, the equipped
    /// slots, the bank (20 items each, an equipped slot must be empty) and a friendly garrison in
    /// the sector; a starport pays a tenth of an item's value and sells its stock for the value in
    /// credits or BlackDollars; engineering costs its BlackDollars, deconstructing pays reward
    /// points.
    /// Ships swap and are bought at Earth or a planet of the own alliance, with the library's
    /// own prices and build levels; BlackDollars pay the Earth jump, the jump to the own
    /// garrison, a full repair and the Wyrd ships at their PurchaseItem prices.
    /// </summary>
    public partial class Connection
    {
        private const int CAP = 20;
        private const int RESOURCE_PRICE = 100;
        // The library gives progress no scale; here it is a fraction that stops at 1: a resource
        // unit adds a hundredth, a BlackDollar a thousandth.
        private const float RESOURCE_PROGRESS = 0.01f;
        private const float BLACKDOLLAR_PROGRESS = 0.001f;

        private static readonly string[] _resources = { "organics", "gas", "metals", "radioactives", "darkMatter" };
        private static readonly PurchaseItem[] _purchases =
        {
            PurchaseItem.EarthJump, PurchaseItem.CorpJump, PurchaseItem.FullRepair, PurchaseItem.WyrdInvader, PurchaseItem.WyrdAssassin, PurchaseItem.WyrdReaper
        };

        /// <summary>
        /// One item of each type: the harvester and the special are no-drop, the armor and the
        /// engine bind on equip.
        /// </summary>
        private readonly List<EquipmentItem> _bank = new List<EquipmentItem>
        {
            WeaponCache.Get(WeaponClass.MASS_DRIVER, 2, ItemRarity.COMMON, 100, false, false),
            ArmorCache.Get(ArmorClass.TITANIUM_HULL, 3, ItemRarity.COMMON, 100, false, true),
            StorageCache.Get(StorageClass.BasicStorage, 1, ItemRarity.COMMON, 100, false, false),
            HarvesterCache.Get(HarvesterClass.LCD_V1, ItemRarity.UNCOMMON, 100, true, false),
            EngineCache.Get(EngineClass.IMPULSE, ItemRarity.RARE, 100, false, true),
            ComputerCache.Get(ComputerClass.SAGE_MK_1, ShipClass.All, ItemRarity.COMMON, 100, false, false),
            SpecialCache.Get(SpecialClass.TECHNICIAN, ShipClass.All, ItemRarity.UNCOMMON, 100, true, false)
        };
        private readonly bool[] _ships = new bool[19];
        private int _blackDollars = 5000;
        private float _rewardPoints = 120.5f;
        private int _combatPoints = 1200;

        /// <summary>
        /// Acts on an action request; false for any other request.
        /// </summary>
        private bool OnAction(sbyte id, ByteBuffer input)
        {
            switch (id)
            {
                case Requests.JETTISON:
                    OnJettison(Amounts(input));
                    return true;
                case Requests.TRANSFER:
                    OnTransfer(Amounts(input), input.GetInt());
                    return true;
                case Requests.RESOURCE_SELL:
                case Requests.RESOURCE_BUY:
                    OnTrade(id, (ResourceType)input.Get(), input.Get());
                    return true;
                case Requests.DEVELOP_RESOURCES:
                    OnDevelop(input.GetInt(), (ResourceType)input.Get());
                    return true;
                case Requests.DEVELOP_BLACKDOLLARS:
                    OnDevelop(input.GetInt(), input.GetInt());
                    return true;
                case Requests.ITEM_JETTISON:
                case Requests.ITEM_TO_BANK:
                case Requests.ITEM_FROM_BANK:
                case Requests.ITEM_TO_GARRISON:
                case Requests.ITEM_FROM_GARRISON:
                case Requests.ITEM_EQUIP:
                case Requests.ITEM_UNEQUIP:
                    OnItemMove(id, EquipmentItem.Execute(input));
                    return true;
                case Requests.ITEM_SELL:
                    OnItemSell(EquipmentItem.Execute(input), input.GetInt());
                    return true;
                case Requests.ITEM_BUY:
                    OnItemBuy(EquipmentItem.Execute(input), input.GetInt(), input.GetBool());
                    return true;
                case Requests.ITEM_ENGINEER:
                    OnEngineer(EquipmentItem.Execute(input), (EngineeringType)input.Get());
                    return true;
                case Requests.SWAP_SHIP:
                    OnSwapShip((ShipClass)input.Get());
                    return true;
                case Requests.ACCOUNT_VARIABLES:
                    OnAccountVariables(input);
                    return true;
                case Requests.BUY_SHIP:
                    OnBuyShip((ShipClass)input.Get(), input.GetBool());
                    return true;
                case Requests.PURCHASE:
                    OnPurchase(input.Get());
                    return true;
                case Requests.EARTH_JUMP:
                    OnJump(input.GetBool());
                    return true;
                case Requests.REPAIR_BLACKDOLLAR:
                    OnFullRepair();
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Unlocks a ship for points (":UNLOCK"): reward points for a class priced in them, else
        /// combat points. Gives the refusal, or null.
        /// </summary>
        public string Unlock(ShipClass ship)
        {
            CurrencyType currency = ship.RewardPointCost() > 0 ? CurrencyType.RewardPoints : CurrencyType.CombatPoints;
            string refusal = BuyRefusal(ship, currency);
            if (refusal == null)
                Buy(ship, currency);
            return refusal;
        }

        private void OnJettison(int[] amounts)
        {
            string refusal = Lacks(amounts);
            Record(Requests.JETTISON, Describe(amounts) + Refused(refusal));
            if (refusal != null)
                return;
            for (int i = 0; i < amounts.Length; i++)
                _ship.Resources[i] -= amounts[i];
            ShowShip(_ship);
        }

        private void OnTransfer(int[] amounts, int targetId)
        {
            WorldEntity target = _world.Find(targetId);
            string refusal = !_world.IsHere(target, _ship) || target.Type != EntityType.SHIP || target == _ship ? "no other ship here" : Lacks(amounts);
            Record(Requests.TRANSFER, Describe(amounts) + " target=" + targetId + Refused(refusal));
            if (refusal != null)
                return;
            for (int i = 0; i < amounts.Length; i++)
            {
                _ship.Resources[i] -= amounts[i];
                target.Resources[i] = Math.Min(Hold(target), target.Resources[i] + amounts[i]);
            }
            ShowShip(_ship);
            ShowShip(target);
        }

        private void OnTrade(sbyte id, ResourceType resource, int amount)
        {
            bool sell = id == Requests.RESOURCE_SELL;
            int r = (int)resource;
            string refusal = StarPort(null) == null ? "no starport" : r < 0 || r >= _resources.Length || amount <= 0 ? "bad amount"
                : sell && amount > _ship.Resources[r] ? "not held" : !sell && _ship.Resources[r] + amount > Hold(_ship) ? "no room"
                : !sell && amount * RESOURCE_PRICE > _credits ? "not enough credits" : null;
            Record(id, "resource=" + resource + " amount=" + amount + Refused(refusal));
            if (refusal != null)
                return;
            _ship.Resources[r] += sell ? -amount : amount;
            _credits += (sell ? amount : -amount) * RESOURCE_PRICE;
            SendCredits();
            ShowShip(_ship);
        }

        private void OnDevelop(int targetId, ResourceType resource)
        {
            int r = (int)resource;
            WorldEntity target = Developable(targetId);
            string refusal = target == null ? "nothing to develop" : r < 0 || r >= _resources.Length || _ship.Resources[r] == 0 ? "none held" : null;
            Record(Requests.DEVELOP_RESOURCES, "target=" + targetId + " resource=" + resource + Refused(refusal));
            if (refusal != null)
                return;
            Develop(target, _ship.Resources[r] * RESOURCE_PROGRESS);
            _ship.Resources[r] = 0;
            ShowShip(_ship);
        }

        private void OnDevelop(int targetId, int blackDollars)
        {
            WorldEntity target = Developable(targetId);
            string refusal = target == null ? "nothing to develop" : blackDollars <= 0 || blackDollars > _blackDollars ? "not enough BlackDollars" : null;
            Record(Requests.DEVELOP_BLACKDOLLARS, "target=" + targetId + " blackDollars=" + blackDollars + Refused(refusal));
            if (refusal != null)
                return;
            Develop(target, blackDollars * BLACKDOLLAR_PROGRESS);
            _blackDollars -= blackDollars;
            SendCredits();
        }

        private void Develop(WorldEntity target, float progress)
        {
            target.Progress = Math.Min(1f, target.Progress + progress);
            _world.Tell(target.X, target.Y, Commands.EntityUpdate(target), null);
        }

        /// <summary>
        /// Moves an item out of the inventory (jettisoned, to the bank, a garrison or its slot) or
        /// into it; the pilot gets each changed list, the sector the refitted ship.
        /// </summary>
        private void OnItemMove(sbyte id, EquipmentItem item)
        {
            WorldEntity garrison = FriendlyGarrison();
            List<EquipmentItem> from = id == Requests.ITEM_FROM_BANK ? _bank : id == Requests.ITEM_UNEQUIP ? _ship.Items
                : id == Requests.ITEM_FROM_GARRISON ? garrison?.Items : _inventory;
            List<EquipmentItem> to = id == Requests.ITEM_TO_BANK ? _bank : id == Requests.ITEM_EQUIP ? _ship.Items
                : id == Requests.ITEM_TO_GARRISON ? garrison?.Items : id == Requests.ITEM_JETTISON ? null : _inventory;
            bool garrisonMove = id == Requests.ITEM_TO_GARRISON || id == Requests.ITEM_FROM_GARRISON;
            string refusal = garrisonMove && garrison == null ? "no friendly garrison" : !from.Contains(item) ? "not there"
                : item.NoDrop && (id == Requests.ITEM_JETTISON || id == Requests.ITEM_TO_GARRISON) ? "no-drop"
                : id == Requests.ITEM_EQUIP && _ship.Items.Any(i => i.Type == item.Type) ? "slot taken"
                : to != null && to != _ship.Items && to.Count >= CAP ? "full" : null;
            Record(id, Item(item) + Refused(refusal));
            if (refusal != null)
                return;
            from.Remove(item);
            if (to != null)
                to.Add(item);
            if (from == _bank || to == _bank)
                Send(Commands.PlayerBank(_bank));
            if (garrisonMove)
                _world.Tell(_ship.X, _ship.Y, Commands.EntityInventory(garrison.Id, garrison.Items), null);
            if (from == _ship.Items || to == _ship.Items)
            {
                _ship.MaxHull = INTERCEPTOR_HULL + _ship.Items.Sum(i => i.MaxHullBonus);
                _ship.Hull = Math.Min(_ship.Hull, _ship.MaxHull);
                ShowShip(_ship);
            }
            Send(Commands.EntityInventory(_ship.Id, _inventory));
        }

        private void OnItemSell(EquipmentItem item, int starPortId)
        {
            List<EquipmentItem> from = _inventory.Contains(item) ? _inventory : _bank.Contains(item) ? _bank : null;
            string refusal = StarPort(starPortId) == null ? "no starport" : from == null ? "not held" : item.NoDrop ? "no-drop" : null;
            Record(Requests.ITEM_SELL, Item(item) + " starport=" + starPortId + Refused(refusal));
            if (refusal != null)
                return;
            from.Remove(item);
            _credits += item.StarPortSellValue;
            SendCredits();
            Send(from == _bank ? Commands.PlayerBank(_bank) : Commands.EntityInventory(_ship.Id, _inventory));
        }

        private void OnItemBuy(EquipmentItem item, int starPortId, bool blackDollars)
        {
            WorldEntity starPort = StarPort(starPortId);
            int cost = item == null ? 0 : blackDollars ? item.ActualBlackDollarValue : item.ActualCreditValue;
            string refusal = starPort == null || !starPort.Items.Contains(item) ? "not sold here" : _inventory.Count >= CAP ? "inventory full"
                : cost > (blackDollars ? _blackDollars : _credits) ? "too expensive" : null;
            Record(Requests.ITEM_BUY, Item(item) + " starport=" + starPortId + " blackDollars=" + blackDollars + Refused(refusal));
            if (refusal != null)
                return;
            if (blackDollars)
                _blackDollars -= cost;
            else
                _credits -= cost;
            _inventory.Add(item);
            SendCredits();
            Send(Commands.EntityInventory(_ship.Id, _inventory));
        }

        /// <summary>
        /// The engineered item takes the place of the old one, in the inventory or the bank.
        /// </summary>
        private void OnEngineer(EquipmentItem item, EngineeringType type)
        {
            List<EquipmentItem> list = _inventory.Contains(item) ? _inventory : _bank.Contains(item) ? _bank : null;
            bool deconstruct = type == EngineeringType.DECONSTRUCT;
            EquipmentItem upgrade = list == null || deconstruct || !item.CanUpgrade(type) ? null : item.GetUpgrade(type);
            string refusal = list == null ? "not held" : !item.CanUpgrade(type) || (!deconstruct && upgrade == null) ? "cannot be done"
                : item.GetEngineeringCost(type) > _blackDollars ? "not enough BlackDollars" : null;
            Record(Requests.ITEM_ENGINEER, Item(item) + " type=" + type + Refused(refusal));
            if (refusal != null)
                return;
            int at = list.IndexOf(item);
            if (deconstruct)
            {
                list.RemoveAt(at);
                _rewardPoints += item.DeconstructRewardPointValue;
            }
            else
            {
                list[at] = upgrade;
                _blackDollars -= item.GetEngineeringCost(type);
            }
            SendCredits();
            Send(list == _bank ? Commands.PlayerBank(_bank) : Commands.EntityInventory(_ship.Id, _inventory));
        }

        private void OnSwapShip(ShipClass ship)
        {
            string refusal = ship < 0 || (int)ship >= _ships.Length || !_ships[(int)ship] ? "not unlocked" : (int)ship == _ship.Kind ? "already flying it"
                : FriendlyPlanet() == null ? "no friendly planet" : null;
            Record(Requests.SWAP_SHIP, "ship=" + ship + Refused(refusal));
            if (refusal != null)
                return;
            _ship.Kind = (int)ship;
            ShowShip(_ship);
        }

        /// <summary>
        /// The skin is kept for the player's later Player commands.
        /// </summary>
        private void OnAccountVariables(ByteBuffer input)
        {
            sbyte skin = input.Get();
            sbyte[] rest = new sbyte[7];
            for (int i = 0; i < rest.Length; i++)
                rest[i] = input.Get();
            Record(Requests.ACCOUNT_VARIABLES, "skin=" + skin + " rest=" + string.Join(",", rest));
            _account.Skin = skin;
        }

        private void OnBuyShip(ShipClass ship, bool blackDollars)
        {
            CurrencyType currency = blackDollars ? CurrencyType.BlackDollars : CurrencyType.Credits;
            string refusal = BuyRefusal(ship, currency);
            Record(Requests.BUY_SHIP, "ship=" + ship + " blackDollars=" + blackDollars + Refused(refusal));
            if (refusal == null)
                Buy(ship, currency);
        }

        /// <summary>
        /// The Wyrd ships; the jumps and the repair come with their own requests.
        /// </summary>
        private void OnPurchase(sbyte index)
        {
            PurchaseItem item = index >= 0 && index < _purchases.Length ? _purchases[index] : null;
            ShipClass ship = ShipClass.WyrdInvader + (index - 3);
            string refusal = item == null ? "no such item" : index < 3 ? "comes with its own request" : BuyRefusal(ship, CurrencyType.BlackDollars);
            Record(Requests.PURCHASE, "item=" + (item == null ? index.ToString() : item.Name) + Refused(refusal));
            if (refusal == null)
                Buy(ship, CurrencyType.BlackDollars);
        }

        /// <summary>
        /// To Earth, or to the own corporation's garrison.
        /// </summary>
        private void OnJump(bool corpJump)
        {
            WorldEntity to = corpJump ? _social.GarrisonOf(_account) : _world.Find(0);
            int cost = (corpJump ? PurchaseItem.CorpJump : PurchaseItem.EarthJump).Cost;
            string refusal = to == null ? "no garrison" : to.X == _ship.X && to.Y == _ship.Y ? "already there" : cost > _blackDollars ? "not enough BlackDollars" : null;
            Record(Requests.EARTH_JUMP, "corpJump=" + corpJump + Refused(refusal));
            if (refusal != null)
                return;
            _blackDollars -= cost;
            SendCredits();
            Relocate(to.X, to.Y, EntityExitType.Jumped, Direction.None);
        }

        private void OnFullRepair()
        {
            int cost = PurchaseItem.FullRepair.Cost;
            string refusal = _ship.Hull >= _ship.MaxHull ? "fully repaired" : cost > _blackDollars ? "not enough BlackDollars" : null;
            Record(Requests.REPAIR_BLACKDOLLAR, "cost=" + cost + Refused(refusal));
            if (refusal != null)
                return;
            _blackDollars -= cost;
            _ship.Hull = _ship.MaxHull;
            SendCredits();
            ShowShip(_ship);
        }

        /// <summary>
        /// Why the class cannot be bought in the currency here, or null.
        /// </summary>
        private string BuyRefusal(ShipClass ship, CurrencyType currency)
        {
            WorldEntity planet = FriendlyPlanet();
            bool needsPlanet = ship.BuyRequiresPlanet(currency);
            return ship < 0 || (int)ship >= _ships.Length ? "no such ship" : _ships[(int)ship] ? "already unlocked" : !ship.CanBuy(currency) ? "not sold for " + currency
                : needsPlanet && planet == null ? "no friendly planet"
                : needsPlanet && currency <= CurrencyType.BlackDollars && !((PlanetClass)planet.Kind).CanBuildShip(ship) ? "the planet cannot build it"
                : ship.GetCost(currency) > Funds(currency) ? "not enough " + currency : null;
        }

        private void Buy(ShipClass ship, CurrencyType currency)
        {
            switch (currency)
            {
                case CurrencyType.Credits:
                    _credits -= ship.CreditCost();
                    break;
                case CurrencyType.BlackDollars:
                    _blackDollars -= ship.BlackDollarCost();
                    break;
                case CurrencyType.RewardPoints:
                    _rewardPoints -= ship.RewardPointCost();
                    break;
                default:
                    _combatPoints -= ship.CombatPointCost();
                    break;
            }
            _ships[(int)ship] = true;
            Send(Commands.PlayerShips(_ships));
            SendCredits();
        }

        private float Funds(CurrencyType currency)
        {
            switch (currency)
            {
                case CurrencyType.Credits:
                    return _credits;
                case CurrencyType.BlackDollars:
                    return _blackDollars;
                case CurrencyType.RewardPoints:
                    return _rewardPoints;
                default:
                    return _combatPoints;
            }
        }

        /// <summary>
        /// Earth, or a planet of the ship's alliance, in the ship's sector.
        /// </summary>
        private WorldEntity FriendlyPlanet()
        {
            return _world.In(_ship.X, _ship.Y).Find(e => e.Type == EntityType.PLANET && (e.Id == 0 || (e.Alliance != short.MinValue && e.Alliance == _ship.Alliance)));
        }

        /// <summary>
        /// A garrison of the ship's corporation or alliance in the ship's sector.
        /// </summary>
        private WorldEntity FriendlyGarrison()
        {
            return _world.In(_ship.X, _ship.Y).Find(e => e.Type == EntityType.GARRISON
                && ((e.Corp != short.MinValue && e.Corp == _ship.Corp) || (e.Alliance != short.MinValue && e.Alliance == _ship.Alliance)));
        }

        /// <summary>
        /// The starport with the id in the ship's sector (null: any starport there).
        /// </summary>
        private WorldEntity StarPort(int? id)
        {
            return _world.In(_ship.X, _ship.Y).Find(e => e.Type == EntityType.STARPORT && (id == null || e.Id == id));
        }

        private WorldEntity Developable(int id)
        {
            WorldEntity target = _world.Find(id);
            return _world.IsHere(target, _ship) && target.Type.CanBeDeveloped() ? target : null;
        }

        private void ShowShip(WorldEntity ship)
        {
            _world.Tell(ship.X, ship.Y, Commands.EntityUpdate(ship), null);
        }

        private string Lacks(int[] amounts)
        {
            for (int i = 0; i < amounts.Length; i++)
                if (amounts[i] < 0 || amounts[i] > _ship.Resources[i])
                    return "not held";
            return null;
        }

        private static int[] Amounts(ByteBuffer input)
        {
            int[] amounts = new int[_resources.Length];
            for (int i = 0; i < amounts.Length; i++)
                amounts[i] = input.Get();
            return amounts;
        }

        private static string Describe(int[] amounts)
        {
            return string.Join(" ", amounts.Select((a, i) => _resources[i] + "=" + a));
        }

        /// <summary>
        /// The item as the library names it, and its no-drop or bind-on-equip flag.
        /// </summary>
        internal static string Item(EquipmentItem item)
        {
            return "item=" + (item == null ? "unknown" : item.LongName + (item.NoDrop ? " (no-drop)" : item.BindOnEquip ? " (bind-on-equip)" : string.Empty));
        }
    }
}
