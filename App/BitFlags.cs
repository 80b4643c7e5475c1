/*
 * Flag constants that are each a distinct power of two from 2 to 128, so any set of them can be
 * ORed into one Int32 and tested bit by bit.
 */
using System;

namespace App
{
    internal static class BitFlags
    {
        public const Int32 FlagReadOnly = 32;
        public const Int32 FlagHidden = 16;
        public const Int32 FlagSystem = 8;
        public const Int32 FlagArchive = 128;
        public const Int32 FlagVirtual = 64;
        public const Int32 FlagTemporary = 2;
        public const Int32 FlagLocked = 4;
    }
}
