/*
 * Client-side record of one player, keyed by a server ID. Its setters keep corporation and sector
 * membership lists in step and bump the change flag through OnChanged. The corporation and rank
 * together drive the leadership flags. GetRelation compares two players' corporation and alliance
 * to pick the relation that colours the name in AppendName.
 */
using System.Text;
using TheInfiniteBlack.Library.Client.Events;

namespace TheInfiniteBlack.Library.Client {
    public class ClientPlayer : NamedClientObject {
        private readonly int _id;
        private bool _hardcore, _online;
        private ClientCorporation _corporation;
        private CorpRankType _rank;
        private Sector _location;
        private short _kills, _deaths, _garrisonKills, _garrisonDefends, _pvpRating;
        private int _bounty;
        private sbyte _shipSkin;
        /// <summary>
        /// Shown by AppendName until SetName supplies a real name.
        /// </summary>
        private string _name = "Unknown?";

        public int ID { get { return _id; } }
        /// <summary>
        /// Flag setters like this one notify only on a real change, while the stat setters further
        /// down call OnChanged on every assignment, even of an equal value.
        /// </summary>
        public bool Hardcore { get { return _hardcore; } set { if (_hardcore != value) { _hardcore = value; OnChanged(); } } }
        public bool Online { get { return _online; } set { if (_online != value) { _online = value; OnChanged(); } } }
        /// <summary>
        /// A rank at or above Leader only counts while a corporation is set, so a rank left over
        /// after leaving a corporation grants nothing.
        /// </summary>
        public bool IsCorpLeader { get { return _corporation != null && _rank >= CorpRankType.Leader; } }
        public bool IsAllianceLeader { get { return _corporation != null && _corporation.IsAllianceLeader && _rank >= CorpRankType.Leader; } }
        public ClientAlliance MyAlliance { get { return _corporation != null ? _corporation.Alliance : null; } }
        public ClientCorporation MyCorporation {
            get { return _corporation; }
            set {
                if (_corporation != value) {
                    // Leaving the old corporation before joining the new one keeps the player in
                    // at most one corporation list; assigning null only leaves.
                    if (_corporation != null) _corporation.Remove(this);
                    _corporation = value;
                    if (_corporation != null) _corporation.Add(this);
                    OnChanged();
                }
            }
        }
        public CorpRankType Rank { get { return _rank; } set { if (_rank != value) { _rank = value; OnChanged(); } } }
        public Sector Location {
            get { return _location; }
            set {
                if (_location != value) {
                    // Same hand-off as MyCorporation, so the player sits in the list of the one
                    // sector it is in and, after null, in none.
                    if (_location != null) _location.Remove(this);
                    _location = value;
                    if (_location != null) _location.Add(this);
                    OnChanged();
                }
            }
        }
        /// <summary>
        /// Measured against the local player, so it is SELF for that player and NULL while the game
        /// state has no player of its own.
        /// </summary>
        public RelationType Relation { get { return GetRelation(this, State.MyPlayer); } }
        public short Kills { get { return _kills; } set { _kills = value; OnChanged(); } }
        public short Deaths { get { return _deaths; } set { _deaths = value; OnChanged(); } }
        public short GarrisonKills { get { return _garrisonKills; } set { _garrisonKills = value; OnChanged(); } }
        public short GarrisonDefends { get { return _garrisonDefends; } set { _garrisonDefends = value; OnChanged(); } }
        public short PvpRating { get { return _pvpRating; } set { _pvpRating = value; OnChanged(); } }
        public int Bounty { get { return _bounty; } set { _bounty = value; OnChanged(); } }
        public sbyte ShipSkin { get { return _shipSkin; } set { _shipSkin = value; OnChanged(); } }

        public ClientPlayer(IGameState state, int id)
            : base(state) {
            _id = id;
        }

        public override void AppendName(StringBuilder sb, bool markup) {
            // With markup the name is wrapped in a relation colour tag and "[-]", so an enemy
            // named N becomes "[r]N[-]"; without markup only the bare name is appended.
            if (markup) sb.Append(Extensions.GetMarkup(Relation));
            sb.Append(_name);
            if (markup) sb.Append("[-]");
        }

        /// <summary>
        /// Protected internal, so only this library renames a player; assigning the same name
        /// raises no change.
        /// </summary>
        protected internal void SetName(string value) {
            if (_name != value) {
                _name = value;
                OnChanged();
            }
        }

        public static RelationType GetRelation(ClientPlayer a, ClientPlayer b) {
            // The null and identity checks run first, so comparing a player with itself gives SELF
            // even though it trivially shares its own corporation.
            if (a == null || b == null) return RelationType.NULL;
            if (a == b) return RelationType.SELF;
            // Testing a's corporation and alliance for null first stops two players who both lack
            // a corporation, or whose corporations both lack an alliance, from matching as FRIEND
            // through null == null.
            if (a._corporation != null && a._corporation == b._corporation) return RelationType.FRIEND;
            if (a.MyAlliance != null && a.MyAlliance == b.MyAlliance) return RelationType.FRIEND;
            // Anyone not sharing a corporation or alliance, including a player with no corporation
            // at all, is treated as ENEMY.
            return RelationType.ENEMY;
        }
    }
}
