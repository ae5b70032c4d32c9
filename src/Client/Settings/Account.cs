namespace TheInfiniteBlack.Library.Client.Settings
{
    /// <summary>
    /// One character on one server, with its own settings.
    /// </summary>
    public class Account
    {
        readonly string _name;
        readonly sbyte _serverId;
        readonly AccountSettings _settings = new AccountSettings();

        public string Name { get { return _name; } }
        public sbyte ServerID { get { return _serverId; } }
        /// <summary>Empty unless the password is remembered.</summary>
        public string Password { get; protected internal set; }
        public AccountSettings Settings { get { return _settings; } }

        public Account(string name, sbyte serverId)
        {
            _name = name;
            _serverId = serverId;
            Password = string.Empty;
        }
    }
}
