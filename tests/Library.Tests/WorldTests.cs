/*
 * Drives logged-in GameState objects through the shared world by flying, tapping, attacking,
 * following, looting, harvesting and repairing, and checks both the client model and the requests
 * the server recorded. Each test logs in with LogIn, moves with Fly or the Course, and calls Pump
 * to run updates until a condition holds, so assertions only run after the server's replies have
 * been applied. Alerts and events reach the test through a RecordingUI, and _server.Received lists
 * each request by name and field string, such as direction=E.
 */
using System;
using System.Linq;
using System.Threading;
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;
using TheInfiniteBlack.Library.Client.Settings;
using TheInfiniteBlack.Library.Entities;
using Xunit;

namespace TheInfiniteBlack.Library.Tests
{
    /// <summary>
    /// The world, flying, tapping, fighting, repairing, harvesting and looting, through GameState
    /// against the stand-in's world: Earth and a starport at Sol (39,39), an asteroid east, a Wyrd
    /// scout north (engagement pending), cargo south, the player's drone west, a pirate raider two
    /// jumps east, and an enemy corporation's holdings two columns west: all five kinds at (37,39), a planet and a defense platform at (37,38),
    /// a planet and an intradictor at (37,40), a garrison and an intradictor at (37,41).
    /// </summary>
    public class WorldTests : StandInTests
    {
        /// <summary>
        /// Keeps updating for at least ms milliseconds, whatever arrives, by pumping until the
        /// clock passes a fixed deadline. Tests use it to show that nothing more happens, such as a
        /// second RequestMove.
        /// </summary>
        private static void Wait(GameState state, int ms)
        {
            DateTime end = DateTime.UtcNow.AddMilliseconds(ms);
            Pump(state, () => DateTime.UtcNow >= end);
        }

        private static T Local<T>(GameState state) where T : Entity
        {
            // First throws when no local entity of type T exists, so a missing entity fails the
            // test right here.
            return state.Local.Values.OfType<T>().First();
        }

        private bool Received(string name, string fields)
        {
            // Needs an exact match on both name and fields; a field string with more after the
            // target does not match, which is why the attack test compares with StartsWith.
            return _server.Received.Any(r => r.Name == name && r.Fields == fields);
        }

        [Fact]
        public void World_LandsInTheModel()
        {
            RecordingUI ui = new RecordingUI();
            GameState state = LogIn(ui, "Mapper");
            Sector north = At(state, 39, 38);
            // Waits until the starport's three items have arrived, so the login data is complete
            // before the sector timer is read.
            Pump(state, () => state.Local.StarPort?.Inventory.Count == 3);
            int timer = north.StatusTimeSeconds;
            // The engagement timer must start between 590 and 600 seconds and then fall, which
            // shows it counts down on the client.
            Pump(state, () => north.StatusTimeSeconds < timer);

            Assert.Equal(SectorStatus.PRE_ENGAGE, north.Status);
            Assert.InRange(timer, 590, 600);
            Assert.Same(At(state, 40, 39), state.MyLoc.E);
            // East of Sol is linked in a chain to (41,39), while the north-east link of (40,39)
            // stays null.
            Assert.Null(At(state, 40, 39).NE);
            Assert.Same(At(state, 41, 39), At(state, 40, 39).E);
            Assert.Equal(AsteroidClass.METAL_MEDIUM, At(state, 40, 39).Asteroid);
            Assert.True(state.MyLoc.StarPort);
            Assert.True(At(state, 38, 38).CapturePoint);
            Assert.Same(state.MyLoc, state.MyPlayer.Location);
            Assert.Equal(1000, state.MyPlayer.PvpRating);
            Assert.Equal(20000000, state.Bank.Credits);
            Assert.Equal(10, state.Buyables.HyperDrive);
            Assert.True(state.Ships[ShipClass.Interceptor]);
            Assert.Single(state.MyShip.Inventory);
            Assert.Equal(ShipClass.Interceptor, state.MyShip.Class);
            Assert.Contains(ui.Events.OfType<InventoryChangedEventArgs>(), e => e.Entity == state.Local.StarPort);
        }

        [Fact]
        public void EnemyHoldings_ArriveAsEnemies()
        {
            GameState state = LogIn(new RecordingUI(), "Scout");
            Fly(state, 37, 39);

            Assert.Equal(new[] { EntityType.PLANET, EntityType.GARRISON, EntityType.DEFENSE_PLATFORM, EntityType.INTRADICTOR, EntityType.MINES },
                state.Local.Values.Select(e => e.Type));
            Assert.All(state.Local.Values, e => Assert.Equal(RelationType.ENEMY, e.Relation));
        }

        [Fact]
        public void Arrival_SetsLocationAndShowsOthersComingAndGoing()
        {
            RecordingUI ui = new RecordingUI();
            GameState first = LogIn(ui, "Watcher");
            Assert.True(first.MyLoc.IsSol);
            Assert.True(first.Local.Planet.IsEarth);
            Assert.NotNull(first.Local.StarPort);
            Assert.Same(first.MyLoc, ui.Events.OfType<LocationChangedEventArgs>().Single().Location);

            GameState second = LogIn(new RecordingUI(), "Visitor");
            Assert.Contains(second.Local.Values, e => e.ID == first.MyShip.ID);
            // The watcher learns of the visitor only through pushed updates, so it pumps first for
            // the ship and then for its title, which may arrive after the entity.
            Pump(first, () => first.Local.Values.Any(e => e.ID == second.MyShip.ID));
            Ship visitor = first.Local.Values.OfType<Ship>().Single();
            Pump(first, () => visitor.Title == "Visitor");
            Assert.Contains(ui.Events.OfType<EntityArriveEventArgs>(), e => e.Entity == visitor);

            // When the visitor flies east, the watcher must get exactly one exit event, of type
            // Traveled with direction E.
            Fly(second, 40, 39);
            Pump(first, () => !first.Local.Contains(visitor));
            EntityExitEventArgs exit = ui.Events.OfType<EntityExitEventArgs>().Single();
            Assert.Equal(EntityExitType.Traveled, exit.Type);
            Assert.Equal(Direction.E, exit.Direction);
        }

        [Fact]
        public void Course_FliesSectorBySector()
        {
            RecordingUI ui = new RecordingUI();
            GameState state = LogIn(ui, "Pilot");
            Sector target = At(state, 41, 39);
            // From Sol at (39,39) to (41,39) is two jumps east. The status shows sector numbers
            // one higher than the coordinates, so (41,39) reads 42 / 40.
            state.Course.Set(target);

            Assert.Equal(2, state.Course.Count);
            Assert.Equal("2 Jumps to Sector 42 / 40", state.CourseStatus);
            Assert.Equal("| PAUSED |", state.CourseStatusHeader);
            Assert.Equal(MusicMoodType.Login, state.Music);

            // After Resume, three LocationChanged events are expected (the login arrival and one
            // per jump) and exactly two RequestMove with direction=E.
            state.Course.Resume();
            Assert.Equal("| MOVING |", state.CourseStatusHeader);
            Pump(state, () => state.MyLoc == target);

            Assert.Equal(0, state.Course.Count);
            Assert.Equal(string.Empty, state.CourseStatus);
            Assert.Equal(MusicMoodType.Explore, state.Music);
            Assert.Equal(3, ui.Events.OfType<LocationChangedEventArgs>().Count());
            Assert.Equal(2, _server.Received.Count(r => r.Name == "RequestMove" && r.Fields == "direction=E"));

            // The numbers given here are the shown sector numbers, so 40 / 40 is Sol at (39,39),
            // two jumps back from (41,39).
            state.Course.Set(40, 40);
            Assert.Equal(2, state.Course.Count);
            Assert.True(state.Course.Destination.IsSol);
            // Reset empties the course and leaves it paused.
            state.Course.Reset();
            Assert.Equal(0, state.Course.Count);
            Assert.True(state.Course.Paused);
        }

        [Fact]
        public void PausedCourse_WaitsForResume()
        {
            GameState state = LogIn(new RecordingUI(), "Stopper");
            state.Course.Set(At(state, 41, 39));
            state.Course.Resume();
            Pump(state, () => state.MyLoc == At(state, 40, 39));
            // After the first jump, a 1.3 s wait is longer than the 1 s move cooldown, yet the
            // paused course must send no second move.
            state.Course.Pause();
            Wait(state, 1300);

            Assert.Same(At(state, 40, 39), state.MyLoc);
            Assert.Equal(1, _server.Received.Count(r => r.Name == "RequestMove"));

            state.Course.Resume();
            Pump(state, () => state.MyLoc == At(state, 41, 39));
        }

        [Fact]
        public void CourseWhoseLinkVanished_StopsAtTheLastLinkedSector()
        {
            GameState state = LogIn(new RecordingUI(), "Cutter");
            state.Course.Set(At(state, 41, 39));
            // The east link of (40,39) is cut after the course is planned. The course still makes
            // the first jump, then empties there and sends no second move even after 1.3 s.
            At(state, 40, 39).E = null;
            state.Course.Resume();
            Pump(state, () => state.MyLoc == At(state, 40, 39) && state.Course.Count == 0);
            Wait(state, 1300);

            Assert.Same(At(state, 40, 39), state.MyLoc);
            Assert.Equal(1, _server.Received.Count(r => r.Name == "RequestMove"));
        }

        [Fact]
        public void HyperDrive_HalvesMoveCooldown()
        {
            GameState state = LogIn(new RecordingUI(), "Racer");
            state.Course.Set(At(state, 41, 39));
            state.Course.Resume();
            // Without hyper drive, the cooldown after a move is 1.0 s. Toggling hyper drive halves
            // the next one to 0.5 s, while MoveSpeedMS still reads 1000.
            Assert.Equal(1.0f, NextMoveCooldown(state));
            state.Buyables.ToggleHyperDrive();
            Assert.Equal(0.5f, NextMoveCooldown(state));
            Assert.Equal(1000, state.MyShip.MoveSpeedMS);
        }

        // The cooldown just after the next move is sent: the first time it goes up.
        private static float NextMoveCooldown(GameState state)
        {
            float last = state.MoveCooldown.RemainingSeconds, found = -1;
            Pump(state, () =>
            {
                float now = state.MoveCooldown.RemainingSeconds;
                // found stays below zero until the remaining time rises between two pumps, which
                // marks a move restarting the cooldown. For example, readings of 0.2, 0.0 and then
                // 1.0 return 1.0.
                if (found < 0 && now > last)
                    found = now;
                last = now;
                return found >= 0;
            });
            return found;
        }

        [Fact]
        public void Taps_DoWhatEachClassSays()
        {
            RecordingUI ui = new RecordingUI();
            GameState state = LogIn(ui, "Tapper");
            // A click on the starport, a long press on the planet and a click on your own ship
            // must each show details, in that order.
            state.Local.StarPort.OnClick();
            state.Local.Planet.OnLongPress();
            state.MyShip.OnClick();
            Assert.Equal(new Entity[] { state.Local.StarPort, state.Local.Planet, state.MyShip },
                ui.Events.OfType<ShowEntityDetailEventArgs>().Select(e => e.Entity));

            // While the scout's engagement is pending, a click only alerts and sets no attack
            // target. A long press follows the scout instead and sends RequestFollow with its id.
            Fly(state, 39, 38);
            Npc scout = Local<Npc>(state);
            scout.OnClick();
            Assert.True(Alerted(ui, "will begin soon!"));
            Assert.Null(state.MyAttackTarget);
            scout.OnLongPress();
            Assert.Same(scout, state.MyFollowTarget);
            Assert.Equal("| FOLLOW |", state.FollowStatusHeader);
            Assert.Equal("Wyrd Scout", state.FollowStatus);
            Pump(state, () => Received("RequestFollow", "target=" + scout.ID));
        }

        [Fact]
        public void EnemyTaps_ShowOrAttack()
        {
            RecordingUI ui = new RecordingUI();
            GameState state = LogIn(ui, "Prober");
            Fly(state, 37, 39);
            // Clicks on the enemy planet and garrison show details. Clicks on mines and the
            // intradictor show nothing, and the intradictor click alerts about the platform.
            // Clicking the defense platform makes it the attack target.
            state.Local.Planet.OnClick();
            state.Local.Garrison.OnClick();
            Local<Mines>(state).OnClick();
            state.Local.Intradictor.OnClick();
            DefensePlatform platform = Local<DefensePlatform>(state);
            platform.OnClick();

            Assert.Equal(new Entity[] { state.Local.Planet, state.Local.Garrison }, ui.Events.OfType<ShowEntityDetailEventArgs>().Select(e => e.Entity));
            Assert.True(Alerted(ui, "Intradictor is protected by a Defense Platform!"));
            Assert.Same(platform, state.MyAttackTarget);
            Pump(state, () => _server.Received.Any(r => r.Name == "RequestAttack"));
            // Only the start of the field string is compared, since the attack request can carry
            // more fields after the target.
            Assert.StartsWith("target=" + platform.ID, _server.Received.Single(r => r.Name == "RequestAttack").Fields);
        }

        /// <summary>
        /// At (37,39), where all five kinds are present, a planet names the garrison, while a
        /// garrison or an intradictor names the defense platform. The other sectors each show one
        /// remaining protector alone. A refused attack sets no target and sends nothing.
        /// </summary>
        [Theory]
        [InlineData(37, 39, EntityType.PLANET, "Planet is protected by a Garrison!")]
        [InlineData(37, 38, EntityType.PLANET, "Planet is protected by a Defense Platform!")]
        [InlineData(37, 40, EntityType.PLANET, "Planet is protected by an Intradictor!")]
        [InlineData(37, 39, EntityType.GARRISON, "Garrison is protected by a Defense Platform!")]
        [InlineData(37, 41, EntityType.GARRISON, "Garrison is protected by an Intradictor!")]
        [InlineData(37, 39, EntityType.INTRADICTOR, "Intradictor is protected by a Defense Platform!")]
        public void ProtectedTargets_AreNotAttacked(int x, int y, EntityType type, string alert)
        {
            RecordingUI ui = new RecordingUI();
            GameState state = LogIn(ui, "Besieger");
            Fly(state, x, y);
            state.DoAttack((CombatEntity)state.Local.Values.First(e => e.Type == type));

            Assert.True(Alerted(ui, alert));
            Assert.Null(state.MyAttackTarget);
            Assert.DoesNotContain(_server.Received, r => r.Name == "RequestAttack");
        }

        [Fact]
        public void Attack_WearsTheNpcDownUntilItDies()
        {
            RecordingUI ui = new RecordingUI();
            GameState state = LogIn(ui, "Hunter");
            Fly(state, 41, 39);
            Npc raider = Local<Npc>(state);
            // The second DoAttack on the same target leaves no target, so repeated calls switch
            // the attack off. The third call sets it again.
            state.DoAttack(raider);
            state.DoAttack(raider);
            Assert.Null(state.MyAttackTarget);
            state.DoAttack(raider);
            Assert.Equal("| ATTACK |", state.AttackStatusHeader);
            Assert.Equal("Pirate Raider", state.AttackStatus);

            // held records whether the ship was ever grappled and stunned with the course header
            // showing !GRAPPLED!. Pumping ends once the raider is gone and the grapple is
            // released.
            bool held = false;
            Pump(state, () =>
            {
                held |= state.MyShip.Grappled && state.MyShip.Stunned && state.CourseStatusHeader == "!GRAPPLED!";
                return !state.Local.Contains(raider) && !state.MyShip.Grappled;
            });

            Assert.True(held);
            Assert.Null(state.MyAttackTarget);
            Assert.Equal(EntityExitType.Died, ui.Events.OfType<EntityExitEventArgs>().Single(e => e.Entity == raider).Type);
            Assert.Contains(ui.Events.OfType<EntityHullChangedEventArgs>(), e => e.Entity == raider && e.NewHull < e.OldHull);
            Assert.Contains(ui.Events.OfType<EntityHullChangedEventArgs>(), e => e.Entity == state.MyShip && e.NewHull < e.OldHull);
            Assert.True(state.MyShip.Hull < state.MyShip.MaxHull);
            // Kills is pumped for separately. Losing the target after the kill must send
            // RequestAttack with target=-1.
            Pump(state, () => state.MyPlayer.Kills == 1);
            Assert.True(Received("RequestAttack", "target=-1"));
        }

        [Fact]
        public void AttackTarget_DroppedAfter30sWithoutAHit()
        {
            GameState state = LogIn(new RecordingUI(), "Idler");
            // An npc added only on the client is never hit, so the target must last through 29 s
            // of updates and be dropped soon after 30 s.
            Npc ghost = new Npc(state, 999);
            state.Local.Add(ghost);
            state.DoAttack(ghost);
            DateTime end = DateTime.UtcNow.AddSeconds(29);
            while (DateTime.UtcNow < end)
            {
                state.OnUpdate();
                Thread.Sleep(20);
            }

            Assert.Same(ghost, state.MyAttackTarget);
            Pump(state, () => state.MyAttackTarget == null);
        }

        [Fact]
        public void AttackAndFollow_Refusals()
        {
            RecordingUI ui = new RecordingUI();
            GameState state = LogIn(ui, "Pacifist");
            GameState other = LogIn(new RecordingUI(), "Bystander");
            Pump(state, () => state.Local.Values.OfType<Ship>().Any(s => s.Title == "Bystander"));
            Ship bystander = Local<Ship>(state);

            // Earth, a ship that is not hostile and a mines entity each get their own refusal
            // alert, and none of them becomes the target.
            state.DoAttack(state.Local.Planet);
            state.DoAttack(bystander);
            state.DoAttack(new Mines(state, 999));
            Assert.True(Alerted(ui, "Why would you want to destroy Earth?! You monster!"));
            Assert.True(Alerted(ui, "You can only attack hostile targets!"));
            Assert.True(Alerted(ui, "You can't attack that!"));
            Assert.Null(state.MyAttackTarget);
            Assert.Equal(string.Empty, state.AttackStatus);

            // Following the planet is refused, following the bystander pauses the running course,
            // and following your own ship clears the follow and sends target=-1 after the
            // bystander's id was sent.
            state.Course.Set(At(state, 40, 39));
            state.Course.Resume();
            state.DoFollow(state.Local.Planet);
            Assert.Null(state.MyFollowTarget);
            state.DoFollow(bystander);
            Assert.True(state.Course.Paused);
            Assert.Equal("Bystander", state.FollowStatus);
            state.DoFollow(state.MyShip);
            Assert.Null(state.MyFollowTarget);
            Pump(state, () => Received("RequestFollow", "target=-1"));
            Assert.True(Received("RequestFollow", "target=" + other.MyShip.ID));
            Assert.DoesNotContain(_server.Received, r => r.Name == "RequestAttack");
        }

        [Fact]
        public void Loot_TakesEachKindOfCargo()
        {
            RecordingUI ui = new RecordingUI();
            GameState state = LogIn(ui, "Looter");
            state.DoLoot(null);
            Assert.True(Alerted(ui, "Loot Failed - Storage is full!"));
            Fly(state, 39, 40);
            foreach (CargoEntity cargo in state.Local.Values.OfType<CargoEntity>().ToList())
                cargo.OnClick();
            // All three cargo entities must be gone with these totals: a second item beside the
            // starting one, 5000 credits on top of 20000000, and 4 organics.
            Pump(state, () => state.Local.Count == 0 && state.MyShip.Inventory.Count == 2
                && state.Bank.Credits == 20005000 && state.MyShip.Organics == 4);

            Assert.Equal(3, ui.Events.OfType<EntityExitEventArgs>().Count(e => e.Type == EntityExitType.Looted));
        }

        [Fact]
        public void Harvest_WaitsForTheCooldown()
        {
            RecordingUI ui = new RecordingUI();
            GameState state = LogIn(ui, "Miner");
            Assert.Null(state.HarvestStatus);
            Fly(state, 40, 39);
            Asteroid asteroid = Local<Asteroid>(state);
            asteroid.OnClick();
            // One click harvests once, giving 7 metals and a 3 s cooldown. A long press inside the
            // cooldown is refused with the seconds left, and no second RequestHarvest is sent.
            Pump(state, () => state.HarvestStatus != null);

            Assert.Equal("Next Harvest in 3s", state.HarvestStatus);
            Assert.Equal(7, state.MyShip.Metals);
            asteroid.OnLongPress();
            Assert.True(Alerted(ui, "Harvest Failed - Wait 3 seconds!"));
            Assert.Equal(1, _server.Received.Count(r => r.Name == "RequestHarvest"));
        }

        [Fact]
        public void Repair_MendsTheDroneAndKeepsTheRules()
        {
            RecordingUI ui = new RecordingUI();
            GameState state = LogIn(ui, "Mender");
            // At Sol, repairing with the starport sends RequestRepairStarPort with cost=0, while a
            // null starport is refused with the no-starport alert.
            state.DoRepairWith(state.Local.StarPort);
            state.DoRepairWith(null);
            Assert.True(Alerted(ui, "Repair Failed - There is no starport nearby!"));
            Fly(state, 38, 39);
            // The drone west of Sol belongs to the player. A click repairs it to 850 hull and
            // spends metal, leaving 4.
            RepairDrone drone = Local<RepairDrone>(state);
            Assert.Equal(RelationType.SELF, drone.Relation);
            drone.OnClick();
            Pump(state, () => drone.Hull == 850 && state.MyShip.Metals == 4);

            // A fully repaired own ship, a ship with no metal and a null target each get their own
            // alert, and only the single drone repair reaches the server.
            state.DoRepair(state.MyShip);
            Assert.True(Alerted(ui, "Repair Failed - Already fully repaired!"));
            state.MyShip.SetResourceCount(ResourceType.METAL, 0);
            state.DoRepair(drone);
            Assert.True(Alerted(ui, "Repair Failed - Requires at least 1 Metal!"));
            state.DoRepair(null);
            Assert.True(Alerted(ui, "Repair Failed - Invalid target!"));
            Assert.True(Received("RequestRepairStarPort", "cost=0"));
            Assert.True(Received("RequestRepairTarget", "target=" + drone.ID));
            Assert.Equal(1, _server.Received.Count(r => r.Name == "RequestRepairTarget"));
        }
    }
}
