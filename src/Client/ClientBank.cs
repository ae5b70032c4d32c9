/*
 * Holds the player's banked currencies and items. Each real change bumps LastChangeFlagID, a
 * counter that a reader can compare with a value it kept earlier to see whether anything changed.
 */
using System;
using System.Collections.Generic;
using TheInfiniteBlack.Library.Items;
using TheInfiniteBlack.Library.Network.Requests;

namespace TheInfiniteBlack.Library.Client
{
	public class ClientBank
	{
		private int _credits;
		private int _blackDollars;
		private int _combatPoints;
		private float _rewardPoints;
		private int _lastChangeFlagId;
		private List<EquipmentItem> _items = new List<EquipmentItem>();

		/// <summary>
		/// Reads any currency as a float; a currency without a case here gives 0.
		/// </summary>
		public float this[CurrencyType type]
		{
			get
			{
				switch (type)
				{
					case CurrencyType.Credits: return _credits;
					case CurrencyType.BlackDollars: return _blackDollars;
					case CurrencyType.RewardPoints: return _rewardPoints;
					case CurrencyType.CombatPoints: return _combatPoints;
					default: return 0.0f;
				}
			}
		}

		public int LastChangeFlagID { get { return _lastChangeFlagId; } }
		
		public int Credits
		{
			get { return _credits; }
			set
			{
				if (_credits != value)
				{
					_credits = value;
					OnChanged();
				}
			}
		}

		public int BlackDollars
		{
			get { return _blackDollars; }
			set
			{
				if (_blackDollars != value)
				{
					_blackDollars = value;
					OnChanged();
				}
			}
		}

		public int CombatPoints
		{
			get { return _combatPoints; }
			set
			{
				if (_combatPoints != value)
				{
					_combatPoints = value;
					OnChanged();
				}
			}
		}

		public float RewardPoints
		{
			get { return _rewardPoints; }
			set
			{
				// Differences under 1e-7 count as no change, so float noise does not bump the
				// change counter.
				if (!(Math.Abs(_rewardPoints - value) < 1e-07f))
				{
					_rewardPoints = value;
					OnChanged();
				}
			}
		}

		public int ItemCount { get { return _items.Count; } }

		public IEnumerable<EquipmentItem> Items { get { return _items; } }

		/// <summary>
		/// Keeps the given list itself, not a copy, and bumps the counter even if the contents are
		/// unchanged.
		/// </summary>
		protected internal void Set(List<EquipmentItem> items)
		{
			_items = items;
			OnChanged();
		}

		private void OnChanged()
		{
			_lastChangeFlagId++;
		}
	}
}
