/*
 * Combinable channel access bits; ReadWrite is Read plus Write, value 3.
 */
using System;

namespace App
{
    [Flags]
    public enum ChannelFlags : int
    {
        Read = 1,
        Write = 1 << 1,
        Execute = 1 << 2,
        ReadWrite = Read | Write,
        All = 1 << 3,
    }
}
