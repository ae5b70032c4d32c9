/*
 * Holds the client's view of one corporation: id, name, alliance, garrison sector, rank, ship
 * colour, technology and member players. Setting Alliance moves the corporation between
 * ClientAlliance member sets. SetLocation writes both this corporation and its alliance onto the
 * garrison sector. Player membership uses the same copy-on-change sets as ClientAlliance, and
 * GetRoster asks the server for a rank's roster the first time that rank is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using TheInfiniteBlack.Library.Network.Requests;

namespace TheInfiniteBlack.Library.Client
{
	public class ClientCorporation : NamedClientObject
	{
		readonly Technology _tech = new Technology();
		private readonly short _id;
		private HashSet<ClientPlayer> _members = new HashSet<ClientPlayer>();
		private ClientAlliance _alliance;
		private string _name = "Unknown?";

		private Sector _location;
		private sbyte _garrisonRank;
		private byte _shipColor;
		/// <summary>
		/// One flag per rank, created on first use, marking ranks whose roster has already been
		/// requested.
		/// </summary>
		private bool[] _requestedRoster;

		public short ID { get { return _id; } }

		public ClientAlliance Alliance
		{
			get { return _alliance; }
			// Leaves the old alliance before joining the new one, so the alliances' member sets
			// follow this field.
			set
			{
				if (_alliance != value)
				{
					if (_alliance != null)
						_alliance.Remove(this);
					_alliance = value;
					if (_alliance != null)
						_alliance.Add(this);
					OnChanged();
				}
			}
		}

		public sbyte GarrisonRank
		{
			get { return _garrisonRank; }
			set
			{
				if (_garrisonRank != value)
				{
					_garrisonRank = value;
					OnChanged();
				}
			}
		}

		public byte ShipColor
		{
			get { return _shipColor; }
			set
			{
				if (_shipColor != value)
				{
					_shipColor = value;
					OnChanged();
				}
			}
		}

		public bool IsAllianceLeader { get { return _alliance != null && _alliance.Leader == this; } }

		public Sector Location { get { return _location; } }

		public Technology Tech { get { return _tech; } }

		public IEnumerable<ClientPlayer> Members { get { return _members; } }

		public int MemberCount { get { return _members.Count; } }

		public ClientCorporation(IGameState state, short id) : base(state)
		{
			_id = id;
		}

		/// <summary>
		/// Returns the cached members of that rank at once, while the server request, sent once per
		/// rank, fills them in later; the rank's integer value indexes a six-entry array. With
		/// offline players included, online ones come first (false sorts before true), each group
		/// ordered by name.
		/// </summary>
		public IEnumerable<ClientPlayer> GetRoster(CorpRankType rank, bool includeOffline)
		{
			if (_requestedRoster == null)
				_requestedRoster = new bool[6];
			if (!_requestedRoster[(int)rank])
			{
				_requestedRoster[(int) rank] = true;
				State.Net.Send(RequestCorpRoster.Create(_id, rank));
			}
			if (includeOffline)
				return _members.Where(m => m.Rank == rank).OrderBy(m => !m.Online).ThenBy(m => m.Name);
			else
				return _members.Where(m => (m.Rank == rank) && m.Online).OrderBy(m => m.Name);
		}

		public bool Contains(ClientPlayer player)
		{
			return _members.Contains(player);
		}

		protected internal void Add(ClientPlayer player)
		{
			if (!_members.Contains(player))
			{
				// copy it so we are thread safe (don't break treeview)
				_members = new HashSet<ClientPlayer>(_members);
				_members.Add(player);
				OnChanged();
			}
		}

		protected internal void Remove(ClientPlayer player)
		{
			if (_members.Contains(player))
			{
				// copy it so we are thread safe (don't break treeview)
				_members = new HashSet<ClientPlayer>(_members);
				_members.Remove(player);
				OnChanged();
			}
		}

		/// <summary>
		/// The old sector loses its corporation and alliance only if it still names this
		/// corporation; the new sector gets the alliance held at the time of the call.
		/// </summary>
		protected internal void SetLocation(Sector location)
		{
			Sector oldLocation = _location;
			_location = null;
			if (oldLocation != null && oldLocation.Corporation == this)
			{
				oldLocation.Alliance = null;
				oldLocation.Corporation = null;
			}
			_location = location;
			if (_location != null)
			{
				_location.Alliance = _alliance;
				_location.Corporation = this;
			}
			OnChanged();
		}

		public override void AppendName(StringBuilder sb, bool markup)
		{
			sb.Append(_name);
		}

		protected internal void SetName(string value)
		{
			if (_name != value)
			{
				_name = value;
				OnChanged();
			}
		}
	}
}
