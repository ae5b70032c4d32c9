/*
 * The friend and ignore sets are separate, so one name can be in both; adding a name already
 * present, or removing an absent one, leaves the set unchanged.
 */
using System;
using System.Collections.Generic;

namespace TheInfiniteBlack.Library.Client.Settings
{
    /// <summary>
    /// Friend and ignore lists, kept by player name without regard to case.
    /// </summary>
    public class SocialSettings
    {
        /// <summary>
        /// With OrdinalIgnoreCase, IsFriend("pilot") finds an entry added as "Pilot".
        /// </summary>
        readonly HashSet<string> _friends = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        readonly HashSet<string> _ignores = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public bool IsFriend(string name)
        {
            return _friends.Contains(name);
        }

        public void AddFriend(string name)
        {
            _friends.Add(name);
        }

        public void RemoveFriend(string name)
        {
            _friends.Remove(name);
        }

        public bool IsIgnore(string name)
        {
            return _ignores.Contains(name);
        }

        public void AddIgnore(string name)
        {
            _ignores.Add(name);
        }

        public void RemoveIgnore(string name)
        {
            _ignores.Remove(name);
        }
    }
}
