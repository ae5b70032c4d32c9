using System;
using System.Collections.Generic;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Client.Settings
{
    /// <summary>
    /// Keeps one Account per character name and server, in memory, plus the settings shared by
    /// all accounts.
    /// </summary>
    public class AccountManager
    {
        readonly List<Account> _accounts = new List<Account>();
        readonly SystemSettings _system = new SystemSettings();

        public SystemSettings System { get { return _system; } }
        public IEnumerable<Account> Values { get { return _accounts; } }

        /// <summary>
        /// Returns the account of this player on this server, creating it the first time. The
        /// password is kept only while RememberPassword is on. With no player (a second disconnect
        /// after the state was cleared) there is no account and null is returned.
        /// </summary>
        public Account Refresh(ClientPlayer player, Ship ship, string password, sbyte serverId)
        {
            if (player == null)
                return null;
            string name = player.Name;
            Account account = _accounts.Find(a => a.ServerID == serverId && a.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
            if (account == null)
            {
                account = new Account(name, serverId);
                _accounts.Add(account);
            }
            account.Password = _system.RememberPassword ? password : string.Empty;
            return account;
        }
    }
}
