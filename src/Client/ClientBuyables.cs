/*
 * Tracks the player's remaining boosts (hyper drive, super charge, tactics, mind surge,
 * accelerate) and the bank and inventory caps. Four of the boosts also have on/off flags. Setters
 * alert the player through the game state when a boost runs out or a cap changes, and every real
 * change bumps LastChangeFlagID. Toggle methods send a chat command and flip the local flag at
 * once; the Set methods change a flag and alert only while some of that boost remains.
 */
using TheInfiniteBlack.Library.Network.Requests;

namespace TheInfiniteBlack.Library.Client
{
	public class ClientBuyables
	{
		private readonly IGameState _state;
		private int _hyperDrive;
		private int _superCharge;
		private int _tactics;
		private int _mindSurge;
		private int _accelerate;
		private int _bankCap;
		private int _inventoryCap;
		/// <summary>
		/// The suspend flags are true when a boost is switched off; they start false, so every
		/// boost counts as on until told otherwise.
		/// </summary>
		private bool _suspendHyperDrive;
		private bool _suspendSuperCharge;
		private bool _suspendTactics;
		private bool _suspendMindSurge;
		private int _lastChangeFlagId;

		public int LastChangeFlagID { get { return _lastChangeFlagId; } }

		/// <summary>
		/// Alerts whenever a change leaves the count at zero or below, including a change from one
		/// non-positive value to another.
		/// </summary>
		public int HyperDrive
		{
			get { return _hyperDrive; }
			set
			{
				if (_hyperDrive != value)
				{
					_hyperDrive = value;
					if (_hyperDrive <= 0)
						_state.ShowAlert("[r]Hyper Drive ran out! Get more from the BlackDollar menu!");
					OnChanged();
				}
			}
		}

		public int SuperCharge
		{
			get { return _superCharge; }
			set
			{
				if (_superCharge != value)
				{
					_superCharge = value;
					if (_superCharge <= 0)
						_state.ShowAlert("[r]Super Charge ran out! Get more from the BlackDollar menu!");
					OnChanged();
				}
			}
		}

		public int Tactics
		{
			get { return _tactics; }
			set
			{
				if (_tactics != value)
				{
					_tactics = value;
					if (_tactics <= 0)
						_state.ShowAlert("[r]Tactics ran out! Get more from the BlackDollar menu!");
					OnChanged();
				}
			}
		}

		public int MindSurge
		{
			get { return _mindSurge; }
			set
			{
				if (_mindSurge != value)
				{
					_mindSurge = value;
					if (_mindSurge <= 0)
						_state.ShowAlert("[r]Mind Surge ran out! Get more from the BlackDollar menu!");
					OnChanged();
				}
			}
		}

		public int Accelerate
		{
			get { return _accelerate; }
			set
			{
				if (_accelerate != value)
				{
					_accelerate = value;
					if (_accelerate <= 0)
						_state.ShowAlert("[r]Accelerate ran out! Get more from the BlackDollar menu!");
					OnChanged();
				}
			}
		}

		/// <summary>
		/// No alert when the old cap was 0, so the first value received is stored silently; later
		/// changes alert with the new cap.
		/// </summary>
		public int BankCap
		{
			get { return _bankCap; }
			set
			{
				if (_bankCap != value)
				{
					bool show = _bankCap != 0;
					_bankCap = value;
					if (show)
						_state.ShowAlert("[g]Bank Inventory Cap increased to " + _bankCap + "!");
					OnChanged();
				}
			}
		}

		public int InventoryCap
		{
			get { return _inventoryCap; }
			set
			{
				if (_inventoryCap != value)
				{
					bool show = _inventoryCap != 0;
					_inventoryCap = value;
					if (show)
						_state.ShowAlert("[g]Inventory Cap increased to " + _inventoryCap + "!");
					OnChanged();
				}
			}
		}

		public bool SuspendHyperDrive
		{
			get { return _suspendHyperDrive; }
		}

		public bool SuspendSuperCharge
		{
			get { return _suspendSuperCharge; }
		}

		public bool SuspendTactics
		{
			get { return _suspendTactics; }
		}

		public bool SuspendMindSurge
		{
			get { return _suspendMindSurge; }
		}

		public ClientBuyables(IGameState state)
		{
			_state = state;
		}

		/// <summary>
		/// Sends the ":hyperdrive" chat command on the sector channel and inverts the local flag
		/// without waiting for the server; a later SetHyperDrive with the same value is then a
		/// no-op.
		/// </summary>
		public void ToggleHyperDrive()
		{
			_state.Net.Send(RequestChat.Create(":hyperdrive", ChatType.SECTOR));
			SetHyperDrive(!_suspendHyperDrive);
		}

		public void ToggleSuperCharge()
		{
			_state.Net.Send(RequestChat.Create(":supercharge", ChatType.SECTOR));
			SetSuperCharge(!_suspendSuperCharge);
		}

		public void ToggleTactics()
		{
			_state.Net.Send(RequestChat.Create(":tactics", ChatType.SECTOR));
			SetTactics(!_suspendTactics);
		}

		public void ToggleMindSurge()
		{
			_state.Net.Send(RequestChat.Create(":mindsurge", ChatType.SECTOR));
			SetMindSurge(!_suspendMindSurge);
		}

		/// <summary>
		/// Ignores a value equal to the current flag; with no hyper drive left the flag still
		/// changes but no alert is shown.
		/// </summary>
		protected internal void SetHyperDrive(bool value)
		{
			if (_suspendHyperDrive != value)
			{
				_suspendHyperDrive = value;
				if (_hyperDrive > 0)
					_state.ShowAlert("[y]" + (_suspendHyperDrive ? "Hyper Drive is OFF!" : "Hyper Drive is ON!"));
				OnChanged();
			}
		}

		protected internal void SetSuperCharge(bool value)
		{
			if (_suspendSuperCharge != value)
			{
				_suspendSuperCharge = value;
				if (_superCharge > 0)
					_state.ShowAlert("[y]" + (_suspendSuperCharge ? "Super Charge is OFF!" : "Super Charge is ON!"));
				OnChanged();
			}
		}

		protected internal void SetTactics(bool value)
		{
			if (_suspendTactics != value)
			{
				_suspendTactics = value;
				if (_tactics > 0)
					_state.ShowAlert("[y]" + (_suspendTactics ? "Tactics is OFF!" : "Tactics is ON!"));
				OnChanged();
			}
		}

		protected internal void SetMindSurge(bool value)
		{
			if (_suspendMindSurge != value)
			{
				_suspendMindSurge = value;
				if (_mindSurge > 0)
					_state.ShowAlert("[y]" + (_suspendMindSurge ? "Mind Surge is OFF!" : "Mind Surge is ON!"));
				OnChanged();
			}
		}

		private void OnChanged()
		{
			_lastChangeFlagId++;
		}
	}
}
