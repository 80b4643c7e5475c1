/*
 * Computes a 32-bit FNV-1a hash over the string's UTF-16 char values, XOR then multiply with
 * wrapping; a null string hashes to 0.
 */
namespace App
{
    using System;

    internal sealed class Fnv1aHasher3
    {
        internal static uint ComputeHash(string p)
        {
            UInt32 hashvalue = 0;

            if (p != null)
            {
                hashvalue = 2166136261; // GHS_IS1_HASH_INIT
                for (int i = 0; i < p.Length; i++)
                {
                    hashvalue = ((UInt32)p[i] ^ hashvalue) * 16777619;
                }
            }

            return hashvalue;
        }
    }
}
