// Stand-in game server: not the real server, only enough of one for the library's jobs to run.
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;

using TheInfiniteBlack.Library;
using TheInfiniteBlack.Library.Items;
using TheInfiniteBlack.Library.Network;

namespace TheInfiniteBlack.StandIn
{
    /// <summary>
    /// One connected client: greets it with the handshake, then reads its requests.
    /// </summary>
    public class Connection : DataReceiver
    {
        private readonly StandInServer _server;
        private readonly byte[] _iv = RandomNumberGenerator.GetBytes(16);
        private DataSender _sender;
        private PlayerAccount _account;

        public Connection(StandInServer server)
        {
            _server = server;
        }

        public override void Connect(Socket socket)
        {
            _sender = new DataSender(socket);
            base.Connect(socket);
            Send(Commands.Handshake(_iv));
        }

        public override void Disconnect(string reason)
        {
            base.Disconnect(reason);
            _sender.Disconnect(reason);
        }

        public void Send(INetworkData data)
        {
            _sender.Send(data);
        }

        protected override void OnData(sbyte[] data)
        {
            ByteBuffer input = new ByteBuffer(data);
            sbyte id = input.Get();
            switch (id)
            {
                case Requests.LOGIN:
                    OnLogin(input);
                    break;
                case Requests.ALIVE:
                    _server.Record(new ReceivedRequest(Requests.Name(id), string.Empty));
                    Send(Commands.Alive());
                    break;
                default:
                    _server.Record(new ReceivedRequest(Requests.Name(id), "(" + (data.Length - 1) + " bytes)"));
                    break;
            }
        }

        /// <summary>
        /// Reads the login in the order LoginRequest.Serialize writes it, decrypting each text
        /// field with the shared key and this connection's IV.
        /// </summary>
        private void OnLogin(ByteBuffer input)
        {
            short[] lengths = new short[5];
            for (int i = 0; i < lengths.Length; i++)
                lengths[i] = input.GetShort();
            string[] texts = new string[5];
            string refusal = null;
            for (int i = 0; i < texts.Length; i++)
            {
                byte[] bytes = new byte[lengths[i]];
                for (int j = 0; j < bytes.Length; j++)
                    bytes[j] = (byte)input.Get();
                texts[i] = Decrypt(bytes);
                if (texts[i] == null)
                    refusal = "Login Failed - The login could not be read!";
            }
            bool isNew = input.GetBool();
            bool hardcore = input.GetBool();
            sbyte serverId = input.Get();
            string look = isNew ? " face=" + input.GetShort() + " attribute=" + input.GetShort() + " hair=" + input.GetShort() : string.Empty;
            _server.Record(new ReceivedRequest(Requests.Name(Requests.LOGIN), "name=" + texts[0] + " device=" + texts[2] + " type=" + texts[3]
                + " version=" + texts[4] + " new=" + isNew + " hardcore=" + hardcore + " server=" + serverId + look));

            PlayerAccount account = null;
            if (refusal == null)
                refusal = _server.Login(texts[0], texts[1], isNew, out account);
            if (refusal != null)
            {
                Send(Commands.LoginFailed(refusal));
                return;
            }
            _account = account;
            SendOpeningState(hardcore);
        }

        private string Decrypt(byte[] bytes)
        {
            try
            {
                using (Aes aes = Aes.Create())
                {
                    aes.Key = _server.Key;
                    return Encoding.ASCII.GetString(aes.DecryptCbc(bytes, _iv, PaddingMode.PKCS7));
                }
            }
            catch (CryptographicException)
            {
                return null;
            }
        }

        /// <summary>
        /// The player is named before the load command, because logging in stores the account
        /// under the player's name; the ship exists only after it, so its inventory comes last.
        /// </summary>
        private void SendOpeningState(bool hardcore)
        {
            Send(Commands.Player(_account.Name, _account.PlayerId, hardcore));
            Send(Commands.PlayerStatus(_account.PlayerId, short.MinValue, true, 0));
            Send(Commands.PlayerCredits(25000, 500, 12.5f, 100));
            Send(Commands.PlayerBuyables());
            Send(Commands.PlayerCooldowns(0, 0, 0, 0, 0));
            Send(Commands.PlayerShips(1));
            foreach (int[] sector in World.Sectors)
                Send(Commands.Sector(sector[0], sector[1], World.Links(sector[0], sector[1]), World.IsSol(sector[0], sector[1])));
            Send(Commands.PlayerLocation(_account.PlayerId, World.SOL, World.SOL));
            Send(Commands.PlayerBank(new List<EquipmentItem> { ArmorCache.Get(ArmorClass.TITANIUM_HULL, 3, ItemRarity.COMMON, 100, false, true) }));
            Send(Commands.PlayerLoad(_account.PlayerId, _account.ShipId));
            Send(Commands.EntityInventory(_account.ShipId, new List<EquipmentItem> { WeaponCache.Get(WeaponClass.AUTO_CANNON, 2, ItemRarity.COMMON, 100, false, false) }));
        }
    }
}
