/*
 * Turns received byte packets into commands queued for the game loop, and sends requests through a
 * DataSender created on each connect. A keep-alive goes out at most every 15 seconds, and its
 * reply gives the ping. Byte and command counters for both directions reset on each connect.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;

using TheInfiniteBlack.Library.Network;
using TheInfiniteBlack.Library.Network.Commands;
using TheInfiniteBlack.Library.Network.Requests;

namespace TheInfiniteBlack.Library.Client
{
	internal sealed class ClientNet : DataReceiver, INetwork
	{
		private readonly Queue<Command> _queue = new Queue<Command>();
		private readonly INetworkData _alive = RequestAlive.Create();
		private int _ping;
		private long _lastPingTimeMS;
		private DataSender _sender;
		public byte[] IV { get; set; }
		public int Ping { get { return _ping; } }
		private long _bytesSent;
		private long _commandsSent;
		private long _bytesReceived;
		private long _commandsReceived;

		private long _nextAliveMS;

		public long BytesSent { get { return _bytesSent; } }
		public long CommandsSent { get { return _commandsSent; } }
		public long BytesReceived { get { return _bytesReceived; } }
		public long CommandsReceived { get { return _commandsReceived; } }

		/// <summary>
		/// Ping stays -1 while a keep-alive is unanswered; one sent at 100000 ms and answered at
		/// 100120 ms gives 120.
		/// </summary>
		public void TryDoAlive(IGameState state)
		{
			var time = state.WorldTimeMS;
			if (time >= _nextAliveMS)
			{
				_nextAliveMS = time + 15000L;
				_ping = -1;
				_lastPingTimeMS = time;
				Send(_alive);
			}
		}

		/// <summary>
		/// Only the first reply after a send sets the ping.
		/// </summary>
		public void GotAlive(IGameState state)
		{
			if (_ping == -1)
				_ping = (int)(state.WorldTimeMS - _lastPingTimeMS);
			Log.I(this, "GotAlive", "Ping = " + _ping + " ms");
		}

		public override void Connect(Socket socket)
		{
			IV = null;
			base.Connect(socket);
			_bytesSent = 0;
			_commandsSent = 0;
			_bytesReceived = 0;
			_commandsReceived = 0;
			_sender = new DataSender(socket);
		}

		/// <summary>
		/// Never blocks: a busy lock and an empty queue both return null, so the caller just tries
		/// again later.
		/// </summary>
		public Command GetNextCommand()
		{
			if (!Monitor.TryEnter(_queue, 0))
				return null;
			if (_queue.Count == 0)
			{
				Monitor.Exit(_queue);
				return null;
			}
			Command command = _queue.Dequeue();
			Monitor.Exit(_queue);
 			return command;
		}

		/// <summary>
		/// A packet that parses to no command throws instead of queuing null.
		/// </summary>
		protected override void OnData(sbyte[] data)
		{
			_commandsReceived++;
			_bytesReceived += data.Length;
			Command command = Command.Create(new ByteBuffer(data));
			if (command == null)
				throw new Exception("NULL COMMAND");
			Monitor.Enter(_queue);
			try
			{
				_queue.Enqueue(command);
			}
			finally
			{
				Monitor.Exit(_queue);
			}
		}

		public override void Disconnect(string reason)
		{
			IV = null;
			base.Disconnect(reason);
			Monitor.Enter(_queue);
			try
			{
				_queue.Clear();
			}
			finally
			{
				Monitor.Exit(_queue);
			}
			// The field is cleared before the sender is shut down, so a later Send finds null and
			// drops the data.
			DataSender sender = _sender;
			_sender = null;
			if (sender != null)
				sender.Disconnect(reason);
		}

		public void Send(INetworkData data)
		{
			// Reads the field once, so a Disconnect that clears it between the check and the send
			// cannot cause a null call; with no sender the data is dropped and not counted.
			DataSender sender = _sender;
			if (sender != null)
			{
				sender.Send(data);
				_commandsSent++;
				_bytesSent += data.Position;
			}
		}
	}
}
