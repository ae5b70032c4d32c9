/*
 * Models one map sector. Its coordinates and class are fixed at construction. Its mutable fields
 * each bump a change counter, but the status-like setters do so only on a real change. The eight
 * neighbour links are kept mutual: setting one side updates the reverse link on the old and new
 * neighbours. Visibility is derived from the status and those links. The player list is
 * copy-on-write like the entity list, and the pathfinding fields are reset through
 * ClearPathfinding.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TheInfiniteBlack.Library.Entities;
namespace TheInfiniteBlack.Library.Client
{
    public abstract class Sector
    {
        /// <summary>
        /// Coordinates are zero-based, since AppendName shows x = 0 as "1".
        /// </summary>
        readonly int _x, _y;
        readonly SectorClass _class;
        List<ClientPlayer> _players = new List<ClientPlayer>();
        AsteroidClass _asteroid = AsteroidClass.NULL;
        SectorStatus _status = SectorStatus.NULL;

        int _lastChangeFlagId;
        int _statusTimeSeconds;
        bool _starPort;
        bool _capturePoint;
        ClientAlliance _capturePointOwner;
        ClientAlliance _alliance;
        ClientCorporation _corporation;
        Sector _nw, _n, _ne, _e, _se, _s, _sw, _w;

        /// <summary>Gets a value that changes every time a child is added, removed, or replaced.</summary>
        public int LastChangeFlagID { get { return _lastChangeFlagId; } }

        /// <summary>
        /// Requires both coordinates to equal the map centre and the sector not to be a rift
        /// sector.
        /// </summary>
        public bool IsSol { get { return !Rift && _x == ClientMap.CENTER && _y == ClientMap.CENTER; } }
        public int X { get { return _x; } }
        public int Y { get { return _y; } }
        public SectorClass Class { get { return _class; } }
        public int PlayerCount { get { return _players.Count; } }
        public IEnumerable<ClientPlayer> Players { get { return _players; } }
        /// <summary>
        /// Any status other than NULL means Explored. Otherwise one linked neighbour in any of the
        /// eight directions is enough for Encountered. Only a sector with no status and no links is
        /// Unexplored.
        /// </summary>
        public SectorVisibility Visibility
        {
            get
            {
                if (Status != SectorStatus.NULL)
                    return SectorVisibility.Explored;
                if (_nw != null)
                    return SectorVisibility.Encountered;
                if (_n != null)
                    return SectorVisibility.Encountered;
                if (_ne != null)
                    return SectorVisibility.Encountered;
                if (_e != null)
                    return SectorVisibility.Encountered;
                if (_se != null)
                    return SectorVisibility.Encountered;
                if (_s != null)
                    return SectorVisibility.Encountered;
                if (_sw != null)
                    return SectorVisibility.Encountered;
                if (_w != null)
                    return SectorVisibility.Encountered;
                return SectorVisibility.Unexplored;
            }
        }
        /// <summary>
        /// These setters bump the counter only when the value actually differs, while the Alliance
        /// and Corporation setters bump it on every assignment.
        /// </summary>
        public SectorStatus Status { get { return _status; } set { if (_status != value) { _status = value; OnChanged(); } } }
        public int StatusTimeSeconds { get { return _statusTimeSeconds; } set { if (_statusTimeSeconds != value) { _statusTimeSeconds = value; OnChanged(); } } }
        public AsteroidClass Asteroid { get { return _asteroid; } set { if (_asteroid != value) { _asteroid = value; OnChanged(); } } }
        public bool StarPort { get { return _starPort; } set { if (_starPort != value) { _starPort = value; OnChanged(); } } }
        public bool CapturePoint { get { return _capturePoint; } set { if (_capturePoint != value) { _capturePoint = value; OnChanged(); } } }
        public ClientAlliance CapturePointOwner { get { return _capturePointOwner; } set { if (_capturePointOwner != value) { _capturePointOwner = value; OnChanged(); } } }
        public abstract bool Rift { get; }
        /// <summary>
        /// A directly set alliance wins. Otherwise the alliance of the owning corporation is used,
        /// and the result is null when neither is set.
        /// </summary>
        public ClientAlliance Alliance { get { return _alliance ?? _corporation?.Alliance; } set { _alliance = value; OnChanged(); } }
        public ClientCorporation Corporation { get { return _corporation; } set { _corporation = value; OnChanged(); } }
        /// <summary>
        /// Each neighbour setter takes the new value first, then unlinks the old neighbour's reverse
        /// link and links the new one back, so the mutual setters stop at the "!= value" check.
        /// </summary>
        public Sector NW { get { return _nw; } set { if (_nw != value) { var old = _nw; _nw = value; if (old != null && old._se == this) old.SE = null; if (value != null && value._se != this) value.SE = this; OnChanged(); } } }
        /// <summary>
        /// Trace for A.N = B: A._n becomes B, and because B._s is not A, B.S = A runs. Inside that
        /// call B._s becomes A, and A._n is already B, so the recursion stops after one level.
        /// </summary>
        public Sector N { get { return _n; } set { if (_n != value) { var old = _n; _n = value; if (old != null && old._s == this) old.S = null; if (value != null && value._s != this) value.S = this; OnChanged(); } } }
        public Sector NE { get { return _ne; } set { if (_ne != value) { var old = _ne; _ne = value; if (old != null && old._sw == this) old.SW = null; if (value != null && value._sw != this) value.SW = this; OnChanged(); } } }
        public Sector E { get { return _e; } set { if (_e != value) { var old = _e; _e = value; if (old != null && old._w == this) old.W = null; if (value != null && value._w != this) value.W = this; OnChanged(); } } }
        public Sector SE { get { return _se; } set { if (_se != value) { var old = _se; _se = value; if (old != null && old._nw == this) old.NW = null; if (value != null && value._nw != this) value.NW = this; OnChanged(); } } }
        public Sector S { get { return _s; } set { if (_s != value) { var old = _s; _s = value; if (old != null && old._n == this) old.N = null; if (value != null && value._n != this) value.N = this; OnChanged(); } } }
        public Sector SW { get { return _sw; } set { if (_sw != value) { var old = _sw; _sw = value; if (old != null && old._ne == this) old.NE = null; if (value != null && value._ne != this) value.NE = this; OnChanged(); } } }
        public Sector W { get { return _w; } set { if (_w != value) { var old = _w; _w = value; if (old != null && old._e == this) old.E = null; if (value != null && value._e != this) value.E = this; OnChanged(); } } }

        protected Sector(int x, int y)
        {
            _x = x;
            _y = y;
            // Rift is abstract and is called here from the base constructor, so a derived class
            // must answer it before its own constructor body has run.
            _class = GetClass(Rift, x, y);
        }

        /// <summary>Gets one of the sectors nearby this one in any of the 8 directions.</summary>
        /// <param name="dir">The direction of the sector to retrieve.</param>
        /// <returns>The sector found in the specified direction; null if there is no sector in the specified direction or the input was not among the 8 directions of travel.</returns>
        public Sector GetNeighbor(Direction dir)
        {
            switch (dir)
            {
                case Direction.NW:
                    return _nw;
                case Direction.N:
                    return _n;
                case Direction.NE:
                    return _ne;
                case Direction.E:
                    return _e;
                case Direction.SE:
                    return _se;
                case Direction.S:
                    return _s;
                case Direction.SW:
                    return _sw;
                case Direction.W:
                    return _w;
                default:
                    // Direction.None and any other value outside the eight directions return null.
                    return null;
            }
        }
        public bool Contains(ClientPlayer player)
        {
            return _players.Contains(player);
        }
        /// <summary>
        /// Removing first keeps each player in the list once, so re-adding a present player moves
        /// it to the end.
        /// </summary>
        protected internal void Add(ClientPlayer player)
        {
            // A fresh list is built and swapped in, so callers enumerating Players keep the
            // previous snapshot.
            var ps = new List<ClientPlayer>(_players);
            ps.Remove(player);
            ps.Add(player);
            _players = ps;
            OnChanged();
        }
        protected internal void Remove(ClientPlayer player)
        {
            var ps = new List<ClientPlayer>(_players);
            ps.Remove(player);
            _players = ps;
            OnChanged();
        }
        /// <summary>
        /// Resets F, G and Parent to their defaults.
        /// </summary>
        protected internal void ClearPathfinding()
        {
            G = 0;
            F = 0;
            Parent = null;
        }

        public void AppendName(StringBuilder sb)
        {
            sb.Append(Rift ? "Rift Sector " : "Sector ");
            sb.Append(_x + 1);
            sb.Append(" / ");
            sb.Append(_y + 1);
        }
        public bool IsConnected(Sector target)
        {
            if (target == null)
                return false;
            if (_nw == target)
                return true;
            if (_n == target)
                return true;
            if (_ne == target)
                return true;
            if (_e == target)
                return true;
            if (_se == target)
                return true;
            if (_s == target)
                return true;
            if (_sw == target)
                return true;
            if (_w == target)
                return true;
            return false;
        }
        /// <summary>
        /// The links are checked in the order NW, N, NE, E, SE, S, SW, W, so if one sector were
        /// linked in two directions the first match would be returned.
        /// </summary>
        public Direction GetDirection(Sector target)
        {
            if (target == null)
                return Direction.None;
            if (_nw == target)
                return Direction.NW;
            if (_n == target)
                return Direction.N;
            if (_ne == target)
                return Direction.NE;
            if (_e == target)
                return Direction.E;
            if (_se == target)
                return Direction.SE;
            if (_s == target)
                return Direction.S;
            if (_sw == target)
                return Direction.SW;
            if (_w == target)
                return Direction.W;
            return Direction.None;
        }
        public override string ToString()
        {
            var sb = new StringBuilder(100);
            AppendName(sb);
            return sb.ToString();
        }

        protected internal void OnChanged()
        {
            _lastChangeFlagId++;
        }

        /// <summary>
        /// The 3×3 block 38–40 on both axes is PROTECTED even in a rift. Rift sectors are otherwise
        /// always CONTESTED. For the rest, the straight-line distance from the centre decides. An
        /// offset of (6, 8) gives exactly 10, which is NEUTRAL, while (7, 8) gives about 10.63,
        /// which is CONTESTED.
        /// </summary>
        public static SectorClass GetClass(bool rift, int x, int y)
        {
            if ((x >= 38) && (x <= 40) && (y >= 38) && (y <= 40))
                return SectorClass.PROTECTED;
            if (rift)
                return SectorClass.CONTESTED;
            double cX = ClientMap.CENTER - x;
            double cY = ClientMap.CENTER - y;
            var dist = Math.Sqrt(cX * cX + cY * cY);
            if (dist > 10)
                return SectorClass.CONTESTED;
            return SectorClass.NEUTRAL;
        }
        /// <summary>
        /// Cleared by ClearPathfinding together with Parent.
        /// </summary>
        protected internal int F, G;
        protected internal Sector Parent;
    }
}
