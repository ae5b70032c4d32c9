using System;
using System.Security.Cryptography;
using System.Text;
using TheInfiniteBlack.Library.Network;
namespace TheInfiniteBlack.Library.Client
{
    /// <summary>A request to log in or create a new character.</summary>
    public class LoginRequest
    {
        /// <summary>Gets or sets the game server IP.</summary>
        public string ServerIP { get; set; }
        /// <summary>Gets or sets the game server port.</summary>
        public int ServerPort { get; set; }
        /// <summary>Gets or sets the client distribution type.</summary>
        public DistributionType Distribution { get; set; }
        /// <summary>Gets or sets the client distribution criteria.</summary>
        public string VersionIdentity { get; set; }

        /// <summary>Gets or sets the ID of the game server - identifies in-game server name.</summary>
        public sbyte ServerID { get; set; }
        /// <summary>Gets or sets the requested character name.</summary>
        public string Name { get; set; }
        /// <summary>Gets or sets the requested character password.</summary>
        public string Password { get; set; }

        /// <summary>Gets or sets the platform-specific device ID.</summary>
        public string DeviceID { get; set; }
        /// <summary>Gets or sets the platform-specific device OS.</summary>
        public string DeviceOS { get; set; }
        /// <summary>Gets or sets the platform-specific device model.</summary>
        public string DeviceModel { get; set; }
        /// <summary>Gets or sets the platform-specific device name.</summary>
        public string DeviceName { get; set; }

        /// <summary>Gets or sets whether the login is creating a new character.</summary>
        public bool IsNewAccount { get; set; }
        /// <summary>Gets or sets whether the specified name is HC or not.</summary>
        public bool IsHardcore { get; set; }

        /// <summary>Gets or sets the face of the new character.</summary>
        public byte FaceByte { get; set; }
        /// <summary>Gets or sets the attribute of the new character.</summary>
        public byte AttributeByte { get; set; }
        /// <summary>Gets or sets the hair of the new character.</summary>
        public byte HairByte { get; set; }

        /// <summary>Gets whether the login was successful or not.</summary>
        public bool Success { get; protected internal set; }

        /// <summary>
        /// Builds "os model name" in lower case. Each part is filtered, trimmed, has runs of spaces
        /// collapsed to one, and is capped at 35, 62 and 21 characters. The result is at most
        /// 35+1+62+1+21 = 120 characters.
        /// </summary>
        protected internal string GetDeviceType()
        {
            string os = Util.Regex(DeviceOS, true, true, true).Trim();
            // Repeat until no double space is left, since one Replace pass can leave pairs from
            // longer runs.
            while (os.Contains("  "))
                os = os.Replace("  ", " ");
            if (os.Length > 35)
                os = os.Substring(0, 35);
            string model = Util.Regex(DeviceModel, true, true, true).Trim();
            while (model.Contains("  "))
                model = model.Replace("  ", " ");
            if (model.Length > 62)
                model = model.Substring(0, 62);
            string name = Util.Regex(DeviceName, true, true, true).Trim();
            while (name.Contains("  "))
                name = name.Replace("  ", " ");
            if (name.Length > 21)
                name = name.Substring(0, 21);
            return (os + " " + model + " " + name).ToLower();
        }
        /// <summary>
        /// The device ID is filtered, lower-cased and capped at 120 characters.
        /// </summary>
        protected internal string GetDeviceID()
        {
            string id = Util.Regex(DeviceID, true, true, false).ToLower();
            if (id.Length > 120)
                return id.Substring(0, 120);
            return id;
        }

        /// <summary>
        /// The key is the first 16 bytes of skey, which selects AES-128. iv must be 16 bytes long.
        /// </summary>
        protected internal INetworkData Serialize(byte[] iv, sbyte[] skey, string deviceId, string deviceType)
        {
            INetworkData req = new RequestBuffer((sbyte)-67, 1024);
            IByteBuffer buf = req;
            // Util.ASCII decides how characters outside its range are encoded.
            byte[] c_name = Util.ASCII.GetBytes(Name);
            byte[] c_pass = Util.ASCII.GetBytes(Password);
            byte[] c_devid = Util.ASCII.GetBytes(deviceId);
            byte[] c_dev_type = Util.ASCII.GetBytes(deviceType);
            byte[] c_version = Util.ASCII.GetBytes(GameSettings.GetClientVersion(Distribution, VersionIdentity));
            // BlockCopy copies raw bytes, so the signed key bytes carry over unchanged.
            byte[] key = new byte[16];
            Buffer.BlockCopy(skey, 0, key, 0, 16);
            RijndaelManaged r = new RijndaelManaged();
            r.Mode = CipherMode.CBC;
            r.Padding = PaddingMode.PKCS7;
            r.Key = key;
            r.IV = iv;
            // Each field is encrypted on its own with the same key and IV. With PKCS7 each
            // ciphertext is padded to the next multiple of 16 bytes, so a 5-byte name becomes 16
            // bytes and a 16-byte one becomes 32.
            c_name = r.CreateEncryptor().TransformFinalBlock(c_name, 0, c_name.Length);
            c_pass = r.CreateEncryptor().TransformFinalBlock(c_pass, 0, c_pass.Length);
            c_devid = r.CreateEncryptor().TransformFinalBlock(c_devid, 0, c_devid.Length);
            c_dev_type = r.CreateEncryptor().TransformFinalBlock(c_dev_type, 0, c_dev_type.Length);
            c_version = r.CreateEncryptor().TransformFinalBlock(c_version, 0, c_version.Length);
            // All five lengths come before any of the field data, in the same order as the data.
            // The reader depends on this layout.
            buf.Write((short)c_name.Length);
            buf.Write((short)c_pass.Length);
            buf.Write((short)c_devid.Length);
            buf.Write((short)c_dev_type.Length);
            buf.Write((short)c_version.Length);
            buf.Write(c_name);
            buf.Write(c_pass);
            buf.Write(c_devid);
            buf.Write(c_dev_type);
            buf.Write(c_version);
            buf.Write(IsNewAccount);
            buf.Write(IsHardcore);
            buf.Write(ServerID);
            // The appearance bytes are sent only for a new character and are widened to shorts.
            if (IsNewAccount)
            {
                buf.Write((short)FaceByte);
                buf.Write((short)AttributeByte);
                buf.Write((short)HairByte);
            }
            return req;
        }
    }
}
