/*
 * Mirrors one auction listing and works out which actions the local player may take, using the
 * player, bank and settings held in the game state. Setters store fields and call OnChanged only
 * on a real change. The Do methods hand the auction to the game state. CanBid and CanBuyout read
 * State.MyPlayer and State.Bank, so they only mean something once those are filled in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TheInfiniteBlack.Library.Network.Requests;
using TheInfiniteBlack.Library.Items;

namespace TheInfiniteBlack.Library.Client
{
	public class ClientAuction : NamedClientObject
	{
		private readonly int _id;
		private readonly TimeComponent _time;
		private EquipmentItem _item;
		private ClientPlayer _owner;
		private int _bid;
		private int _buyoutCredits;
		private ClientPlayer _bidder;

		public int ID { get { return _id; } }
		public TimeComponent Time { get { return _time; } }

		public sbyte ServerID { get { return State.Login.ServerID; } }
		public EquipmentItem Item
		{
			get { return _item; }
			set
			{
				if (_item != value)
				{
					_item = value;
					OnChanged();
				}
			}
		}
		public ClientPlayer Owner
		{
			get { return _owner; }
			set
			{
				if (_owner != value)
				{
					_owner = value;
					OnChanged();
				}
			}
		}
		public int Bid
		{
			get { return _bid; }
			set
			{
				if (_bid != value)
				{
					_bid = value;
					OnChanged();
				}
			}
		}

		/// <summary>
		/// With no bidder the listed bid is the opening price; otherwise the next bid is 10%
		/// higher, rounded down by integer division: a bid of 1000 gives 1100, a bid of 9 gives 9.
		/// </summary>
		public int NextBid { get { return _bidder == null ? _bid : _bid + (_bid / 10); } }

		public int BuyoutCredits
		{
			get { return _buyoutCredits; }
			set
			{
				if (_buyoutCredits != value)
				{
					_buyoutCredits = value;
					OnChanged();
				}
			}
		}

		public int BuyoutBlackDollars
		{
			get { return _buyoutCredits > 0 ? EquipmentItem.GetBlackDollarValue(_buyoutCredits) : 0; }
		}

		public ClientPlayer Bidder
		{
			get { return _bidder; }
			set
			{
				if (_bidder != value)
				{
					_bidder = value;
					OnChanged();
				}
			}
		}

		/// <summary>
		/// Reads and edits the watch list in the player's settings; without state or settings it
		/// reports false and ignores writes.
		/// </summary>
		public bool IsWatched
		{
			get { return State != null && State.MySettings != null && State.MySettings.AuctionWatch.Contains(this); }
			set
			{
				if (State != null && State.MySettings != null)
				{
					if (value)
						State.MySettings.AuctionWatch.Add(this);
					else
						State.MySettings.AuctionWatch.Remove(this);
				}
			}
		}

		/// <summary>
		/// A bid is refused for the seller, for the current top bidder, when a buyout is set and
		/// the next bid reaches it, and when the next bid exceeds banked credits. Example: bid 1000
		/// with a bidder and buyout 1100 gives next bid 1100, so only buyout is left.
		/// </summary>
		public bool CanBid
		{
			get
			{
				if (_owner == State.MyPlayer)
					return false;
				if (_bidder == State.MyPlayer)
					return false;
				int bid = NextBid;
				if (_buyoutCredits > 0 && bid >= _buyoutCredits)
					return false;
				if (bid > State.Bank.Credits)
					return false;
				return true;
			}
		}

		public bool CanCancel { get { return _owner == State.MyPlayer; } }

		public ClientAuction(IGameState state, int id)
			: base(state)
		{
			_time = new TimeComponent(state);
			_id = id;
		}

		public override void AppendName(StringBuilder sb, bool markup)
		{
			if (_item != null)
				_item.AppendLongName(sb, markup, true);
		}

		public void DoBid()
		{
			State.DoAuctionBid(this);
		}

		/// <summary>
		/// A black-dollar buyout exists only when a credit buyout is set, since its price is
		/// derived from it; any other currency returns false.
		/// </summary>
		public bool CanBuyout(CurrencyType currency)
		{
			switch (currency)
			{
				case CurrencyType.Credits:
					if (_buyoutCredits <= 0)
						return false;
					if (_owner == State.MyPlayer)
						return false;
					return _buyoutCredits <= State.Bank.Credits;
				case CurrencyType.BlackDollars:
					int blackdollars = BuyoutBlackDollars;
					if (blackdollars <= 0)
						return false;
					if (blackdollars > State.Bank.BlackDollars)
						return false;
					if (_owner == State.MyPlayer)
						return false;
					return true;

			}
			return false;
		}

		public void DoBuyout(CurrencyType currency)
		{
			State.DoAuctionBuyout(this, currency);
		}

		public void DoCancel()
		{
			State.DoAuctionCancel(this);
		}
	}
}
