/*
 * Computes a 32-bit FNV-1a style hash of a string, XORing in each UTF-16 character before
 * multiplying by the prime; null returns 0.
 */
using GARDEZO.Core.Common.Variable;

namespace App
{
    // https://en.wikipedia.org/wiki/Fowler%E2%80%93Noll%E2%80%93Vo_hash_function
    // Use 32-bit hash function for good distribution.
    internal sealed class Fnv1aHasher
    {
        internal static uint ComputeHash(string value)
        {
            uint hash = 0;
            if (value != null)
            {
                // An empty string skips the loop and returns this starting value.
                hash = 0x811c9dc5; // Initialize hash value
                for (int i = 0; i < value.Length; i++)
                {
                    hash = (unchecked(value[i]) ^ hash) * 0x01000193;
                }
            }
            return hash;
        }
    }
}
