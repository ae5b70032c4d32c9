/*
 * Shared test helpers: Fields captures what a write puts on the wire, Make builds equipment items
 * through the cache for each item type, Lines joins expected text, and RecordingUI keeps every
 * event the client shows.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;
using TheInfiniteBlack.Library.Entities;
using TheInfiniteBlack.Library.Items;
using TheInfiniteBlack.Library.Network;

namespace TheInfiniteBlack.Library.Tests
{
    internal static class TestSupport
    {
        // The fields as the library frames them: skips the 4-byte length and the id byte.
        public static sbyte[] Fields(Action<IByteBuffer> write)
        {
            var buf = new RequestBuffer(0, 64);
            write(buf);
            var args = new SocketAsyncEventArgs();
            // Set fills args with the framed request, and Count includes the 5 header bytes; a
            // Technology write of 17 fields gives a Count of 22, and 17 bytes are copied.
            buf.Set(args);
            var fields = new sbyte[args.Count - 5];
            // BlockCopy copies raw bytes, so each byte becomes the sbyte with the same bits.
            Buffer.BlockCopy(args.Buffer, args.Offset + 5, fields, 0, fields.Length);
            return fields;
        }

        // p is the base EP or the required ship class.
        public static EquipmentItem Make(ItemType type, int cls, int p, ItemRarity rarity, sbyte durability = 100,
            bool noDrop = false, bool bind = false)
        {
            // Harvesters and engines ignore p, computers and specials read it as a ShipClass, and
            // weapons, armor and storage narrow it to sbyte. Any type not listed here falls
            // through to SpecialCache, not only SPECIAL.
            switch (type)
            {
                case ItemType.WEAPON: return WeaponCache.Get((WeaponClass)cls, (sbyte)p, rarity, durability, noDrop, bind);
                case ItemType.ARMOR: return ArmorCache.Get((ArmorClass)cls, (sbyte)p, rarity, durability, noDrop, bind);
                case ItemType.STORAGE: return StorageCache.Get((StorageClass)cls, (sbyte)p, rarity, durability, noDrop, bind);
                case ItemType.HARVESTER: return HarvesterCache.Get((HarvesterClass)cls, rarity, durability, noDrop, bind);
                case ItemType.ENGINE: return EngineCache.Get((EngineClass)cls, rarity, durability, noDrop, bind);
                case ItemType.COMPUTER: return ComputerCache.Get((ComputerClass)cls, (ShipClass)p, rarity, durability, noDrop, bind);
                default: return SpecialCache.Get((SpecialClass)cls, (ShipClass)p, rarity, durability, noDrop, bind);
            }
        }

        public static string Lines(params string[] lines)
        {
            // Uses the platform's line break, so expected multi-line text is built the same way on
            // every system.
            return string.Join(Environment.NewLine, lines);
        }
    }

    internal sealed class RecordingUI : IUserInterface
    {
        /// <summary>
        /// Holds events in the order Show received them; tests filter the list with OfType.
        /// </summary>
        public readonly List<GameEventArgs> Events = new List<GameEventArgs>();

        public void Show(GameEventArgs e)
        {
            Events.Add(e);
        }
    }
}
