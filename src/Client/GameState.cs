/*
 * Client-side model of one game session: it holds the logged-in account, player, ship and sector,
 * the collections of known entities, and the cooldown timers, and turns player intent into network
 * requests. OnUpdate drives it. On each call it advances a local world clock from
 * Environment.TickCount, runs every queued network Command against this instance, sends
 * keep-alives, expires a stale attack target and advances the travel course. The Do* methods check
 * intent against the cached state. Each one sends a request, shows an accept/decline dialog that
 * carries the prepared packet, or shows an alert. The protected internal On* hooks update the
 * cached player, ship, location and targets and raise matching UI events. Most Do* methods and
 * status properties dereference _myShip, _myPlayer or _myLoc, so they need a completed OnLogin.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using TheInfiniteBlack.Library.Client.Events;
using TheInfiniteBlack.Library.Client.Settings;
using TheInfiniteBlack.Library.Entities;
using TheInfiniteBlack.Library.Items;
using TheInfiniteBlack.Library.Network;
using TheInfiniteBlack.Library.Network.Commands;
using TheInfiniteBlack.Library.Network.Requests;

namespace TheInfiniteBlack.Library.Client
{
    /// <summary>
    /// Implements IGameState. The private constructor builds every sub-component with a
    /// back-reference to this instance, and each public constructor then adds the UI, network,
    /// account manager and login request.
    /// </summary>
    public class GameState : IGameState
    {
        #region FIELDS
        /// <summary>
        /// Recent private-chat partners, newest first. AddReply keeps at most 10 names with no
        /// case-insensitive duplicates. The field is static, so the list is shared by every
        /// GameState and survives a disconnect.
        /// </summary>
        private static readonly List<string>                  _lastPrivates     = new List<string>();
        /// <summary>
        /// One flag per (ItemType, ItemRarity) pair, indexed by their integer values.
        /// DoAuctionRequestPage sets a flag and nothing in this class clears it, so each auction
        /// page is requested at most once per instance.
        /// </summary>
        private        readonly bool[,]                       _auctionRequestCheck = new bool[8, 8];
        private        readonly AccountManager                _accounts;
        private        readonly AllianceCollection            _alliances;
        private        readonly TimeComponent                 _attackCooldown;
        private        readonly AuctionCollection             _auctions;
        private        readonly ClientBank                    _bank        = new ClientBank();
        private        readonly ClientBuyables                _buyables;
        private        readonly CasinoManager                 _casino;
        private        readonly CorporationCollection         _corporations;
        private        readonly CourseController              _course;
        private        readonly TimeComponent                 _earthJumpTime;
        private        readonly EntityCollection              _entities    = new EntityCollection();
        private        readonly TimeComponent                 _harvestCooldown;
        private        readonly LocalEntities                 _local;
        private        readonly LoginRequest                  _login;
        private        readonly ClientMap                     _map         = new ClientMap();
        private        readonly TimeComponent                 _moveCooldown;
        private        readonly INetwork                      _net;
        private        readonly PlayerCollection              _players;
        private        readonly TimeComponent                 _repairCooldown;
        private        readonly ShipBank                      _ships       = new ShipBank();
        private        readonly IUserInterface                _ui;
        /// <summary>
        /// World time (_worldTimeMS) of the last attack action. UpdateAttack compares against it to
        /// drop an idle target.
        /// </summary>
        private          long                                 _lastAttackTimeMS;
        /// <summary>
        /// Last non-null key given to Connect. A later Connect(null) reuses it.
        /// </summary>
        private          sbyte[]                              _lastKey;
        /// <summary>
        /// Environment.TickCount seen on the previous connected OnUpdate. It starts at 0, so the
        /// first delta is usually outside the accepted range and is discarded.
        /// </summary>
        private          int                                  _lastTicks;
        private          Account                              _myAccount;
        private          CombatEntity                         _myAttackTarget;
        private          CombatEntity                         _myFollowTarget;
        private          Sector                               _myLoc;
        private          ClientPlayer                         _myPlayer;
        private          Ship                                 _myShip;
        /// <summary>
        /// Milliseconds collected toward the next once-per-second map tick.
        /// </summary>
        private          int                                  _secondTimeMS;
        /// <summary>
        /// Client-side clock in milliseconds, built only from accepted frame deltas while
        /// connected. Attack timeouts are measured against it.
        /// </summary>
        private          long                                 _worldTimeMS;
        /// <summary>
        /// Cursor into _lastPrivates for GetNextReply. Its value is -1 so the next call returns the
        /// newest name.
        /// </summary>
        private static   int                                  _lastPrivateIndex = -1;

        #endregion FIELDS

        #region PROPERTIES
        /// <summary>
        /// Set true by OnLogin only after the player, ship and account are in place. Disconnect
        /// sets it false as its first step.
        /// </summary>
        public bool                 IsLoggedIn          { get; private set; }
        public IUserInterface       UI                  { get { return _ui; } }
        public INetwork             Net                 { get { return _net; } }
        /// <summary>
        /// Login mood whenever the session is not fully established or the sector is PROTECTED.
        /// Invasion mood when the sector is ENGAGED, PRE_ENGAGE, PRE_SIEGE, SIEGE or PRE_EXODUS.
        /// Explore mood otherwise. For example, a logged-in player in an unprotected sector with
        /// status SIEGE gets Invasion.
        /// </summary>
        public MusicMoodType        Music               { get { return !IsLoggedIn || _myLoc == null || _myPlayer == null || _myShip == null || _myLoc.Class == SectorClass.PROTECTED ? MusicMoodType.Login : 
            _myLoc.Status == SectorStatus.ENGAGED || _myLoc.Status == SectorStatus.PRE_ENGAGE || _myLoc.Status == SectorStatus.PRE_SIEGE || _myLoc.Status == SectorStatus.SIEGE || _myLoc.Status == SectorStatus.PRE_EXODUS ? MusicMoodType.Invasion : 
            MusicMoodType.Explore; } }
        public AccountManager       Accounts            { get { return _accounts; } }
        public LoginRequest         Login               { get { return _login; } }
        public Account              MyAccount           { get { return _myAccount; } }
        /// <summary>
        /// Null before login and after Disconnect, because _myAccount is only set by
        /// RefreshMyAccount.
        /// </summary>
        public AccountSettings      MySettings          { get { return _myAccount != null ? _myAccount.Settings : null; } }
        public ClientPlayer         MyPlayer            { get { return _myPlayer; } }
        public Ship                 MyShip              { get { return _myShip; } }
        public Sector               MyLoc               { get { return _myLoc; } }
        public CombatEntity         MyAttackTarget      { get { return _myAttackTarget; } }
        public CombatEntity         MyFollowTarget      { get { return _myFollowTarget; } }
        public LocalEntities        Local               { get { return _local; } }
        public ClientBank           Bank                { get { return _bank; } }
        public ClientBuyables       Buyables            { get { return _buyables; } }
        public PlayerCollection     Players             { get { return _players; } }
        public CorporationCollection Corporations       { get { return _corporations; } }
        public AllianceCollection   Alliances           { get { return _alliances; } }
        public AuctionCollection    Auctions            { get { return _auctions; } }
        public EntityCollection     Entities            { get { return _entities; } }
        public ClientMap            Map                 { get { return _map; } }
        public ShipBank             Ships               { get { return _ships; } }
        public CourseController     Course              { get { return _course; } }
        public TimeComponent        AttackCooldown      { get { return _attackCooldown; } }
        public TimeComponent        MoveCooldown        { get { return _moveCooldown; } }
        public TimeComponent        RepairCooldown      { get { return _repairCooldown; } }
        public TimeComponent        HarvestCooldown     { get { return _harvestCooldown; } }
        public TimeComponent        EarthJumpTime       { get { return _earthJumpTime; } }
        public CasinoManager        Casino              { get { return _casino; } }
        public long                 WorldTimeMS         { get { return _worldTimeMS; } }
        /// <summary>
        /// Checks in order: grappled beats stunned, and stunned beats course state. With a course
        /// of any length it shows either moving or paused. It reads _myShip, so it is only valid
        /// after login.
        /// </summary>
        public string               CourseStatusHeader  { get { return _myShip.Grappled ? "!GRAPPLED!" : _myShip.Stunned ? "!! STUN !!" : _course.Count > 0 ? (!_course.Paused ? "| MOVING |" : "| PAUSED |" ) : string.Empty; } }
        /// <summary>
        /// For example, a course of 3 jumps builds "3 Jumps to " followed by the destination's
        /// name. A single jump uses the singular form, and an empty course gives an empty string.
        /// </summary>
        public string               CourseStatus        { get { if (_course.Count == 0) return string.Empty; StringBuilder sb = new StringBuilder(200).Append(_course.Count == 1 ? "1 Jump to " : _course.Count + " Jumps to "); _course.Destination.AppendName(sb); return sb.ToString(); } }
        /// <summary>
        /// Same grappled and stunned checks as CourseStatusHeader, then shows the follow label only
        /// while a follow target is set.
        /// </summary>
        public string               FollowStatusHeader  { get { return _myShip.Grappled ? "!GRAPPLED!" : _myShip.Stunned ? "!! STUN !!" : _myFollowTarget != null ? "| FOLLOW |" : string.Empty; } }
        public string               FollowStatus        { get { if (_myFollowTarget == null) return string.Empty; StringBuilder sb = new StringBuilder(200); _myFollowTarget.AppendName(sb, false); return sb.ToString(); } }
        /// <summary>
        /// Same grappled and stunned checks, then shows the attack label only while an attack
        /// target is set.
        /// </summary>
        public string               AttackStatusHeader  { get { return _myShip.Grappled ? "!GRAPPLED!" : _myShip.Stunned ? "!! STUN !!" : _myAttackTarget != null ? "| ATTACK |" : string.Empty; } }
        /// <summary>
        /// With no target but a running cooldown it reads like "No Target (4)". With a target it is
        /// the target's name plus the same parenthesised seconds while the cooldown runs. The "0"
        /// format rounds to whole seconds.
        /// </summary>
        public string               AttackStatus        { get { if (_myAttackTarget == null) return !_attackCooldown.IsFinished ? "No Target (" + _attackCooldown.RemainingSeconds.ToString("0") + ")" : string.Empty; StringBuilder sb = new StringBuilder(200); _myAttackTarget.AppendName(sb, false); sb.Append(!_attackCooldown.IsFinished ? " (" + _attackCooldown.RemainingSeconds.ToString("0") + ")" : string.Empty); return sb.ToString(); } }
        /// <summary>
        /// Returns null, not an empty string, once the harvest cooldown has finished.
        /// </summary>
        public string               HarvestStatus       { get { return !_harvestCooldown.IsFinished ? new StringBuilder(200).Append("Next Harvest in ").Append(_harvestCooldown.RemainingSeconds.ToString("0")).Append("s").ToString() : null; } }
        #endregion PROPERTIES

        #region CONSTRUCTORS
        /// <summary>
        /// Uses the caller's network object. Every argument is required, and a null throws
        /// ArgumentNullException naming it.
        /// </summary>
        public GameState(IUserInterface ui, INetwork net, AccountManager accounts, LoginRequest login) : this()
        {
            if (ui == null) throw new ArgumentNullException("ui");
            if (net == null) throw new ArgumentNullException("net");
            if (accounts == null) throw new ArgumentNullException("accounts");
            if (login == null) throw new ArgumentNullException("login");

            _ui = ui;
            _net = net;
            _accounts = accounts;
            _login = login;
        }

        /// <summary>
        /// Same as the other public constructor, but creates its own ClientNet instead of taking
        /// one.
        /// </summary>
        public GameState(IUserInterface ui, AccountManager accounts, LoginRequest login) : this()
        {
            if (ui == null) throw new ArgumentNullException("ui");
            if (accounts == null) throw new ArgumentNullException("accounts");
            if (login == null) throw new ArgumentNullException("login");

            _ui = ui;
            _net = new ClientNet();
            _accounts = accounts;
            _login = login;
        }

        /// <summary>
        /// Runs before either public constructor's body, so _ui and _net are still null while these
        /// components are created with a reference to this instance. None of them can reach the UI
        /// or network during construction.
        /// </summary>
        private GameState()
        {
            _local = new LocalEntities(this);
            _buyables = new ClientBuyables(this);
            _players = new PlayerCollection(this);
            _corporations = new CorporationCollection(this);
            _alliances = new AllianceCollection(this);
            _auctions = new AuctionCollection(this);
            _course = new CourseController(this);
            _casino = new CasinoManager(this);
            _attackCooldown = new TimeComponent(this);
            _moveCooldown = new TimeComponent(this);
            _repairCooldown = new TimeComponent(this);
            _harvestCooldown = new TimeComponent(this);
            _earthJumpTime = new TimeComponent(this);
        }
        #endregion CONSTRUCTORS

        #region INTERFACE
        #region DoRequests
        /// <summary>
        /// Cycles through recent private partners as a ready-made "/name " prefix that
        /// TryDoPrivateMessage parses. With two names A and B and the cursor at -1, successive
        /// calls return "/A ", "/B ", then wrap back to "/A ". An empty list gives an empty string.
        /// </summary>
        public string   GetNextReply()                                      { return _lastPrivates.Count > 0 ? '/' + _lastPrivates[_lastPrivateIndex >= _lastPrivates.Count - 1 ? _lastPrivateIndex = 0 : ++_lastPrivateIndex] + ' ' : string.Empty; }

        /// <summary>
        /// A closable popup is also echoed to chat as a yellow alert. Non-closable popups, which
        /// are used for connection progress, are not.
        /// </summary>
        public void     ShowPopup(string text, bool canClose)               { _ui.Show(new PopupWindowEventArgs(this, text, canClose)); if (canClose) ShowAlert("[y]" + text); }
        /// <summary>
        /// Alert messages go to chat with no sender fields, using ChatType.ALERT.
        /// </summary>
        public void     ShowAlert(string text)                              { _ui.Show(new ChatEventArgs(this, text, string.Empty, string.Empty, ChatType.ALERT)); }
        /// <summary>
        /// Same as ShowAlert but tagged ChatType.EVENT.
        /// </summary>
        public void     ShowEvent(string text)                              { _ui.Show(new ChatEventArgs(this, text, string.Empty, string.Empty, ChatType.EVENT)); }
        /// <summary>
        /// The dialog carries the ready packets. Every caller in this class passes null for
        /// decline, so declining sends nothing.
        /// </summary>
        public void     ShowAcceptDecline(string title, string text, INetworkData accept, INetworkData decline) { _ui.Show(new AcceptDeclineWindowEventArgs(this, title, text, accept, decline)); }
        /// <summary>
        /// Defaults to normal rate 1.0 and no delay.
        /// </summary>
        public void     Play(SoundEffectType sound)                         { Play(sound, 1.0f, 0.0f); }
        public void     Play(SoundEffectType sound, float rate)             { Play(sound, rate, 0.0f);}
        public void     Play(SoundEffectType sound, float rate, float delay){ _ui.Show(new SoundEventArgs(this, new EventSoundEffect(sound, rate, delay))); }

        /// <summary>
        /// Host-driven tick. While connected it keeps a fixed order: clock, command execution,
        /// keep-alive, attack timeout, course. Later steps therefore see state changed by this
        /// frame's commands. When the network reports disconnected, it calls Disconnect with
        /// "Connection Lost" instead.
        /// </summary>
        public void     OnUpdate()
        {
            if (_net.Connected)
            {
                #region Update
                //Update Time
                int now = Environment.TickCount;
                // Integer subtraction stays correct across TickCount wrap-around. Deltas at or
                // below 0, or above 10000, are dropped so the first tick or a long stall cannot
                // jump the clock. For example, now 5016 and last 5000 add 16.
                int delta = now - _lastTicks;
                _lastTicks = now;

                if (delta > 0 && delta <= 10000)
                {
                    _worldTimeMS += delta;
                    _secondTimeMS += delta;
                    // Only one second is subtracted per update. A 2500 ms delta fires OnSecond
                    // once now and carries 1500 into the next update.
                    if (_secondTimeMS >= 1000)
                    {
                        _secondTimeMS -= 1000;
                        _map.OnSecond();
                    }
                }

                //Execute Commands        
                Command cmd = _net.GetNextCommand();
                // Drains the whole queue in one update, so a burst of server commands is applied
                // within a single frame.
                while (cmd != null)
                {
                    if (Log.Debug) Log.D(cmd, "Execute", string.Empty);
                    // Each command applies itself to this state, for example through the protected
                    // internal On* hooks.
                    cmd.Execute(this);
                    cmd = _net.GetNextCommand();
                }

                //Do Network Keep-Alive
                _net.TryDoAlive(this);

                //Check Attack Timeout
                UpdateAttack();

                //Update Course
                _course.OnUpdate();
                #endregion Update
            }
            else Disconnect("Connection Lost");
        }

        /// <summary>
        /// Validates the login fields, opens a socket if none is connected, then sends the login
        /// only if the handshake IV is already known. Otherwise it shows a waiting popup and sends
        /// nothing. Every validation failure goes through OnLoginFailed, which disconnects.
        /// </summary>
        public void     Connect(sbyte[] key)
        {
            // Device ID and type are read before validation because their lengths are part of it.
            string deviceID = _login.GetDeviceID();
            string deviceType = _login.GetDeviceType();

            #region Validation
            //Secure Login
            if (key != null) _lastKey = key;
            else key = _lastKey;

            //Set Name to Safe Version
            _login.Name = Util.Regex(_login.Name, true, true, false);

            // The name is checked after filtering, so characters removed by Util.Regex do not
            // count. Limits: name 1–12 characters, password 2–64, device ID and device type each
            // longer than 5.
            if (_login.Name.Length <= 0 || _login.Name.Length > 12)
                OnLoginFailed("Name must be between 1 and 12 letters or numbers!");
            else if (_login.Password.Length <= 1 || _login.Password.Length > 64)
                OnLoginFailed("Password must be between 2 and 64 characters!");
            else if (deviceID.Length <= 5)
                OnLoginFailed("Device ID Invalid!\nPlease report error to Contact@support.example");
            else if (deviceType.Length <= 5)
                OnLoginFailed("Device Type Invalid!\nPlease report error to Contact@support.example");
            else
            #endregion Validation
            {
                #region Connect
                //Connect to server
                if (!_net.Connected)
                {
                    ShowPopup("Connecting to server...", false);
                    // One first attempt plus up to 50 retries, with a 100 ms sleep after each
                    // failure. All of this blocks the calling thread. Each attempt passes 5000 as
                    // the timeout to SocketHelper.Connect.
                    int attempts = 50;
                    Socket conn = SocketHelper.Connect(_login.ServerIP, _login.ServerPort, 5000);
                    if (conn == null) System.Threading.Thread.Sleep(100);
                    while (conn == null && attempts > 0)
                    {
                        attempts--;
                        conn = SocketHelper.Connect(_login.ServerIP, _login.ServerPort, 5000);
                        if (conn == null) System.Threading.Thread.Sleep(100);
                    }

                    // If every attempt fails, _net stays disconnected and the login block below
                    // reports "No Network Available".
                    if (conn != null) _net.Connect(conn);
                }
                #endregion Connect

                #region Login
                if (_net.Connected)
                {
                    // The login packet is serialized with the IV, so it cannot be built before the
                    // handshake has supplied one.
                    if (_net.IV != null)
                    {
                        ShowPopup(_login.IsNewAccount ? "Creating new account..." : "Logging in...", false);

                        // Combines the stored credentials with the IV, the (possibly reused) key
                        // and the device identifiers.
                        INetworkData data = _login.Serialize(_net.IV, key, deviceID, deviceType);
                        _net.Send(data);
                    }
                    else
                        ShowPopup("Waiting for handshake...", false);
                }
                else
                    OnLoginFailed("Connection Failed - No Network Available");
                #endregion Login
            }
        }

        /// <summary>
        /// Tears the session down in a fixed order. The account is refreshed while player and ship
        /// are still set, and only then are the references cleared, the network closed and the UI
        /// told.
        /// </summary>
        public void     Disconnect(string reason)
        {
            IsLoggedIn = false;

            // Must run before _myPlayer and _myShip are nulled, because RefreshMyAccount passes
            // them to the account manager.
            RefreshMyAccount();

            _myAccount = null;
            _myPlayer = null;
            _myShip = null;
            _myLoc = null;

            _net.Disconnect(reason);
            _ui.Show(new DisconnectEventArgs(this, reason));
        }

        /// <summary>
        /// Ignores modes the client may not send. Trimmed text starting with ':' becomes a chat
        /// command, text starting with '/' becomes a private message, and anything else goes out as
        /// chat in the chosen mode. Blank text sends nothing.
        /// </summary>
        public void     DoChat(string text, ChatType mode)
        {
            //Send
            if (mode.CanClientSend())
            {
                text = text.Trim();

                if (!string.IsNullOrEmpty(text))
                {
                    if (!TryDoChatCommand(text) && !TryDoPrivateMessage(text))
                        _net.Send(RequestChat.Create(text, mode));
                }
            }
        }

        /// <summary>
        /// Both text and player name are trimmed and must be non-empty. Text starting with ':' or
        /// '/' is still handled by the command and private-message parsers, not sent to playerName.
        /// </summary>
        public void     DoPrivateChat(string text, string playerName)
        {
            //Send
            text = text.Trim();

            if (!string.IsNullOrEmpty(text))
            {
                playerName = playerName.Trim();
                if (!string.IsNullOrEmpty(playerName))
                {
                    if (!TryDoChatCommand(text) && !TryDoPrivateMessage(text))
                        _net.Send(RequestChat.CreatePrivate(text, playerName));
                }
            }
        }

        /// <summary>
        /// Affordability in BlackDollars is checked first for every item. Earth Jump, Corp Jump and
        /// Full Repair have their own paths. Any other item is either confirmed in a dialog or sent
        /// at once, depending on RequireConfirm.
        /// </summary>
        public void     DoPurchase(PurchaseItem item)
        {
            if (item.Cost <= Bank.BlackDollars)
            {
                if (item != PurchaseItem.EarthJump)
                {
                    if (item != PurchaseItem.CorpJump)
                    {
                        if (item != PurchaseItem.FullRepair)
                        {
                            if (item.RequireConfirm)
                            {
                                StringBuilder sb = new StringBuilder(200);
                                sb.Append("Purchase '");
                                sb.Append(item.Name);
                                sb.Append("' for ");
                                sb.Append(item.Cost.ToString("#,#"));
                                sb.Append(" BlackDollars");

                                ShowAcceptDecline("Purchase - " + item.Name, sb.ToString(), item.Data, null);
                            }
                            else
                            {
                                ShowAlert("[g]Requesting '" + item.Name + "'...");
                                _net.Send(item.Data);
                            }
                        }
                        else
                        {
                            if (_repairCooldown.IsFinished)
                            {
                                // The cooldown starts locally before the request goes out, so
                                // repeated taps are refused until it finishes, whatever the server
                                // replies.
                                _repairCooldown.Set(3000);

                                ShowAlert("[g]Requesting Full Repair...");
                                _net.Send(RequestRepairBlackDollar.Create());
                            }
                            else
                                ShowAlert("[y]Repair Failed - Wait " + _repairCooldown.RemainingSecondsString + " seconds!");
                        }
                    }
                    else
                    {
                        ShowAlert("[g]Requesting Corp Jump...");
                        // Corp Jump uses the same request as Earth Jump, with its flag set to
                        // true.
                        _net.Send(RequestEarthJump.Create(true));
                    }
                }
                else
                {
                    // Refused while already in Sol. This dereferences _myLoc, so it needs a known
                    // location.
                    if (!_myLoc.IsSol)
                    {
                        ShowAlert("[g]Requesting Earth Jump...");
                        _net.Send(RequestEarthJump.Create(false));
                    }
                    else
                        ShowAlert("[y]Earth Jump Failed - You're already at Earth!");
                }
            }
            else
                ShowAlert("[y]" + item.Name + " Failed - Requires " + item.Cost.ToString("#,#") + " BlackDollars!");
        }

        /// <summary>
        /// A null target and a target that cannot be looted both show the "Storage is full"
        /// message.
        /// </summary>
        public void     DoLoot(CargoEntity target)
        {
            if (target != null && target.CanLoot(_myShip))
                _net.Send(RequestLoot.Create(target));
            else
                ShowAlert("[y]Loot Failed - Storage is full!");
        }

        /// <summary>
        /// A null asteroid is ignored silently. The harvest cooldown is only a local gate and is
        /// not set here.
        /// </summary>
        public void     DoHarvest(Asteroid target)
        {
            if (target != null)
            {
                if (_harvestCooldown.IsFinished)
                    _net.Send(RequestHarvest.Create(target));
                else
                    ShowAlert("[y]Harvest Failed - Wait " + _harvestCooldown.RemainingSecondsString + " seconds!");
            }
        }

        /// <summary>
        /// Only types that CanBeRepaired are accepted. A grappled target skips both the metal
        /// requirement and the full-hull check. Otherwise at least 1 Metal and a damaged hull are
        /// needed.
        /// </summary>
        public void     DoRepair(PlayerCombatEntity target)
        {
            if (target != null && target.Type.CanBeRepaired())
            {
                if (target.Grappled || _myShip.Metals > 0)
                {
                    if (target.Grappled || target.Hull < target.MaxHull)
                        _net.Send(RequestRepairTarget.Create(target));
                    else
                        ShowAlert("[y]Repair Failed - Already fully repaired!");
                }
                else
                    ShowAlert("[y]Repair Failed - Requires at least 1 Metal!");
            }
            else
                ShowAlert("[y]Repair Failed - Invalid target!");
        }

        /// <summary>
        /// The starport is only checked for null. The request itself carries no starport identity,
        /// and at least 1 Credit is required.
        /// </summary>
        public void     DoRepairWith(StarPort starport)
        {
            if (starport != null)
            {
                // Only a positive credit balance is checked here, not the actual repair cost.
                if (Bank.Credits > 0)
                    _net.Send(RequestRepairStarPort.Create());
                else
                    ShowAlert("[y]Repair Failed - Requires at least $1 Credit!");
            }
            else
                ShowAlert("[y]Repair Failed - There is no starport nearby!");
        }

        /// <summary>
        /// Works as a toggle: choosing your own ship or the current target clears the attack.
        /// Rejections are checked in order and the first match wins. A new target is set locally
        /// right away, without waiting for the server.
        /// </summary>
        public void     DoAttack(CombatEntity target)
        {
            if (target == _myShip || target == _myAttackTarget)
                target = null;

            if (target == null)
            {
                // Clearing sends a null-target request and clears the local target at once.
                _net.Send(RequestAttack.Create(null));
                OnAttack(null);
                Play(SoundEffectType.ui_off);
            }
            else if (target.ID == 0)
                ShowAlert("[y]Why would you want to destroy Earth?! You monster!");
            else if (!target.Type.CanBeAttacked())
                ShowAlert("[y]You can't attack that!");
            else if (target.Relation != RelationType.ENEMY)
                ShowAlert("[y]You can only attack hostile targets!");
            else if (_myLoc.Status == SectorStatus.PRE_ENGAGE)
                ShowAlert("[y]Sector Enagement will begin soon!");
            else if (target.Type == EntityType.PLANET && _local.Contains(EntityType.GARRISON))
                ShowAlert("[y]Planet is protected by a Garrison!");
            else if (target.Type == EntityType.PLANET && _local.Contains(EntityType.DEFENSE_PLATFORM))
                ShowAlert("[y]Planet is protected by a Defense Platform!");
            else if (target.Type == EntityType.PLANET && _local.Contains(EntityType.INTRADICTOR))
                ShowAlert("[y]Planet is protected by an Intradictor!");
            else if (target.Type == EntityType.GARRISON && _local.Contains(EntityType.DEFENSE_PLATFORM))
                ShowAlert("[y]Garrison is protected by a Defense Platform!");
            else if (target.Type == EntityType.GARRISON && _local.Contains(EntityType.INTRADICTOR))
                ShowAlert("[y]Garrison is protected by an Intradictor!");
            else if (target.Type == EntityType.INTRADICTOR && _local.Contains(EntityType.DEFENSE_PLATFORM))
                ShowAlert("[y]Intradictor is protected by a Defense Platform!");
            else
            {
                // Sent only after every rule above has passed. OnAttack also refreshes the attack
                // timestamp.
                _net.Send(RequestAttack.Create(target));
                OnAttack(target);
                // The "on" sound plays only while the attack cooldown is still running.
                if (!_attackCooldown.IsFinished)
                    Play(SoundEffectType.ui_on);
            }
        }

        /// <summary>
        /// Toggle like DoAttack: your own ship or the current follow target clears following. A
        /// target type that cannot be followed is ignored with no message.
        /// </summary>
        public void     DoFollow(CombatEntity target)
        {
            if (target == _myShip || target == _myFollowTarget)
                target = null;

            if (target == null)
            {
                _net.Send(RequestFollow.Create(null));
                OnFollow(null);
                Play(SoundEffectType.ui_off);
            }
            else if (target.Type.CanBeFollowed())
            {
                _net.Send(RequestFollow.Create(target));
                // Starting to follow pauses any plotted course.
                _course.Pause();
                OnFollow(target);
                Play(SoundEffectType.ui_on);
            }
        }

        /// <summary>
        /// Donates the whole held stack of one resource. The local count is set to 0 before the
        /// request is sent, so the UI updates at once.
        /// </summary>
        public void     DoDevelopment(PlayerCombatEntity target, ResourceType resource)
        {
            if (target != null && target.Type.CanBeDeveloped() && _myShip.GetResourceCount(resource) > 0)
            {
                // Local change made before the server confirms.
                _myShip.SetResourceCount(resource, 0);
                _net.Send(RequestDevelopResources.Create(target.ID, resource));
            }
        }

        /// <summary>
        /// The amount must be between 1 and the current BlackDollar balance, inclusive. Anything
        /// else is ignored silently.
        /// </summary>
        public void     DoDevelopment(PlayerCombatEntity target, int blackDollars)
        {
            if (target != null && target.Type.CanBeDeveloped() && blackDollars > 0 && blackDollars <= _bank.BlackDollars)
                _net.Send(RequestDevelopBlackDollars.Create(target.ID, blackDollars));
        }

        /// <summary>
        /// Each amount is clamped to the range 0 to the amount held. For example, organics -5
        /// becomes 0, and 40 with 25 held becomes 25. Nothing is sent if all five end up at 0.
        /// </summary>
        public void     DoResourcesJettison(int organics, int gas, int metals, int radioactives, int darkMatter)
        {
            //Determine Proper Amounts
            organics = organics <= 0 ? 0 : organics > _myShip.Organics ? _myShip.Organics : organics;
            gas = gas <= 0 ? 0 : gas > _myShip.Gas ? _myShip.Gas : gas;
            metals = metals <= 0 ? 0 : metals > _myShip.Metals ? _myShip.Metals : metals;
            radioactives = radioactives <= 0 ? 0 : radioactives > _myShip.Radioactives ? _myShip.Radioactives : radioactives;
            darkMatter = darkMatter <= 0 ? 0 : darkMatter > _myShip.DarkMatter ? _myShip.DarkMatter : darkMatter;

            //Send Request
            if (organics > 0 || gas > 0 || metals > 0 || radioactives > 0 || darkMatter > 0)
                _net.Send(RequestJettison.Create((sbyte)organics, (sbyte)gas, (sbyte)metals, (sbyte)radioactives, (sbyte)darkMatter));
        }

        /// <summary>
        /// A null target is ignored. Amounts use the same clamping as DoResourcesJettison, and a
        /// single request carries all five resource amounts.
        /// </summary>
        public void     DoResourcesTransfer(Ship target, int organics, int gas, int metals, int radioactives, int darkMatter)
        {
            if (target != null)
            {
                //Determine Proper Amounts
                organics = organics <= 0 ? 0 : organics > _myShip.Organics ? _myShip.Organics : organics;
                gas = gas <= 0 ? 0 : gas > _myShip.Gas ? _myShip.Gas : gas;
                metals = metals <= 0 ? 0 : metals > _myShip.Metals ? _myShip.Metals : metals;
                radioactives = radioactives <= 0 ? 0 : radioactives > _myShip.Radioactives ? _myShip.Radioactives : radioactives;
                darkMatter = darkMatter <= 0 ? 0 : darkMatter > _myShip.DarkMatter ? _myShip.DarkMatter : darkMatter;

                //Send Request
                if (organics > 0 || gas > 0 || metals > 0 || radioactives > 0 || darkMatter > 0)
                    _net.Send(RequestTransfer.Create((sbyte)organics, (sbyte)gas, (sbyte)metals, (sbyte)radioactives, (sbyte)darkMatter, target));
            }
        }

        /// <summary>
        /// Sells every held resource through DoResourcesSell, so a starport is still required.
        /// </summary>
        public void     DoResourcesSellAll()
        {
            DoResourcesSell(_myShip.Organics, _myShip.Gas, _myShip.Metals, _myShip.Radioactives, _myShip.DarkMatter);
        }

        /// <summary>
        /// Keeps the metals, which DoRepair needs, and sells the rest.
        /// </summary>
        public void     DoResourcesSellAllExceptMetals()
        {
            DoResourcesSell(_myShip.Organics, _myShip.Gas, 0, _myShip.Radioactives, _myShip.DarkMatter);
        }

        /// <summary>
        /// Does nothing without a local starport. Amounts use the jettison clamping, and each
        /// non-zero resource gets its own sell request.
        /// </summary>
        public void     DoResourcesSell(int organics, int gas, int metals, int radioactives, int darkMatter)
        {
            if (_local.StarPort != null)
            {
                //Determine Proper Amounts
                organics = organics <= 0 ? 0 : organics > _myShip.Organics ? _myShip.Organics : organics;
                gas = gas <= 0 ? 0 : gas > _myShip.Gas ? _myShip.Gas : gas;
                metals = metals <= 0 ? 0 : metals > _myShip.Metals ? _myShip.Metals : metals;
                radioactives = radioactives <= 0 ? 0 : radioactives > _myShip.Radioactives ? _myShip.Radioactives : radioactives;
                darkMatter = darkMatter <= 0 ? 0 : darkMatter > _myShip.DarkMatter ? _myShip.DarkMatter : darkMatter;

                //Send Requests
                if (organics > 0)
                    _net.Send(RequestResourceSell.Create(ResourceType.ORGANIC, (sbyte)organics));
                if (gas > 0)
                    _net.Send(RequestResourceSell.Create(ResourceType.GAS, (sbyte)gas));
                if (metals > 0)
                    _net.Send(RequestResourceSell.Create(ResourceType.METAL, (sbyte)metals));
                if (radioactives > 0)
                    _net.Send(RequestResourceSell.Create(ResourceType.RADIOACTIVE, (sbyte)radioactives));
                if (darkMatter > 0)
                    _net.Send(RequestResourceSell.Create(ResourceType.DARKMATTER, (sbyte)darkMatter));
            }
        }

        /// <summary>
        /// Does nothing without a local starport. Each resource is capped against the whole
        /// ResourceCapacity on its own, not against one shared pool.
        /// </summary>
        public void     DoResourcesBuy(int organics, int gas, int metals, int radioactives, int darkMatter)
        {
            if (_local.StarPort != null)
            {
                //Determine Proper Amounts
                int cargoBay = _myShip.ResourceCapacity;
                // Negative requests become 0, and each is capped to the free room for that type.
                // For example, with capacity 50, gas held 30 and 40 requested, 20 is bought.
                organics = organics >= 0 ? organics > cargoBay - _myShip.Organics ? cargoBay - _myShip.Organics : organics : 0;
                gas = gas >= 0 ? gas > cargoBay - _myShip.Gas ? cargoBay - _myShip.Gas : gas : 0;
                metals = metals >= 0 ? metals > cargoBay - _myShip.Metals ? cargoBay - _myShip.Metals : metals : 0;
                radioactives = radioactives >= 0 ? radioactives > cargoBay - _myShip.Radioactives ? cargoBay - _myShip.Radioactives : radioactives : 0;
                darkMatter = darkMatter >= 0 ? darkMatter > cargoBay - _myShip.DarkMatter ? cargoBay - _myShip.DarkMatter : darkMatter : 0;

                //Send Requests
                if (organics > 0)
                    _net.Send(RequestResourceBuy.Create(ResourceType.ORGANIC, (sbyte)organics));
                if (gas > 0)
                    _net.Send(RequestResourceBuy.Create(ResourceType.GAS, (sbyte)gas));
                if (metals > 0)
                    _net.Send(RequestResourceBuy.Create(ResourceType.METAL, (sbyte)metals));
                if (radioactives > 0)
                    _net.Send(RequestResourceBuy.Create(ResourceType.RADIOACTIVE, (sbyte)radioactives));
                if (darkMatter > 0)
                    _net.Send(RequestResourceBuy.Create(ResourceType.DARKMATTER, (sbyte)darkMatter));
            }
        }

        /// <summary>
        /// The item must still be in ship inventory. NO DROP items are refused. Items flagged
        /// IsOfNote go through a confirmation dialog and the rest are jettisoned at once.
        /// </summary>
        public void     DoItemJettison(EquipmentItem item)
        {
            if (item != null && _myShip.Inventory.Contains(item))
            {
                if (!item.NoDrop)
                {
                    INetworkData packet = RequestItemJettison.Create(item);
                    if (item.IsOfNote)
                    {
                        StringBuilder sb = new StringBuilder(200);
                        sb.Append("Jettison ");
                        item.AppendLongName(sb, false, true);
                        ShowAcceptDecline("Item - Jettison", sb.ToString(), packet, null);
                    }
                    else
                        _net.Send(packet);
                }
                else
                    ShowAlert("Request Failed - Item is NO DROP");
            }
        }

        /// <summary>
        /// The item may be in ship inventory or in the bank. Notable items show the credit scrap
        /// value for confirmation, and others are sold at once.
        /// </summary>
        public void     DoItemSell(StarPort starport, EquipmentItem item)
        {
            if (item != null && (_myShip.Inventory.Contains(item) || _bank.Items.Contains(item)))
            {
                INetworkData packet = RequestItemSell.Create(item, starport);
                if (item.IsOfNote)
                {
                    StringBuilder sb = new StringBuilder(200);
                    item.AppendLongName(sb, false, true);
                    sb.Append("\nScrap for $");
                    sb.Append(item.StarPortSellValue.ToString("#,0"));
                    sb.Append(" Credits");
                    ShowAcceptDecline("Item - StarPort - Sell", sb.ToString(), packet, null);
                }
                else
                    _net.Send(packet);
            }
        }

        /// <summary>
        /// Always confirmed, and only for items the starport still lists. Currencies other than
        /// Credits and BlackDollars return without showing anything.
        /// </summary>
        public void     DoItemBuy(StarPort starport, EquipmentItem item, CurrencyType currency)
        {
            if (item != null && starport != null && starport.Inventory.Contains(item))
            {
                StringBuilder sb = new StringBuilder(200);
                item.AppendLongName(sb, false, true);
                INetworkData packet;
                switch (currency)
                {
                    case CurrencyType.Credits:
                        sb.Append("\nBuy for $");
                        sb.Append(item.ActualCreditValue.ToString("#,0"));
                        sb.Append(" Credits");
                        packet = RequestItemBuy.Create(item, starport, false);
                        break;
                    case CurrencyType.BlackDollars:
                        sb.Append("\nBuy for ");
                        sb.Append(item.ActualBlackDollarValue.ToString("#,0"));
                        sb.Append(" BlackDollars");
                        packet = RequestItemBuy.Create(item, starport, true);
                        break;
                    default:
                        return;
                }
                ShowAcceptDecline("Item - StarPort - Buy", sb.ToString(), packet, null);
            }
        }

        /// <summary>
        /// Blocked once the bank holds as many items as the purchased BankCap allows.
        /// </summary>
        public void     DoItemToBank(EquipmentItem item)
        {
            if (item != null && _myShip.Inventory.Contains(item))
            {
                if (_bank.ItemCount < _buyables.BankCap)
                    _net.Send(RequestItemMoveToBank.Create(item));
                else
                    ShowAlert("[y]Request Failed - Bank is full!");
            }
        }

        /// <summary>
        /// Blocked once ship inventory reaches the purchased InventoryCap.
        /// </summary>
        public void     DoItemFromBank(EquipmentItem item)
        {
            if (item != null && _bank.Items.Contains(item))
            {
                if (_myShip.Inventory.Count < _buyables.InventoryCap)
                    _net.Send(RequestItemRemoveFromBank.Create(item));
                else
                    ShowAlert("[y]Request Failed - Inventory is full!");
            }
        }

        /// <summary>
        /// NO DROP items are refused. The request is sent only when the local garrison is friendly,
        /// and otherwise nothing happens.
        /// </summary>
        public void     DoItemToGarrison(EquipmentItem item)
        {
            if (item != null && _myShip.Inventory.Contains(item))
            {
                if (!item.NoDrop)
                {
                    Garrison garrison = _local.Garrison;
                    if (garrison != null && garrison.Relation == RelationType.FRIEND)
                        _net.Send(RequestItemMoveToGarrison.Create(item));
                }
                else
                    ShowAlert("Request Failed - Item is NO DROP");
            }
        }

        /// <summary>
        /// Needs a friendly local garrison that still lists the item, plus a free inventory slot.
        /// </summary>
        public void     DoItemFromGarrison(EquipmentItem item)
        {
            if (item != null)
            {
                //Ensure that the garrison still has the item in its inventory
                Garrison garrison = _local.Garrison;
                if (garrison != null && garrison.Relation == RelationType.FRIEND && garrison.Inventory.Contains(item))
                {
                    //Ensure local player has enough room in their inventory
                    if (_myShip.Inventory.Count < _buyables.InventoryCap)
                        _net.Send(RequestItemRemoveFromGarrison.Create(item));
                    else
                        ShowAlert("[y]Request Failed - Inventory is full!");
                }
            }
        }

        /// <summary>
        /// The item must allow this upgrade type and be in the bank or ship inventory.
        /// Deconstruction shows the :REWARD points it yields, and every other type shows its
        /// BlackDollar cost, before confirmation.
        /// </summary>
        public void     DoItemEngineer(EngineeringType type, EquipmentItem item)
        {
            if (item != null && item.CanUpgrade(type))
            {
                if (_bank.Items.Contains(item) || _myShip.Inventory.Contains(item))
                {
                    StringBuilder sb = new StringBuilder(200);
                    item.AppendLongName(sb, false, true);
                    sb.Append("\n");
                    sb.Append(type.Name());
                    sb.Append(" for ");
                    if (type == EngineeringType.DECONSTRUCT)
                    {
                        sb.Append(item.DeconstructRewardPointValue.ToString("#,#.#####"));
                        sb.Append(" :REWARD points");
                    }
                    else
                    {
                        sb.Append(item.GetEngineeringCost(type).ToString("#,#"));
                        sb.Append(" BlackDollars");
                    }
                    INetworkData packet = RequestItemEngineer.Create(item, type);
                    ShowAcceptDecline("Item - Engineering - " + type.Name(), sb.ToString(), packet, null);
                }
            }
        }

        /// <summary>
        /// Any item already in the same slot is unequipped first. That unequip is sent immediately,
        /// even when the equip itself then waits on a Bind-On-Equip confirmation.
        /// </summary>
        public void     DoItemEquip(EquipmentItem item)
        {
            if (item != null && _myShip.Inventory.Contains(item))
            {
                EquipmentItem equippedItem = _myShip.GetEquippedItem(item.Type);
                if (equippedItem != null)
                    DoItemUnequip(equippedItem);

                INetworkData packet = RequestItemEquip.Create(item);
                StringBuilder sb = new StringBuilder(200);
                // The bind warning is skipped for NO DROP items and for items without BindOnEquip.
                // Those are equipped with only an alert.
                if (item.BindOnEquip && !item.NoDrop)
                {
                    sb.Append('[');
                    item.AppendName(sb);
                    sb.Append("] will Bind-On-Equip\nYou can never DROP, TRADE or SELL bound items!\nReally bind this item to your account?");
                    ShowAcceptDecline("WARNING - Bind On Equip", sb.ToString(), packet, null);
                }
                else
                {
                    sb.Append("[g]");
                    sb.Append("Equipping ");
                    item.AppendLongName(sb, true, true);
                    sb.Append("...");
                    ShowAlert(sb.ToString());
                    _net.Send(packet);
                }
            }
        }

        /// <summary>
        /// Only acts when the item is the one equipped in its slot.
        /// </summary>
        public void     DoItemUnequip(EquipmentItem item)
        {
            if (item != null && _myShip.GetEquippedItem(item.Type) == item)
            {
                StringBuilder sb = new StringBuilder(200);
                sb.Append("[g]");
                sb.Append("Un-Equipping ");
                item.AppendLongName(sb, true, true);
                sb.Append("...");
                ShowAlert(sb.ToString());
                _net.Send(RequestItemUnequip.Create(item));
            }
        }

        /// <summary>
        /// The NULL type and NULL rarity are ignored. Each other pair is requested once, because
        /// its flag in _auctionRequestCheck is set before sending.
        /// </summary>
        public void     DoAuctionRequestPage(ItemType type, ItemRarity rarity)
        {
            if (type != ItemType.NULL && rarity != ItemRarity.NULL && !_auctionRequestCheck[(int)type, (int)rarity])
            {
                _auctionRequestCheck[(int)type, (int)rarity] = true;
                if (Log.Debug)
                {
                    StringBuilder log = new StringBuilder(200);
                    log.Append("Requesting all [");
                    log.Append(rarity.Name());
                    log.Append(" ");
                    log.Append(type.Name());
                    log.Append("] auctions...");
                    Log.D(this, "DoAuctionRequestPage", log.ToString());
                }
                _net.Send(RequestAuctionPage.Create(type, rarity));
            }
        }

        /// <summary>
        /// Only when the auction allows bidding. The dialog shows NextBid, which is the amount the
        /// request commits to.
        /// </summary>
        public void     DoAuctionBid(ClientAuction auction)
        {
            if (auction != null && auction.CanBid)
            {
                StringBuilder sb = new StringBuilder(200);
                auction.AppendName(sb, false);
                sb.Append("\nBid $");
                sb.Append(auction.NextBid.ToString("#,#"));
                sb.Append(" Credits");

                INetworkData packet = RequestAuctionBid.Create(auction);
                ShowAcceptDecline("Item - Auction - Bid", sb.ToString(), packet, null);
            }
        }

        /// <summary>
        /// Allowed only if the auction can be bought out in that currency. The dialog shows the
        /// matching price, and other currencies return without showing anything.
        /// </summary>
        public void     DoAuctionBuyout(ClientAuction auction, CurrencyType currency)
        {
            if (auction != null && auction.CanBuyout(currency))
            {
                StringBuilder sb = new StringBuilder(200);
                auction.AppendName(sb, false);
                INetworkData packet;
                switch (currency)
                {
                    case CurrencyType.Credits:
                        sb.Append("\nBuyout for $");
                        sb.Append(auction.BuyoutCredits.ToString("#,#"));
                        sb.Append(" Credits");
                        packet = RequestAuctionBuyout.Create(auction, false);
                        break;
                    case CurrencyType.BlackDollars:
                        sb.Append("\nBuyout for ");
                        sb.Append(auction.BuyoutBlackDollars.ToString("#,#"));
                        sb.Append(" BlackDollars");
                        packet = RequestAuctionBuyout.Create(auction, true);
                        break;
                    default:
                        return;
                }
                ShowAcceptDecline("Item - Auction - Buyout", sb.ToString(), packet, null);
            }
        }

        /// <summary>
        /// Confirmation warns that the posting fee is not refunded.
        /// </summary>
        public void     DoAuctionCancel(ClientAuction auction)
        {
            if (auction != null && auction.CanCancel)
            {
                StringBuilder sb = new StringBuilder(200);
                auction.AppendName(sb, false);
                sb.Append("\nCancel Auction (You will not recover posting fee)");

                INetworkData packet = RequestAuctionCancel.Create(auction);
                ShowAcceptDecline("Item - Auction - Cancel", sb.ToString(), packet, null);
            }
        }

        /// <summary>
        /// The item must be auctionable, held in inventory or bank, and not NO DROP, and the
        /// posting fee must be affordable in Credits. A buyout of 0 means no buyout. Otherwise the
        /// bid may not exceed it: bid 500 with buyout 400 is refused.
        /// </summary>
        public void     DoAuctionPost(EquipmentItem item, int bid, int buyout)
        {
            if (item != null && item.CanAuction && (_myShip.Inventory.Contains(item) || _bank.Items.Contains(item)))
            {
                if (!item.NoDrop)
                {
                    int fee = item.AuctionPostCost;
                    if (fee <= _bank.Credits)
                    {
                        if (buyout == 0 || bid <= buyout)
                        {
                            StringBuilder sb = new StringBuilder(200);
                            item.AppendLongName(sb, false, true);
                            sb.Append("\nBid: $");
                            sb.Append(bid.ToString("#,0"));

                            if (buyout > 0)
                            {
                                sb.Append(" - Buyout: $");
                                sb.Append(buyout.ToString("#,0"));
                            }
                            else
                                sb.Append(" - Buyout: NONE");

                            INetworkData packet = RequestAuctionSell.Create(item, bid, buyout);
                            ShowAcceptDecline("Item - Auction - Sell", sb.ToString(), packet, null);
                        }
                        else
                            ShowAlert("[y]Request Failed - Minimum bid may not be higher than the buyout!");
                    }
                    else
                        ShowAlert("[y]Request Failed - Auction posting fee is $" + fee.ToString("#,#") + " Credits!");
                }
                else
                    ShowAlert("Request Failed - Item is NO DROP");
            }
        }

        /// <summary>
        /// Two independent parts. A class change needs an owned class other than the current one
        /// and a friendly local planet. A skin change is applied locally and sent whenever it
        /// differs, whatever happened to the class change.
        /// </summary>
        public void     DoSwapShips(ShipClass ship, sbyte shipSkin)
        {
            if (ship != _myShip.Class && _ships[ship])
            {
                Planet planet = _local.Planet;
                if (planet != null && planet.Relation == RelationType.FRIEND)
                {
                    StringBuilder sb = new StringBuilder(200);
                    sb.Append("[g]");
                    sb.Append("Changing to the ");
                    sb.Append(ship.Name());
                    sb.Append("...");
                    ShowAlert(sb.ToString());
                    _net.Send(RequestSwapShip.Create(ship));
                }
            }

            if (_myPlayer.ShipSkin != shipSkin)
            {
                _myPlayer.ShipSkin = shipSkin;
                // Only the skin slot is filled, and the other seven account variables are sent as
                // 0.
                _net.Send(RequestSetAccountVariables.Create(shipSkin, 0, 0, 0, 0, 0, 0, 0));
            }
        }

        /// <summary>
        /// Same eligibility checks as DoBuyShip, but it only answers yes or no. Credits,
        /// BlackDollars, :REWARD and :COMBAT costs are each compared with their own bank balance,
        /// and any other currency gives false.
        /// </summary>
        public bool     CanBuyShip(ShipClass ship, CurrencyType currency)
        {
            bool can = ship != _myShip.Class && !_ships[ship] && ship.CanBuy(currency);
            if (can)
            {
                if (ship.BuyRequiresPlanet(currency))
                {
                    Planet planet = _local.Planet;
                    can = planet != null && planet.Relation == RelationType.FRIEND;

                    // The planet's build-class check applies only to Credits and BlackDollars
                    // purchases.
                    if (can && (currency == CurrencyType.Credits || currency == CurrencyType.BlackDollars))
                        can = planet.Class.CanBuildShip(ship);
                }

                if (can)
                {
                    switch (currency)
                    {
                        case CurrencyType.Credits: return ship.CreditCost() <= _bank.Credits;
                        case CurrencyType.BlackDollars: return ship.BlackDollarCost() <= _bank.BlackDollars;
                        case CurrencyType.RewardPoints: return ship.RewardPointCost() <= _bank.RewardPoints;
                        case CurrencyType.CombatPoints: return ship.CombatPointCost() <= _bank.CombatPoints;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Does nothing for the current or an already owned class. It reports an unsupported
        /// currency, a missing friendly planet, an insufficient planet class or a short balance in
        /// popups. Otherwise it confirms a packet chosen by currency.
        /// </summary>
        public void     DoBuyShip(ShipClass ship, CurrencyType currency)
        {
            if (ship != _myShip.Class && !_ships[ship])
            {
                string shipName = ship.Name();
                if (ship.CanBuy(currency))
                {
                    if (ship.BuyRequiresPlanet(currency))
                    {
                        Planet planet = _local.Planet;
                        if (planet == null || planet.Relation != RelationType.FRIEND)
                        {
                            ShowPopup("You may only do that at a friendly planet!", true);
                            return;
                        }

                        if (currency == CurrencyType.Credits || currency == CurrencyType.BlackDollars)
                            if (!planet.Class.CanBuildShip(ship))
                            {
                                ShowPopup("This planet is not advanced enough to build that!", true);
                                return;
                            }
                    }

                    // The balance comes from the bank as a float, so fractional currencies such as
                    // :REWARD points compare correctly against the integer cost.
                    int cost = ship.GetCost(currency);
                    float balance = _bank[currency];
                    if (cost <= balance)
                    {
                        StringBuilder sb = new StringBuilder(200);
                        INetworkData packet;
                        switch (currency)
                        {
                            case CurrencyType.Credits:
                                packet = RequestBuyShip.Create(ship, false);
                                sb.Append("Unlock the ");
                                sb.Append(shipName);
                                sb.Append(" for $");
                                sb.Append(ship.CreditCost().ToString("#,0"));
                                sb.Append(" Credits");
                                break;
                            case CurrencyType.BlackDollars:
                                // These three classes are bought with their PurchaseItem packets,
                                // not a generic ship request.
                                switch (ship)
                                {
                                    case ShipClass.WyrdInvader: packet = PurchaseItem.WyrdInvader.Data; break;
                                    case ShipClass.WyrdAssassin: packet = PurchaseItem.WyrdAssassin.Data; break;
                                    case ShipClass.WyrdReaper: packet = PurchaseItem.WyrdReaper.Data; break;
                                    default: packet = RequestBuyShip.Create(ship, true); break;
                                }
                                sb.Append("Unlock the ");
                                sb.Append(shipName);
                                sb.Append(" for ");
                                sb.Append(ship.BlackDollarCost().ToString("#,0"));
                                sb.Append(" BlackDollars");
                                break;
                            case CurrencyType.RewardPoints:
                                // :REWARD and :COMBAT unlocks are sent as a sector chat command
                                // naming the player and the class name with its spaces removed.
                                packet = RequestChat.Create(":UNLOCK " + _myPlayer.Name + " " + shipName.Replace(" ", string.Empty), ChatType.SECTOR);
                                sb.Append("Unlock the ");
                                sb.Append(shipName);
                                sb.Append(" for ");
                                sb.Append(ship.RewardPointCost().ToString("#,0.0"));
                                sb.Append(" :REWARD Points");
                                break;
                            case CurrencyType.CombatPoints:
                                packet = RequestChat.Create(":UNLOCK " + _myPlayer.Name + " " + shipName.Replace(" ", string.Empty), ChatType.SECTOR);
                                sb.Append("Unlock the ");
                                sb.Append(shipName);
                                sb.Append(" for ");
                                sb.Append(ship.CombatPointCost().ToString("#,0"));
                                sb.Append(" :COMBAT Points");
                                break;
                            default:
                                return;
                        }
                        ShowAcceptDecline("Ship - Unlock - " + shipName, sb.ToString(), packet, null);
                    }
                    else
                    {
                        StringBuilder sb = new StringBuilder();
                        sb.Append("The ");
                        sb.Append(shipName);
                        sb.Append(" costs ");
                        if (currency == CurrencyType.Credits)
                            sb.Append("$");
                        sb.Append(cost.ToString("#,0"));
                        sb.Append(" ");
                        sb.Append(currency.Name());
                        // For example, a 5,000 BlackDollar ship with a balance of 0 ends in "You
                        // don't have any!". With a balance of 1200 it ends in "You only have
                        // 1,200...".
                        if (balance <= 0)
                            sb.Append("!\nYou don't have any!");
                        else
                        {
                            sb.Append("!\nYou only have ");
                            if (currency == CurrencyType.Credits)
                                sb.Append("$");
                            sb.Append(balance.ToString("#,0.##"));
                            sb.Append("...");
                        }
                        switch (currency)
                        {
                            case CurrencyType.BlackDollars:
                                sb.Append("\nYou may buy more with the BlackDollar button!");
                                break;
                            case CurrencyType.RewardPoints:
                                sb.Append("\nType :REWARD in chat for details!");
                                break;
                            case CurrencyType.CombatPoints:
                                sb.Append("\nType :COMBAT in chat for details!");
                                break;
                        }
                        ShowPopup(sb.ToString(), true);
                    }
                }
                else
                {
                    string err = "The " + shipName + " can not be purchased with " + currency.Name() + "!";
                    switch (currency)
                    {
                        case CurrencyType.RewardPoints:
                            err += "\nType :REWARD in chat for details!";
                            break;
                        case CurrencyType.CombatPoints:
                            err += "\nType :COMBAT in chat for details!";
                            break;
                    }
                    ShowPopup(err, true);
                }
            }
        }

        /// <summary>
        /// Requires a local garrison that lacks the technology, and the player must lead that
        /// garrison's corporation. The result is checked on a copy of the tech set first: the new
        /// set's PointsUsed must not exceed the garrison Level.
        /// </summary>
        public void     DoResearch(TechnologyType type)
        {
            Garrison garrison = _local.Garrison;
            if (garrison != null && !garrison.Tech[type])
            {
                if (_myPlayer.IsCorpLeader && garrison.Corporation == _myPlayer.MyCorporation)
                {
                    // Built on a copy so the garrison's own Tech stays unchanged until the server
                    // applies it.
                    Technology tech = new Technology();
                    tech.Set(garrison.Tech);
                    tech[type] = true;

                    if (tech.PointsUsed <= garrison.Level)
                    {
                        INetworkData packet = RequestSetTechnology.Create(tech);
                        ShowAcceptDecline("Corporation - Garrison - Technology", "Research Technology: " + type.Name(), packet, null);
                    }
                    else
                        ShowPopup("Increase Garrison rank to support more technology!", true);
                } else
                    ShowPopup("Only the corporate leader can research new technology!", true);
            }
        }

        /// <summary>
        /// Requires no current corporation and at least 1,000,000 Credits. The name is normalized
        /// before the local uniqueness check against known corporations, and the server gets a
        /// :CREATE chat command after confirmation.
        /// </summary>
        public void     DoCorpCreate(string name)
        {
            if (_myPlayer.MyCorporation == null)
            {
                if (_bank.Credits >= 1000000)
                {
                    // A loop is needed because one Replace pass turns three spaces into two.
                    while (name.Contains("  "))
                        name = name.Replace("  ", " ");
                    name = Util.Regex(name.Trim(), true, true, true);
                    // The result is cut to 18 characters, then must be at least 3 long.
                    if (name.Length > 18)
                        name = name.Substring(0, 18);
                    if (name.Length >= 3)
                    {
                        if (_corporations.Get(name) == null)
                        {
                            INetworkData packet = RequestChat.Create(":CREATE " + name, ChatType.SECTOR);
                            ShowAcceptDecline("Corporation - Create", "Create '" + name + "' for $1,000,000 Credits", packet, null);
                        }
                        else
                            ShowPopup("'" + name + "' is already taken!", true);
                    }
                    else
                        ShowPopup("'" + name + "' is too short! (3 letters minimum)", true);
                }
                else
                    ShowPopup("Corporations cost $1,000,000 Credits to create!", true);
            }
            else
                ShowPopup("You are already in a Corporation!", true);
        }

        /// <summary>
        /// Leader only, with the same name normalization and checks as DoCorpCreate. The cost
        /// stated in the dialog is not checked against the bank here.
        /// </summary>
        public void     DoCorpRename(string name)
        {
            if (_myPlayer.IsCorpLeader)
            {
                while (name.Contains("  "))
                    name = name.Replace("  ", " ");
                name = Util.Regex(name.Trim(), true, true, true);
                if (name.Length > 18)
                    name = name.Substring(0, 18);
                if (name.Length >= 3)
                {
                    if (_corporations.Get(name) == null)
                    {
                        INetworkData packet = RequestChat.Create(":RENAME " + name, ChatType.SECTOR);
                        ShowAcceptDecline("Corporation - Rename", "Rename Corporation to '" + name + "'\nCost: 1,000 BlackDollars (1st rename free)", packet, null);
                    }
                    else
                        ShowPopup("'" + name + "' is already taken!", true);
                }
                else
                    ShowPopup("'" + name + "' is too short! (3 letters minimum)", true);
            }
            else
                ShowPopup("You are not the leader of a Corporation!", true);
        }

        /// <summary>
        /// Sends the confirmed leave command only while in a corporation.
        /// </summary>
        public void     DoCorpLeave()
        {
            if (_myPlayer.MyCorporation != null)
            {
                INetworkData packet = RequestChat.Create(":LEAVE CONFIRM", ChatType.SECTOR);
                ShowAcceptDecline("Corporation - Leave", "Abandon '" + _myPlayer.MyCorporation.Name + "' Corporation", packet, null);
            }
            else
                ShowPopup("You are not in a Corporation!", true);
        }

        /// <summary>
        /// Non-positive amounts are ignored. Credits and BlackDollars are checked against the
        /// personal bank, and other currencies do nothing.
        /// </summary>
        public void     DoCorpDeposit(CurrencyType currency, int amt)
        {
            if (amt > 0)
            {
                if (_myPlayer.MyCorporation != null)
                {
                    switch (currency)
                    {
                        case CurrencyType.Credits:
                            if (_bank.Credits >= amt)
                            {
                                INetworkData packet = RequestChat.Create(":DEPOSITCREDIT " + amt, ChatType.SECTOR);
                                ShowAcceptDecline("Corporation - Bank - Deposit", "Deposit $" + amt.ToString("#,0") + " Credits", packet, null);
                            }
                            else
                                ShowPopup("Deposit Failed - You do not have $" + amt.ToString("#,0") + " Credits!", true);
                            break;
                        case CurrencyType.BlackDollars:
                            if (_bank.BlackDollars >= amt)
                            {
                                INetworkData packet = RequestChat.Create(":DEPOSITBD " + amt, ChatType.SECTOR);
                                ShowAcceptDecline("Corporation - Bank - Deposit", "Deposit " + amt.ToString("#,0") + " BlackDollars", packet, null);
                            }
                            else
                                ShowPopup("Deposit Failed - You do not have " + amt.ToString("#,0") + " BlackDollars!", true);
                            break;
                    }
                }
                else
                    ShowPopup("You are not in a Corporation!", true);
            }
        }

        /// <summary>
        /// Unlike deposits, the corporation's balance is not checked locally.
        /// </summary>
        public void     DoCorpWithdraw(CurrencyType currency, int amt)
        {
            if (amt > 0)
            {
                if (_myPlayer.MyCorporation != null)
                {
                    switch (currency)
                    {
                        case CurrencyType.Credits:
                            {
                                INetworkData packet = RequestChat.Create(":WITHDRAWCREDIT " + amt, ChatType.SECTOR);
                                ShowAcceptDecline("Corporation - Bank - Withdraw", "Withdraw $" + amt.ToString("#,0") + " Credits", packet, null);
                            }
                            break;
                        case CurrencyType.BlackDollars:
                            {
                                INetworkData packet = RequestChat.Create(":WITHDRAWBD " + amt, ChatType.SECTOR);
                                ShowAcceptDecline("Corporation - Bank - Withdraw", "Withdraw " + amt.ToString("#,0") + " BlackDollars", packet, null);
                            }
                            break;
                    }
                }
                else
                    ShowPopup("You are not in a Corporation!", true);
            }
        }

        /// <summary>
        /// The typed name is filtered first. A name not found locally can still be invited, and a
        /// known player already in a corporation is refused.
        /// </summary>
        public void     DoCorpInvite(string playerName)
        {
            playerName = Util.Regex(playerName.Trim(), true, true, true);
            if (_myPlayer.MyCorporation != null)
            {
                if (_myPlayer.Rank.CanInvite())
                {
                    ClientPlayer target = _players.Get(playerName);
                    if (target == null || target.MyCorporation == null)
                    {
                        INetworkData packet = RequestChat.Create(":INVITE " + playerName, ChatType.SECTOR);
                        ShowAcceptDecline("Corporation - Member - Invite", "Invite " + (target == null ? playerName : target.Name) + " to " + _myPlayer.MyCorporation.Name, packet, null);
                    }
                    else
                        ShowPopup(target.Name + " is already in a Corporation!", true);
                }
                else
                    ShowPopup("You are not high enough rank to send invites!", true);
            }
            else
                ShowPopup("You are not in a Corporation!", true);
        }

        /// <summary>
        /// Requires CanKick for your rank. The target must be yourself or of strictly lower rank,
        /// and both of you must be in the same corporation.
        /// </summary>
        public void     DoCorpKick(ClientPlayer target)
        {
            if (target != null)
            {
                if (_myPlayer.MyCorporation != null && target.MyCorporation == _myPlayer.MyCorporation)
                {
                    if (_myPlayer.Rank.CanKick() && (_myPlayer == target || target.Rank < _myPlayer.Rank))
                    {
                        INetworkData packet = RequestChat.Create(":KICK " + target.Name, ChatType.SECTOR);
                        ShowAcceptDecline("Corporation - Member - Kick", "Kick " + target.Name, packet, null);
                    }
                    else
                        ShowPopup("You are not high enough rank to kick " + target.Name + "!", true);
                }
                else
                    ShowPopup("You are not in " + target.Name + "'s Corporation!", true);
            }
        }

        /// <summary>
        /// Recruit is the floor. The dialog names the rank one step below the target's current
        /// rank.
        /// </summary>
        public void     DoCorpDemote(ClientPlayer target)
        {
            if (target != null)
            {
                if (_myPlayer.MyCorporation != null && target.MyCorporation == _myPlayer.MyCorporation)
                {
                    if (target.Rank > CorpRankType.Recruit)
                    {
                        if (_myPlayer.Rank.CanDemote() && (_myPlayer == target || target.Rank < _myPlayer.Rank))
                        {
                            INetworkData packet = RequestChat.Create(":DEMOTE " + target.Name, ChatType.SECTOR);
                            ShowAcceptDecline("Corporation - Member - Demote", "Demote " + target.Name + " to " + (target.Rank - 1).Name(), packet, null);
                        }
                        else
                            ShowPopup("You are not high enough rank to demote " + target.Name + "!", true);
                    }
                    else
                        ShowPopup(target.Name + " cannot be demoted further!", true);
                }
                else
                    ShowPopup("You are not in " + target.Name + "'s Corporation!", true);
            }
        }

        /// <summary>
        /// Leader is the ceiling. A Leader may promote any lower member. Others need CanPromote and
        /// may only promote members below their own rank, so the new rank can at most equal theirs.
        /// </summary>
        public void     DoCorpPromote(ClientPlayer target)
        {
            if (target != null)
            {
                if (_myPlayer.MyCorporation != null && target.MyCorporation == _myPlayer.MyCorporation)
                {
                    if (target.Rank < CorpRankType.Leader)
                    {
                        if (_myPlayer.Rank >= CorpRankType.Leader || (_myPlayer.Rank.CanPromote() && target.Rank < _myPlayer.Rank))
                        {
                            INetworkData packet = RequestChat.Create(":PROMOTE " + target.Name, ChatType.SECTOR);
                            ShowAcceptDecline("Corporation - Member - Promote", "Promote " + target.Name + " to " + (target.Rank + 1).Name(), packet, null);
                        }
                        else
                            ShowPopup("You are not high enough rank to promote " + target.Name + "!", true);
                    }
                    else
                        ShowPopup(target.Name + " cannot be promoted further!", true);
                }
                else
                    ShowPopup("You are not in " + target.Name + "'s Corporation!", true);
            }
        }

        /// <summary>
        /// Leader only, and only when no garrison is deployed. Cost is 25,000 per rank plus a base
        /// 25,000, so GarrisonRank 3 costs 100,000 Credits.
        /// </summary>
        public void     DoCorpDeployGarrison()
        {
            if (_myPlayer.IsCorpLeader)
            {
                if (_myPlayer.MyCorporation.Location == null)
                {
                    int creds = 25000 + 25000 * _myPlayer.MyCorporation.GarrisonRank;
                    if (creds <= _bank.Credits)
                    {
                        INetworkData packet = RequestChat.Create(":DEPLOYGARRISON CONFIRM", ChatType.SECTOR);
                        ShowAcceptDecline("Corporation - Garrison - Deploy", "Deploy Garrison to " + _myLoc + " for $" + creds.ToString("#,0") + " Credits", packet, null);
                    }
                    else
                        ShowPopup("Deploy Garrison requires $25,000 Credits per rank! ($" + creds.ToString("#,0") + ")", true);
                }
                else
                    ShowPopup("Garrison already deployed in " + _myPlayer.MyCorporation.Location + "!", true);
            }
            else
                ShowPopup("You are not the leader of a Corporation!", true);
        }

        /// <summary>
        /// Leader only. Recall is offered only while the garrison has a location.
        /// </summary>
        public void     DoCorpRecallGarrison()
        {
            if (_myPlayer.IsCorpLeader)
            {
                if (_myPlayer.MyCorporation.Location != null)
                {
                    INetworkData packet = RequestChat.Create(":RECALLGARRISON CONFIRM", ChatType.SECTOR);
                    ShowAcceptDecline("Corporation - Garrison - Recall", "Recall Garrison from " + _myPlayer.MyCorporation.Location + "\n(You will not recover deployment costs)", packet, null);
                }
                else
                    ShowPopup("Garrison is not delpoyed!", true);
            }
            else
                ShowPopup("You are not the leader of a Corporation!", true);
        }

        /// <summary>
        /// Leader only. Nothing is sent if the color is unchanged, and the change requires 1,000
        /// BlackDollars.
        /// </summary>
        public void     DoCorpSetShipColor(byte value)
        {
            if (_myPlayer.IsCorpLeader)
            {
                if (_myPlayer.MyCorporation.ShipColor != value)
                {
                    INetworkData packet = RequestSetCorpShipColor.Create((sbyte)value);
                    if (_bank.BlackDollars >= 1000)
                        ShowAcceptDecline("Corporation - Ship Color", "Set Ship Color (#" + value + ")\nCost: 1,000 BlackDollars", packet, null);
                    else
                        ShowPopup("Ship color change requires 1,000 BlackDollars", true);
                }
            }
            else
                ShowPopup("You are not the leader of a Corporation!", true);
        }

        /// <summary>
        /// Corporation leader only, for a corporation not yet in an alliance, with at least
        /// 10,000,000 Credits.
        /// </summary>
        public void     DoAllianceCreate()
        {
            if (_myPlayer.IsCorpLeader)
            {
                if (_myPlayer.MyCorporation.Alliance == null)
                {
                    if (_bank.Credits >= 10000000)
                    {
                        INetworkData packet = RequestChat.Create(":ALLIANCECREATE", ChatType.SECTOR);
                        ShowAcceptDecline("Alliance - Create", "Create Alliance for $10,000,000 Credits", packet, null);
                    }
                    else
                        ShowPopup("Alliances cost $10,000,000 Credits to create!", true);
                }
                else
                    ShowPopup("Your Corporation is already in an Alliance!", true);
            }
            else
                ShowPopup("You are not the leader of a Corporation!", true);
        }

        /// <summary>
        /// Corporation leader only, and only while the corporation belongs to an alliance.
        /// </summary>
        public void     DoAllianceLeave()
        {
            if (_myPlayer.IsCorpLeader)
            {
                if (_myPlayer.MyCorporation.Alliance != null)
                {
                    INetworkData packet = RequestChat.Create(":ALLIANCELEAVE CONFIRM", ChatType.SECTOR);
                    ShowAcceptDecline("Alliance - Leave", "Abandon your Corporation's Alliance", packet, null);
                }
                else
                    ShowPopup("Your Corporation is not in an Alliance!", true);
            }
            else
                ShowPopup("You are not the leader of a Corporation!", true);
        }

        /// <summary>
        /// Alliance leader only. The receiving corporation must be in the same alliance.
        /// </summary>
        public void     DoAllianceLeader(ClientCorporation corp)
        {
            if (corp != null)
            {
                if (_myPlayer.IsAllianceLeader)
                {
                    if (corp.Alliance == _myPlayer.MyAlliance)
                    {
                        INetworkData packet = RequestChat.Create(":ALLIANCELEADER " + corp.Name, ChatType.SECTOR);
                        ShowAcceptDecline("Alliance - Member - Leadership", "Give up control of your Alliance to " + corp.Name, packet, null);
                    }
                    else
                        ShowPopup(corp.Name + " is not in your Alliance!", true);
                }
                else
                    ShowPopup("You are not the leader of an Alliance!", true);
            }
        }

        /// <summary>
        /// Only corporations with no alliance can be invited.
        /// </summary>
        public void     DoAllianceInvite(ClientCorporation corp)
        {
            if (corp != null)
            {
                if (_myPlayer.IsAllianceLeader)
                {
                    if (corp.Alliance == null)
                    {
                        INetworkData packet = RequestChat.Create(":ALLIANCEINVITE " + corp.Name, ChatType.SECTOR);
                        ShowAcceptDecline("Alliance - Member - Invite", "Invite " + corp.Name + " to your Alliance", packet, null);
                    }
                    else
                        ShowPopup(corp.Name + " is already in another Alliance!", true);
                }
                else
                    ShowPopup("You are not the leader of an Alliance!", true);
            }
        }

        /// <summary>
        /// Alliance leader only, and the corporation must be in your own alliance.
        /// </summary>
        public void     DoAllianceKick(ClientCorporation corp)
        {
            if (corp != null)
            {
                if (_myPlayer.IsAllianceLeader)
                {
                    if (corp.Alliance == _myPlayer.MyAlliance)
                    {
                        INetworkData packet = RequestChat.Create(":ALLIANCEKICK " + corp.Name, ChatType.SECTOR);
                        ShowAcceptDecline("Alliance - Member - Kick", "Kick " + corp.Name + " from your Alliance", packet, null);
                    }
                    else
                        ShowPopup(corp.Name + " is not in your Alliance!", true);
                }
                else
                    ShowPopup("You are not the leader of an Alliance!", true);
            }
        }

        /// <summary>
        /// Alliance leader only, and only when no planet is deployed. Cost is 50,000 Credits times
        /// one plus the planet's class value: a class value of 2 costs 150,000.
        /// </summary>
        public void     DoAllianceDeployPlanet()
        {
            if (_myPlayer.IsAllianceLeader)
            {
                if (_myPlayer.MyAlliance.Location == null)
                {
                    int creds = (50000 + 50000 * (int)_myPlayer.MyAlliance.Planet);
                    if (creds <= _bank.Credits)
                    {
                        INetworkData packet = RequestChat.Create(":DEPLOYPLANET CONFIRM", ChatType.SECTOR);
                        ShowAcceptDecline("Alliance - Planet - Deploy", "Deploy Planet to " + _myLoc + " for $" + creds.ToString("#,0") + " Credits", packet, null);
                    }
                    else
                        ShowPopup("Deploy Planet requires $50,000 Credits per class! ($" + creds.ToString("#,0") + ")", true);
                }
                else
                    ShowPopup("Planet already deployed in " + _myPlayer.MyAlliance.Location + "!", true);
            }
            else
                ShowPopup("You are not the leader of an Alliance!", true);
        }

        /// <summary>
        /// Alliance leader only, and only while the planet has a location.
        /// </summary>
        public void     DoAllianceRecallPlanet()
        {
            if (_myPlayer.IsAllianceLeader)
            {
                if (_myPlayer.MyAlliance.Location != null)
                {
                    INetworkData packet = RequestChat.Create(":RECALLPLANET CONFIRM", ChatType.SECTOR);
                    ShowAcceptDecline("Alliance - Planet - Recall", "Recall Planet from " + _myPlayer.MyAlliance.Location + "\n(You will not recover deployment costs)", packet, null);
                }
                else
                    ShowPopup("Planet is not deployed!", true);
            }
            else
                ShowPopup("You are not the leader of an Alliance!", true);
        }

        //Requests/Etc...
        public void     DoRequestInventory(Ship ship)               { if (ship != null) _net.Send(RequestInventory.Create(ship.ID)); }
        /// <summary>
        /// Inventory requests are keyed by entity ID, so ships, starports and garrisons share one
        /// request type. Null arguments are ignored.
        /// </summary>
        public void     DoRequestInventory(StarPort starport)       { if (starport != null) _net.Send(RequestInventory.Create(starport.ID)); }
        public void     DoRequestInventory(Garrison garrison)       { if (garrison != null) _net.Send(RequestInventory.Create(garrison.ID)); }
        /// <summary>
        /// Null players are ignored.
        /// </summary>
        public void     DoRequestStats(ClientPlayer player)         { if (player != null) _net.Send(RequestPlayerStats.Create(player.ID)); }

        /// <summary>
        /// Moves a private-chat partner to the front of the shared list. Blank names, names before
        /// login and your own name (case-insensitive) are skipped. Adding a name already listed
        /// moves it to the front. Adding an 11th name drops the oldest. The cursor resets, so
        /// GetNextReply returns the newest name next.
        /// </summary>
        protected internal void AddReply(string name) 
        { 
            name = name.Trim();
            if (!string.IsNullOrEmpty(name) && _myPlayer != null && !_myPlayer.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
            {
                _lastPrivateIndex = -1;
                _lastPrivates.RemoveAll(n => n.Equals(name, StringComparison.OrdinalIgnoreCase));
                _lastPrivates.Insert(0, name);
                if (_lastPrivates.Count > 10)
                    _lastPrivates.RemoveAt(_lastPrivates.Count - 1);
            }
        }

        #endregion DoRequests
        #endregion INTERFACE

        #region PRIVATE
        /// <summary>
        /// Drops the attack target once 30000 ms of world time pass without SetLastAttackTime being
        /// called. Frames rejected by OnUpdate's delta check do not count.
        /// </summary>
        private void UpdateAttack()
        {
            if (_myAttackTarget != null && _worldTimeMS - _lastAttackTimeMS >= 30000) OnAttack(null);
        }

        /// <summary>
        /// Any text starting with ':' is consumed here, even when no account settings are loaded;
        /// in that case nothing at all is sent. :friend and :ignore toggle local social lists, and
        /// every other colon command is forwarded as sector chat.
        /// </summary>
        private bool    TryDoChatCommand(string text)
        {
            if (text.StartsWith(":"))
            {
                AccountSettings settings = MySettings;
                if (settings != null)
                {
                    if (text.ToLower().StartsWith(":friend"))
                    {
                        // The name is everything after the first space. For example, ":friend Rex"
                        // yields "Rex".
                        int index = text.IndexOf(" ", StringComparison.OrdinalIgnoreCase);
                        string name = text.Substring(index + 1).Trim();
                        if (!string.IsNullOrEmpty(name))
                        {
                            // Toggle: an existing friend is removed, otherwise the name is added.
                            if (!settings.Social.IsFriend(name))
                            {
                                settings.Social.AddFriend(name);
                                ShowAlert("[b]Friending '" + name + "'");
                            }
                            else
                            {
                                settings.Social.RemoveFriend(name);
                                ShowAlert("[b]No longer friending '" + name + "'");
                            }
                        }
                    }
                    else if (text.ToLower().StartsWith(":ignore"))
                    {
                        int index = text.IndexOf(" ", StringComparison.OrdinalIgnoreCase);
                        string name = text.Substring(index + 1).Trim();
                        if (!string.IsNullOrEmpty(name))
                        {
                            // Same toggle as friends, applied to the ignore list.
                            if (!settings.Social.IsIgnore(name))
                            {
                                settings.Social.AddIgnore(name);
                                ShowAlert("[r]Ignoring '" + name + "'");
                            }
                            else
                            {
                                settings.Social.RemoveIgnore(name);
                                ShowAlert("[r]No longer ignoring '" + name + "'");
                            }
                        }
                    }
                    else
                        _net.Send(RequestChat.Create(text, ChatType.SECTOR));
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Any text starting with '/' is consumed. "/Rex hello there" gives name "Rex" and message
        /// "hello there". Without a space, or with an empty name or message, nothing is sent.
        /// </summary>
        private bool    TryDoPrivateMessage(string text)
        {
            if (text.StartsWith("/"))
            {
                int index = text.IndexOf(" ", StringComparison.OrdinalIgnoreCase);
                // The '/' sits at position 0, so any space found is at index 1 or later.
                if (index >= 1)
                {
                    string msg = text.Substring(index + 1).Trim();
                    string name = text.Substring(1, index - 1).Trim();
                    if (msg.Length > 0 && name.Length > 0)
                        _net.Send(RequestChat.CreatePrivate(msg, name));
                }
                return true;
            }
            return false;
        }
        #endregion PRIVATE

        #region PROTECTED INTERNAL
        /// <summary>
        /// Disconnects first, so the failure popup follows the disconnect event and is not cleared
        /// by it.
        /// </summary>
        protected internal void OnLoginFailed(string text)
        {
            Disconnect(text);
            ShowPopup(text, true);
        }

        /// <summary>
        /// Order matters. Player and ship are stored and the login marked successful before
        /// RefreshMyAccount, which requires both. IsLoggedIn and the UI event come only after the
        /// account exists.
        /// </summary>
        protected internal void OnLogin(ClientPlayer myPlayer, Ship myShip)
        {
            _myPlayer = myPlayer;
            _myShip = myShip;

            _login.Success = true;

            RefreshMyAccount();

            IsLoggedIn = true;
            _ui.Show(new LoginSuccessEventArgs(this, _myPlayer, _myShip));

            // The tutorial flag is cleared before the page is shown, so the tutorial appears at
            // most once.
            if (_accounts.System.ShowTutorial)
            {
                _accounts.System.ShowTutorial = false;
                _ui.Show(new ShowUrlEventArgs(this, "http://www.game.example/tib/tutorial.php?mobile=1", false));
            }
        }

        /// <summary>
        /// Releases grapples on every combat entity in the new entity list and on your own ship. It
        /// then notifies both the old and the new sector, and only then swaps the location and
        /// local entities and tells the UI.
        /// </summary>
        protected internal void OnMove(Sector myLoc, List<Entity> entities)
        {
            #region GRAPPLED
            foreach (CombatEntity entity in entities.OfType<CombatEntity>())
                entity.Grappled = false;
            _myShip.Grappled = false;

            //Check for Influence/Relation change
            if (_myLoc != null) _myLoc.OnChanged();
            myLoc.OnChanged();
            #endregion GRAPPLED

            _myLoc = myLoc;
            _local.Set(entities);

            _ui.Show(new LocationChangedEventArgs(this, myLoc, entities));
        }

        /// <summary>
        /// Any target change, including clearing it, restarts the 30-second idle window checked by
        /// UpdateAttack.
        /// </summary>
        protected internal void OnAttack(CombatEntity target)
        {
            SetLastAttackTime();
            _myAttackTarget = target;
            _ui.Show(new AttackTargetChangedEventArgs(this, target));
        }

        protected internal void OnFollow(CombatEntity target)
        {
            _myFollowTarget = target;
            _ui.Show(new FollowTargetChangedEventArgs(this, target));
        }

        /// <summary>
        /// Also called on its own to keep an existing target from timing out.
        /// </summary>
        protected internal void SetLastAttackTime()
        {
            _lastAttackTimeMS = _worldTimeMS;
        }
        #endregion PROTECTED INTERNAL

        #region PRIVATE
        /// <summary>
        /// Does nothing until a login has succeeded. The password is stored only when
        /// RememberPassword is on, and the manager's returned account becomes _myAccount.
        /// </summary>
        private void RefreshMyAccount()
        {
            if (_login.Success)
            {
                string pass = _accounts.System.RememberPassword ? _login.Password : string.Empty;
                _myAccount = _accounts.Refresh(_myPlayer, _myShip, pass, _login.ServerID);
            }
        }
        #endregion PRIVATE
    }
}
