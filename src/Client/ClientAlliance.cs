/*
 * Holds the client's view of one alliance: its id, leader corporation, planet class, member
 * corporations and the sector it occupies. ClientCorporation.Alliance calls Add and Remove to
 * change the members. SetLocation keeps the two-way link with the sector in step. Each real change
 * calls OnChanged.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Client
{
	public class ClientAlliance : NamedClientObject
	{
		private readonly short _id;
		private HashSet<ClientCorporation> _members = new HashSet<ClientCorporation>();
		private ClientCorporation _leader;
		private PlanetClass _planet;
		private Sector _location;

		public short ID { get { return _id; } }

		public ClientCorporation Leader
		{
			get { return _leader; }
			set
			{
				if (_leader != value)
				{
					_leader = value;
					OnChanged();
				}
			}
		}

		public PlanetClass Planet
		{
			get { return _planet; }
			set
			{
				if (_planet != value)
				{
					_planet = value;
					OnChanged();
				}
			}
		}

		public Sector Location { get { return _location; } }

		public IEnumerable<ClientCorporation> Members { get { return _members; } }

		public ClientAlliance(IGameState state, short id)
			: base(state)
		{
			_id = id;
		}

		public bool Contains(ClientCorporation corp)
		{
			return _members.Contains(corp);
		}

		/// <summary>
		/// Replaces the set instead of editing it, so an enumerator taken from Members keeps
		/// walking the old set; a corporation already present changes nothing.
		/// </summary>
		protected internal void Add(ClientCorporation corp)
		{
			if (!_members.Contains(corp))
			{
				// copy it so we are thread safe (don't break treeview)
				_members = new HashSet<ClientCorporation>(_members);
				_members.Add(corp);
				OnChanged();
			}
		}

		protected internal void Remove(ClientCorporation corp)
		{
			if (_members.Contains(corp))
			{
				// copy it so we are thread safe (don't break treeview)
				_members = new HashSet<ClientCorporation>(_members);
				_members.Remove(corp);
				OnChanged();
			}
		}

		/// <summary>
		/// The old sector is unlinked only if it still names this alliance, so a sector since taken
		/// by another alliance keeps its owner; a null location just unlinks.
		/// </summary>
		protected internal void SetLocation(Sector location)
		{
			Sector oldLocation = _location;
			_location = null;
			if (oldLocation != null && oldLocation.Alliance == this)
				oldLocation.Alliance = null;
			_location = location;
			if (_location != null)
				_location.Alliance = this;
			OnChanged();
		}

		/// <summary>
		/// Names the alliance by its leader, or "Unknown?" until a leader is set.
		/// </summary>
		public override void AppendName(StringBuilder sb, bool markup)
		{
			sb.Append(_leader == null ? "Unknown?" : _leader.Name);
		}
	}
}
