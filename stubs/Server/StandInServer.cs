// Stand-in game server: not the real server, only enough of one for the library to run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

using TheInfiniteBlack.Library.Client;

namespace TheInfiniteBlack.StandIn
{
    /// <summary>
    /// Listens on loopback, keeps the accounts, the world and its social side in memory and
    /// records every request it receives, so that a test in the same process can look at them.
    /// </summary>
    public class StandInServer : IDisposable
    {
        private readonly TcpListener _listener;
        private readonly TextWriter _out;
        private readonly List<PlayerAccount> _accounts = new List<PlayerAccount>();
        private readonly List<Connection> _connections = new List<Connection>();
        private readonly List<ReceivedRequest> _received = new List<ReceivedRequest>();
        private int _nextId = 1;

        /// <summary>
        /// Port 0 takes a free port; Port tells which.
        /// </summary>
        public StandInServer(int port, byte[] key, TextWriter output)
        {
            Key = key;
            _out = output;
            World = new World();
            Social = new Social(this);
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Thread thread = new Thread(Accept);
            thread.IsBackground = true;
            thread.Start();
        }

        public int Port { get { return ((IPEndPoint)_listener.LocalEndpoint).Port; } }

        public byte[] Key { get; }

        public World World { get; }

        public Social Social { get; }

        public List<ReceivedRequest> Received
        {
            get { lock (_received) return new List<ReceivedRequest>(_received); }
        }

        public void Dispose()
        {
            _listener.Stop();
            World.Dispose();
            lock (_connections)
                foreach (Connection connection in _connections)
                    connection.Disconnect("Server stopped");
        }

        internal void Record(ReceivedRequest request)
        {
            lock (_received)
                _received.Add(request);
            lock (_out)
                _out.WriteLine(request);
        }

        /// <summary>
        /// A new account needs a free name and an existing one its password; the refusal text is
        /// returned, or null with the account.
        /// </summary>
        internal string Login(string name, string password, bool isNew, out PlayerAccount account)
        {
            lock (_accounts)
            {
                account = _accounts.Find(a => a.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
                if (isNew)
                {
                    if (account != null)
                        return "Login Failed - The name '" + name + "' is already taken!";
                    account = new PlayerAccount(name, password, _nextId++, _nextId++);
                    _accounts.Add(account);
                    return null;
                }
                if (account == null)
                    return "Login Failed - No account named '" + name + "'!";
                if (account.Password != password)
                    return "Login Failed - Wrong password!";
                return null;
            }
        }

        internal PlayerAccount Find(int playerId)
        {
            lock (_accounts)
                return _accounts.Find(a => a.PlayerId == playerId);
        }

        internal PlayerAccount Find(string name)
        {
            lock (_accounts)
                return _accounts.Find(a => a.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
        }

        internal List<PlayerAccount> Accounts
        {
            get { lock (_accounts) return new List<PlayerAccount>(_accounts); }
        }

        /// <summary>
        /// An account nobody logs in to (it has no password), which owns auctions.
        /// </summary>
        internal PlayerAccount Seller(string name)
        {
            lock (_accounts)
            {
                PlayerAccount account = new PlayerAccount(name, null, _nextId++, _nextId++);
                _accounts.Add(account);
                return account;
            }
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    Socket socket = _listener.AcceptSocket();
                    socket.NoDelay = true;
                    Connection connection = new Connection(this);
                    lock (_connections)
                        _connections.Add(connection);
                    connection.Connect(socket);
                }
            }
            catch (SocketException)
            {
                // The listener was stopped.
            }
            catch (ObjectDisposedException)
            {
            }
            catch (InvalidOperationException)
            {
                // Stopped before AcceptSocket was called again ("Not listening").
            }
        }
    }

    public class PlayerAccount
    {
        public PlayerAccount(string name, string password, int playerId, int shipId)
        {
            Name = name;
            Password = password;
            PlayerId = playerId;
            ShipId = shipId;
        }

        public string Name { get; }
        public string Password { get; }
        public int PlayerId { get; }
        public int ShipId { get; }
        public bool Hardcore { get; set; }
        public int Kills { get; set; }
        public sbyte Skin { get; set; }
        public short CorpId { get; set; } = short.MinValue;
        public CorpRankType Rank { get; set; }
    }

    /// <summary>
    /// One request as the stand-in read it: its name and its decoded fields.
    /// </summary>
    public class ReceivedRequest
    {
        public ReceivedRequest(string name, string fields)
        {
            Name = name;
            Fields = fields;
        }

        public string Name { get; }
        public string Fields { get; }

        public override string ToString()
        {
            return Name + " " + Fields;
        }
    }
}
